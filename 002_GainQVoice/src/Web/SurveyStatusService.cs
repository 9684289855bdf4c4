/*
 * Status query for one survey. It sends mid and rid, and Status returns the stedt text from the
 * reply, or null before any reply.
 */
namespace Gain.QVoice.Web
{
	//#########################################################################################################################
	public class SurveyStatusService : BaseService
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
		public string Rid
		{
			get
			{
				// The indexer throws KeyNotFoundException only if rid was never stored. The
				// constructor always stores it, even when the value is null.
				return Parameters["rid"];
			}
			set
			{
				Parameters["rid"] = value;
			}
		}

		//-------------------------------------------------------------------------------
		public string Status
		{
			get
			{
				if (Response != null)
				{
					// Throws if the reply has no stedt element.
					return Response.DocumentElement.SelectSingleNode(
						"/results/stedt").InnerText;
				}
				return null;
			}
		}

		//-------------------------------------------------------------------------------
		public SurveyStatusService(string mid, string rid)
		{
			Url = RemoteHost + "npGetSurveyStatus.php";
			Mid = mid;
			Rid = rid;
		}
	}
}
