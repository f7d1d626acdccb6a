/*
 * Seven ranks with thresholds on solved scenes, score and stars; the current rank is the highest
 * table entry whose thresholds the account meets. Score thresholds are computed from LEVELS while
 * the table itself is being initialized.
 */
using UnityEngine;

public class RATINGS
{
	public RATINGS()
	{
	}
	
	/// <summary>
	/// Static initializers run in textual order, so this array must stay above list, whose entries
	/// index into it.
	/// </summary>
	private static string[] achievementIds  = {
		"ACHIEVEMENT_ID_1", "ACHIEVEMENT_ID_2", "ACHIEVEMENT_ID_3", "ACHIEVEMENT_ID_4", "ACHIEVEMENT_ID_5",
		"ACHIEVEMENT_ID_6"
	};

	
	private static RecordRating[] list		= {
		new RecordRating {visual = "DOLL-0",  name = new StringLocalized{en = "Student\n1 level", ru = "Ученик\n1 уровня"}},
		new RecordRating {visual = "DOLL-1",  achievementId = achievementIds[0],  name = new StringLocalized{en = "Ghost Hunter\n1 level", ru = "Охотник\n1 уровня"}, scenes = 5},
		new RecordRating {visual = "DOLL-2",  achievementId = achievementIds[1],  name = new StringLocalized{en = "Ghost Hunter\n2 level", ru = "Охотник\n2 уровня"}, score = GetScoreCount(10, 3)},
		new RecordRating {visual = "DOLL-3",  achievementId = achievementIds[2],  name = new StringLocalized{en = "Ghost Hunter\n3 level", ru = "Охотник\n3 уровня"}, score = GetScoreCount(20, 3)},
		new RecordRating {visual = "DOLL-4",  achievementId = achievementIds[3],  name = new StringLocalized{en = "Ghost Hunter\n4 level", ru = "Охотник\n4 уровня"}, scenes = 30},
		new RecordRating {visual = "DOLL-5",  achievementId = achievementIds[4],  name = new StringLocalized{en = "Master of the\nGhosts", ru = "Повелитель\nпризраков"}, score = GetScoreCount(40, 3)},
		new RecordRating {visual = "DOLL-6",  achievementId = achievementIds[5],  name = new StringLocalized{en = "Exorcist\nHight level", ru = "Экзорцист\nвысшего уровня"}, score = GetScoreCount(45, 3), stars = 135},
	};

	private static int GetScoreCount(int level, int stars)
	{
		// A level's score scaled by stars out of three: with 3 stars the full score of that level
		// is required; had GetScore returned 900 for 2 stars, the result would be 600.
		return Mathf.RoundToInt(LEVELS.GetScore(level) * stars / 3.0f);
	}

	public static RecordRating getRating(int n)
	{
		// Out-of-range indices return null rather than throwing.
		if(n>=0 && n<list.Length)
			return list[n];
		
		return null;
	}
	
	public static RecordRating getRating()
	{
		return getRating(getRatingN());
	}
	
	public static int getRatingN()
	{
		int res		= 0;
		int solved 	= ACCOUNT.GetSolvedNumber();
		int score 	= ACCOUNT.GetScore();
		int stars 	= ACCOUNT.GetStars();
		
		// Unset thresholds default to 0, so the first entry always qualifies and the result is at
		// least 0. The loop never stops early, so a later entry that qualifies wins even when an
		// earlier one does not.
		for (int i = 0; i < list.Length; i++) 
		{
			if(solved >= list[i].scenes && score >= list[i].score && stars >= list[i].stars)
				res = i;
		}
		
		return res;
	}
}
