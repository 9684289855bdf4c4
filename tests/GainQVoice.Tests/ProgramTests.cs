using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using PropertyManager = Gain.QVoice.Utilities.PropertyManager;

using Gain.QVoice.Utilities;
using Gain.QVoice.Web;
using Xunit;

using static Gain.QVoice.Tests.StubFixture;

namespace Gain.QVoice.Tests
{
	//#########################################################################################################################
	[Collection("Stub")]
	public class ProgramTests
	{
		//-------------------------------------------------------------------------------
		private static readonly string TaroLid = LoginUtility.Encrypt("taro@example.com", "pass1234");
		private static readonly string DataPath = Application.CommonAppDataPath.Replace(Application.ProductVersion, string.Empty);

		//-------------------------------------------------------------------------------
		private static void PumpUntil(Func<bool> condition)
		{
			// Gives up silently after 20 seconds, and the assertions that follow report the
			// failure. DoEvents lets form events and WinForms timers run on this thread while it
			// waits.
			Stopwatch watch = Stopwatch.StartNew();
			while (!condition() && watch.Elapsed < TimeSpan.FromSeconds(20))
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
		}

		private static string[] BrowserOpened()
		{
			PumpUntil(() => File.Exists(BrowserLog));
			// Waits briefly after the file appears so its writer can finish. The file is then
			// deleted so the next check starts from no file.
			System.Threading.Thread.Sleep(200);
			string[] lines = File.ReadAllLines(BrowserLog);
			File.Delete(BrowserLog);
			return lines;
		}

		private static void UndoUpdates()
		{
			// Goes back to 1.0.0 with no temp or plugins folder, so the 1.0.1 package is offered
			// and installed from scratch.
			PropertyManager.SetProperty("Gain.QVoice.Application.Version", "1.0.0");
			foreach (string dir in new[] { "temp", "plugins" })
			{
				if (Directory.Exists(DataPath + dir))
					Directory.Delete(DataPath + dir, true);
			}
		}

		private static string Update(string remoteUrl)
		{
			using (LiveUpdateForm form = new LiveUpdateForm())
			{
				form.CheckUpdate();
				if (remoteUrl != null)
					typeof(LiveUpdateForm).GetField("_remoteUrl", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, remoteUrl);
				form.Show();
				Call(form, "_OnClickButtonUpdate", form, EventArgs.Empty);
				// The OK button becoming visible marks the end of the update, whether it succeeded
				// or failed; the message label then holds the outcome.
				PumpUntil(() => Get<Button>(form, "_buttonOk").Visible);
				return Get<Label>(form, "_labelMessage").Text;
			}
		}

		private static List<string> Ticker(WidgetForm widget)
		{
			return Get<List<string>>(widget, "_tickerItems");
		}

		private static void EnterLogin(LoginForm form, string email, string password)
		{
			Get<TextBox>(form, "_textBoxEmailAddress").Text = email;
			Get<TextBox>(form, "_textBoxPassword").Text = password;
			Call(form, "_OnKeyUpTextBoxPassword", form, new KeyEventArgs(Keys.Return));
		}

		//-------------------------------------------------------------------------------
		[Fact]
		public void StartOffersTheUpdateThenShowsTheWidgetFromTheTray()
		{
			LoginUtility.Login("taro@example.com", "pass1234");
			// 1.0.0 is below the offered 1.0.1, so the update must be offered at start; the
			// callback records whether it was.
			PropertyManager.SetProperty("Gain.QVoice.Application.Version", "1.0.0");
			bool offered = false;
			CloseWhenShown<LiveUpdateForm>(update => offered = update.IsUpdateAvailable);

			using (MainForm form = new MainForm())
			{
				form.Show();
				Application.DoEvents();

				WidgetForm widget = Get<WidgetForm>(form, "_widgetForm");
				Assert.True(offered);
				Assert.True(widget.Visible);
				Assert.False(form.Visible);
				widget.Dispose();
			}
		}

		//-------------------------------------------------------------------------------
		[Fact]
		public void LoginFormLogsInThroughEM005AndFillsFromTheSavedLogin()
		{
			LoginUtility.SetLoginInfo(null, null);
			// Removing the install record makes the server answer EM005 to the first login, which
			// the form has to get past.
			new UninstallService(TaroLid).DoGet();
			LoginForm form = new LoginForm();
			form.Show();
			// Return in the e-mail box only moves the focus to the password box.
			Call(form, "_OnKeyUpTextBoxEmailAddress", form, new KeyEventArgs(Keys.Return));
			Assert.True(Get<TextBox>(form, "_textBoxPassword").Focused);

			EnterLogin(form, "taro@example.com", "pass1234");

			Assert.Equal("M0001", LoginUtility.GetMid());
			Assert.Equal(TaroLid, LoginUtility.GetLid());
			Assert.True(form.IsDisposed);
			Assert.Equal(string.Empty, Get<TextBox>(form, "_textBoxPassword").Text);

			form = new LoginForm();
			// Calling the shown handler directly, without Show, is enough to fill both boxes from
			// the saved login.
			Call(form, "_OnShown", form, EventArgs.Empty);
			Assert.Equal("taro@example.com", Get<TextBox>(form, "_textBoxEmailAddress").Text);
			Assert.Equal("pass1234", Get<TextBox>(form, "_textBoxPassword").Text);
			form.Dispose();
		}

		//-------------------------------------------------------------------------------
		[Theory]
		[InlineData("", "pass1234", "1")]
		[InlineData("taro@example.com", "wrong", "4")]
		public void LoginFormShowsTheErrorFromTheSettings(string email, string password, string number)
		{
			// An empty e-mail address must give error 1 and a wrong password error 4. The dialog's
			// title and message come from the numbered settings keys, and the form stays open and
			// usable.
			LoginUtility.SetLoginInfo(null, null);
			string title = null, message = null;
			CloseWhenShown<MessageForm>(dialog => { title = dialog.ErrorTitle; message = dialog.ErrorMessage; });

			using (LoginForm form = new LoginForm())
			{
				form.Show();
				EnterLogin(form, email, password);

				Assert.Equal(PropertyManager.GetProperty("Gain.QVoice.LoginForm.Error.Title." + number), title);
				Assert.Equal(PropertyManager.GetProperty("Gain.QVoice.LoginForm.Error.Message." + number), message);
				Assert.True(form.Visible);
				Assert.True(Get<TextBox>(form, "_textBoxEmailAddress").Enabled);
				Assert.False(LoginUtility.IsLoggedIn());
			}
		}

		//-------------------------------------------------------------------------------
		[Fact]
		public void AfterLoginTheVersionIsPostedAndTheWidgetShowsTheMember()
		{
			// With the install record gone, the LoginService check below succeeds only because
			// _Login records the install again.
			new UninstallService(TaroLid).DoGet();
			LoginUtility.SetLoginInfo(TaroLid, "M0001");

			using (MainForm form = new MainForm())
			{
				Call(form, "_Login");

				LoginService login = new LoginService(TaroLid);
				login.DoGet();
				Assert.True(login.IsSuccess);
				WidgetForm widget = Get<WidgetForm>(form, "_widgetForm");
				Assert.True(widget.Visible);
				Assert.Equal("山田 太郎 様", Get<Label>(widget, "_labelName").Text);
				// The points are shown with grouping. The ticker has one line per new survey, and
				// a click links to the survey list page for the member's mid.
				Assert.Equal("1,200 ポイント", Get<Label>(widget, "_labelPoint").Text);
				Assert.Equal(new[] { "新着アンケート「お弁当に関するアンケート」が届いています。", "新着アンケート「休日の過ごし方アンケート」が届いています。" }, Ticker(widget));
				Assert.True(Get<Timer>(form, "_surveyStatusTimer").Enabled);

				Call(widget, "_OnClickLabelTicker", widget, EventArgs.Empty);
				Assert.Equal(new[] { "http://127.0.0.1:18081/npRedirect.php?mid=M0001" }, BrowserOpened());
				widget.Dispose();
			}
		}

		//-------------------------------------------------------------------------------
		[Fact]
		public void TrayMenuFollowsTheStateAndLogsOutAndIn()
		{
			LoginUtility.Login("taro@example.com", "pass1234");
			MainForm form = new MainForm();
			Call(form, "_Login");
			WidgetForm widget = Get<WidgetForm>(form, "_widgetForm");
			ToolStripMenuItem logout = Get<ToolStripMenuItem>(form, "_toolStripMenuItemLogout");
			ToolStripMenuItem surveyList = Get<ToolStripMenuItem>(form, "_toolStripMenuItemSurveyList");
			ToolStripMenuItem display = Get<ToolStripMenuItem>(form, "_toolStripMenuItemDisplay");
			// The menu texts and enabled states change only when the menu opens, so each state
			// change below is followed by this call.
			Action opening = () => Call(form, "_OnOpeningContextMenuStrip", form, new CancelEventArgs());

			opening();
			Assert.Equal("ログアウト", logout.Text);
			Assert.Equal("Q-VOICE finder の非表示", display.Text);
			surveyList.PerformClick();
			Assert.Equal(new[] { "http://127.0.0.1:18081/npRedirect.php?mid=M0001" }, BrowserOpened());

			logout.PerformClick();
			opening();
			Assert.False(LoginUtility.IsLoggedIn());
			Assert.Equal("ログイン", logout.Text);
			Assert.False(surveyList.Enabled);
			Assert.Equal(string.Empty, Get<Label>(widget, "_labelName").Text);
			// After logout the ticker falls back to the comma-separated Message1 setting and the
			// status timer stops. Clicking the ticker then opens nothing, which the file check
			// further down confirms.
			Assert.Equal(PropertyManager.GetProperty("Gain.QVoice.WidgetForm.Ticker.Message1").Split(','), Ticker(widget));
			Assert.False(Get<Timer>(form, "_surveyStatusTimer").Enabled);
			Call(widget, "_OnClickLabelTicker", widget, EventArgs.Empty);

			display.PerformClick();
			opening();
			Assert.False(widget.Visible);
			Assert.Equal("Q-VOICE finder の表示", display.Text);
			Call(form, "_OnMouseDoubleClickNotifyIcon", form, null);
			Assert.True(widget.Visible);

			// While logged out, the logout item opens the login form, and the callback logs in
			// through it.
			CloseWhenShown<LoginForm>(login => EnterLogin(login, "taro@example.com", "pass1234"));
			logout.PerformClick();
			Assert.True(LoginUtility.IsLoggedIn());
			Assert.Equal("山田 太郎 様", Get<Label>(widget, "_labelName").Text);
			Assert.False(File.Exists(BrowserLog));

			Get<ToolStripMenuItem>(form, "_toolStripMenuItemQuit").PerformClick();
			Assert.True(form.IsDisposed);
			widget.Dispose();
		}

		//-------------------------------------------------------------------------------
		[Fact]
		public void RefreshClearsTheLoginWhenTheServerNoLongerKnowsTheMember()
		{
			// M9999 is not a member on the server, so the first status refresh must log out, stop
			// the timer and reset the ticker.
			LoginUtility.SetLoginInfo(TaroLid, "M9999");

			using (MainForm form = new MainForm())
			{
				Timer timer = Get<Timer>(form, "_surveyStatusTimer");
				timer.Start();
				Call(form, "_OnTickSurveyStatusTimer", timer, EventArgs.Empty);

				Assert.False(LoginUtility.IsLoggedIn());
				Assert.False(timer.Enabled);
				Assert.Equal(PropertyManager.GetProperty("Gain.QVoice.WidgetForm.Ticker.Message1").Split(','), Ticker(Get<WidgetForm>(form, "_widgetForm")));
			}
		}

		//-------------------------------------------------------------------------------
		[Fact]
		public void LiveUpdateInstallsThePackageAndWritesTheVersion()
		{
			UndoUpdates();

			using (LiveUpdateForm form = new LiveUpdateForm())
			{
				form.CheckUpdate();
				Assert.True(form.IsUpdateAvailable);
				Assert.Equal("最新のバージョン: 1.0.1", Get<Label>(form, "_labelLatestVersion").Text);
			}
			// Message 6 reports success; the package's files land in the plugins folder, and the
			// new version is written to Properties.xml.
			Assert.Equal(PropertyManager.GetProperty("Gain.QVoice.LiveUpdateForm.Message.6"), Update(null));
			Assert.True(File.Exists(DataPath + "plugins/readme.txt"));
			XmlDocument dom = new XmlDocument();
			dom.Load(ResourceManager.GetResourceDirectory() + "Properties.xml");
			Assert.Equal("1.0.1", dom.SelectSingleNode("/Properties/Property[@key='Gain.QVoice.Application.Version']").InnerText);

			using (LiveUpdateForm form = new LiveUpdateForm())
			{
				form.CheckUpdate();
				Assert.False(form.IsUpdateAvailable);
				// Once 1.0.1 is installed, no update is offered and message 3 is shown.
				Assert.Equal(PropertyManager.GetProperty("Gain.QVoice.LiveUpdateForm.Message.3"), Get<Label>(form, "_labelMessage").Text);
			}
		}

		//-------------------------------------------------------------------------------
		[Fact]
		public void LiveUpdateSaysWhenTheDownloadOrTheInstallFails()
		{
			string failed = PropertyManager.GetProperty("Gain.QVoice.LiveUpdateForm.Message.7");
			UndoUpdates();

			// A failed download gives message 7 and leaves no temp/update folder behind.
			Assert.Equal(failed, Update("http://127.0.0.1:18081/update/Missing.zip"));
			Assert.False(Directory.Exists(DataPath + "temp/update"));

			// A plain file named plugins blocks the install folder, so the install fails. It is
			// deleted before the assertions so a failure doesn't leave it for later tests, and the
			// version must stay 1.0.0.
			File.WriteAllText(DataPath + "plugins", string.Empty);
			string message = Update(null);
			File.Delete(DataPath + "plugins");
			Assert.Equal(failed, message);
			Assert.Equal("1.0.0", PropertyManager.GetProperty("Gain.QVoice.Application.Version"));
		}
	}
}
