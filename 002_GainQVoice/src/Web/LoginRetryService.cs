/*
 * Request for the login-retry page that sends only the mid parameter. It adds no reply accessors,
 * so the outcome is read through the BaseService result properties after DoGet or DoPost.
 */
namespace Gain.QVoice.Web
{
	//#########################################################################################################################
	public class LoginRetryService : BaseService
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
		public LoginRetryService(string mid)
		{
			Url = RemoteHost + "npLoginRetry.php";
			Mid = mid;
		}
	}
}
