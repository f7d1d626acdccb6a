using UnityEngine;

/**
 * Игра на сопоставление верхних и нижних предметов
 */
public class Game2 : ObjBase {

	string messageRequest = null; // запрос
	string messageAnswere = null; // ответ
	float delay = 0f; // задержка перед вызовом itemOver(result) - для проигрывания анимации
	float lastTime = 0f; // время с последнего ответа пользователя
	bool itemResult; // результат отображения предмета
	int itemNumber; // количество предметов для решения
	int itemN; // порядковый номер предмета в игре
	/// <summary>
	/// itemNumber counts TOP and BOTT buttons, so it is halved to get pairs; integer division
	/// truncates first, so 7 buttons give 3, not 4.
	/// </summary>
	void Start () {
		// вычисляем количество предметов генерирующих запросы
		for(int i=0; i < transform.childCount; i++) {
			GameObject obj = transform.GetChild(i).gameObject;
			ObjectButtonSprite objBt = obj.GetComponent<ObjectButtonSprite>();
			if(objBt != null && isControl(objBt.onTapMessage)) {
				itemNumber++;
			}
		}
		// itemNumber/2 is already an integer, so Mathf.Round has nothing to round.
		itemNumber = (int)Mathf.Round(itemNumber/2); // s2 items cells 
		print ("Game1: " + itemNumber); 
	}
	
	// Update is called once per frame
	void Update () {
		// While delay is positive, itemOver fires one second after the answer; itemOver resets
		// delay to 0, so it runs once per answer.
		if(delay > 0 && Time.time - lastTime > delay) {
			itemOver(itemResult);
		}
	}

	protected override void CatchMessage (string message)
	{
		print ("Game2 catched: "+message);
		// Only "TOP-x" or "BOTT-x" messages with exactly one dash are handled; anything else is
		// ignored.
		if(isControl(message)) {
			print ("IS CONTROL MESSAGE ");
			if(messageRequest == null) {
				messageRequest = message;
			}
			else {
				messageAnswere = message;
			}
			// проверка совпадения разделов
			if(messageRequest != null && messageAnswere != null) {
				string[] s1 = messageRequest.Split('-'); 
				string[] s2 = messageAnswere.Split('-');
				// Two taps in the same section: the earlier one is switched off and the newer tap
				// becomes the request.
				if(s1[0] != s2[0]) {
					// результат проверки - разделы разные
					if(s1[1] == s2[1]) {
						// полный правильный ответ
						itemResult = true;
					}
					else {
						// неправильный ответ
						itemResult = false;
					}
					lastTime = Time.time;
					delay = 1f;
					// фиксация 
					BroadcastMessage("freeze", SendMessageOptions.DontRequireReceiver);
				}
				else {
					BroadcastMessage("CatchMessage", messageRequest + "-OFF");
					messageRequest = messageAnswere;
					messageAnswere = null;
				}
			}
		}
	}
	
	/**
	 * окончание итема - предмета для сопоставления  
	 */
	void itemOver(bool result) {
		if(result) {
			print ("SUCCESS!");
		} else {
			print ("WRONG!");
		}
		// Both buttons are switched off whatever the result, before unfreezing.
		BroadcastMessage("CatchMessage", messageRequest + "-OFF");
		BroadcastMessage("CatchMessage", messageAnswere + "-OFF"); 
		BroadcastMessage("unfreeze", SendMessageOptions.DontRequireReceiver); // расфиксация
		if(result) {
			itemN++;
			// успешный ответ - убираем кнопки
			GameObject obj1 = getOnTapMessageItem(messageRequest);
			GameObject obj2 = getOnTapMessageItem(messageAnswere);
			if(obj1 != null) {
				// BOTT buttons are removed on success; TOP buttons keep their new picture and stop
				// reacting to taps.
				if(messageRequest.Split('-')[0] == "BOTT") {
					// для item кнопок
					Destroy(obj1);
				}
				else {
					// для option кнопок - устанавливаем выбранную картинку на фон
					solidateItem(obj1);
				} 
			}
			if(obj2 != null) {
				if(messageAnswere.Split('-')[0] == "BOTT") {
					// для item кнопок
					Destroy(obj2);
				}
				else { 
					// для option кнопок - устанавливаем выбранную картинку на фон
					solidateItem(obj2);
				}
			}			
		}
		// повторный показ игры
		messageRequest = null;
		messageAnswere = null;
		delay = 0f;
		// проверка конца игры
		if(itemN >= itemNumber) {
			gameOver();
			itemN = 0;
		}
	}
	
	/**
	 * конец игры 
	 */
	void gameOver() {
		GameObject nextItem = GameObject.FindGameObjectWithTag("TEXT-TASK");
		if(nextItem != null) {
			setPictureName(nextItem, "pageR-text2.png");
		}
	}
	
	/**
	 * установка выбранной картинки на фон
	 */
	void solidateItem(GameObject obj) {
		SpriteTextureMap2D stm2d = obj.GetComponent<SpriteTextureMap2D>();
		if(stm2d != null) {
			// Keeps only the last dash-separated part of the picture name, e.g. "a-b-cat.png"
			// becomes "pageR-cat.png".
			string[] ss = stm2d.getPictureName().Split('-');
			string picName = "pageR-" + ss[ss.Length-1];
			stm2d.setPictureName(picName);
		}
		ObjectButtonSprite objBt = obj.GetComponent<ObjectButtonSprite>(); 
		// Clearing onTapMessage stops getOnTapMessageItem from finding this button again.
		objBt.onTapMessage = null;
		objBt.enabled = false;
	}
	
	void setPictureName(GameObject obj, string picName) {
		SpriteTextureMap2D stm2d = obj.GetComponent<SpriteTextureMap2D>();
		if(stm2d != null) {
			stm2d.setPictureName(picName);
		}
	}
	
	string getPictureName(GameObject obj) {
		string name = null;
		SpriteTextureMap2D stm2d = obj.GetComponent<SpriteTextureMap2D>();
		if(stm2d != null) {
			name = stm2d.getPictureName();
		}
		return name;
	}
	
	GameObject getOnTapMessageItem (string message) {
		GameObject obj = null;
		Transform tr1 = this.gameObject.transform;
		for(int i=0; i< tr1.childCount; i++) {
			GameObject obj1 = tr1.GetChild(i).gameObject;
			ObjectButtonSprite objbt = obj1.GetComponent<ObjectButtonSprite>(); 
			// If several children share the message, the last one in child order is returned.
			if(objbt != null && objbt.onTapMessage == message) {
				obj = obj1;
			}
		}
		return obj;
	}
	
	bool isControl(string message) {
		bool result = false;
		if(message != null && message.Length > 0) {
			string[] s1 = message.Split('-');
			if(s1.Length == 2) {
				if(s1[0] == "BOTT" || s1[0] == "TOP") {
					result = true;
				}
			}
		}
		return result;
	}
}
