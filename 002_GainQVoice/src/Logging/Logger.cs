/*
 * Base class for the loggers. It holds a numeric threshold, filters each message against it, and
 * formats one line with a timestamp, the process working set and the level name. It then hands
 * that line to the subclass's _Log. The per-level methods are thin wrappers over Log, so a
 * subclass only decides where the finished line goes.
 */
using System;
using System.Diagnostics;
using System.Text;

namespace Gain.QVoice.Logging
{
	//#########################################################################################################################
	public abstract class Logger
	{
		//-------------------------------------------------------------------------------
		public const int ALL   = 0;
		/// <summary>
		/// The values are ordered severities. A message passes only when its level is at least
		/// Level, so raising Level hides the lower ones; OFF sits above every level that a wrapper
		/// method sends.
		/// </summary>
		public const int DEBUG = 1;
		public const int INFO  = 2;
		public const int WARN  = 3;
		public const int ERROR = 4;
		public const int FATAL = 5;
		public const int OFF   = 6;

		//-------------------------------------------------------------------------------
		private int _level;

		//-------------------------------------------------------------------------------
		public int Level
		{
			get
			{
				return _level;
			}
			set
			{
				_level = value;
			}
		}

		//-------------------------------------------------------------------------------
		public void Debug(object message)
		{
			Log(message, DEBUG);
		}

		//-------------------------------------------------------------------------------
		public void Error(object message)
		{
			Log(message, ERROR);
		}

		//-------------------------------------------------------------------------------
		public void Fatal(object message)
		{
			Log(message, FATAL);
		}

		//-------------------------------------------------------------------------------
		public void Info(object message)
		{
			Log(message, INFO);
		}

		//-------------------------------------------------------------------------------
		public void Log(object message, int level)
		{
			// The message is dropped when the threshold is negative, when its level is OFF or
			// higher, or when its level is below the threshold. Example: with Level = WARN (3),
			// Info (2) is dropped and Error (4) passes. With Level = OFF (6), every level from 0
			// to 5 is below 6, so nothing is written.
			if (_level < ALL || level >= OFF || level < _level)
				return;

			StringBuilder buffer = new StringBuilder();

			buffer.Append("[");
			buffer.Append(DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));
			buffer.Append("] [");

			Process process = Process.GetCurrentProcess();
			// Integer division truncates to whole megabytes; for example, 157,286,400 bytes gives
			// 153,600 and then 150.
			long workingSet = (process.WorkingSet64 / 1024) / 1024;
			buffer.Append(workingSet);

			buffer.Append(" MB] [");

			// Any level not listed here, which includes INFO and ALL, is printed as INFO.
			switch (level)
			{
				case FATAL:
					buffer.Append("FATAL");
					break;
				case ERROR:
					buffer.Append("ERROR");
					break;
				case WARN:
					buffer.Append("WARN");
					break;
				case DEBUG:
					buffer.Append("DEBUG");
					break;
				default:
					buffer.Append("INFO");
					break;
			}

			buffer.Append("] ");

			// A null message still produces the bracketed prefix line. Otherwise the text is
			// trimmed of surrounding whitespace.
			if (message != null)
			{
				buffer.Append(message.ToString().Trim());
			}

			_Log(buffer.ToString());
		}

		//-------------------------------------------------------------------------------
		public void Warn(object message)
		{
			Log(message, WARN);
		}

		//-------------------------------------------------------------------------------
		protected abstract void _Log(object message);
	}
}
