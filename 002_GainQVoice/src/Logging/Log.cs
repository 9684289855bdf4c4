/*
 * Static entry point for logging: each level method forwards to one shared Logger that is built
 * lazily on first use. GetLogger reads a logger class name and a level name from PropertyManager.
 * It then looks for an exported type with that simple name in the Q-VoiceLib assembly, and falls
 * back to FileLogger when the name is empty, no type matches, or creation fails. The level is set
 * only once, while the instance is first built, so later property changes have no effect.
 */
using System;

using Gain.QVoice.Utilities;

namespace Gain.QVoice.Logging
{
	//#########################################################################################################################
	public static class Log
	{
		//-------------------------------------------------------------------------------
		private static Logger _Logger;

		//-------------------------------------------------------------------------------
		public static void Debug(object message)
		{
			// Each of these wrappers goes through GetLogger, so the first call of any of them
			// triggers the lazy setup.
			GetLogger().Debug(message);
		}

		//-------------------------------------------------------------------------------
		public static void Error(object message)
		{
			GetLogger().Error(message);
		}

		//-------------------------------------------------------------------------------
		public static void Fatal(object message)
		{
			GetLogger().Fatal(message);
		}

		//-------------------------------------------------------------------------------
		public static Logger GetLogger()
		{
			// Null only until the first successful build; every later call returns the same
			// instance unchanged.
			if (_Logger == null)
			{
				string logLevel = null;
				// The load happens outside the try block below, so an exception here reaches the
				// caller, even when no class name is configured.
				System.Reflection.Assembly asm = System.Reflection.Assembly.Load(
					"Q-VoiceLib");

				string className = PropertyManager.GetProperty(
					"Gain.QVoice.Logging.Log.Class");
				logLevel = PropertyManager.GetProperty("Gain.QVoice.Logging.Log.Level");

				#region Attempt to dynamically load the logger class
				if (!string.IsNullOrEmpty(className))
				{
					try
					{
						// Matching uses the simple Name, not FullName, so the property holds a
						// bare class name, and the first exported type with that name wins.
						foreach (Type type in asm.GetExportedTypes())
						{
							if (type.Name.Equals(className))
							{
								_Logger = (Logger)asm.CreateInstance(type.FullName);
								break;
							}
						}
					}
					catch
					{
						// A failing constructor or cast lands here with _Logger still null, so the
						// FileLogger fallback below takes over.
						Console.WriteLine(className + " is not a subclass of Logger.");
					}
				}
				#endregion

				#region Fallback to the core loggers
				if (_Logger == null)
				{
					_Logger = new FileLogger();
				}
				#endregion

				#region Setting the log level
				if (!string.IsNullOrEmpty(logLevel))
				{
					logLevel = logLevel.ToUpper();
				}

				// A null, empty or unrecognised value, including ALL, falls to the default branch
				// and gives INFO. Upper-casing first lets a value such as warn match WARN.
				switch (logLevel)
				{
					case "DEBUG":
						_Logger.Level = Logger.DEBUG;
						break;
					case "INFO":
						_Logger.Level = Logger.INFO;
						break;
					case "WARN":
						_Logger.Level = Logger.WARN;
						break;
					case "ERROR":
						_Logger.Level = Logger.ERROR;
						break;
					case "FATAL":
						_Logger.Level = Logger.FATAL;
						break;
					case "OFF":
						_Logger.Level = Logger.OFF;
						break;
					default:
						_Logger.Level = Logger.INFO;
						break;
				}
				#endregion
			}
			return _Logger;
		}

		//-------------------------------------------------------------------------------
		public static void Info(object message)
		{
			GetLogger().Info(message);
		}

		//-------------------------------------------------------------------------------
		public static void Warn(object message)
		{
			GetLogger().Warn(message);
		}
	}
}
