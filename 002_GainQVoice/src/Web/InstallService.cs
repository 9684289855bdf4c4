/*
 * Install request. It carries the lid, the fixed flag iflg=01 and, as qvf, the application version
 * taken from the properties, and it exposes the mid from the reply. LoginUtility.Login sends it
 * with DoGet when login reports EM005, then retries the login.
 */
using System.Windows.Forms;

using Gain.QVoice.Utilities;

namespace Gain.QVoice.Web
{
	//#########################################################################################################################
	public class InstallService : BaseService
	{
		//-------------------------------------------------------------------------------
		public string Lid
		{
			get
			{
				// Reads back the parameter that is sent, not a value from the reply.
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
				// Null before any reply; throws if the reply has no mid element.
				if (Response != null)
				{
					return Response.DocumentElement.SelectSingleNode(
						"/results/mid").InnerText;
				}
				return null;
			}
		}

		//-------------------------------------------------------------------------------
		public InstallService(string lid)
		{
			Url = RemoteHost + "npInstallInfo.php";
			Lid = lid;
			Parameters["iflg"] = "01";
			Parameters["qvf"] = Gain.QVoice.Utilities.PropertyManager.GetProperty(
                "Gain.QVoice.Application.Version");
		}
	}
}
