/*
 * Turns each child of the items container into a draggable piece; the container is this object
 * unless itemsContainer names another. The sorted pieces' starting local positions are recorded as
 * the solved layout, and then the pieces are shuffled. Overlapping pieces trade base positions on
 * release. The puzzle is solved when every piece's base position lies within 10 units of its own
 * start. Solving disables the colliders, fades the pieces out and the result picture in, and sends
 * onFinishMessage; the remix button reshuffles the pieces and undoes those fades.
 */
using UnityEngine;

public class GameMiniPuzzle : ObjBase {
	
	public string onFinishMessage;
	public float fadeTime = 1;
	
	public AudioClip audioTap;
	public AudioClip audioRelease;
	public AudioClip audioOnFinish;
	
	public string itemsContainer;
	public string resultPictureName;
	public string remixButtonName;
	
	private GameObject itemsContainerObj;
	private ObjectDrag[] items;
	private Vector3[] itemsStartPos;
	private GameObject pic;
	private bool finish = false;
	
	// Use this for initialization
	void Start () {
		// находим и блокируем картинку результата
		if(resultPictureName != null && resultPictureName.Length > 0) {
			pic = findWithNameDeep(resultPictureName);
			SetAlpha(pic, 0f);	
		}
		// сортируем объекты контейнера
		itemsContainerObj = gameObject;
		if(itemsContainer != null && itemsContainer.Length > 0) {
			itemsContainerObj = findWithNameDeep(itemsContainer);
		}
		GameObject[] objs = new GameObject[itemsContainerObj.transform.childCount]; 
		for(int i=0; i < objs.Length; i++) {
			objs[i] = itemsContainerObj.transform.GetChild(i).gameObject;
		}
		// The order after sorting decides which start position belongs to which piece, so it
		// defines the solved arrangement.
		objs = PUBLIC.SortByIndex(objs);
		// инициализируем массив элементов
		items = new ObjectDrag[itemsContainerObj.transform.childCount];
		itemsStartPos = new Vector3[items.Length];
		for(int i=0; i < items.Length; i++) {
			GameObject obj = objs[i];
			ObjectDrag objDr = obj.AddComponent<ObjectDrag>();
			objDr.onTapActionExtern = new System.Action(this.onItemTap);
			objDr.onReleaseAction = new System.Action(this.onItemRelease);
			items[i] = objDr;
			items[i].gameObject.AddComponent<BoxCollider>();
			// Recorded before any shuffle, so this is the target isFinish compares piece i
			// against.
			itemsStartPos[i] = objDr.transform.localPosition;
		}
		// ремикс кнопка
		GameObject restartButton = findWithNameDeep(remixButtonName);
		if(restartButton != null) {
			restartButton.GetComponent<TouchObject>().onTapActionExtern = new System.Action(this.restartGame);
		}
		// перемешиваем
		remixItems();
		// Checked at once in case the random swaps left every piece at its start.
		checkFinish();
	}
	
	private void restartGame() {
		remixItems(null);
		foreach(ObjectDrag item in items) {
			item.setBasePosition(item.transform.localPosition);
		}
		// фейдим обратно
		if(finish) {
			iTween.FadeTo(itemsContainerObj, 1, fadeTime);
			if(pic != null) {
				iTween.FadeTo(pic, 0, fadeTime);
			}  
			finish = false;
		}
	}
	
	private void remixItems() {
		remixItems(null);
	}
	
	/// <summary>
	/// With null, each piece in turn swaps position and base position with a random piece, which
	/// may be itself. Otherwise piece i goes to itemsStartPos[sortIxs[i]], so a result of
	/// getSortIndexes can restore a layout.
	/// </summary>
	private void remixItems(int[] sortIxs) {
		if(sortIxs == null) {
			for(int i=0; i<items.Length; i++) {
				ObjectDrag item = items[i];
				item.gameObject.collider.enabled = true;
				int ix = Random.Range(0, items.Length);
				ObjectDrag itemB = items[ix];
				Vector3 A = item.transform.localPosition;
				Vector3 B = itemB.transform.localPosition;
				item.transform.localPosition = B; 
				itemB.transform.localPosition = A; 
				item.setBasePosition(B);
				itemB.setBasePosition(A);
			} 
			
		} 
		else {
			for(int i=0; i < items.Length; i++) {
				Vector3 pos = itemsStartPos[sortIxs[i]];
				items[i].transform.localPosition = pos;
				items[i].setBasePosition(pos);
			}
		}  
	} 
	
	/**
	 * Вычисляем индексы закодированной (перемешанной) последовательности 
	 */
	private int[] getSortIndexes() {
		int[] result = new int[items.Length];
		for(int i=0; i<items.Length; i++) { // перемешанная последовательность 
			Vector2 a = items[i].getBasePosition();
			for(int j=0; j < itemsStartPos.Length; j++) {
				// A base position that matches no start within 10 units leaves 0 in that slot.
				if(((Vector2)itemsStartPos[j] - a).magnitude < 10) {
					result[i] = j;
				}
			}
		}
		return result;
	}
		
	private void onItemTap() {
		// выводим все объекты 
		foreach(ObjectDrag item in items) {
			if(item != null) {
				GameObject obj = item.gameObject;
				// The touched piece moves 10 along Vector3.back. Every other piece loses its
				// collider, so touches during the drag reach only the held piece.
				if(TouchObject.isTouchID(obj.GetInstanceID())) {
					// задвигаем за текущим объектом чтобы его не закрывали другие 
					obj.transform.position += Vector3.back * 10;
				}
				else { // чтобы текущий объект не закрывал остальные - делаем ему collider выключенным
					obj.collider.enabled = false;
				}
			}
		}
		playAudio(this.audioTap);
	}
	
	private void onItemRelease() {
		// проверяем вставлен в ли недостающий кусок
		Vector2 size = items[0].gameObject.GetComponent<SpriteTextureMap2D>().getSize();
		bool isConflict = false; // конфликт положения объектов 
		for(int i = 0; i < items.Length-1 && !isConflict; i++) {
			ObjectDrag objI = items[i]; 
			for(int j = i+1; j < items.Length && !isConflict; j++) {
				ObjectDrag objJ = items[j];
				Vector3 iPos = objI.transform.localPosition; 
				Vector3 jPos = objJ.transform.localPosition;
				if(Mathf.Abs(iPos.x - jPos.x) < size.x/2 && Mathf.Abs(iPos.y - jPos.y) < size.y/2) {
					// если стоят в одном положении - то переносим их на разные базовые позиции
					Vector3 iBase = objI.getBasePosition();
					Vector3 jBase = objJ.getBasePosition();
					objI.goToBasePosition(jBase);
					objJ.goToBasePosition(iBase);
 					// отмечаем необходимость выхода
					isConflict = true;
				}
			}
		}
		// When solved, checkFinish has already disabled the colliders, so they are re-enabled only
		// while the puzzle is unsolved.
		if(!checkFinish() ) {
			// разблокировка выключенных объектов
			foreach(ObjectDrag obj in items) {
				obj.gameObject.collider.enabled = true;
			}
			playAudio(audioRelease);
		}
	}
	
	/**
	 * Проверка на окончание Мини-игры. Если окончание - то прекращаем игру. 
	 */
	private bool checkFinish () {
		if(isFinish() && !finish) {
			// Stops this object's own AudioSource before the finish sound plays.
			if(audio != null) {
				audio.Stop();				
			} 
			playAudio(this.audioOnFinish); 
			// закрытие объектов
			foreach(ObjectDrag obj in items) {
				obj.gameObject.collider.enabled = false;
			}
			iTween.FadeTo(itemsContainerObj, 0, fadeTime);
			if(pic != null) {
				iTween.FadeTo(pic, 1, fadeTime);
			} 
			finish = true;
			SendMessage(onFinishMessage);
		}
		return finish;
	}
	
	/**
	* Проверка на окончания мини игры.
	 */
	private bool isFinish() {
		bool result = true;
		for(int i=0; i<items.Length; i++) { // перемешанная последовательность 
			Vector3 A = items[i].getBasePosition();
			Vector3 B = itemsStartPos[i];
			float ds = ((Vector2)A - (Vector2)B).magnitude;
			// Only x and y count, so a difference in z does not block the finish.
			if(ds > 10) {
				result = false;
			}
		}
		return result;
	}
}
