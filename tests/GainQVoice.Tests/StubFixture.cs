using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using Gain.QVoice.Stubs;
using Gain.QVoice.Utilities;
using Xunit;

namespace Gain.QVoice.Tests
{
	//#########################################################################################################################
	// Installs the shipped Properties.xml into the data folder (pointed at a stub server on port 18081),
	// starts the stub server and puts the browser stand-in on PATH, before any test reads a setting.
	public class StubFixture : IDisposable
	{
		//-------------------------------------------------------------------------------
		public static readonly string Root = FindRoot();
		public static readonly string BrowserLog = Path.Combine(Path.GetTempPath(), "iexplore-" + Guid.NewGuid() + ".log");

		private readonly StubServer _server;

		//-------------------------------------------------------------------------------
		public StubFixture()
		{
			string properties = File.ReadAllText(Path.Combine(Root, "001_GainQVoice", "resources", "Properties.xml"));
			File.WriteAllText(ResourceManager.GetResourceDirectory() + "Properties.xml", properties.Replace(":18080/", ":18081/"));
			_server = new StubServer(18081, Path.Combine(Root, "stubs", "data.xml"));
			_server.Start();
			Environment.SetEnvironmentVariable("PATH", Path.Combine(Root, "stubs") + ":" + Environment.GetEnvironmentVariable("PATH"));
			Environment.SetEnvironmentVariable("IEXPLORE_LOG", BrowserLog);
		}

		//-------------------------------------------------------------------------------
		public void Dispose()
		{
			_server.Stop();
		}

		//-------------------------------------------------------------------------------
		private static string FindRoot()
		{
			string dir = Path.GetDirectoryName(typeof(StubFixture).Assembly.Location);
			while (!File.Exists(Path.Combine(dir, "GainQVoice.sln")))
				dir = Path.GetDirectoryName(dir);
			return dir;
		}

		//-------------------------------------------------------------------------------
		// Calls a private method or reads a private field of one of the program's forms.
		public static object Call(object target, string name, params object[] args)
		{
			return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
		}

		public static T Get<T>(object target, string name)
		{
			return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
		}

		//-------------------------------------------------------------------------------
		// Closes the first visible form of type T that a modal loop shows, after handing it to inspect.
		public static Timer CloseWhenShown<T>(Action<T> inspect) where T : Form
		{
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += (sender, e) =>
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form is T && form.Visible)
					{
						timer.Stop();
						inspect((T)form);
						form.Close();
						return;
					}
				}
			};
			timer.Start();
			return timer;
		}
	}

	//#########################################################################################################################
	[CollectionDefinition("Stub")]
	public class StubCollection : ICollectionFixture<StubFixture>
	{
	}
}
