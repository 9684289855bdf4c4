/*
 * Logger that appends each formatted line to a text file. The parameterless constructor builds a
 * per-day path under the common application data folder and creates the logs directory if needed;
 * the other constructor takes any path exactly as given. Each _Log call makes sure the file
 * exists, then opens it, appends one line and closes it again.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Environment = System.Environment;

namespace Gain.QVoice.Logging
{
	//#########################################################################################################################
	public class FileLogger : Logger
	{
		//-------------------------------------------------------------------------------
		private string _path = null;

		//-------------------------------------------------------------------------------
		public string Path
		{
			get
			{
				return _path;
			}
			set
			{
				_path = value;
			}
		}

		//-------------------------------------------------------------------------------
		public FileLogger()
		{
			Environment.SpecialFolder commonApplicationData = Environment.SpecialFolder.CommonApplicationData;
			string tempPath = Environment.GetFolderPath(commonApplicationData).ToString();

			string logsPath = "";

			// The result has the form <CommonApplicationData>\<CompanyName>\<ProductName>\logs\
			// and keeps the trailing separator, so the file name can be appended directly.
			logsPath = @tempPath + "\\" + @Application.CompanyName + "\\" + 
						@Application.ProductName + "\\logs\\";


			if (!Directory.Exists(logsPath))
			{
				Directory.CreateDirectory(logsPath);
			}

			// The yyyyMMdd stamp is fixed here at construction, so an instance that lives past
			// midnight keeps writing to the file named for the day it was created.
			_path = logsPath + Application.ProductName + DateTime.Now.ToString("yyyyMMdd") + ".log";
		}

		//-------------------------------------------------------------------------------
		public FileLogger(string path)
		{
			_path = path;
		}

		//-------------------------------------------------------------------------------
		protected override void _Log(object message)
		{
			// The writer returned by CreateText is disposed at once. This leaves an empty file,
			// which the append below then opens.
			if (!File.Exists(_path))
			{
				using (File.CreateText(_path))
				{
				};
			}
			if (File.Exists(_path))
			{
				using (StreamWriter writer = File.AppendText(_path))
				{
					writer.WriteLine(message);
				}
			}
		}
	}
}
