// Stand-in for the Google Play Game Services plugin (sign-in, leaderboards, achievements): there is no
// sign-in and no network here, so each call only prints itself and its arguments.
using System;

public static class PlayGameServices {

	static void Call (string call) { Console.WriteLine("PlayGameServices." + call); }

	public static void authenticate () { Call("authenticate()"); }
	public static void unlockAchievement (string achievementId, bool showsCompletionNotification) { Call("unlockAchievement(" + achievementId + ", " + showsCompletionNotification + ")"); }
	public static void submitScore (string leaderboardId, long score, string scoreTag) { Call("submitScore(" + leaderboardId + ", " + score + ", " + scoreTag + ")"); }
	public static void showLeaderboard (string leaderboardId) { Call("showLeaderboard(" + leaderboardId + ")"); }
	public static void showAchievements () { Call("showAchievements()"); }
}
