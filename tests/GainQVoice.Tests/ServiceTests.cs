/*
 * Tests each web service and LoginUtility against the stub server that the shared StubFixture in
 * the "Stub" collection starts on port 18081. One test briefly points every service at a private
 * listener on port 18082 instead. The stub keeps install state between calls, so the install and
 * login tests put a member into a known state before they assert. Login state held by LoginUtility
 * is also shared, which is why some tests clear it first.
 */
using System;
using System.Collections;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;

using Gain.QVoice.Utilities;
using Gain.QVoice.Web;
using Xunit;

namespace Gain.QVoice.Tests
{
	//#########################################################################################################################
	[Collection("Stub")]
	public class ServiceTests
	{
		//-------------------------------------------------------------------------------
		private static readonly string TaroLid = LoginUtility.Encrypt("taro@example.com", "pass1234");
		/// <summary>
		/// Both lids come from the same Encrypt call that Login uses for the lid it saves, so a
		/// test can compare LoginUtility.GetLid against them.
		/// </summary>
		private static readonly string HanakoLid = LoginUtility.Encrypt("hanako@example.com", "hana5678");

		//-------------------------------------------------------------------------------
		[Fact]
		public void InstallAndUninstallDecideWhetherLoginAsksForEM005()
		{
			// Uninstalling first makes the test independent of earlier tests that may have left
			// this member installed on the stub.
			UninstallService uninstall = new UninstallService(HanakoLid);
			uninstall.DoGet();
			Assert.True(uninstall.IsSuccess);
			Assert.Equal("M0002", uninstall.Mid);

			// The stub now answers an uninstalled member's login with result false and errormsg
			// EM005.
			LoginService login = new LoginService(HanakoLid);
			login.DoGet();
			Assert.False(login.IsSuccess);
			Assert.Equal("false", login.Result);
			Assert.Equal("EM005", login.ErrorMessage);

			InstallService install = new InstallService(HanakoLid);
			install.DoPost();
			Assert.True(install.IsSuccess);
			Assert.Equal("M0002", install.Mid);

			login = new LoginService(HanakoLid);
			login.DoGet();
			Assert.True(login.IsSuccess);
			Assert.Equal("M0002", login.Mid);
			Assert.Equal(string.Empty, login.ErrorMessage);
		}

		//-------------------------------------------------------------------------------
		[Fact]
		public void LoginInstallsOnEM005ThenSavesLidAndMid()
		{
			// Uninstalling forces Login to meet EM005, so the assertions below show that it
			// installed, logged in again and stored the lid and mid.
			new UninstallService(HanakoLid).DoGet();

			LoginUtility.Login("hanako@example.com", "hana5678");

			Assert.Equal(HanakoLid, LoginUtility.GetLid());
			Assert.Equal("M0002", LoginUtility.GetMid());
		}

		//-------------------------------------------------------------------------------
		[Fact]
		public void LoginInstallsOnceAndGivesUpWhenTheServerStillAnswersEM005()
		{
			// A server that records no install: it answers EM005 to the first three logins.
			int logins = 0;
			// A separate listener on port 18082 lets the test count login requests without
			// touching the fixture's stub on 18081.
			HttpListener server = new HttpListener();
			server.Prefixes.Add("http://127.0.0.1:18082/");
			server.Start();
			new Thread(() =>
			{
				// GetContext throws once the finally block stops the listener, and the empty catch
				// lets this background thread end quietly.
				try
				{
					while (true)
					{
						HttpListenerContext context = server.GetContext();
						// Any request other than a login succeeds, and logins succeed only from
						// the fourth call on. Trace: login 1 gets EM005, the install succeeds, and
						// login 2 gets EM005 again, so Login throws with logins at 2, which proves
						// exactly one install and one retry.
						bool success = context.Request.Url.AbsolutePath != "/npLogin.php" || ++logins > 3;
						byte[] body = Encoding.UTF8.GetBytes("<results><result>" + (success ? "true" : "false") +
							"</result><errormsg>" + (success ? "" : "EM005") + "</errormsg><mid>M0001</mid></results>");
						context.Response.OutputStream.Write(body, 0, body.Length);
						context.Response.Close();
					}
				}
				catch (Exception)
				{
				}
			}) { IsBackground = true }.Start();
			// RemoteHost is a private static field on BaseService, swapped by reflection so
			// services call this listener. It is restored in finally so later tests reach the stub
			// again.
			FieldInfo remoteHost = typeof(BaseService).GetField("RemoteHost", BindingFlags.Static | BindingFlags.NonPublic);
			object host = remoteHost.GetValue(null);
			remoteHost.SetValue(null, "http://127.0.0.1:18082/");
			try
			{
				// Clearing the saved login makes IsLoggedIn reflect only the outcome of this call.
				LoginUtility.SetLoginInfo(null, null);
				Exception ex = Assert.Throws<Exception>(() => LoginUtility.Login("taro@example.com", "pass1234"));
				// The message joins the result and errormsg values as "result: errormsg".
				Assert.Equal("false: EM005", ex.Message);
				Assert.Equal(2, logins);
				Assert.False(LoginUtility.IsLoggedIn());
			}
			finally
			{
				remoteHost.SetValue(null, host);
				server.Stop();
			}
		}

		//-------------------------------------------------------------------------------
		[Fact]
		public void WrongPasswordIsRefused()
		{
			LoginUtility.SetLoginInfo(null, null);
			Exception ex = Assert.Throws<Exception>(() => LoginUtility.Login("taro@example.com", "wrong"));
			// Only the "false: " prefix is checked, so the test does not depend on which error
			// code the stub returns for a bad password.
			Assert.StartsWith("false: ", ex.Message);
			Assert.False(LoginUtility.IsLoggedIn());
		}

		//-------------------------------------------------------------------------------
		[Fact]
		public void LoginRetryKnowsTheMember()
		{
			LoginRetryService retry = new LoginRetryService("M0001");
			retry.DoGet();
			Assert.True(retry.IsSuccess);
		}

		//-------------------------------------------------------------------------------
		[Fact]
		public void UserInfoGivesNameAndPoints()
		{
			UserInfoService user = new UserInfoService("M0001");
			user.DoGet();
			Assert.Equal("山田 太郎", user.Name);
			Assert.Equal("1200", user.Point);
		}

		//-------------------------------------------------------------------------------
		[Fact]
		public void SurveyListGivesEverySurveyWithItsType()
		{
			SurveyListService list = new SurveyListService("M0001");
			list.DoGet();
			Hashtable[] surveys = list.SurveyList;
			// Each survey arrives as a Hashtable keyed by field name, and the ids are compared in
			// the order the service returns them.
			Assert.Equal(new[] { "101", "102", "103" }, surveys.Select(s => (string)s["id"]));
			Assert.Equal("通常アンケート", surveys[0]["type"]);
			Assert.Equal("サンドイッチ型アンケート", surveys[1]["type"]);
			Assert.Equal("50", surveys[0]["point"]);
			Assert.Equal("回答済み", surveys[2]["status"]);
			Assert.Equal("survey/101", surveys[0]["url"]);
		}

		//-------------------------------------------------------------------------------
		[Fact]
		public void SurveyNoticeStatusGivesTheNewSurveysOnly()
		{
			SurveyNoticeStatusService notices = new SurveyNoticeStatusService("M0001");
			notices.DoGet();
			Assert.Equal(new[] { "お弁当に関するアンケート", "休日の過ごし方アンケート" }, notices.SurveyList.Select(s => (string)s["name"]));
		}

		//-------------------------------------------------------------------------------
		[Fact]
		public void SurveyStatusGivesTheStatusOfOneSurvey()
		{
			SurveyStatusService status = new SurveyStatusService("M0001", "103");
			status.DoGet();
			Assert.Equal("回答済み", status.Status);
		}

		//-------------------------------------------------------------------------------
		[Fact]
		public void RedirectPageListsTheMembersSurveys()
		{
			// GetRequestUri only builds the URL. The page is fetched separately, with UTF-8
			// decoding so the Japanese survey names match.
			string uri = new RedirectService("M0001").GetRequestUri();
			string page = new WebClient { Encoding = Encoding.UTF8 }.DownloadString(uri);

			Assert.Equal("http://127.0.0.1:18081/npRedirect.php?mid=M0001", uri);
			Assert.Contains("通勤に関するアンケート", page);
		}

		//-------------------------------------------------------------------------------
		[Fact]
		public void UnknownMidIsRejected()
		{
			// M9999 is not a member known to the stub, so the response carries an error message
			// and no membname node.
			UserInfoService user = new UserInfoService("M9999");
			user.DoGet();
			Assert.False(user.IsSuccess);
			Assert.Equal("送信内容が不正です。", user.ErrorMessage);
			Assert.Null(user.Response.SelectSingleNode("/results/membname"));
		}
	}
}
