// Stand-in for the Umeng analytics SDK: nothing is sent; each call is recorded as one log line,
// "Umeng <Class>.<Method> <arguments separated by spaces>".
using UnityEngine;

namespace Umeng
{
	public class Analytics
	{
		public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
		{
			Record("Analytics.StartWithAppKeyAndChannelId", appKey, channelId);
		}

		protected static void Record(string call, params object[] args)
		{
			Debug.Log("Umeng " + call + " " + string.Join(" ", args));
		}
	}
}
