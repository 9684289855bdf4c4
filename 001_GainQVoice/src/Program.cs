using System;
using System.Windows.Forms;

namespace Gain.QVoice
{
    /// <summary>
    /// アプリケーションのエントリ ポイントを持つクラスです。
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Application.Run(new MainForm());
        }
    }
}
