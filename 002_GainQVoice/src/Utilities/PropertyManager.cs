/*
 * Process-wide key/value settings, loaded once from resources\Properties.xml beside the versioned
 * app data folder. The first GetProperty call fills a cache from each Property element's key
 * attribute and its text. SetProperty changes only keys that were already loaded and writes the
 * new value back into the file. If the file is missing, the cache stays empty and every lookup
 * returns an empty string.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace Gain.QVoice.Utilities
{
	//#########################################################################################################################
	public static class PropertyManager
	{
		//-------------------------------------------------------------------------------
		private static Dictionary<string, string> _Properties;

		//-------------------------------------------------------------------------------
		public static string GetProperty(string key)
		{
			// The dictionary is created before the file check, so a missing file leaves an empty
			// cache that is never reloaded.
			if (_Properties == null)
			{
				_Properties = new Dictionary<string, string>();

				#region Attempt to read from the Properties.xml file
				// The version segment at the end of CommonAppDataPath is replaced, which turns
				// ...\<ProductName>\<ProductVersion> into
				// ...\<ProductName>\resources\Properties.xml.
				string filename = Application.CommonAppDataPath.Replace(
                    Application.ProductVersion, "resources\\Properties.xml");
				if (File.Exists(filename))
				{
					string xml = File.ReadAllText(filename);
					XmlDocument dom = new XmlDocument();
					// With no resolver, external DTDs and entities are not fetched while loading.
					dom.XmlResolver = null;
					dom.LoadXml(xml);
					// Only Property elements that are direct children of the root are read.
					XmlNodeList propertyList = dom.DocumentElement.SelectNodes("Property");
					foreach (XmlNode propertyNode in propertyList)
					{
						string property_key = propertyNode.Attributes["key"].InnerText;
						string property_value = propertyNode.InnerText;
						// The two-character sequence backslash-n becomes a real newline, so a
						// value can hold multi-line text.
						property_value = property_value.Replace("\\n", "\n");

						// Add throws on a duplicate key. That leaves a partly filled cache, which
						// later calls will not reload.
						_Properties.Add(property_key, property_value);
					}
				}
				#endregion
			}

			if (!string.IsNullOrEmpty(key) && _Properties.ContainsKey(key))
			{
				return _Properties[key];
			}
			// An unknown, null or empty key returns an empty string, never null.
			return string.Empty;
		}

		//-------------------------------------------------------------------------------
		public static void SetProperty(string key, string value)
		{
			if (_Properties == null)
			{
				// Called only for its side effect of loading the cache.
				GetProperty(null);
			}

			// Unknown keys are ignored entirely, so SetProperty cannot add a new property to the
			// cache or the file.
			if (!string.IsNullOrEmpty(key) && _Properties.ContainsKey(key))
			{
				_Properties[key] = value;

				#region Attempt to update the Properties.xml file
				string filename = Application.CommonAppDataPath.Replace(
                    Application.ProductVersion, "resources\\Properties.xml");
				if (File.Exists(filename))
				{
					string xml = File.ReadAllText(filename);
					XmlDocument dom = new XmlDocument();
					dom.XmlResolver = null;
					dom.LoadXml(xml);
					XmlNodeList propertyList = dom.DocumentElement.SelectNodes("Property");
					foreach (XmlNode propertyNode in propertyList)
					{
						string nodeKey = propertyNode.Attributes["key"].InnerText;
						if (nodeKey.Equals(key))
						{
							// Only the first matching element is changed, and the file is saved
							// right away.
							propertyNode.InnerText = value;
							dom.Save(filename);
							break;
						}
					}
				}
				#endregion
			}
		}
	}
}
