/*
 * Login request that sends the encrypted lid and reads the member id from /results/mid in the
 * reply. LoginUtility.Login stores both after a successful DoGet.
 */
namespace Gain.QVoice.Web
{
	//#########################################################################################################################
	public class LoginService : BaseService
	{
		//-------------------------------------------------------------------------------
		public string Lid
		{
			get
			{
				// Returns the lid that was sent, not anything from the reply.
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
		public LoginService(string lid)
		{
			Url = RemoteHost + "npLogin.php";
			Lid = lid;
		}
	}
}
