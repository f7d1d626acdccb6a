/*
 * Data for one level: game mode, ids for the visual, prologue, epilogue and person, unlock
 * requirements, localized texts, and time and step thresholds per medal.
 */
using UnityEngine;

public class SceneData {
	public GAME.GameMode gameMode;
	public string	id;
	public string 	visual;
	public string 	prologue;
	public string	epilogue;
	public int 		required_stars;
	public Money	level_cost;
	public string 	person_id;
	
	// ----- localized
	public StringLocalized title;
	public StringLocalized task;
	public StringLocalized textSuccess;
	public StringLocalized textLost;
	public StringLocalized word;
	
	/// <summary>
	/// Each counter starts at -1 until assigned.
	/// </summary>
	public int		wordLen = -1;
	public int 		timeCooper = -1;
	public int 		timeSilver = -1;
	public int 		timeGolden = -1;
	public int 		stepCooper = -1;
	public int 		stepSilver = -1;
	public int 		stepGolden = -1;
	
	public RecordAward	award;
	
	/// <summary>
	/// Falls back to the id when visual is null or at most one character long. Visual "forest" is
	/// used as is, while "x" or "" gives the id.
	/// </summary>
	public string getVisual() {
		if (this.visual != null && this.visual.Length > 1) {
			return visual;
		}
		return this.id;
	}
	
	/// <summary>
	/// Position of this id in the LEVELS list.
	/// </summary>
	public int getLevel() {
		return LEVELS.GetSceneIndex(this.id);
	}
	
	/// <summary>
	/// Requires word to be set.
	/// </summary>
	public string getWord() {
		
		return this.word.getString();
	}
	
	/// <summary>
	/// Prints "NULL" when there is no award.
	/// </summary>
	public override string ToString ()
	{
		string s = "NULL";
		if (this.award != null) {
			s = this.award.ToString();
		}
		return "SceneData[id=" + this.id + ", timeCooper=" + this.timeCooper + ", stepsCooper=" + this.stepCooper + ", award=" + s + "]";
	}
}
