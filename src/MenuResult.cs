/*
 * Shows a finished level: stars and time or steps for this run and for the best run, the award
 * money and score, and the scene's success title. Init stores the three records and redraws, and
 * init redraws from the same stored fields.
 */
using UnityEngine;

public class MenuResult : Menu {
	private RecordResult bestResult, result;
	private RecordAward award;
	//----------------------------------------
	public MenuResult():base(){	}
	//----------------------------------------
	public void Init(RecordResult result, RecordResult bestResult, RecordAward award) {
		this.result = result;
		this.bestResult = bestResult;
		this.award = award;
		Redraw();
	}
	//----------------------------------------
	protected override void init() {
		Redraw();
	}
	//----------------------------------------
	private void Redraw() {
		// Without a best result, the current run fills both rows.
		if(bestResult == null) 
			bestResult = result;
		
		setResults(result, "star-1", "star-2", "star-3", "txt-res", null);
		setResults(bestResult, "best-star-1", "best-star-2", "best-star-3", "txt-best", null);
		
		SetText("txt-award", award.money.ingame.ToString());
		SetText ("txt-score", RecordLocalization.getStringLoc("score").getString() + ": +" + 
		               award.score.ToString());
		
		SceneData sData = LEVELS.getSCENE(result.scene_id);
		SetText ("txt-title", sData.textSuccess.getString());
	}
	//----------------------------------------
	private void setResults(RecordResult res,
	                               string starName1, string starName2, string starName3, 
	                               string timeName, string strFor) {
		
		string star1 = "star-empty.png";
		string star2 = "star-empty.png";
		string star3 = "star-empty.png";
		
		// Stars fill from the left, and a star count outside 1 to 3 leaves all three empty.
		if(res.stars == 3) {
			star1 = "star-full.png";
			star2 = "star-full.png";
			star3 = "star-full.png";
		}
		if(res.stars == 2) {
			star1 = "star-full.png";
			star2 = "star-full.png";
		}
		if(res.stars == 1) {
			star1 = "star-full.png";
		}
		
		SetPicture(starName1, star1);
		SetPicture(starName2, star2);
		SetPicture(starName3, star3);
		
		SceneData scene = LEVELS.getSCENE(res.scene_id);
		
		// Integer division after the ceiling leaves whole seconds: 12.34 s gives CeilToInt(123.4)
		// = 124, then 124 / 10 = 12.
		int roundSec = Mathf.CeilToInt(res.time * 10) / 10;
		string txt = strFor + roundSec.ToString() + " " + RecordLocalization.GetSeconds(roundSec).getString();
		
		// Scenes with a step target show the step count in place of the time. A null strFor
		// concatenates as an empty string.
		if(scene.stepCooper > 0)
			txt = strFor + res.steps.ToString() + " " + RecordLocalization.GetSteps(res.steps).getString();
		
		SetText (timeName, txt);
	}
}
