/*
 * Shows a fixed-size, always-on-top dialog with a bold title and a message, which exist only as
 * the text of two labels. Callers set ErrorTitle and ErrorMessage after construction and before
 * showing it. The OK button is also the AcceptButton, so Enter or a click closes it.
 */
using System;
using System.Windows.Forms;

namespace Gain.QVoice
{
    /// <summary>
    /// エラー メッセージ フォーム
    /// </summary>
    public class MessageForm : BaseForm
    {
        #region Field

        private System.Windows.Forms.Label _labelTitle;
        private System.Windows.Forms.Label _labelMessage;
        private System.Windows.Forms.Button _buttonOk;

        #endregion

        #region Method

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this._labelTitle = new System.Windows.Forms.Label();
            this._labelMessage = new System.Windows.Forms.Label();
            this._buttonOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _labelTitle
            // 
            this._labelTitle.BackColor = System.Drawing.Color.Transparent;
            this._labelTitle.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._labelTitle.Location = new System.Drawing.Point(13, 20);
            this._labelTitle.Name = "_labelTitle";
            this._labelTitle.Size = new System.Drawing.Size(363, 24);
            this._labelTitle.TabIndex = 0;
            // 
            // _labelMessage
            // 
            this._labelMessage.BackColor = System.Drawing.Color.Transparent;
            this._labelMessage.Location = new System.Drawing.Point(13, 54);
            this._labelMessage.Name = "_labelMessage";
            this._labelMessage.Size = new System.Drawing.Size(363, 60);
            this._labelMessage.TabIndex = 1;
            // 
            // _buttonOk
            // 
            this._buttonOk.Location = new System.Drawing.Point(283, 130);
            this._buttonOk.Name = "_buttonOk";
            this._buttonOk.Size = new System.Drawing.Size(100, 27);
            this._buttonOk.TabIndex = 2;
            this._buttonOk.Text = "OK";
            this._buttonOk.UseVisualStyleBackColor = true;
            this._buttonOk.Click += new System.EventHandler(this._OnClickButtonOk);
            // 
            // MessageForm
            // 
            this.AcceptButton = this._buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::Gain.QVoice.Properties.Resources.messageFormBkg;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(392, 170);
            this.Controls.Add(this._buttonOk);
            this.Controls.Add(this._labelMessage);
            this.Controls.Add(this._labelTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MessageForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Q-VOICE finder";
            this.TopMost = true;
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// "OK" ボタンがクリックされた時に呼び出されます。
        /// </summary>
        /// <param name="sender">イベントのソース。</param>
        /// <param name="e">イベントのデータを含む EventArgs。</param>
        private void _OnClickButtonOk(object sender, EventArgs e)
        {
            // Closing is the dialog's only action; no result is set for the caller.
            this.Close();
        }

        #endregion

        #region Property

        /// <summary>
        /// エラーのタイトルを取得または設定します。
        /// </summary>
        public string ErrorTitle
        {
            // Reads and writes the label text directly, so a value set before showing is what the
            // dialog displays.
            get { return this._labelTitle.Text; }
            set { this._labelTitle.Text = value; }
        }

        /// <summary>
        /// エラーのメッセージを取得または設定します。
        /// </summary>
        public string ErrorMessage
        {
            get { return this._labelMessage.Text; }
            set { this._labelMessage.Text = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// <see cref="MessageForm"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        public MessageForm()
            : base()
        {
            // Must run before ErrorTitle or ErrorMessage are used, since both work on labels that
            // are created only here.
            this.InitializeComponent();
        }

        #endregion
    }
}
