/*
 * Avatar screen showing the current rating's character model, its name, and the score and stars
 * still needed for the next rating.
 */
using UnityEngine;

public class SceneAvatar : SceneMain {
	/// <summary>
	/// Always opens the first page.
	/// </summary>
	protected override int getCurrentN() {
		return 0;
	}

	/// <summary>
	/// Replaces the "DOLL" placeholder with the prefab named by the rating visual, plus "-MAN" for
	/// a male account, at the same position and under the same parent.
	/// </summary>
	protected override void initPage()  {
		RecordRating rating = RATINGS.getRating();
		string skin = rating.visual;
		if (ACCOUNT.GetSex() == RecordAccount.SEX.MALE) {
			skin += "-MAN";
		}
		PUBLIC.OutDebug ("new DOLL skin=" + skin);
		GameObject doll = this.findWithNameDeep("DOLL");
		GameObject avatar = Instantiate (Resources.Load(skin), doll.transform.position, doll.transform.rotation) as GameObject;
		avatar.transform.parent = doll.transform.parent;
		avatar.transform.position = doll.transform.position;
		ObjBase.Delete(doll);
		
		MenuClass.SetText(this.gameObject, "txt-name", rating.name.getString());
		
		// The next rank is the current index plus one. When there is none, both texts stay "---".
		int i = RATINGS.getRatingN();
		RecordRating nextRating = RATINGS.getRating(i + 1);
		string scoreText = "---";
		string starsText = "---";
		if (nextRating != null) {
			// With a next score of 500 and an account score of 320, the text shows "180"; a
			// threshold already reached shows "---". A met star threshold also removes the "STARS"
			// object.
			int scoreLeft = nextRating.score - ACCOUNT.GetScore();
			if(scoreLeft > 0) {
				scoreText = scoreLeft.ToString();
			}
			int starsLeft = nextRating.stars - ACCOUNT.GetStars();
			if(starsLeft > 0) {
				starsText = starsLeft.ToString();
			}
			else {
				ObjBase.Delete(this.findWithNameDeep("STARS"));
			}
		}
		
		MenuClass.SetText(this.gameObject, "txt-score", RecordLocalization.getStringLoc("score").getString() + ": " + scoreText);
		MenuClass.SetText(this.gameObject, "txt-stars", starsText);
	}
}
