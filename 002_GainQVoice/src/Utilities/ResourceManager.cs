/*
 * Locates files in a resources folder beside the versioned common app data folder, creating that
 * folder when it is absent. GetResource returns a file's text and GetResourcePath returns its full
 * path. Both return an empty string for an empty name or a missing file.
 */
using System.IO;
using System.Windows.Forms;

namespace Gain.QVoice.Utilities
{
	//#########################################################################################################################
	public static class ResourceManager
	{
		//-------------------------------------------------------------------------------
		public static string GetResource(string filename)
		{
			if (!string.IsNullOrEmpty(filename))
			{
				string dir = GetResourceDirectory();

				// Spaces and then backslashes are trimmed from both ends, so " \img\a.png " and
				// "img\a.png" resolve to the same file.
				filename = dir + filename.Trim().Trim('\\');
				if (File.Exists(filename))
				{
					return File.ReadAllText(filename);
				}
			}
			return string.Empty;
		}

		//-------------------------------------------------------------------------------
		public static string GetResourceDirectory()
		{
			// The path keeps a trailing separator, so callers can append a bare file name.
			string dir = Application.CommonAppDataPath.Replace(Application.ProductVersion, "resources\\");
			if (!Directory.Exists(dir))
			{
				Directory.CreateDirectory(dir);
			}
			return dir;
		}

		//-------------------------------------------------------------------------------
		public static string GetResourcePath(string filename)
		{
			if (!string.IsNullOrEmpty(filename))
			{
				string dir = GetResourceDirectory();

				filename = dir + filename.Trim().Trim('\\');
				if (File.Exists(filename))
				{
					return filename;
				}
			}
			return string.Empty;
		}
	}
}
