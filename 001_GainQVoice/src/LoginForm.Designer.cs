using System.Drawing;

namespace Gain.QVoice
{
	partial class LoginForm
	{
		/// <summary>
		/// 必要なデザイナー変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.TextBox _textBoxEmailAddress;
		private System.Windows.Forms.TextBox _textBoxPassword;
		private System.Windows.Forms.PictureBox _pictureBoxCloseButton;
		private System.Windows.Forms.PictureBox _pictureBoxLoginButton;
		private System.Windows.Forms.PictureBox _pictureBoxLoginForm;
		private System.Windows.Forms.Label _labelEmailAddress;
		private System.Windows.Forms.Label _labelPassword;
		private System.Windows.Forms.Label _labelDescription;

		private Point _mousePoint;

		/// <summary>
		/// 使用されているリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this._textBoxEmailAddress = new System.Windows.Forms.TextBox();
			this._textBoxPassword = new System.Windows.Forms.TextBox();
			this._pictureBoxCloseButton = new System.Windows.Forms.PictureBox();
			this._pictureBoxLoginButton = new System.Windows.Forms.PictureBox();
			this._pictureBoxLoginForm = new System.Windows.Forms.PictureBox();
			this._labelEmailAddress = new System.Windows.Forms.Label();
			this._labelPassword = new System.Windows.Forms.Label();
			this._labelDescription = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this._pictureBoxCloseButton)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._pictureBoxLoginButton)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._pictureBoxLoginForm)).BeginInit();
			this.SuspendLayout();
			// 
			// _textBoxEmailAddress
			// 
			this._textBoxEmailAddress.AcceptsTab = true;
			this._textBoxEmailAddress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this._textBoxEmailAddress.BackColor = System.Drawing.Color.White;
			this._textBoxEmailAddress.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._textBoxEmailAddress.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._textBoxEmailAddress.ForeColor = System.Drawing.Color.Black;
			this._textBoxEmailAddress.Location = new System.Drawing.Point(127, 128);
			this._textBoxEmailAddress.MaxLength = 50;
			this._textBoxEmailAddress.Name = "_textBoxEmailAddress";
			this._textBoxEmailAddress.Size = new System.Drawing.Size(203, 16);
			this._textBoxEmailAddress.TabIndex = 0;
			this._textBoxEmailAddress.KeyUp += new System.Windows.Forms.KeyEventHandler(this._OnKeyUpTextBoxEmailAddress);
			// 
			// _textBoxPassword
			// 
			this._textBoxPassword.AcceptsReturn = true;
			this._textBoxPassword.AcceptsTab = true;
			this._textBoxPassword.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this._textBoxPassword.BackColor = System.Drawing.Color.White;
			this._textBoxPassword.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._textBoxPassword.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._textBoxPassword.ForeColor = System.Drawing.Color.Black;
			this._textBoxPassword.Location = new System.Drawing.Point(127, 168);
			this._textBoxPassword.MaxLength = 10;
			this._textBoxPassword.Name = "_textBoxPassword";
			this._textBoxPassword.Size = new System.Drawing.Size(203, 16);
			this._textBoxPassword.TabIndex = 1;
			this._textBoxPassword.UseSystemPasswordChar = true;
			this._textBoxPassword.KeyUp += new System.Windows.Forms.KeyEventHandler(this._OnKeyUpTextBoxPassword);
			// 
			// _pictureBoxCloseButton
			// 
			this._pictureBoxCloseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._pictureBoxCloseButton.BackColor = System.Drawing.Color.Transparent;
			this._pictureBoxCloseButton.ErrorImage = global::Gain.QVoice.Properties.Resources.loginCloseButton;
			this._pictureBoxCloseButton.Image = global::Gain.QVoice.Properties.Resources.loginCloseButton;
			this._pictureBoxCloseButton.InitialImage = global::Gain.QVoice.Properties.Resources.loginCloseButton;
			this._pictureBoxCloseButton.Location = new System.Drawing.Point(322, 15);
			this._pictureBoxCloseButton.Name = "_pictureBoxCloseButton";
			this._pictureBoxCloseButton.Size = new System.Drawing.Size(12, 12);
			this._pictureBoxCloseButton.TabIndex = 5;
			this._pictureBoxCloseButton.TabStop = false;
			this._pictureBoxCloseButton.Click += new System.EventHandler(this._OnClickPictureBoxCloseButton);
			// 
			// _pictureBoxLoginButton
			// 
			this._pictureBoxLoginButton.BackColor = System.Drawing.Color.Transparent;
			this._pictureBoxLoginButton.BackgroundImage = global::Gain.QVoice.Properties.Resources.loginButton1;
			this._pictureBoxLoginButton.ErrorImage = null;
			this._pictureBoxLoginButton.InitialImage = null;
			this._pictureBoxLoginButton.Location = new System.Drawing.Point(236, 205);
			this._pictureBoxLoginButton.Name = "_pictureBoxLoginButton";
			this._pictureBoxLoginButton.Size = new System.Drawing.Size(99, 30);
			this._pictureBoxLoginButton.TabIndex = 5;
			this._pictureBoxLoginButton.TabStop = false;
			this._pictureBoxLoginButton.Click += new System.EventHandler(this._OnClickPictureBoxLoginButton);
			this._pictureBoxLoginButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this._OnMouseDownPictureBoxLoginButton);
			this._pictureBoxLoginButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this._OnMouseUpPictureBoxLoginButton);
			// 
			// _pictureBoxLoginForm
			// 
			this._pictureBoxLoginForm.BackColor = System.Drawing.Color.Transparent;
			this._pictureBoxLoginForm.Dock = System.Windows.Forms.DockStyle.Fill;
			this._pictureBoxLoginForm.ErrorImage = global::Gain.QVoice.Properties.Resources.loginForm;
			this._pictureBoxLoginForm.Image = global::Gain.QVoice.Properties.Resources.loginForm;
			this._pictureBoxLoginForm.InitialImage = global::Gain.QVoice.Properties.Resources.loginForm;
			this._pictureBoxLoginForm.Location = new System.Drawing.Point(0, 0);
			this._pictureBoxLoginForm.Name = "_pictureBoxLoginForm";
			this._pictureBoxLoginForm.Size = new System.Drawing.Size(350, 250);
			this._pictureBoxLoginForm.TabIndex = 6;
			this._pictureBoxLoginForm.TabStop = false;
			this._pictureBoxLoginForm.MouseMove += new System.Windows.Forms.MouseEventHandler(this._OnMouseMovePictureBoxLoginForm);
			this._pictureBoxLoginForm.MouseDown += new System.Windows.Forms.MouseEventHandler(this._OnMouseDownPictureBoxLoginForm);
			// 
			// _labelEmailAddress
			// 
			this._labelEmailAddress.AutoSize = true;
			this._labelEmailAddress.BackColor = System.Drawing.Color.FromArgb(246, 246, 246);
			this._labelEmailAddress.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._labelEmailAddress.Location = new System.Drawing.Point(27, 126);
			this._labelEmailAddress.Name = "_labelEmailAddress";
			this._labelEmailAddress.Size = new System.Drawing.Size(93, 18);
			this._labelEmailAddress.TabIndex = 3;
			this._labelEmailAddress.Text = "メールアドレス:";
			// 
			// _labelPassword
			// 
			this._labelPassword.AutoSize = true;
			this._labelPassword.BackColor = System.Drawing.Color.FromArgb(242, 242, 242);
			this._labelPassword.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._labelPassword.Location = new System.Drawing.Point(48, 166);
			this._labelPassword.Name = "_labelPassword";
			this._labelPassword.Size = new System.Drawing.Size(72, 18);
			this._labelPassword.TabIndex = 4;
			this._labelPassword.Text = "パスワード:";
			// 
			// _labelDescription
			// 
			this._labelDescription.AutoSize = true;
			this._labelDescription.BackColor = System.Drawing.Color.FromArgb(249, 249, 249);
			this._labelDescription.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._labelDescription.Location = new System.Drawing.Point(23, 74);
			this._labelDescription.Name = "_labelDescription";
			this._labelDescription.Size = new System.Drawing.Size(263, 36);
			this._labelDescription.TabIndex = 2;
			this._labelDescription.Text = "Q-VOICE で登録している\r\nメールアドレスとパスワードを入力して下さい。";
			// 
			// LoginForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 14F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Lime;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.ClientSize = new System.Drawing.Size(350, 250);
			this.Controls.Add(this._labelDescription);
			this.Controls.Add(this._labelPassword);
			this.Controls.Add(this._labelEmailAddress);
			this.Controls.Add(this._textBoxPassword);
			this.Controls.Add(this._pictureBoxLoginButton);
			this.Controls.Add(this._pictureBoxCloseButton);
			this.Controls.Add(this._textBoxEmailAddress);
			this.Controls.Add(this._pictureBoxLoginForm);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.ImeMode = System.Windows.Forms.ImeMode.Off;
			this.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LoginForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Q-Voice finder ログイン";
			this.TopMost = true;
			this.TransparencyKey = System.Drawing.Color.Lime;
			this.Shown += new System.EventHandler(this._OnShown);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this._OnFormClosed);
			((System.ComponentModel.ISupportInitialize)(this._pictureBoxCloseButton)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._pictureBoxLoginButton)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._pictureBoxLoginForm)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
