namespace Gain.QVoice
{
    partial class MainForm
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.NotifyIcon _notifyIcon;
        private System.Windows.Forms.ContextMenuStrip _contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem _toolStripMenuItemQuit;
        private System.Windows.Forms.ToolStripMenuItem _toolStripMenuItemDisplay;
        private System.Windows.Forms.ToolStripMenuItem _toolStripMenuItemLogout;
        private System.Windows.Forms.Timer _surveyStatusTimer;
        private System.Windows.Forms.ToolStripMenuItem _toolStripMenuItemSurveyList;

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this._notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this._contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._toolStripMenuItemLogout = new System.Windows.Forms.ToolStripMenuItem();
            this._toolStripMenuItemSurveyList = new System.Windows.Forms.ToolStripMenuItem();
            this._toolStripMenuItemDisplay = new System.Windows.Forms.ToolStripMenuItem();
            this._toolStripMenuItemQuit = new System.Windows.Forms.ToolStripMenuItem();
            this._surveyStatusTimer = new System.Windows.Forms.Timer(this.components);
            this._contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _notifyIcon
            // 
            this._notifyIcon.ContextMenuStrip = this._contextMenuStrip;
            this._notifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("_notifyIcon.Icon")));
            this._notifyIcon.Text = "Q-VOICE finder";
            this._notifyIcon.Visible = true;
            this._notifyIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this._OnMouseDoubleClickNotifyIcon);
            // 
            // _contextMenuStrip
            // 
            this._contextMenuStrip.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._toolStripMenuItemLogout,
            this._toolStripMenuItemSurveyList,
            this._toolStripMenuItemDisplay,
            this._toolStripMenuItemQuit});
            this._contextMenuStrip.Name = "_contextMenuStrip";
            this._contextMenuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this._contextMenuStrip.Size = new System.Drawing.Size(201, 114);
            this._contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this._OnOpeningContextMenuStrip);
            // 
            // _toolStripMenuItemLogout
            // 
            this._toolStripMenuItemLogout.Name = "_toolStripMenuItemLogout";
            this._toolStripMenuItemLogout.Size = new System.Drawing.Size(200, 22);
            this._toolStripMenuItemLogout.Text = "ログイン";
            this._toolStripMenuItemLogout.Click += new System.EventHandler(this._OnClickToolStripMenuItemLogout);
            // 
            // _toolStripMenuItemSurveyList
            // 
            this._toolStripMenuItemSurveyList.Name = "_toolStripMenuItemSurveyList";
            this._toolStripMenuItemSurveyList.Size = new System.Drawing.Size(200, 22);
            this._toolStripMenuItemSurveyList.Text = "アンケート一覧の表示";
            this._toolStripMenuItemSurveyList.Click += new System.EventHandler(this._OnClickToolStripMenuItemSurveyList);
            // 
            // _toolStripMenuItemDisplay
            // 
            this._toolStripMenuItemDisplay.Name = "_toolStripMenuItemDisplay";
            this._toolStripMenuItemDisplay.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.N)));
            this._toolStripMenuItemDisplay.ShowShortcutKeys = false;
            this._toolStripMenuItemDisplay.Size = new System.Drawing.Size(200, 22);
            this._toolStripMenuItemDisplay.Text = "Q-VOICE finder の表示";
            this._toolStripMenuItemDisplay.Click += new System.EventHandler(this._OnClickToolStripMenuItemDisplay);
            // 
            // _toolStripMenuItemQuit
            // 
            this._toolStripMenuItemQuit.Name = "_toolStripMenuItemQuit";
            this._toolStripMenuItemQuit.ShortcutKeyDisplayString = "";
            this._toolStripMenuItemQuit.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.X)));
            this._toolStripMenuItemQuit.ShowShortcutKeys = false;
            this._toolStripMenuItemQuit.Size = new System.Drawing.Size(200, 22);
            this._toolStripMenuItemQuit.Text = "Q-VOICE finder の終了";
            this._toolStripMenuItemQuit.Click += new System.EventHandler(this._OnClickToolStripMenuItemQuit);
            // 
            // _surveyStatusTimer
            // 
            this._surveyStatusTimer.Interval = 600000;
            this._surveyStatusTimer.Tick += new System.EventHandler(this._OnTickSurveyStatusTimer);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Load += new System.EventHandler(this._OnLoad);
            this._contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
