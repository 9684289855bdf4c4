/*
 * Member-info request that sends the mid. Name and Point read /results/membname and /results/point
 * from the reply, return null before any call, and throw if the element is absent. Point is
 * returned as text and is not parsed.
 */
namespace Gain.QVoice.Web
{
	//#########################################################################################################################
	public class UserInfoService : BaseService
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
		public string Name
		{
			get
			{
				if (Response != null)
				{
					return Response.DocumentElement.SelectSingleNode(
						"/results/membname").InnerText;
				}
				return null;
			}
		}

		//-------------------------------------------------------------------------------
		public string Point
		{
			get
			{
				if (Response != null)
				{
					return Response.DocumentElement.SelectSingleNode(
						"/results/point").InnerText;
				}
				return null;
			}
		}

		//-------------------------------------------------------------------------------
		public UserInfoService(string mid)
		{
			// The page name is concatenated directly onto RemoteHost, as in the other services.
			Url = RemoteHost + "npGetMemberInfo.php";
			Mid = mid;
		}
	}
}
