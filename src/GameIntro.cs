using UnityEngine;

/**
 * окно Интро - начального объяснения перед запуском раунда игры 
 */
public class GameIntro : ObjBase {
 
	// окно затемнения при клике
	private Darkness thisDarkness;
	// флаг уничтожения объекта
	private bool killThis;
	/**
	 * номер низанного раунда  
	 */
	protected int round = -1;
	
	void Start () {
		print ("---- start GameIntro");
		// The intro stays frozen until DARKNESS-OFF arrives through Go.
		PUBLIC.DARKNESS.fadeDown();
		// сохраняем ссылку объекта 
		PUBLIC.gameIntro = gameObject;
		// создаем рамку
		initBorder();
		// фиксируем до клика
		freeze();
	}
	
	void Update () {
		// Deletion waits for the next frame after CLOSE sets the flag.
		if(killThis) {
			Delete(this.gameObject);
		}
	}
	
	/** 
	 * создаем рамку в увеличенном размере
	 */
	private void initBorder () {
		Vector3 pos = transform.position;
		pos = new Vector3(pos.x, pos.y, pos.z-1);
 		// Both the instance and the copy use this object's position; the shifted pos is not
 		// applied.
 		GameObject borderObj = GameObject.Instantiate(Resources.Load("BORDER"), transform.position, transform.rotation) as GameObject;
		borderObj.transform.parent = this.transform; 
	}
	
	/** переход к отображению */
	private void Go() {
		unfreeze();
		print ("GO gameIntro");
	}
	
	/** В случае клика по окну интро */
	private void onClick() {
 		// создаем темный экран
		PUBLIC.createDarkness("-GameIntro");
		PUBLIC.DARKNESS.setAlpha(0);
		PUBLIC.DARKNESS.fadeUp();
		thisDarkness = PUBLIC.DARKNESS;
	}
	
	/** закрываем окно интро */
	private void CLOSE() {
		SendMessage("NEXT-LEVEL");
		killThis = true;
	} 
	
	protected override void CatchMessage (string message)
	{
		if(message == "INTRO-CLICK") {
			onClick();
		}
		if(message == "DARKNESS-OFF") {
			Go();
		}
		if(message == "DARKNESS-ON" && thisDarkness != null) {
			CLOSE();
		}
	}
	/** 
	 * задаем номер раунда  
	 */
	public void setRound(int round) {
		this.round = round;
	}
}
