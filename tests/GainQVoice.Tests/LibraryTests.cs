/*
 * Checks the library's logging, settings, resource and saved-login helpers against the real files
 * they read and write. The tests share static state: the cached logger, the settings in
 * Properties.xml and the saved login. They therefore sit in the "Stub" collection, which xUnit
 * runs one test at a time, together with the form tests.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;

using Gain.QVoice.Logging;
using Gain.QVoice.Utilities;
using Xunit;

namespace Gain.QVoice.Tests
{
	//#########################################################################################################################
	[Collection("Stub")]
	public class LibraryTests
	{
		//-------------------------------------------------------------------------------
		private static Logger NewLogger(string className, string level)
		{
			PropertyManager.SetProperty("Gain.QVoice.Logging.Log.Class", className);
			PropertyManager.SetProperty("Gain.QVoice.Logging.Log.Level", level);
			// Clears the private static _Logger so the next GetLogger builds a new logger from the
			// two settings just written instead of returning the earlier one.
			typeof(Log).GetField("_Logger", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
			return Log.GetLogger();
		}

		//-------------------------------------------------------------------------------
		[Fact]
		public void LogWritesDatedLinesIntoTheLogsFolder()
		{
			Logger logger = NewLogger("FileLogger", "INFO");
			string path = ((FileLogger)logger).Path;
			// A fresh GUID picks out this run's lines among earlier ones in the same log file.
			string marker = Guid.NewGuid().ToString();

			Log.Info("info " + marker);
			Log.Debug("debug " + marker);

			Assert.Contains("/logs/", path.Replace('\\', '/'));
			string text = File.ReadAllText(path);
			// Expects lines shaped as "[yyyy/MM/dd HH:mm:ss] [n MB] [INFO] message"; the debug
			// line must be absent because DEBUG is below INFO.
			Assert.Matches(@"\[\d{4}/\d\d/\d\d \d\d:\d\d:\d\d\] \[\d+ MB\] \[INFO\] info " + marker, text);
			Assert.DoesNotContain("debug " + marker, text);
		}

		//-------------------------------------------------------------------------------
		[Fact]
		public void LogTakesTheNamedClassAndLevelAndFallsBack()
		{
			// Level names match regardless of case, so "warn" gives WARN. An unknown class falls
			// back to FileLogger and an unknown level to INFO.
			Logger logger = NewLogger("ConsoleLogger", "warn");
			Assert.IsType<ConsoleLogger>(logger);
			Assert.Equal(Logger.WARN, logger.Level);

			logger = NewLogger("NoSuchLogger", "verbose");
			Assert.IsType<FileLogger>(logger);
			Assert.Equal(Logger.INFO, logger.Level);

			Assert.Equal(Logger.OFF, NewLogger("NullLogger", "OFF").Level);
			// Puts the default file logger back for the tests that follow.
			NewLogger("FileLogger", "INFO");
		}

		//-------------------------------------------------------------------------------
		[Fact]
		public void LevelFiltersMessagesBelowIt()
		{
			string path = Path.GetTempFileName();
			FileLogger logger = new FileLogger(path) { Level = Logger.WARN };

			logger.Info("below");
			logger.Warn("at");
			logger.Fatal("above");

			string text = File.ReadAllText(path);
			Assert.DoesNotContain("below", text);
			Assert.Contains("[WARN] at", text);
			Assert.Contains("[FATAL] above", text);
		}

		//-------------------------------------------------------------------------------
		[Fact]
		public void SettingsAreReadAndKnownKeysWrittenBack()
		{
			string file = ResourceManager.GetResourceDirectory() + "Properties.xml";
			Assert.Equal("http://127.0.0.1:18081/", PropertyManager.GetProperty("Gain.QVoice.Web.RemoteHost"));
			// A stored message keeps its line break when read.
			Assert.Contains("\n", PropertyManager.GetProperty("Gain.QVoice.LiveUpdateForm.Message.2"));

			PropertyManager.SetProperty("Gain.QVoice.LoginForm.Error.Title.3", "changed");
			// Only keys that already exist are written back. The unknown key is neither saved to
			// the file nor kept in memory, so reading it gives an empty string.
			PropertyManager.SetProperty("No.Such.Key", "value");

			XmlDocument dom = new XmlDocument();
			dom.Load(file);
			Assert.Equal("changed", dom.SelectSingleNode("/Properties/Property[@key='Gain.QVoice.LoginForm.Error.Title.3']").InnerText);
			Assert.Null(dom.SelectSingleNode("/Properties/Property[@key='No.Such.Key']"));
			Assert.Equal(string.Empty, PropertyManager.GetProperty("No.Such.Key"));
		}

		//-------------------------------------------------------------------------------
		[Fact]
		public void ResourcesGiveTextAndPathOfFilesInTheResourcesFolder()
		{
			string dir = ResourceManager.GetResourceDirectory();
			File.WriteAllText(dir + "notice.txt", "お知らせ");

			Assert.Equal("お知らせ", ResourceManager.GetResource("notice.txt"));
			// The directory ends in a separator, and a leading backslash on the name is dropped.
			// Missing files give empty strings rather than null.
			Assert.Equal(dir + "notice.txt", ResourceManager.GetResourcePath("\\notice.txt"));
			Assert.Equal(string.Empty, ResourceManager.GetResource("missing.txt"));
			Assert.Equal(string.Empty, ResourceManager.GetResourcePath("missing.txt"));
		}

		//-------------------------------------------------------------------------------
		[Fact]
		public void SavedLoginIsEncryptedKeptAndRemoved()
		{
			string lid = LoginUtility.Encrypt("taro@example.com", "pass1234");
			Assert.Equal(new[] { "taro@example.com", "pass1234" }, LoginUtility.Decript(lid));
			// An empty e-mail address gives null instead of an encrypted value.
			Assert.Null(LoginUtility.Encrypt("", "pass1234"));

			LoginUtility.SetLoginInfo(lid, "M0001");
			Assert.True(LoginUtility.IsLoggedIn());
			Assert.Equal(new[] { "taro@example.com", "pass1234" }, LoginUtility.GetLoginInfo());
			Assert.Equal("M0001", LoginUtility.GetMid());

			// Being logged in depends on the mid alone; the saved login is gone only once the lid
			// is cleared.
			LoginUtility.SetMid(null);
			Assert.False(LoginUtility.IsLoggedIn());
			LoginUtility.SetLid(null);
			Assert.Null(LoginUtility.GetLid());
			Assert.Null(LoginUtility.GetLoginInfo());
		}
	}
}
