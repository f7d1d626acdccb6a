/*
 * Each child of this object is an animated target whose tap and loop-end messages carry its child
 * index. A tap raises the score and a finished loop lowers it, and CatchMessage parses the index
 * back out and restarts that child's animation. The score stays between 0 and scoreWin; as it
 * rises the fade objects lose opacity and the rise objects gain it. Reaching scoreWin sends the
 * win message, and dropping back below it sends the fail message.
 */
using UnityEngine;

/**
 * Разработка Миниигры дня ловим предметы 
 */
public class GameMiniCatch : ObjBase {
	// сообщение имя при выигрыше
	public string messageOnGameWin;
	// сообщение имя при проигрыше 
	public string messageOnGameFail;
	// Имена проигрывающихся событий
	public string[] fadeNames; 
	public string[] riseNames;
	// дельта очков за поимку
	public int dscoreCatch = 1;
	// дельта очков за проигрыш
	public int dscoreLost = 2;
	// очки за выигрыш
	public int scoreWin = 10;
	
	// очки набранные при игре
	int score = 0;
	// отображаемые объекты ловли
	GameObject[] catchObjects;
	// отображаемые объекты исчезновения 
	GameObject[] fadeObjects;
	// отображаемые объекты появления
	GameObject[] riseObjects;
 
	static string MESSAGE_CATCH = "GAME-MINI-CATCH-CATCH";
	static string MESSAGE_LOST = "GAME-MINI-CATCH-LOST";
	// Use this for initialization
	void Start () {
		catchObjects = new GameObject[transform.childCount];
		for(int i=0; i < catchObjects.Length; i++) {
			catchObjects[i] = transform.GetChild(i).gameObject;
			ObjectAnimator animator = catchObjects[i].GetComponent<ObjectAnimator>();
			// The index after the colon is what CatchMessage parses back to find which child to
			// restart.
			animator.onTapMessage = MESSAGE_CATCH + ":" + i;
			animator.onLoopMessage = MESSAGE_LOST + ":" + i;
		}
		if(fadeNames != null && fadeNames.Length > 0) {
			fadeObjects = new GameObject[fadeNames.Length];
			for(int i=0; i< fadeNames.Length; i++) {
				fadeObjects[i] = GameObject.Find(fadeNames[i]); 
			}
		}
		if(riseNames != null && riseNames.Length > 0) {
			riseObjects = new GameObject[riseNames.Length];
			for(int i=0; i < riseNames.Length; i++) {
				riseObjects[i] = GameObject.Find(riseNames[i]); 
			}
		}
		// A zero change sets the fade and rise alphas for the starting score without changing it.
		AddScore(0);
	}
	
	private void AddScore(int dscore) {
		// Clamped to 0..scoreWin. With scoreWin 10 and score 9, a catch gives 10 and sends the win
		// message; a later loss of 2 gives 8 and sends the fail message.
		int newScore = Mathf.Min(scoreWin, Mathf.Max(0, score + dscore));
		if(newScore >= scoreWin && score < scoreWin) {
			SendMessage(messageOnGameWin);
		}
		if(newScore < scoreWin && score >= scoreWin) {
			SendMessage(messageOnGameFail);
		}
		if(fadeObjects != null) {
			for(int i=0; i< fadeObjects.Length; i++) {
				// At score 5 of 10, fade objects get alpha 0.5 and rise objects get alpha 0.5.
				ObjBase.SetAlpha(fadeObjects[i], 1 - ((float)newScore) / scoreWin);
			}
		}
		if(riseObjects != null) {
			for(int i=0; i< riseObjects.Length; i++) {
				ObjBase.SetAlpha(riseObjects[i], ((float)newScore) / scoreWin);
			}
		}
		score = newScore;
	}
	
	protected override void CatchMessage (string message)
	{
		int objIx = -1;
		// For "GAME-MINI-CATCH-CATCH:3", removing the prefix and colon leaves "3", so child 3
		// scores and restarts.
		if(message.Contains(MESSAGE_CATCH)) {
			string ss = message.Replace(MESSAGE_CATCH + ":", string.Empty);
			objIx = int.Parse(ss);
			AddScore(dscoreCatch);
		}
		if(message.Contains(MESSAGE_LOST)) {
			string ss = message.Replace(MESSAGE_LOST + ":", string.Empty);
			objIx = int.Parse (ss);
			AddScore(-dscoreLost);
		}
		if(objIx >= 0) {
			ObjectAnimator aniObj = catchObjects[objIx].GetComponent<ObjectAnimator>();
			aniObj.stopPlay(); 
			aniObj.startPlay(); 
		}
	}
}
