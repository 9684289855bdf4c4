/*
 * Runs a borderless login window. When the window is shown, saved credentials from
 * LoginUtility.GetLoginInfo prefill the fields. Clicking the login button (or pressing Return in
 * the password box) calls LoginUtility.Login: on success the form closes, and on failure a
 * MessageForm shows an error title and message chosen from the exception text. The background
 * picture drags the window using _mousePoint, which MouseDown sets and MouseMove reads. Closing
 * the form clears both text boxes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Gain.QVoice.Utilities;

namespace Gain.QVoice
{
	/// <summary>
	/// ログイン画面フォームです。
	/// </summary>
	public partial class LoginForm : BaseForm
	{
		#region コンストラクタ

		/// <summary>
		/// このメソッドは、<see cref="LoginForm"/> クラスの新しいインスタンスを初期化します。
		/// </summary>
		public LoginForm()
		{
			InitializeComponent();
		}

		#endregion

		#region Private メソッド

		/// <summary>
		/// 閉じるボタンがクリックされたときに発生するイベントです。
		/// </summary>
		/// <param name="sender">イベント・ソース</param>
		/// <param name="e">イベント引数</param>
		private void _OnClickPictureBoxCloseButton(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// ログインボタンがクリックされたときに発生するイベントです。
		/// </summary>
		/// <param name="sender">イベント・ソース</param>
		/// <param name="e">イベント引数</param>
		private void _OnClickPictureBoxLoginButton(object sender, EventArgs e)
		{
			// The inputs stay disabled while the synchronous login and any error dialog run, so a
			// second submit cannot start; they are re-enabled at the end.
			this._textBoxEmailAddress.Enabled = false;
			this._textBoxPassword.Enabled = false;
			this._pictureBoxLoginButton.Enabled = false;
			string loginErrorTitle = string.Empty;
			string loginErrorMessage = string.Empty;
			string loginEmailAddress = this._textBoxEmailAddress.Text;
			string loginPassword = this._textBoxPassword.Text;
			// If either field is empty, the login call is skipped and message set 1 is used.
			if (string.IsNullOrEmpty(loginEmailAddress) || string.IsNullOrEmpty(loginPassword))
			{
				loginErrorTitle = this.GetProperty("Gain.QVoice.LoginForm.Error.Title.1");
				loginErrorMessage = this.GetProperty("Gain.QVoice.LoginForm.Error.Message.1");
			}
			else
			{
				try
				{
					LoginUtility.Login(loginEmailAddress, loginPassword);
					// On success no error text is set, so no dialog appears. The re-enable steps
					// below still run after Close.
					this.Close();
				}
				catch (Exception loginException)
				{
					loginErrorMessage = loginException.Message;
					this.GetLog().Error(loginErrorMessage);
					// The checks run in order on fragments of the exception message. The first
					// group selects property set 2, the second group set 3, and any other failure
					// set 4. The raw message is logged before it is replaced.
					if (loginErrorMessage.Contains("操作はタイムアウトになりました") ||
						loginErrorMessage.Contains("サーバーを使用できません") ||
						loginErrorMessage.Contains("サーバーによってプロトコル違反が発生しました") ||
						loginErrorMessage.Contains("リモート サーバーがエラーを返しました"))
					{
						loginErrorTitle = this.GetProperty("Gain.QVoice.LoginForm.Error.Title.2");
						loginErrorMessage = this.GetProperty("Gain.QVoice.LoginForm.Error.Message.2");
					}
					else if (loginErrorMessage.Contains("リモート名を解決できませんでした") ||
						loginErrorMessage.Contains("リモート サーバーに接続できません"))
					{
						loginErrorTitle = this.GetProperty("Gain.QVoice.LoginForm.Error.Title.3");
						loginErrorMessage = this.GetProperty("Gain.QVoice.LoginForm.Error.Message.3");
					}
					else
					{
						loginErrorTitle = this.GetProperty("Gain.QVoice.LoginForm.Error.Title.4");
						loginErrorMessage = this.GetProperty("Gain.QVoice.LoginForm.Error.Message.4");
					}
				}
			}

			// エラーがある場合は、エラーを表示
			if (!string.IsNullOrEmpty(loginErrorMessage))
			{
				// The dialog is modal to this form, so the controls are re-enabled only after it
				// is dismissed.
				MessageForm loginErrorForm = new MessageForm();
				loginErrorForm.ErrorTitle = loginErrorTitle;
				loginErrorForm.ErrorMessage = loginErrorMessage;
				loginErrorForm.ShowDialog(this);
			}
			this._textBoxEmailAddress.Enabled = true;
			this._textBoxPassword.Enabled = true;
			this._pictureBoxLoginButton.Enabled = true;
		}

		/// <summary>
		/// ログイン画面が閉じた時に発生するイベントです。
		/// </summary>
		/// <param name="sender">イベント・ソース</param>
		/// <param name="e">イベント引数</param>
		private void _OnFormClosed(object sender, FormClosedEventArgs e)
		{
			// Clearing both fields on close means the password does not stay in the controls after
			// the window closes.
			this._textBoxEmailAddress.Text = string.Empty;
			this._textBoxPassword.Text = string.Empty;
		}

		/// <summary>
		/// メールアドレス入力テキストボックス上でキーを離したときに発生するイベントです。
		/// </summary>
		/// <param name="sender">イベント・ソース</param>
		/// <param name="e">イベント引数</param>
		private void _OnKeyUpTextBoxEmailAddress(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				this._textBoxPassword.Focus();
			}
		}

		/// <summary>
		/// パスワード入力テキストボックス上でキーを離したときに発生するイベントです。
		/// </summary>
		/// <param name="sender">イベント・ソース</param>
		/// <param name="e">イベント引数</param>
		private void _OnKeyUpTextBoxPassword(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				// Simulates a full button press with a null MouseEventArgs. This works only
				// because the press and release handlers ignore their event argument.
				this._OnMouseDownPictureBoxLoginButton(sender, null);
				this._OnClickPictureBoxLoginButton(sender, e);
				this._OnMouseUpPictureBoxLoginButton(sender, null);
			}
		}

		/// <summary>
		/// ログインボタンが押された時に発生するイベントです。
		/// </summary>
		/// <param name="sender">イベント・ソース</param>
		/// <param name="e">イベント引数</param>
		private void _OnMouseDownPictureBoxLoginButton(object sender, MouseEventArgs e)
		{
			// Sets Image over the unchanged BackgroundImage (loginButton1) to show the pressed
			// state. The release handler puts loginButton1 back.
			this._pictureBoxLoginButton.Image = global::Gain.QVoice.Properties.Resources.loginButton2;
		}

		/// <summary>
		/// ログイン画面上でマウスドラッグした時に発生するイベントです。
		/// </summary>
		/// <param name="sender">イベント・ソース</param>
		/// <param name="e">イベント引数</param>
		private void _OnMouseDownPictureBoxLoginForm(object sender, MouseEventArgs e)
		{
			if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
			{
				// Records the press point in the background picture's client coordinates, which
				// equal form coordinates because it fills the form.
				this._mousePoint = new Point(e.X, e.Y);
			}
		}

		/// <summary>
		/// ログイン画面上でマウスが動いた時に発生するイベントです。
		/// </summary>
		/// <param name="sender">イベント・ソース</param>
		/// <param name="e">イベント引数</param>
		private void _OnMouseMovePictureBoxLoginForm(object sender, MouseEventArgs e)
		{
			if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
			{
				// Example: pressed at (10,10), cursor now at (15,12), so Left grows by 5 and Top
				// by 2. The form then follows the cursor, which brings the client point back near
				// (10,10) for the next move.
				this.Left += (e.X - this._mousePoint.X);
				this.Top += (e.Y - this._mousePoint.Y);
			}
		}

		/// <summary>
		/// ログインボタンが押されて、戻った時に発生するイベントです。
		/// </summary>
		/// <param name="sender">イベント・ソース</param>
		/// <param name="e">イベント引数</param>
		private void _OnMouseUpPictureBoxLoginButton(object sender, MouseEventArgs e)
		{
			this._pictureBoxLoginButton.Image = global::Gain.QVoice.Properties.Resources.loginButton1;
		}

		/// <summary>
		/// ログイン画面が表示された時に発生するイベントです。
		/// </summary>
		/// <param name="sender">イベント・ソース</param>
		/// <param name="e">イベント引数</param>
		private void _OnShown(object sender, EventArgs e)
		{
			string[] loginInformation = LoginUtility.GetLoginInfo();
			// The fields are filled only when exactly two values come back; a null result or any
			// other length leaves them unchanged.
			if (loginInformation != null && loginInformation.Length == 2)
			{
				this._textBoxEmailAddress.Text = loginInformation[0];
				this._textBoxPassword.Text = loginInformation[1];
			}
			this._textBoxEmailAddress.Focus();
		}

		#endregion
	}
}
