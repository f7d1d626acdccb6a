using UnityEngine;

/// <summary>
/// Static wrapper of Unity's Social API (the platform's game service): sign-in, the leaderboard of
/// the account score and an achievement per rating.
/// </summary>
public class GameScore
{
	public const string LEADERBOARD_ID = "LEADERBOARD_ID";

	/// <summary>
	/// Becomes true once the sign-in answer comes, whether signed in or not; START waits for it.
	/// </summary>
	public static bool ready = false;

	public static void Init()
	{
		Social.localUser.Authenticate(success => {
			PUBLIC.OutDebug("GameScore.Init: authenticated=" + success);
			ready = true;
		});
	}

	public static void ReportScore(int score)
	{
		Social.ReportScore(score, LEADERBOARD_ID, success => {
			PUBLIC.OutDebug("GameScore.ReportScore: " + score + " success=" + success);
		});
	}

	public static void ReportAchievement(string achievementId)
	{
		if (achievementId == null) return;
		Social.ReportProgress(achievementId, 100.0, success => {
			PUBLIC.OutDebug("GameScore.ReportAchievement: " + achievementId + " success=" + success);
		});
	}

	/// <summary>
	/// Reports the achievement of every rating reached so far (rating 0 has none).
	/// </summary>
	public static void ReportAchievements()
	{
		int n = RATINGS.getRatingN();
		for (int i = 0; i <= n; i++)
		{
			RecordRating rating = RATINGS.getRating(i);
			if (rating != null) ReportAchievement(rating.achievementId);
		}
	}

	public static void ShowAchievements()
	{
		Social.ShowAchievementsUI();
	}

	public static void ShowLeaderboard()
	{
		Social.ShowLeaderboardUI();
	}
}
