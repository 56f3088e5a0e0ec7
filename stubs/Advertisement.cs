// Stand-in for Unity Ads: it only records that it was initialised.
using System;

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static bool isInitialized { get; private set; }

		public static void Initialize (string gameId, bool testMode)
		{
			Console.WriteLine ("[ads] Initialize " + gameId);
			isInitialized = true;
		}
	}
}
