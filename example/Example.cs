/*
 * Calls the library in the order it needs: Login saves the login, so that GetMid and GetLid can
 * return it. Each service is then built from one of those ids, and its results are read only after
 * its DoGet. Taking the first survey's id assumes the list has at least one survey.
 */
using System;
using System.Collections;

using Gain.QVoice.Utilities;
using Gain.QVoice.Web;

namespace Gain.QVoice.Example
{
	//#########################################################################################################################
	// The README's example for the library's callers, against the stand-in server.
	public static class Example
	{
		//-------------------------------------------------------------------------------
		public static void Main()
		{
			LoginUtility.Login("taro@example.com", "pass1234");
			string mid = LoginUtility.GetMid();

			SurveyListService list = new SurveyListService(mid);
			list.DoGet();
			foreach (Hashtable survey in list.SurveyList)
				Console.WriteLine(survey["id"] + " " + survey["name"] + " " + survey["point"] + " " + survey["type"] + " " + survey["status"] + " " + survey["url"]);

			SurveyStatusService status = new SurveyStatusService(mid, (string)list.SurveyList[0]["id"]);
			status.DoGet();
			Console.WriteLine("status: " + status.Status);

			LoginRetryService retry = new LoginRetryService(mid);
			retry.DoGet();
			Console.WriteLine("login retry: " + retry.IsSuccess);

			Console.WriteLine("settings: " + ResourceManager.GetResourcePath("Properties.xml") + ", " +
				ResourceManager.GetResource("Properties.xml").Length + " characters");

			// This service is built from the saved lid, not the mid the other services use.
			UninstallService uninstall = new UninstallService(LoginUtility.GetLid());
			uninstall.DoGet();
			Console.WriteLine("uninstalled: " + uninstall.IsSuccess + " " + uninstall.Mid);
		}
	}
}
