/*
 * Request for the redirect page that carries only the mid. It defines no accessors of its own, so
 * any reply is read through BaseService.
 */
namespace Gain.QVoice.Web
{
	//#########################################################################################################################
	public class RedirectService : BaseService
	{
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
		public RedirectService(string mid)
		{
			Url = RemoteHost + "npRedirect.php";
			Mid = mid;
		}
	}
}
