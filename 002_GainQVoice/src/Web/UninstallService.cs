/*
 * Uninstall request that follows the same shape as InstallService: it sends the lid with iflg=02
 * and the version as qvf, and reads mid from the reply. The version is looked up from
 * PropertyManager when the object is constructed.
 */
using Gain.QVoice.Utilities;

namespace Gain.QVoice.Web
{
	//#########################################################################################################################
	public class UninstallService : BaseService
	{
		//-------------------------------------------------------------------------------
		public string Lid
		{
			get
			{
				return Parameters["lid"];
			}
			set
			{
				Parameters["lid"] = value;
			}
		}

		//-------------------------------------------------------------------------------
		public string Mid
		{
			get
			{
				if (Response != null)
				{
					// Null before any reply; throws if the reply has no mid element.
					return Response.DocumentElement.SelectSingleNode(
						"/results/mid").InnerText;
				}
				return null;
			}
		}

		//-------------------------------------------------------------------------------
		public UninstallService(string lid)
		{
			Url = RemoteHost + "npUninstallInfo.php";
			Lid = lid;
			// The value 02 here, against 01 in InstallService, is the only parameter that differs
			// between the two requests.
			Parameters["iflg"] = "02";
			Parameters["qvf"] = PropertyManager.GetProperty(
				"Gain.QVoice.Application.Version");
		}
	}
}
