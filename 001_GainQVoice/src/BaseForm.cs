using System.Windows.Forms;
using Gain.QVoice.Logging;

namespace Gain.QVoice
{
    /// <summary>
    /// 各フォームの基底となるフォーム クラスです。
    /// </summary>
    public class BaseForm : Form
    {
        #region Method

        /// <summary>
        /// 設定値を取得します。
        /// </summary>
        /// <param name="key">設定のキー。</param>
        /// <returns>設定値。</returns>
        protected string GetProperty(string key)
        {
            return Utilities.PropertyManager.GetProperty(key);
        }

        /// <summary>
        /// 設定値を更新します。
        /// </summary>
        /// <param name="key">設定のキー。</param>
        /// <param name="value">設定値。</param>
        protected void SetProperty(string key, string value)
        {
            Utilities.PropertyManager.SetProperty(key, value);
        }

        /// <summary>
        /// ロガーを取得します。
        /// </summary>
        /// <returns>ロガー。</returns>
        protected Logger GetLog()
        {
            return Log.GetLogger();
        }

        #endregion
    }
}
