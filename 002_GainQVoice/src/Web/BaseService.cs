/*
 * Shared HTTP client for the server pages. A subclass sets Url, usually RemoteHost read from
 * properties when the type initialises plus a page name, and fills Parameters; the caller then
 * runs DoGet or DoPost. These send the parameters as a query string or a form body and parse the
 * reply as XML into Response. The status accessors read /results/result and /results/errormsg from
 * that document, so they mean something only after a call. An empty reply body leaves any earlier
 * Response in place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

using Gain.QVoice.Utilities;

namespace Gain.QVoice.Web
{
	//#########################################################################################################################
	public abstract class BaseService
	{
		//-------------------------------------------------------------------------------
		protected static string RemoteHost = PropertyManager.GetProperty(
			"Gain.QVoice.Web.RemoteHost");

		//-------------------------------------------------------------------------------
		private Encoding _encoding = Encoding.UTF8;
		private WebHeaderCollection _headers = new WebHeaderCollection();
		private XmlDocument _response = null;
		private Dictionary<string, string> _parameters = new Dictionary<string, string>();
		private string _url = string.Empty;
		/// <summary>
		/// Seconds. It is multiplied by 1000 for HttpWebRequest.Timeout, so the default wait is 5
		/// seconds.
		/// </summary>
		private int _timeout = 5;

		//-------------------------------------------------------------------------------
		protected BaseService()
		{
		}

		//-------------------------------------------------------------------------------
		public Encoding Encoding
		{
			get
			{
				return _encoding;
			}
			set
			{
				_encoding = value;
			}
		}

		//-------------------------------------------------------------------------------
		public string ErrorMessage
		{
			get
			{
				// Returns an empty string before any reply. It throws if the reply has no errormsg
				// element, because SelectSingleNode then returns null.
				if (_response != null)
				{
					return _response.DocumentElement.SelectSingleNode(
						"/results/errormsg").InnerText;
				}
				return string.Empty;
			}
		}

		//-------------------------------------------------------------------------------
		public WebHeaderCollection Headers
		{
			get
			{
				return _headers;
			}
		}

		//-------------------------------------------------------------------------------
		public bool IsSuccess
		{
			get
			{
				if (_response != null)
				{
					string result = _response.DocumentElement.
						SelectSingleNode("/results/result").InnerText;
					// The comparison is exact and case-sensitive: only the text true counts, so
					// True, any other text, or no reply gives false.
					return "true".Equals(result);
				}
				return false;
			}
		}

		//-------------------------------------------------------------------------------
		public Dictionary<string, string> Parameters
		{
			get
			{
				return _parameters;
			}
		}

		//-------------------------------------------------------------------------------
		public XmlDocument Response
		{
			get
			{
				return _response;
			}
		}

		//-------------------------------------------------------------------------------
		public string Result
		{
			get
			{
				// Unlike ErrorMessage, this returns null rather than an empty string when there is
				// no reply.
				if (_response != null)
				{
					return _response.DocumentElement.SelectSingleNode(
						"/results/result").InnerText;
				}
				return null;
			}
		}

		//-------------------------------------------------------------------------------
		public int Timeout
		{
			get
			{
				return _timeout;
			}
			set
			{
				_timeout = value;
			}
		}

		//-------------------------------------------------------------------------------
		public string Url
		{
			get
			{
				return _url;
			}
			set
			{
				_url = value;
			}
		}

		//-------------------------------------------------------------------------------
		public void DoGet()
		{
			// The parameters travel in the URL, and the shared Headers collection is attached as
			// it is.
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(
				GetRequestUri());
			request.Headers = _headers;
			request.Method = "GET";
			request.Timeout = _timeout * 1000;

			string data;
			// GetResponse throws WebException on a timeout or a non-success HTTP status, which
			// leaves Response unchanged.
			using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
			{
				Stream stream = response.GetResponseStream();
				StreamReader reader = new StreamReader(stream, _encoding);
				data = reader.ReadToEnd();
				reader.Close();
			}

			// An empty body keeps the previous Response, and text that is not XML makes LoadXml
			// throw.
			if (!string.IsNullOrEmpty(data))
			{
				_response = new XmlDocument();
				_response.XmlResolver = null;
				_response.LoadXml(data);
			}
		}

		//-------------------------------------------------------------------------------
		public void DoPost()
		{
			// Posts to the bare Url; the parameters go in the body instead of the query string.
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(_url);
			// ASCII is used for the body because GetQueryString has already URL-encoded each
			// value, so non-ASCII characters arrive as percent escapes. Keys are not encoded.
			byte[] buffer = Encoding.ASCII.GetBytes(GetQueryString());

			request.Headers = _headers;
			// The form content type is applied only when neither the request nor the supplied
			// headers already name one.
			if (string.IsNullOrEmpty(request.ContentType) &&
				string.IsNullOrEmpty(request.Headers.Get("Content-Type")))
				request.ContentType = "application/x-www-form-urlencoded";
			request.Method = "POST";
			request.ContentLength = buffer.Length;
			request.Timeout = _timeout * 1000;

			Stream stream = request.GetRequestStream();
			using (stream)
			{
				stream.Write(buffer, 0, buffer.Length);
			}

			string data;
			using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
			{
				stream = response.GetResponseStream();
				StreamReader reader = new StreamReader(stream, _encoding);
				data = reader.ReadToEnd();
				reader.Close();
			}

			if (!string.IsNullOrEmpty(data))
			{
				_response = new XmlDocument();
				_response.XmlResolver = null;
				_response.LoadXml(data);
			}
		}

		//-------------------------------------------------------------------------------
		public string GetQueryString()
		{
			// Joins key=value pairs with & in dictionary order, URL-encodes only the values, and
			// then trims the trailing &. Example: {mid: "a b", rid: "7"} gives mid=a+b&rid=7, and
			// an empty dictionary gives an empty string.
			StringBuilder builder = new StringBuilder();
			foreach (string key in _parameters.Keys)
			{
				string value = _parameters[key];
				value = System.Web.HttpUtility.UrlEncode(value, _encoding);
				builder.Append(key).Append("=").Append(value).Append("&");
			}
			return builder.ToString().Trim('&');
		}

		//-------------------------------------------------------------------------------
		public string GetRequestUri()
		{
			// Uses & when Url already contains ?, and ? otherwise. For example, page.php with
			// lid=X becomes page.php?lid=X; with no parameters the result ends in a bare ?.
			return _url + (_url.Contains("?") ? "&" : "?") + GetQueryString();
		}
	}
}
