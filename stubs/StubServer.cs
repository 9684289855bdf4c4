// Stand-in for the survey server, which can't be had here: a small HttpListener server on a loopback
// port that answers the library's web services (npLogin.php and the others) and the live update's
// manifest and package, computed from the members and surveys in data.xml. Install records live
// while it runs. Not part of the product.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml;

using Gain.QVoice.Utilities;

namespace Gain.QVoice.Stubs
{
	//#########################################################################################################################
	public class StubServer
	{
		//-------------------------------------------------------------------------------
		private const string UnknownMember = "送信内容が不正です。";

		//-------------------------------------------------------------------------------
		private readonly XmlDocument _data = new XmlDocument();
		private readonly string _dataDirectory;
		private readonly HashSet<string> _installs = new HashSet<string>();
		private readonly HttpListener _listener = new HttpListener();

		//-------------------------------------------------------------------------------
		public StubServer(int port, string dataFile)
		{
			_data.Load(dataFile);
			_dataDirectory = Path.GetDirectoryName(Path.GetFullPath(dataFile));
			_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		}

		//-------------------------------------------------------------------------------
		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 18080;
			string dataFile = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.xml");
			new StubServer(port, dataFile).Start();
			Console.WriteLine("stub server listening on http://127.0.0.1:" + port + "/");
			Thread.Sleep(Timeout.Infinite);
		}

		//-------------------------------------------------------------------------------
		public void Start()
		{
			_listener.Start();
			Thread thread = new Thread(() =>
			{
				while (_listener.IsListening)
				{
					try
					{
						HttpListenerContext context = _listener.GetContext();
						ThreadPool.QueueUserWorkItem(_ => Handle(context));
					}
					catch (Exception)
					{
					}
				}
			});
			thread.IsBackground = true;
			thread.Start();
		}

		//-------------------------------------------------------------------------------
		public void Stop()
		{
			_listener.Stop();
		}

		//-------------------------------------------------------------------------------
		private void Handle(HttpListenerContext context)
		{
			NameValueCollection parameters = new NameValueCollection(context.Request.QueryString);
			if (context.Request.HttpMethod == "POST")
			{
				using (StreamReader reader = new StreamReader(context.Request.InputStream))
				{
					parameters.Add(HttpUtility.ParseQueryString(reader.ReadToEnd()));
				}
			}

			string path = context.Request.Url.AbsolutePath.TrimStart('/');
			string host = "http://" + context.Request.Url.Authority + "/";
			string contentType = "text/xml; charset=utf-8";
			byte[] body;
			lock (_installs)
			{
				Update update = GetUpdate();
				if (path == "update/manifest.xml")
				{
					body = Encoding.UTF8.GetBytes("<Versions><Version version=\"" + update.Version + "\"><LocalPath>" +
						update.LocalPath + "</LocalPath><RemoteUrl>" + host + "update/" + update.Package +
						".zip</RemoteUrl></Version></Versions>");
				}
				else if (path == "update/" + update.Package + ".zip")
				{
					contentType = "application/zip";
					body = Zip(Path.Combine(_dataDirectory, "update", update.Package));
				}
				else if (path == "npRedirect.php")
				{
					contentType = "text/html; charset=utf-8";
					body = Encoding.UTF8.GetBytes(Redirect(parameters["mid"]));
				}
				else
				{
					string answer = Answer(path, parameters);
					if (answer == null)
					{
						context.Response.StatusCode = 404;
						context.Response.Close();
						return;
					}
					body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + answer);
				}
			}
			context.Response.ContentType = contentType;
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}

		//-------------------------------------------------------------------------------
		private string Answer(string path, NameValueCollection parameters)
		{
			switch (path)
			{
				case "npLogin.php":
				case "npInstallInfo.php":
				case "npUninstallInfo.php":
					string lid = parameters["lid"] ?? string.Empty;
					XmlElement account = FindMemberByLid(lid);
					if (account == null)
						return Results(false, "EM001", string.Empty);
					if (path == "npInstallInfo.php")
						_installs.Add(lid);
					else if (path == "npUninstallInfo.php")
						_installs.Remove(lid);
					else if (!_installs.Contains(lid))
						return Results(false, "EM005", string.Empty);
					return Results(true, string.Empty, Element("mid", account.GetAttribute("id")));
				case "npLoginRetry.php":
				case "npGetMemberInfo.php":
				case "npGetSurveyList.php":
				case "npGetSurveyNoticeStatus.php":
				case "npGetSurveyStatus.php":
					break;
				default:
					return null;
			}

			XmlElement member = FindMember(parameters["mid"]);
			if (member == null)
				return Results(false, UnknownMember, string.Empty);

			StringBuilder builder = new StringBuilder();
			if (path == "npGetMemberInfo.php")
			{
				builder.Append(Element("membname", member.GetAttribute("name")));
				builder.Append(Element("point", member.GetAttribute("point")));
			}
			else if (path == "npGetSurveyStatus.php")
			{
				XmlElement survey = Find(member, "Survey", parameters["rid"]);
				if (survey == null)
					return Results(false, "EM006", string.Empty);
				builder.Append(Element("stedt", survey.GetAttribute("status")));
			}
			else if (path != "npLoginRetry.php")
			{
				bool noticesOnly = path == "npGetSurveyNoticeStatus.php";
				foreach (XmlElement survey in member.SelectNodes(noticesOnly ? "Survey[@new='true']" : "Survey"))
				{
					builder.Append("<reslist>");
					builder.Append(Element("resid", survey.GetAttribute("id")));
					builder.Append(Element("resnm", survey.GetAttribute("name")));
					if (!noticesOnly)
					{
						builder.Append(Element("maxgivepint", survey.GetAttribute("point")));
						builder.Append(Element("stedt", survey.GetAttribute("status")));
						builder.Append(Element("gainfg", survey.GetAttribute("gain")));
						builder.Append(Element("urlinf", "survey/" + survey.GetAttribute("id")));
					}
					builder.Append("</reslist>");
				}
			}
			return Results(true, string.Empty, builder.ToString());
		}

		//-------------------------------------------------------------------------------
		private static string Element(string name, string value)
		{
			return "<" + name + ">" + SecurityElement.Escape(value) + "</" + name + ">";
		}

		//-------------------------------------------------------------------------------
		private static XmlElement Find(XmlNode parent, string name, string id)
		{
			foreach (XmlElement element in parent.SelectNodes(name))
			{
				if (element.GetAttribute("id") == id)
					return element;
			}
			return null;
		}

		//-------------------------------------------------------------------------------
		private XmlElement FindMember(string mid)
		{
			return Find(_data.DocumentElement, "Member", mid);
		}

		//-------------------------------------------------------------------------------
		private XmlElement FindMemberByLid(string lid)
		{
			string[] pair;
			try
			{
				pair = LoginUtility.Decript(lid);
			}
			catch (Exception)
			{
				return null;
			}
			if (pair == null || pair.Length != 2)
				return null;
			foreach (XmlElement member in _data.DocumentElement.SelectNodes("Member"))
			{
				if (member.GetAttribute("email") == pair[0] && member.GetAttribute("password") == pair[1])
					return member;
			}
			return null;
		}

		//-------------------------------------------------------------------------------
		private Update GetUpdate()
		{
			XmlElement element = (XmlElement)_data.DocumentElement.SelectSingleNode("Update");
			return new Update
			{
				Version = element.GetAttribute("version"),
				LocalPath = element.GetAttribute("localPath"),
				Package = element.GetAttribute("package"),
			};
		}

		//-------------------------------------------------------------------------------
		private string Redirect(string mid)
		{
			XmlElement member = FindMember(mid);
			if (member == null)
				return "<html><body><p>" + UnknownMember + "</p></body></html>";

			StringBuilder builder = new StringBuilder();
			builder.Append("<html><body><h1>").Append(SecurityElement.Escape(member.GetAttribute("name")))
				.Append(" 様のアンケート一覧</h1><ul>");
			foreach (XmlElement survey in member.SelectNodes("Survey"))
			{
				builder.Append("<li><a href=\"/survey/").Append(survey.GetAttribute("id")).Append("\">")
					.Append(SecurityElement.Escape(survey.GetAttribute("name"))).Append("</a> ")
					.Append(survey.GetAttribute("point")).Append(" ポイント ")
					.Append(SecurityElement.Escape(survey.GetAttribute("status"))).Append("</li>");
			}
			return builder.Append("</ul></body></html>").ToString();
		}

		//-------------------------------------------------------------------------------
		private static string Results(bool result, string errormsg, string body)
		{
			return "<results>" + Element("result", result ? "true" : "false") +
				Element("errormsg", errormsg) + body + "</results>";
		}

		//-------------------------------------------------------------------------------
		private static byte[] Zip(string directory)
		{
			string file = Path.GetTempFileName();
			File.Delete(file);
			ZipFile.CreateFromDirectory(directory, file, CompressionLevel.Optimal, true);
			byte[] bytes = File.ReadAllBytes(file);
			File.Delete(file);
			return bytes;
		}

		//#########################################################################################################################
		private class Update
		{
			public string Version;
			public string LocalPath;
			public string Package;
		}
	}
}
