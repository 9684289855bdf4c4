/*
 * Survey-list request that sends the mid and turns each /results/reslist element of the reply into
 * a Hashtable with the keys id, name, point, status, type and url. SurveyList rebuilds the array
 * from Response on every read and stores it in _surveys.
 */
using System.Collections;

namespace Gain.QVoice.Web
{
	//#########################################################################################################################
	public class SurveyListService : BaseService
	{
		//-------------------------------------------------------------------------------
		private Hashtable[] _surveys;

		//-------------------------------------------------------------------------------
		public string Mid
		{
			get
			{
				return Parameters["mid"];
			}
			set
			{
				Parameters["mid"] = value;
			}
		}

		//-------------------------------------------------------------------------------
		public Hashtable[] SurveyList
		{
			get
			{
				// Before any reply it returns the field, which is still null. A reply with no
				// reslist elements gives an empty array.
				if (Response != null)
				{
					#region Parsing the XML response
					System.Xml.XmlNodeList surveyList =
						Response.DocumentElement.SelectNodes("/results/reslist");
					int count = surveyList.Count;
					_surveys = new Hashtable[count];

					for (int index = 0; index < count; index++)
					{
						System.Xml.XmlNode survey = surveyList.Item(index);
						Hashtable item = new Hashtable();
						// Each of these child elements must exist; if one is missing,
						// SelectSingleNode returns null and the read throws.
						item["id"] = survey.SelectSingleNode("resid").InnerText;
						item["name"] = survey.SelectSingleNode("resnm").InnerText;
						item["point"] = survey.SelectSingleNode("maxgivepint").InnerText;
						item["status"] = survey.SelectSingleNode("stedt").InnerText;

						string type = survey.SelectSingleNode("gainfg").InnerText;
						// gainfg text that is exactly true selects the first type label; any other
						// text, including True, selects the second.
						if ("true".Equals(type))
							item["type"] = "通常アンケート";
						else
							item["type"] = "サンドイッチ型アンケート";

						// Values are stored as raw strings; point is not parsed as a number.
						item["url"] = survey.SelectSingleNode("urlinf").InnerText;
						_surveys[index] = item;
					}
					#endregion
				}
				return _surveys;
			}
		}

		//-------------------------------------------------------------------------------
		public SurveyListService(string mid)
		{
			Url = RemoteHost + "npGetSurveyList.php";
			Mid = mid;
		}
	}
}
