/*
 * Checks a remote XML manifest for a newer version, then downloads and installs it. A caller
 * constructs the form and calls CheckUpdate, which fills the version labels and stores the chosen
 * entry's remote URL, local folder and version in fields. The Update button later reads those
 * fields to start an asynchronous WebClient download, with progress events driving the bar. When
 * the download finishes, a zip is extracted on a worker thread that swaps folders with a backup
 * and reports back through Invoke, while an exe or msi is launched and the application exits.
 * Closing is refused while that worker thread runs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Security.AccessControl;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Diagnostics;
using System.Threading;
using Ionic.Zip;
using Gain.QVoice.Properties;

namespace Gain.QVoice
{
    /// <summary>
    /// LiveUpdate フォーム
    /// </summary>
    public class LiveUpdateForm : BaseForm
    {
        #region Field

        /// <summary>
        /// Signature shared by _OnUpdateCompleted and _OnUpdateFailed, so the worker thread can
        /// pick either one and run it on the UI thread through Invoke.
        /// </summary>
        private delegate void UpdateCompletedDelegate();

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label _labelMessage;
        private System.Windows.Forms.Button _buttonUpdate;
        private System.Windows.Forms.Button _buttonCancel;
        private System.Windows.Forms.Label _labelBorderGray;
        private System.Windows.Forms.Label _labelBorderWhite;
        private System.Windows.Forms.Label _labelCurrentVersion;
        private System.Windows.Forms.Label _labelLatestVersion;
        private System.Windows.Forms.ProgressBar _progressBar;
        private System.Windows.Forms.Label _labelDownloadStatus;
        private System.Windows.Forms.Button _buttonOk;

        /// <summary>
        /// Dotted version string read from settings, such as "1.2.3", compared with manifest
        /// entries after its dots are removed.
        /// </summary>
        private string _currentVersion;
        private bool _isUpdateAvailable;
        /// <summary>
        /// Set from each manifest entry CheckUpdate visits; after a successful extraction it is
        /// saved as the application version.
        /// </summary>
        private string _latestVersion;
        /// <summary>
        /// Folder relative to the common application data parent, with '/' already turned into '\',
        /// that receives the extracted files.
        /// </summary>
        private string _localPath;
        private XmlDocument _manifest;
        /// <summary>
        /// Package URL; the text after its last '/' is used as the download file name in several
        /// places.
        /// </summary>
        private string _remoteUrl;
        /// <summary>
        /// Extraction worker; _OnFormClosing checks whether it is alive to block closing.
        /// </summary>
        private Thread _thread;
        /// <summary>
        /// Null until the Update button is clicked; _OnClickButtonCancel and _OnFormClosing check
        /// it before use.
        /// </summary>
        private WebClient _webClient;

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
            this._labelMessage = new System.Windows.Forms.Label();
            this._buttonUpdate = new System.Windows.Forms.Button();
            this._buttonCancel = new System.Windows.Forms.Button();
            this._labelBorderGray = new System.Windows.Forms.Label();
            this._labelBorderWhite = new System.Windows.Forms.Label();
            this._labelCurrentVersion = new System.Windows.Forms.Label();
            this._labelLatestVersion = new System.Windows.Forms.Label();
            this._progressBar = new System.Windows.Forms.ProgressBar();
            this._labelDownloadStatus = new System.Windows.Forms.Label();
            this._buttonOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _labelMessage
            // 
            this._labelMessage.AutoEllipsis = true;
            this._labelMessage.BackColor = System.Drawing.Color.Transparent;
            this._labelMessage.Location = new System.Drawing.Point(13, 33);
            this._labelMessage.Name = "_labelMessage";
            this._labelMessage.Size = new System.Drawing.Size(363, 42);
            this._labelMessage.TabIndex = 0;
            this._labelMessage.Text = "最新の更新情報を確認しています...";
            // 
            // _buttonUpdate
            // 
            this._buttonUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonUpdate.Location = new System.Drawing.Point(283, 230);
            this._buttonUpdate.Name = "_buttonUpdate";
            this._buttonUpdate.Size = new System.Drawing.Size(100, 27);
            this._buttonUpdate.TabIndex = 1;
            this._buttonUpdate.Text = "更新する";
            this._buttonUpdate.UseVisualStyleBackColor = true;
            this._buttonUpdate.Visible = false;
            this._buttonUpdate.Click += new System.EventHandler(this._OnClickButtonUpdate);
            // 
            // _buttonCancel
            // 
            this._buttonCancel.Location = new System.Drawing.Point(175, 230);
            this._buttonCancel.Name = "_buttonCancel";
            this._buttonCancel.Size = new System.Drawing.Size(100, 27);
            this._buttonCancel.TabIndex = 2;
            this._buttonCancel.Text = "キャンセル";
            this._buttonCancel.UseVisualStyleBackColor = true;
            this._buttonCancel.Visible = false;
            this._buttonCancel.Click += new System.EventHandler(this._OnClickButtonCancel);
            // 
            // _labelBorderGray
            // 
            this._labelBorderGray.BackColor = System.Drawing.Color.LightGray;
            this._labelBorderGray.Location = new System.Drawing.Point(0, 219);
            this._labelBorderGray.Name = "_labelBorderGray";
            this._labelBorderGray.Size = new System.Drawing.Size(392, 1);
            this._labelBorderGray.TabIndex = 3;
            // 
            // _labelBorderWhite
            // 
            this._labelBorderWhite.BackColor = System.Drawing.Color.White;
            this._labelBorderWhite.Location = new System.Drawing.Point(0, 220);
            this._labelBorderWhite.Name = "_labelBorderWhite";
            this._labelBorderWhite.Size = new System.Drawing.Size(392, 1);
            this._labelBorderWhite.TabIndex = 4;
            // 
            // _labelCurrentVersion
            // 
            this._labelCurrentVersion.AutoSize = true;
            this._labelCurrentVersion.BackColor = System.Drawing.Color.Transparent;
            this._labelCurrentVersion.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._labelCurrentVersion.Location = new System.Drawing.Point(13, 79);
            this._labelCurrentVersion.Name = "_labelCurrentVersion";
            this._labelCurrentVersion.Size = new System.Drawing.Size(154, 18);
            this._labelCurrentVersion.TabIndex = 5;
            this._labelCurrentVersion.Text = "現在のバージョン: %s";
            this._labelCurrentVersion.Visible = false;
            // 
            // _labelLatestVersion
            // 
            this._labelLatestVersion.AutoSize = true;
            this._labelLatestVersion.BackColor = System.Drawing.Color.Transparent;
            this._labelLatestVersion.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._labelLatestVersion.Location = new System.Drawing.Point(13, 102);
            this._labelLatestVersion.Name = "_labelLatestVersion";
            this._labelLatestVersion.Size = new System.Drawing.Size(154, 18);
            this._labelLatestVersion.TabIndex = 6;
            this._labelLatestVersion.Text = "最新のバージョン: %s";
            this._labelLatestVersion.Visible = false;
            // 
            // _progressBar
            // 
            this._progressBar.Enabled = false;
            this._progressBar.Location = new System.Drawing.Point(16, 103);
            this._progressBar.Name = "_progressBar";
            this._progressBar.Size = new System.Drawing.Size(360, 15);
            this._progressBar.TabIndex = 7;
            this._progressBar.Visible = false;
            // 
            // _labelDownloadStatus
            // 
            this._labelDownloadStatus.BackColor = System.Drawing.Color.Transparent;
            this._labelDownloadStatus.Location = new System.Drawing.Point(16, 121);
            this._labelDownloadStatus.Name = "_labelDownloadStatus";
            this._labelDownloadStatus.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this._labelDownloadStatus.Size = new System.Drawing.Size(360, 16);
            this._labelDownloadStatus.TabIndex = 8;
            this._labelDownloadStatus.Text = "0 / 0 バイト";
            this._labelDownloadStatus.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._labelDownloadStatus.Visible = false;
            // 
            // _buttonOk
            // 
            this._buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonOk.Location = new System.Drawing.Point(283, 230);
            this._buttonOk.Name = "_buttonOk";
            this._buttonOk.Size = new System.Drawing.Size(100, 27);
            this._buttonOk.TabIndex = 9;
            this._buttonOk.Text = "OK";
            this._buttonOk.UseVisualStyleBackColor = true;
            this._buttonOk.Visible = false;
            this._buttonOk.Click += new System.EventHandler(this._OnClickButtonOk);
            // 
            // LiveUpdateForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::Gain.QVoice.Properties.Resources.messageFormBkg;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(392, 266);
            this.Controls.Add(this._buttonOk);
            this.Controls.Add(this._labelDownloadStatus);
            this.Controls.Add(this._progressBar);
            this.Controls.Add(this._labelLatestVersion);
            this.Controls.Add(this._labelCurrentVersion);
            this.Controls.Add(this._labelBorderWhite);
            this.Controls.Add(this._labelBorderGray);
            this.Controls.Add(this._buttonCancel);
            this.Controls.Add(this._buttonUpdate);
            this.Controls.Add(this._labelMessage);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LiveUpdateForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Q-VOICE LiveUpdate";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this._OnFormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// 更新がダウンロード完了した時に呼び出されます。
        /// </summary>
        /// <param name="sender">イベントのソース。</param>
        /// <param name="e">イベントデータを含む AsyncCompletedEventArgs。</param>
        private void _DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            this._webClient.Dispose();
            // A cancelled download takes neither branch, so nothing more happens; only an
            // uncancelled error counts as a failure.
            if (!e.Cancelled && e.Error != null)
            {
                this._OnUpdateFailed();
            }
            else if (!e.Cancelled)
            {
                this._buttonCancel.Enabled = false;
                this._labelDownloadStatus.Visible = false;
                this._labelMessage.Text = GetProperty("Gain.QVoice.LiveUpdateForm.Message.5");
                this._progressBar.Style = ProgressBarStyle.Marquee;

                // Takes the text after the last '/': a URL ending in "/pkg/app.zip" yields
                // "app.zip", which also picks the branch below.
                var fileName = this._remoteUrl.Substring(this._remoteUrl.LastIndexOf('/') + 1);
                if (fileName.EndsWith(".zip"))
                {
                    // Extraction runs on its own thread and reports back through Invoke, so the UI
                    // stays responsive and _OnFormClosing can refuse to close while it runs.
                    this._thread = new Thread(this._ExtractUpdate);
                    this._thread.Start();
                }
                else if (fileName.EndsWith(".exe") || fileName.EndsWith(".msi"))
                {
                    // CommonAppDataPath ends in a folder named after the product version; removing
                    // that text leaves the shared parent folder, still ending in '\', where
                    // "temp\" holds the download.
                    var commonAppDataPath = Application.CommonAppDataPath.Replace(Application.ProductVersion, string.Empty);
                    fileName = commonAppDataPath + @"temp\" + fileName;
                    // The installer is started from the temp folder, and the application then
                    // exits at once.
                    Process.Start(fileName);
                    Application.Exit();
                }
            }
        }

        /// <summary>
        /// 更新ダウンロード中に変更された時に呼び出されます。
        /// </summary>
        /// <param name="sender">イベントのソース。</param>
        /// <param name="e">イベントデータを含む DownloadProgressChangedEventArgs。</param>
        private void _DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // ProgressPercentage runs from 0 to 100, which matches the progress bar's default
            // range.
            Int32 percentage = e.ProgressPercentage;
            Int64 received = e.BytesReceived;
            // The "#,###" format groups thousands, so 1234567 shows as "1,234,567", while 0
            // formats as an empty string.
            var bytesReceived = received.ToString("#,###");
            var totalBytesToReceive = e.TotalBytesToReceive.ToString("#,###");

            this._progressBar.Value = percentage;
            this._labelDownloadStatus.Text = bytesReceived + " / " + totalBytesToReceive + " バイト";
        }

        /// <summary>
        /// ダウンロードした更新を解凍をして、
        /// 解凍したファイルを元の位置に配置します。
        /// </summary>
        private void _ExtractUpdate()
        {
            var commonAppDataPath = Application.CommonAppDataPath.Replace(Application.ProductVersion, string.Empty);
            var tempPath = commonAppDataPath + @"temp\";
            var updatePath = tempPath + @"update\";
            var workingPath = commonAppDataPath + this._localPath;
            // The backup sits inside the update folder, so deleting that folder after success
            // removes the backup too.
            var backupPath = updatePath + "_backup";
            var fileName = tempPath + this._remoteUrl.Substring(this._remoteUrl.LastIndexOf('/') + 1);
            // Defaults to the success callback; the catch block switches it to the failure
            // callback.
            var delegater = new UpdateCompletedDelegate(this._OnUpdateCompleted);

            try
            {
                if (Directory.Exists(updatePath))
                {
                    // Clears leftovers from an earlier run, including any old _backup folder, so
                    // the extraction starts empty.
                    Directory.Delete(updatePath, true);
                }
                Directory.CreateDirectory(updatePath);

                using (ZipFile zip = ZipFile.Read(fileName))
                {
                    zip.ExtractExistingFile = ExtractExistingFileAction.OverwriteSilently;
                    zip.ExtractAll(updatePath);
                }

                // The zip must contain a top-level folder named like the zip without ".zip"
                // (app.zip gives update\app). If that folder is absent, no files are moved, yet
                // the version below is still recorded.
                var filePath = updatePath + this._remoteUrl.Substring(this._remoteUrl.LastIndexOf('/') + 1).Replace(".zip", string.Empty);
                if (Directory.Exists(filePath))
                {
                    var fileSystemAccessRules = new FileSystemAccessRule(
                        "Everyone",
                        FileSystemRights.FullControl,
                        InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                        PropagationFlags.None,
                        AccessControlType.Allow);

                    // Access-control calls are made only on the Win32NT platform.
                    var hasAccessControl = Environment.OSVersion.Platform == PlatformID.Win32NT;
                    var directoryInfo = new DirectoryInfo(filePath);
                    if (hasAccessControl)
                    {
                        // Grants Everyone full control, inherited by subfolders and files, before
                        // the move; the same rule is applied again to the folder at its new path.
                        var directorySecurity = directoryInfo.GetAccessControl();
                        directorySecurity.AddAccessRule(fileSystemAccessRules);
                        directoryInfo.SetAccessControl(directorySecurity);
                    }

                    // The existing folder is set aside as the backup first, because Directory.Move
                    // fails if the target already exists.
                    if (Directory.Exists(workingPath))
                    {
                        Directory.Move(workingPath, backupPath);
                    }
                    Directory.Move(filePath, workingPath);

                    directoryInfo = new DirectoryInfo(workingPath);
                    if (hasAccessControl)
                    {
                        var directorySecurity = directoryInfo.GetAccessControl();
                        directorySecurity.AddAccessRule(fileSystemAccessRules);
                        directoryInfo.SetAccessControl(directorySecurity);
                    }
                }

                if (Directory.Exists(updatePath))
                {
                    Directory.Delete(updatePath, true);
                }
                File.Delete(fileName);

                // The version is stored only after the files are in place, so the next CheckUpdate
                // compares against the new version.
                SetProperty("Gain.QVoice.Application.Version", this._latestVersion);
            }
            catch
            {
                // On any exception the backup, if one was made, replaces the working folder. A
                // partly moved working folder is deleted first so the move can succeed.
                if (Directory.Exists(backupPath))
                {
                    if (Directory.Exists(workingPath))
                    {
                        Directory.Delete(workingPath, true);
                    }
                    Directory.Move(backupPath, workingPath);
                }
                delegater = this._OnUpdateFailed;
            }

            // Invoke runs the chosen callback on the UI thread and waits for it, so the thread is
            // still alive during that call.
            this.Invoke(delegater);
        }

        /// <summary>
        /// "Cancel" ボタンがクリックされた時に呼び出されます。
        /// </summary>
        /// <param name="sender">イベントのソース。</param>
        /// <param name="e">イベントのデータを含む EventArgs。</param>
        private void _OnClickButtonCancel(object sender, EventArgs e)
        {
            if (this._webClient != null)
            {
                // Cancelling makes _DownloadFileCompleted see Cancelled and skip both the failure
                // and install paths.
                this._webClient.CancelAsync();
            }
            // Close raises FormClosing, so _OnFormClosing still decides whether the window
            // actually closes.
            this.Close();
        }

        /// <summary>
        /// "OK" ボタンがクリックされた時に呼び出されます。
        /// </summary>
        /// <param name="sender">イベントのソース。</param>
        /// <param name="e">イベントのデータを含む EventArgs。</param>
        private void _OnClickButtonOk(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// "Update" ボタンがクリックされた時に呼び出されます。
        /// </summary>
        /// <param name="sender">イベントのソース。</param>
        /// <param name="e">イベントのデータを含む EventArgs。</param>
        private void _OnClickButtonUpdate(object sender, EventArgs e)
        {
            this._buttonUpdate.Enabled = false;
            // The form switches from the version view to the progress view. The version labels
            // share the progress bar's area, so they are hidden.
            this._labelMessage.Text = GetProperty("Gain.QVoice.LiveUpdateForm.Message.4");
            this._labelCurrentVersion.Visible = false;
            this._labelLatestVersion.Visible = false;
            this._labelDownloadStatus.Visible = true;
            this._progressBar.Enabled = true;
            this._progressBar.Visible = true;

            try
            {
                this._webClient = new WebClient();
                this._webClient.DownloadProgressChanged += this._DownloadProgressChanged;
                this._webClient.DownloadFileCompleted += this._DownloadFileCompleted;
                // Replacing the version folder with "temp\" gives the same temp folder that
                // _DownloadFileCompleted and _ExtractUpdate build by another route. All three must
                // stay in step.
                var fileName = Application.CommonAppDataPath.Replace(Application.ProductVersion, @"temp\");
                Directory.CreateDirectory(fileName);
                fileName += this._remoteUrl.Substring(this._remoteUrl.LastIndexOf('/') + 1);

                // This returns at once; progress and completion arrive through the two handlers
                // attached above. Errors thrown before the download starts, such as a malformed
                // URL, land in the catch.
                this._webClient.DownloadFileAsync(new Uri(this._remoteUrl), fileName);
            }
            catch
            {
                this._OnUpdateFailed();
            }
        }

        /// <summary>
        /// 更新処理が完了したとき呼び出されます。
        /// </summary>
        private void _OnUpdateCompleted()
        {
            this._labelMessage.Text = GetProperty("Gain.QVoice.LiveUpdateForm.Message.6");
            // Final state: only OK remains, and the progress bar is hidden and disabled.
            this._buttonCancel.Visible = false;
            this._buttonUpdate.Visible = false;
            this._buttonOk.Visible = true;
            this._progressBar.Enabled = false;
            this._progressBar.Visible = false;
        }

        /// <summary>
        /// 更新処理が失敗したとき呼び出されます。
        /// </summary>
        private void _OnUpdateFailed()
        {
            // Reuses the completed layout, then replaces its message and hides the byte counter,
            // which _OnUpdateCompleted leaves alone.
            this._OnUpdateCompleted();
            this._labelDownloadStatus.Visible = false;
            this._labelMessage.Text = GetProperty("Gain.QVoice.LiveUpdateForm.Message.7");
        }

        /// <summary>
        /// ウィンドウが閉じられる時に呼び出されます。
        /// </summary>
        /// <param name="sender">イベントのソース。</param>
        /// <param name="e">イベントのデータを含む FormClosingEventArgs。</param>
        private void _OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // While extraction is moving folders, every close request is refused, including one
            // from the OK or Cancel buttons.
            if (this._thread != null && this._thread.IsAlive)
            {
                e.Cancel = true;
            }
            else
            {
                if (this._webClient != null && this._webClient.IsBusy)
                {
                    // During a download the user must confirm. OK cancels the download and lets
                    // the form close, while Cancel keeps the form open and the download running.
                    var result = MessageBox.Show(this, "更新を中断します。宜しいですか？", this.Text,
                        MessageBoxButtons.OKCancel);

                    if (result == DialogResult.OK)
                    {
                        if (this._webClient.IsBusy)
                        {
                            this._webClient.CancelAsync();
                        }
                    }
                    else
                    {
                        e.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// 更新があるかどうか確認をします。
        /// 更新がある場合は、"IsUpdateAvailable" プロパティが true になります。
        /// </summary>
        public void CheckUpdate()
        {
            // Reset first, so a failure anywhere below ends in the "no update" display.
            this._isUpdateAvailable = false;

            try
            {
                this._manifest = new XmlDocument();
                // With no resolver, the manifest's external DTDs and entities are not fetched.
                this._manifest.XmlResolver = null;
                var uri = GetProperty("Gain.QVoice.LiveUpdateForm.ManifestUrl");
                this._manifest.Load(uri);

                if (this._manifest != null)
                {
                    this._currentVersion = GetProperty("Gain.QVoice.Application.Version");
                    // The "%s" placeholder in the designer text is consumed here, so a second call
                    // finds nothing to replace.
                    this._labelCurrentVersion.Text = this._labelCurrentVersion.Text.Replace("%s", this._currentVersion);
                    // Versions are compared as integers made by removing dots: "1.2.3" becomes 123
                    // and "1.10.0" becomes 1100. Only the digit strings matter, not the segments.
                    var currentVersion = int.Parse(this._currentVersion.Replace(".", string.Empty));
                    
                    // Entries are scanned in document order, and the first newer one wins because
                    // of the break, so manifest order matters. If none is newer, _latestVersion
                    // holds the last entry's value.
                    var nodeList = this._manifest.DocumentElement.SelectNodes("/Versions/Version");
                    for (int i = 0, iCount = nodeList.Count; i < iCount; i++)
                    {
                        var element = nodeList.Item(i);
                        // The version comes from the element's first attribute, whatever that
                        // attribute is named.
                        this._latestVersion = element.Attributes[0].Value;
                        var version = int.Parse(this._latestVersion.Replace(".", string.Empty));

                        var diffVersion = version - currentVersion;
                        if (diffVersion > 0)
                        {
                            this._isUpdateAvailable = true;

                            this._localPath = element.SelectSingleNode("LocalPath").InnerText;
                            this._localPath = this._localPath.Replace("/", @"\");
                            this._remoteUrl = element.SelectSingleNode("RemoteUrl").InnerText;

                            this._labelLatestVersion.Text = this._labelLatestVersion.Text.Replace("%s", this._latestVersion);

                            // Differences of 100 or more use message 1 and smaller ones use
                            // message 2. For example, from 1.2.3 (123), version 2.3.0 (230) gives
                            // 107 and message 1, while 1.3.0 (130) gives 7 and message 2.
                            var propertyName = "Gain.QVoice.LiveUpdateForm.Message." + (diffVersion >= 100 ? "1" : "2");
                            this._labelMessage.Text = GetProperty(propertyName);

                            break;
                        }
                    }

                    if (this._isUpdateAvailable)
                    {
                        this._labelCurrentVersion.Visible = true;
                        this._labelLatestVersion.Visible = true;
                        this._buttonCancel.Visible = true;
                        this._buttonUpdate.Visible = true;
                    }
                }
            }
            catch
            {
            }

            // Reached after a normal scan or any swallowed exception; without an update, only OK
            // is offered.
            if (!this._isUpdateAvailable)
            {
                this._labelMessage.Text = GetProperty("Gain.QVoice.LiveUpdateForm.Message.3");
                this._buttonCancel.Visible = false;
                this._buttonUpdate.Visible = false;
                this._buttonOk.Visible = true;
            }
        }

        #endregion

        #region Property

        /// <summary>
        /// 更新があるかどうかを取得します。
        /// 更新がある場合は true、更新がない場合は false を返します。
        /// </summary>
        public bool IsUpdateAvailable
        {
            // Meaningful only after CheckUpdate has run; before that it is false.
            get { return this._isUpdateAvailable; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// <see cref="LiveUpdateForm"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        public LiveUpdateForm()
            : base()
        {
            // The constructor does not check for updates; the caller must call CheckUpdate before
            // showing the form.
            this.InitializeComponent();
        }

        #endregion
    }
}
