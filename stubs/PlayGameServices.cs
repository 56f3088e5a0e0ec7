// Stand-in for the Play Games sign-in plug-in (PlayGameServices, GPGManager): a local player signs in, its answer
// coming on a later frame as the service's does, and the leaderboard and achievements screens are only announced.
using System;
using UnityEngine;

namespace Prime31
{
	public static class GPGManager
	{
		public static Action<string> authenticationSucceededEvent;
		public static Action<string> authenticationFailedEvent;
		public static Action userSignedOutEvent;
	}

	public static class PlayGameServices
	{
		static bool signedIn;

		public static bool isSignedIn ()
		{
			return signedIn;
		}

		public static void authenticate ()
		{
			Console.WriteLine ("[play games] authenticate");
			Engine.After (Engine.step, null, () => {
				signedIn = true;
				GPGManager.authenticationSucceededEvent?.Invoke ("local player");
			});
		}

		public static void signOut ()
		{
			Console.WriteLine ("[play games] signOut");
			signedIn = false;
			GPGManager.userSignedOutEvent?.Invoke ();
		}

		public static void showLeaderboards ()
		{
			Console.WriteLine ("[play games] showLeaderboards");
		}

		public static void showAchievements ()
		{
			Console.WriteLine ("[play games] showAchievements");
		}
	}
}
