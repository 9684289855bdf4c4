/*
 * Runs the tray-resident main form, a hidden window whose notify icon and context menu let the
 * user log in or out, show or hide the widget form, open the survey list in a browser, and quit.
 * On load it checks for an update and then logs in. Once logged in, it fetches user info and
 * survey notices, pushes them into the widget form, and starts a timer that repeats both fetches
 * every 600000 ms (ten minutes). Login state is shared through LoginUtility, which most paths
 * query first. A server error containing either of two specific messages clears the login, stops
 * the timer and rebuilds the ticker.
 */
#region -- Using ------------------------------------

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

using Gain.QVoice.Utilities;
using Gain.QVoice.Web;

#endregion

namespace Gain.QVoice
{
    /// <summary>
    /// [Q-VOICE finder [メイン] フォーム クラス] です。
    /// </summary>
    public partial class MainForm : BaseForm
    {
        #region -- Private Members --------------------------

        /// <summary>
        /// お知らせ受信中フラグです。
        /// </summary>
        private bool _isNotice = false;

        /// <summary>
        /// ログイン フォームです。
        /// </summary>
        private LoginForm _loginForm;

        /// <summary>
        /// ウィジェット フォームです。
        /// </summary>
        private WidgetForm _widgetForm;

        #endregion

        #region -- Constructors -----------------------------

        /// <summary>
        /// [Q-VOICE finder [メイン] フォーム クラス] の新しいインスタンスを初期化します。
        /// </summary>
        public MainForm()
        {
            // InitializeComponent must run first because it builds the notify icon, menu and timer
            // the handlers use; _Initialize then creates the login and widget forms, which must
            // exist before the Load event calls _Login.
            InitializeComponent();

            _Initialize();
        }

        #endregion

        #region -- Protected Methods ------------------------

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // components owns the notify icon, the context menu and the timer, so disposing it
            // removes the tray icon and stops the timer. Under Mono the notify icon does not join
            // components, so it is disposed here itself; else its finalizer hangs the exit.
            if (disposing && (components != null))
            {
                _notifyIcon.Dispose();
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region -- Private Methods --------------------------

        /// <summary>
        /// アンケート状態を確認します。
        /// </summary>
        private void _CheckSurveyStatus()
        {
            // Items and request URIs are kept as two parallel lists, one URI per ticker line, and
            // are handed together to SetTicker.
            List<string> items = new List<string>();
            List<string> requestUris = new List<string>();

            try
            {
                if (LoginUtility.IsLoggedIn())
                {
                    string mid = LoginUtility.GetMid();
                    if (!string.IsNullOrEmpty(mid))
                    {
                        GetLog().Debug("getting a list of survey notices from the server.");

                        SurveyNoticeStatusService snss = new SurveyNoticeStatusService(mid);
                        snss.DoGet();
                        if (snss.IsSuccess)
                        {
                            RedirectService csrs = new RedirectService(mid);
                            Hashtable[] array = snss.SurveyList;
                            foreach (Hashtable hashtable in array)
                            {
                                // アンケートの名前を取得します。
                                string surveyName = (string)hashtable["name"];
                                // Entries with an empty name are skipped. A missing name key
                                // yields null from the Hashtable, so Length throws, and the outer
                                // catch logs it without calling SetTicker for that round.
                                if (surveyName.Length > 0)
                                {
                                    string item = string.Empty;
                                    string requestUri = csrs.GetRequestUri();
                                    // The ticker line comes from a property template in which %s
                                    // is replaced by the survey name, so a template "New: %s" with
                                    // name "A" gives "New: A".
                                    item = GetProperty("Gain.QVoice.WidgetForm.Ticker.New");
                                    item = item.Replace("%s", surveyName);
                                    items.Add(item);
                                    requestUris.Add(requestUri);
                                }
                            }

                            if (items.Count > 0)
                            {
                                GetLog().Debug(items.Count + " new survey notice(s) found.");
                                // The third argument is true only here, when real notices exist;
                                // both placeholder paths pass false.
                                _widgetForm.SetTicker(requestUris, items, true);
                                _isNotice = true;
                            }
                            else
                            {
                                // With no notices, the ticker shows a comma-separated placeholder
                                // message. new string[n] yields n null URIs, so both lists keep
                                // the same length; for example, "x,y" becomes two items with two
                                // null URIs.
                                string message = GetProperty("Gain.QVoice.WidgetForm.Ticker.Message2");
                                string[] dummyItems = message.Split(',');
                                string[] dummyRequestUris = new string[dummyItems.Length];
                                items = new List<string>(dummyItems);
                                requestUris = new List<string>(dummyRequestUris);

                                _widgetForm.SetTicker(requestUris, items, false);
                            }
                        }
                        else
                        {
                            string message = snss.Result + ": " + snss.ErrorMessage;
                            GetLog().Error(message);

                            // Only these two server messages are treated as a lost login. Any
                            // other error is just logged, and the current login and timer are left
                            // as they are.
                            if (message.Contains("送信内容が不正です。") ||
                                message.Contains("お取扱いできません。"))
                            {
                                // The login is cleared and polling stopped, and then this method
                                // is called again so the ticker is rebuilt for the cleared login.
                                LoginUtility.SetLoginInfo(null, null);
                                _isNotice = false;
                                _surveyStatusTimer.Stop();
                                _CheckSurveyStatus();
                            }
                        }
                    }
                }
                else
                {
                    // Without a login, the same placeholder scheme as the empty-notice case is
                    // used, with a different message property.
                    string message = GetProperty("Gain.QVoice.WidgetForm.Ticker.Message1");
                    string[] dummyItems = message.Split(',');
                    string[] dummyRequestUris = new string[dummyItems.Length];
                    items = new List<string>(dummyItems);
                    requestUris = new List<string>(dummyRequestUris);

                    _widgetForm.SetTicker(requestUris, items, false);
                }
            }
            catch (Exception ex)
            {
                // Any exception from the services, the casts or the property lookup is logged with
                // its stack trace and not rethrown, so a timer tick or menu click does not end the
                // app.
                GetLog().Error(ex.Message);
                GetLog().Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// ユーザー情報を確認します。
        /// </summary>
        private void _CheckUserInfo()
        {
            // An empty name and zero points are what the widget shows when there is no login or
            // the request fails.
            string name = "";
            int point = 0;

            try
            {
                if (LoginUtility.IsLoggedIn())
                {
                    GetLog().Debug("getting a user information from the server.");

                    string mid = LoginUtility.GetMid();
                    UserInfoService uis = new UserInfoService(mid);
                    uis.DoGet();
                    if (uis.IsSuccess)
                    {
                        name = uis.Name;
                        // If Point is not an integer, int.Parse throws after name has already been
                        // set, so the widget shows the new name with zero points.
                        point = int.Parse(uis.Point);

                        GetLog().Debug("name: " + name);
                        GetLog().Debug("point: " + point);
                    }
                    else
                    {
                        string message = uis.Result + ": " + uis.ErrorMessage;
                        GetLog().Error(message);

                        if (message.Contains("送信内容が不正です。") ||
                            message.Contains("お取扱いできません。"))
                        {
                            // This is the same lost-login handling as in _CheckSurveyStatus; the
                            // name and point passed to the widget below keep their defaults here.
                            LoginUtility.SetLoginInfo(null, null);
                            _isNotice = false;
                            _surveyStatusTimer.Stop();
                            _CheckSurveyStatus();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GetLog().Error(ex.Message);
                GetLog().Error(ex.StackTrace);
            }

            // These calls sit outside the try so the widget is updated on every path, including
            // after an exception.
            _widgetForm.SetName(name);
            _widgetForm.SetPoint(point);
        }

        /// <summary>
        /// 初期化します。
        /// </summary>
        private void _Initialize()
        {
            _isNotice = false;
            _loginForm = new LoginForm();
            _widgetForm = new WidgetForm();
        }

        /// <summary>
        /// ログインします。
        /// </summary>
        private void _Login()
        {
            // まだログインしていない場合はログイン フォームを表示します。
            if (!LoginUtility.IsLoggedIn())
            {
                // ShowDialog is modal, so execution waits here until the login form closes; it is
                // skipped if the form is already visible.
                if (!_loginForm.Visible)
                {
                    _loginForm.ShowDialog(this);
                }
                _loginForm.Focus();
            }

            // ログインしている場合はウィジェット フォームを表示します。
            if (LoginUtility.IsLoggedIn())
            {
                // アカウント情報を確認します。
                _UpdateVersionInfo();
                // The second login test is needed because the dialog may have closed without a
                // login. User info is read before the survey check, and either call may clear the
                // login if the server rejects it.
                _CheckUserInfo();
                _CheckSurveyStatus();

                // 定期確認を実行します。
                if (!_surveyStatusTimer.Enabled)
                {
                    // The timer is started only once; later calls to _Login while it runs leave it
                    // as it is.
                    GetLog().Debug("starting a timer.");
                    _surveyStatusTimer.Start();
                }

                // ウィジェットを表示します。
                _widgetForm.Show();
            }
        }

        /// <summary>
        /// Q-VOICE finder の表示/非表示を選択した際の処理を行います。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _OnClickToolStripMenuItemDisplay
            (object sender, EventArgs e)
        {
            // Toggles the widget; the label set in _OnOpeningContextMenuStrip shows the user which
            // way it will go.
            if (_widgetForm.Visible)
            {
                _widgetForm.Hide();
            }
            else
            {
                _widgetForm.Show();
            }
        }

        /// <summary>
        /// ログイン/ログアウトを選択した際の処理を行います。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _OnClickToolStripMenuItemLogout
            (object sender, EventArgs e)
        {
            // Logging out clears the stored login and stops polling, then runs both checks again
            // so the widget's name, points and ticker are refreshed for the cleared login.
            if (LoginUtility.IsLoggedIn())
            {
                LoginUtility.SetLoginInfo(null, null);
                _isNotice = false;
                _surveyStatusTimer.Stop();
                _CheckUserInfo();
                _CheckSurveyStatus();
            }
            else
            {
                // When there is no login, this menu item acts as Login and opens the dialog
                // through _Login.
                _Login();
            }
        }

        /// <summary>
        /// Q-VOICE finder の終了 の処理を行います。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _OnClickToolStripMenuItemQuit
            (object sender, EventArgs e)
        {
            // Close ends the main form, and Dispose then releases the tray icon, menu and timer.
            Close();
        }

        /// <summary>
        /// アンケート一覧の表示 の処理を行います。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _OnClickToolStripMenuItemSurveyList
            (object sender, EventArgs e)
        {
            // This item is enabled only while logged in, as set in _OnOpeningContextMenuStrip. The
            // redirect URI for the member id is opened by starting an IExplore.exe process with
            // the URL as its argument.
            string mid = LoginUtility.GetMid();
            RedirectService rs = new RedirectService(mid);
            string url = rs.GetRequestUri();
            Process.Start("IExplore.exe", url);
        }

        /// <summary>
        /// フォームがロードされた場合の処理を行います。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _OnLoad(object sender, EventArgs e)
        {
            // 新しいバージョンがあれば更新します。
            LiveUpdateForm luf = new LiveUpdateForm();
            // The update check runs before login, and the update dialog is shown modally only when
            // an update is reported.
            luf.CheckUpdate();

            if (luf.IsUpdateAvailable)
            {
                luf.ShowDialog(this);
            }

            _Login();
            // DoEvents processes pending window messages. Hide is then queued with BeginInvoke
            // because Load runs before the form is first shown, and a direct Hide would be undone
            // by that showing.
            Application.DoEvents();

            // 表示が終わった後で、フォームを非表示にします。
            BeginInvoke(new MethodInvoker(Hide));
        }

        /// <summary>
        /// ノーティファイ アイコンをダブルクリックした際の処理を行います。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _OnMouseDoubleClickNotifyIcon
            (object sender, MouseEventArgs e)
        {
            // Double-clicking the tray icon only shows the widget and never hides it, unlike the
            // Display menu item.
            _widgetForm.Show();
        }

        /// <summary>
        /// コンテキスト メニュー ストリップを表示した場合の処理を行います。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _OnOpeningContextMenuStrip
            (object sender, System.ComponentModel.CancelEventArgs e)
        {
            // This runs each time the menu opens, so the labels match the current login and widget
            // state; the Logout item also serves as Login.
            if (LoginUtility.IsLoggedIn())
            {
                _toolStripMenuItemLogout.Text = "ログアウト";
                _toolStripMenuItemSurveyList.Enabled = true;
            }
            else
            {
                _toolStripMenuItemLogout.Text = "ログイン";
                _toolStripMenuItemSurveyList.Enabled = false;
            }

            if (_widgetForm.Visible)
            {
                _toolStripMenuItemDisplay.Text = "Q-VOICE finder の非表示";
            }
            else
            {
                _toolStripMenuItemDisplay.Text = "Q-VOICE finder の表示";
            }
        }

        /// <summary>
        /// アンケート状態チェックを行います。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _OnTickSurveyStatusTimer(object sender, EventArgs e)
        {
            // Both checks repeat on every tick. Because _CheckUserInfo may clear the login, the
            // survey check after it sees that result.
            _CheckUserInfo();
            _CheckSurveyStatus();
        }

        /// <summary>
        /// バージョンの情報を更新します。
        /// </summary>
        private void _UpdateVersionInfo()
        {
            try
            {
                if (LoginUtility.IsLoggedIn())
                {
                    // The install report is keyed by the license id rather than the member id, and
                    // it is posted each time _Login finds a login.
                    string licenseKey = LoginUtility.GetLid();
                    InstallService ins = new InstallService(licenseKey);
                    ins.DoPost();
                }
            }
            catch (Exception ex)
            {
                GetLog().Error(ex.Message);
                GetLog().Error(ex.StackTrace);
            }
        }

        #endregion
    }
}
