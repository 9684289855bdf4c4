/*
 * Shows a member's name, point total and a one-line ticker in a small always-on-top window.
 * SetTicker hands in the ticker lines with a parallel list of URIs, resets the position and starts
 * a timer. Every 5 seconds the tick handler moves the position on cyclically and redraws the line,
 * and a click opens the URI at that same position when there is one. A close by the user only
 * hides the window, so the instance keeps its state and can be shown again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

namespace Gain.QVoice
{
    /// <summary>
    /// ウィジェット フォーム
    /// </summary>
    public class WidgetForm : BaseForm
    {
        #region Field

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label _labelName;
        private System.Windows.Forms.Label _labelPoint;
        private System.Windows.Forms.Label _labelTicker;
        /// <summary>
        /// Built into the components container, so Dispose also disposes it; it runs only once
        /// SetTicker has started it.
        /// </summary>
        private System.Windows.Forms.Timer _tickerTimer;

        /// <summary>
        /// Shared position in _tickerItems and _tickerRequestUris, which are matched by index;
        /// SetTicker puts it back to 0.
        /// </summary>
        private int _tickerIndex;
        private List<string> _tickerItems = new List<string>();
        private List<string> _tickerRequestUris = new List<string>();

        #endregion

        #region Method

        /// <summary>
        ///  使用されているすべてのリソースをクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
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
            this.components = new System.ComponentModel.Container();
            this._labelName = new System.Windows.Forms.Label();
            this._labelPoint = new System.Windows.Forms.Label();
            this._labelTicker = new System.Windows.Forms.Label();
            this._tickerTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // _labelName
            // 
            this._labelName.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._labelName.Location = new System.Drawing.Point(8, 8);
            this._labelName.Name = "_labelName";
            this._labelName.Size = new System.Drawing.Size(264, 18);
            this._labelName.TabIndex = 0;
            // 
            // _labelPoint
            // 
            this._labelPoint.Location = new System.Drawing.Point(8, 30);
            this._labelPoint.Name = "_labelPoint";
            this._labelPoint.Size = new System.Drawing.Size(264, 18);
            this._labelPoint.TabIndex = 1;
            // 
            // _labelTicker
            // 
            this._labelTicker.AutoEllipsis = true;
            this._labelTicker.Location = new System.Drawing.Point(8, 56);
            this._labelTicker.Name = "_labelTicker";
            this._labelTicker.Size = new System.Drawing.Size(264, 36);
            this._labelTicker.TabIndex = 2;
            this._labelTicker.Click += new System.EventHandler(this._OnClickLabelTicker);
            // 
            // _tickerTimer
            // 
            this._tickerTimer.Interval = 5000;
            this._tickerTimer.Tick += new System.EventHandler(this._OnTickTickerTimer);
            // 
            // WidgetForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(280, 100);
            this.Controls.Add(this._labelTicker);
            this.Controls.Add(this._labelPoint);
            this.Controls.Add(this._labelName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WidgetForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Q-VOICE finder";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this._OnFormClosing);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// ティッカーの行を表示します。
        /// </summary>
        private void _ShowTickerItem()
        {
            // An empty list gives an empty label instead of an index into nothing.
            this._labelTicker.Text = this._tickerItems.Count > 0 ? this._tickerItems[this._tickerIndex] : string.Empty;
        }

        /// <summary>
        /// ティッカーがクリックされた時に呼び出されます。
        /// 表示中の行に URI があれば、ブラウザで開きます。
        /// </summary>
        /// <param name="sender">イベントのソース。</param>
        /// <param name="e">イベントのデータを含む EventArgs。</param>
        private void _OnClickLabelTicker(object sender, EventArgs e)
        {
            if (this._tickerIndex < this._tickerRequestUris.Count && this._tickerRequestUris[this._tickerIndex] != null)
            {
                Process.Start("IExplore.exe", this._tickerRequestUris[this._tickerIndex]);
            }
        }

        /// <summary>
        /// ウィンドウが閉じられる時に呼び出されます。
        /// ユーザーが閉じた場合は、非表示にするだけです。
        /// </summary>
        /// <param name="sender">イベントのソース。</param>
        /// <param name="e">イベントのデータを含む FormClosingEventArgs。</param>
        private void _OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close by the user is cancelled and turned into a hide; other reasons, such as
            // the application exiting, let the form close.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }

        /// <summary>
        /// ティッカーの次の行を表示します。
        /// </summary>
        /// <param name="sender">イベントのソース。</param>
        /// <param name="e">イベントのデータを含む EventArgs。</param>
        private void _OnTickTickerTimer(object sender, EventArgs e)
        {
            if (this._tickerItems.Count > 0)
            {
                // Wraps around: with 3 lines, index 2 becomes (2 + 1) % 3 = 0. With no lines the
                // index stays and the label is cleared.
                this._tickerIndex = (this._tickerIndex + 1) % this._tickerItems.Count;
            }
            this._ShowTickerItem();
        }

        /// <summary>
        /// 会員の名前を設定します。
        /// </summary>
        /// <param name="name">会員の名前。</param>
        public void SetName(string name)
        {
            // A null or empty name clears the label instead of showing the honorific " 様" on its
            // own.
            this._labelName.Text = string.IsNullOrEmpty(name) ? string.Empty : name + " 様";
        }

        /// <summary>
        /// 会員のポイントを設定します。
        /// </summary>
        /// <param name="point">ポイント。</param>
        public void SetPoint(int point)
        {
            // "#,0" groups thousands by the current culture, so 1200 gives "1,200 ポイント" where the
            // group separator is a comma.
            this._labelPoint.Text = point.ToString("#,0") + " ポイント";
        }

        /// <summary>
        /// ティッカーの行を設定します。
        /// </summary>
        /// <param name="requestUris">各行をクリックした時に開く URI (開かない行は null)。</param>
        /// <param name="items">ティッカーの行。</param>
        /// <param name="isNotice">新着アンケートのお知らせの場合は true。</param>
        public void SetTicker(List<string> requestUris, List<string> items, bool isNotice)
        {
            // The caller's lists are kept by reference, so later changes the caller makes to them
            // change what the ticker shows and opens.
            this._tickerRequestUris = requestUris;
            this._tickerItems = items;
            this._tickerIndex = 0;
            this._labelTicker.ForeColor = isNotice ? System.Drawing.Color.Blue : System.Drawing.Color.Black;
            this._labelTicker.Cursor = isNotice ? Cursors.Hand : Cursors.Default;
            this._ShowTickerItem();
            this._tickerTimer.Start();
        }

        #endregion

        #region Constructor

        /// <summary>
        /// <see cref="WidgetForm"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        public WidgetForm()
            : base()
        {
            this.InitializeComponent();
        }

        #endregion
    }
}
