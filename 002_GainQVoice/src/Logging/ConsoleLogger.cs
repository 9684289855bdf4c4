/*
 * Concrete Logger that writes each finished line to standard output; level filtering and line
 * formatting have already happened in Logger.Log before _Log is reached.
 */
using System;

namespace Gain.QVoice.Logging
{
	//#########################################################################################################################
	public class ConsoleLogger : Logger
	{
		//-------------------------------------------------------------------------------
		public ConsoleLogger()
		{
		}

		//-------------------------------------------------------------------------------
		protected override void _Log(object message)
		{
			Console.WriteLine(message);
		}
	}
}
