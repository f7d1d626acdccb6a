/*
 * Describes one rating rank: its visual, localized name, achievement id, and score, star and scene
 * thresholds. It also builds the rank's skin name for the account's sex.
 */
using UnityEngine;

public class RecordRating {
	public string visual;
	public StringLocalized name;
	public string achievementId;
	
	public int score;
	public int stars;
	public int scenes;
	
	/// <summary>
	/// Appends "-MAN" only for a male account, so "rank2" becomes "rank2-MAN". Any other sex keeps
	/// the plain visual.
	/// </summary>
	public string GetSkin() {
		string sex = string.Empty;
		if (ACCOUNT.GetSex() == RecordAccount.SEX.MALE) {
			sex = "-MAN";
		}
		return this.visual + sex;
	}

	/// <summary>
	/// Requires name to be non-null, because it calls getString on it.
	/// </summary>
	public string ToString() {
		return "RecordRating[ visual=" + this.visual + ", name=" + this.name.getString() + ", scenes=" + this.scenes + ", stars="+ this.stars + ", scores=" + this.score;
	}
}
