using UnityEngine;
using System.Collections;

/**
 * Игра на установку элементов в слоты с буксировкой
 */
public class GameMiniAssemble : ObjBase {
	/**
	* Message генерируемое в случае удачного завершения  
	*/
	public string onCompleteMessage;  
	public AudioClip onCompleteAudio;
	public AudioClip onOkAudio;
	public AudioClip onWrongAudio;
	/**
	 * Item Name контейнера с элементами 
	 */
	public string itemsContainerName;
	/**
	 * Item Name контейнера с позициями 
	 */
	public string placesContainerName; 
 
	/**
	 * Relative items objects 
	 */
	GameObject[] items;
	/**
	 * Relative places objects 
	 */
	GameObject[] places;
	/**
	 * Текущий отображаемый элемент. 
	 */
	GameObject currentItem;
	/**
	 * Позиция на которую нужно установить current элемент 
	 */
	Transform currentTarget;
	/**
	 * Базовая позиция current элемента 
	 */
	Vector3 currentBasePos;
	/**
	 * Базовый scale current элемента 
	 */
	Vector3 currentBaseScale;
	/**
	 * Базовый parent current элемента 
	 */
	Transform currentBaseParent;
	/**
	 * Базовый Euler angles current элемента 
	 */
	Vector3 currentBaseAngles;
	
	Vector2 firstTouchPos;
	
	// Use this for initialization
	void Start () {
		// find all objects
		GameObject itemsContainer = findWithNameDeep(itemsContainerName);
		GameObject placesContainer = findWithNameDeep(placesContainerName);
		
		// places holds every descendant of the container, not just direct children.
		places = collectChilds(placesContainer);
		items = new GameObject[places.Length];
		for(int i=0; i<places.Length; i++) {
			// An item is linked to a place by equal names; the place stays hidden until that item
			// is dropped on it.
			GameObject obj = findWithNameDeep(itemsContainer, places[i].name);
			if(obj != null) { 
				items[i] = obj;
				places[i].SetActive(false);
			} 
		}
	}
	
	GameObject[] collectChilds(GameObject objParent) {
		ArrayList arr = getChilds(objParent);
		GameObject[] objs = new GameObject[arr.Count];
		for(int i=0; i<objs.Length; i++) {
			objs[i] = (GameObject)arr[i];
		} 
		return objs;
	}
	
	ArrayList getChilds(GameObject objParent) {
		ArrayList arr = new ArrayList();
		if(objParent.transform.childCount > 0) {
			for(int i=0; i<objParent.transform.childCount; i++) {
				GameObject obj = objParent.transform.GetChild(i).gameObject;
				arr.Add (obj);
				ArrayList arr2 = getChilds(obj);
				if(arr2.Count > 0) {
					for(int j=0; j < arr2.Count; j++) {
						arr.Add (arr2[j]);
					}
				}
			}
		}
		return arr;
	} 

	// Update is called once per frame
	void Update () {
		// A touch first selects an item; while the touch holds, the item is dragged; on release,
		// the drop is checked.
		if(!frozen && items != null && places != null) {
			// выделяем объект
			if(TouchObject.getTouchPointScreen() != TouchObject.NULL_VECTOR2){
				if(currentItem == null) {
					selectCurrentItem();
					firstTouchPos = TouchObject.getTouchPoint();
				}
				else {
					// The drag offset is measured from the first touch and added to the item's
					// starting position.
					moveCurrentItem(TouchObject.getTouchPoint() - firstTouchPos);
				} 
			}  
			else if(currentItem != null) {
				// если отпустили  - проверяем на установку в слот				
				if(checkOnPlace()) {
					// отмечаем занятые элементом базовые позиции 
					foreach(GameObject pl in places) {
						if(pl != null) {
 							if(pl.name == currentItem.name) {
								pl.SetActive(true);
							}
						}
					}
					// отмечаем освободившиеся базовые позиции
					for(int i=0; i< items.Length; i++) {
						if(items[i]!= null) { 
							if(items[i].name == currentItem.name) {
								items[i] = null;
							}
						}
					}
	 
					Delete(currentItem); 					 
					this.currentItem = null;
					if(checkFinish()) {
						SendMessage(this.onCompleteMessage);
						playAudio(this.onCompleteAudio);
					}
					else {
						playAudio(this.onOkAudio);
					}
				} 
				else {
					// если не установлен в слот - отмечаем, что объект не установлен и проигрываем его анимацию до базового положения
					freeze();
					iTween.MoveTo(currentItem, iTween.Hash("position", currentBasePos, 
						"time", 0.5f,
						"oncompletetarget", gameObject,
						"oncomplete", "onCurrentItemBackComplete"
						));
					iTween.ScaleTo(currentItem, currentBaseScale, 0.5f);
					iTween.RotateTo(currentItem, currentBaseAngles, 0.5f);
					playAudio(this.onWrongAudio);
				}
			}
		} 
	}
	
	/**
	 * Проверка на окончание события 
	 */
	bool checkFinish () {
		foreach(GameObject obj in items) {
			if(obj != null) {
				return false;
			}
		}
		return true;
	}
	
	/**проверка на установку текущего элемента в слот */
	bool checkOnPlace() {
		if(currentItem != null && currentTarget != null) {
			// A drop counts only within 100 units in x/y of the target.
			if(((Vector2)currentItem.transform.position - (Vector2)currentTarget.position).magnitude > 100) {
				return false;
			}
		
			if(currentBaseParent != null) { 
				// если на базовом месте есть предмет 
				for(int i=0; i< items.Length; i++) {
					GameObject obj = items[i];
					if(obj != null) {
						// The drop is refused while an item still sits on the target's parent base
						// position.
						if(obj.name == currentTarget.parent.name) {
 							return false;
 						}
					}
				}
 			}
		}
		// Also true when there is no current item or target.
		return true; 
	}
	
	/**вернуть current элемент на базовую позицию */
	void onCurrentItemBackComplete () { 
		Quaternion quat = new Quaternion();
		quat.eulerAngles = currentBaseAngles;
		if(currentItem != null) {
			currentItem.transform.rotation = quat;
			currentItem.transform.localScale = currentBaseScale;
			currentItem.transform.parent = currentBaseParent;
 			currentItem = null;
 		}
		unfreeze();
	}
	
	/**
	 * выбор current элемента 
	 */
	void selectCurrentItem () {
		int itemIndex = -1;
		int[] objTouchIds = TouchObject.getTouchedIds();
		if(objTouchIds != null) {
			for(int i=0; i < items.Length; i++) { 
				for(int j=0; j < objTouchIds.Length; j++) {
					// If several items are touched, the one with the highest index wins.
					if(items[i] != null && items[i].GetInstanceID() == objTouchIds[j]) {
						itemIndex = i; 
					} 
				} 
			}
			if(itemIndex >= 0 && items[itemIndex] != null) {
				GameObject obj = items[itemIndex];
				this.currentItem = obj;
				this.currentTarget = places[itemIndex].transform;
				this.currentBasePos = obj.transform.position;
				this.currentBaseScale = obj.transform.localScale;
				this.currentBaseParent = obj.transform.parent;
				this.currentBaseAngles = obj.transform.rotation.eulerAngles;
			}  
		}
	}
	
	/**
	 * перенос current элемента 
	 */
	void moveCurrentItem (Vector2 dv) {
		if(currentItem != null) {
			Vector3 pos = currentBasePos + (Vector3)dv;
 			// z is fixed 10 units in front of the camera so the dragged item draws over the
 			// others.
 			pos.z = Camera.main.transform.position.z + 10f;
 			
 			float lengthFromBase = Vector2.Distance(currentTarget.position, currentBasePos);
			float lengthFromObj = Vector2.Distance(currentTarget.position, pos);
			// progress goes from 0 at the start to 1 on the target, blending scale and angles. For
			// example, halfway there gives 0.5. If the start is on the target, the division gives
			// NaN or infinity.
			float progress = 1 - Mathf.Min(1, lengthFromObj/lengthFromBase);
			Vector3 dscale = currentTarget.localScale - currentBaseScale;
			Vector3 scale = currentBaseScale + dscale * progress;
			// Angles are blended linearly in Euler space, so crossing 0/360 can turn the long way.
			Vector3 dangles = currentTarget.rotation.eulerAngles - currentBaseAngles;
			Vector3 angles = currentBaseAngles + dangles * progress;
			Quaternion newQuat = new Quaternion();
			newQuat.eulerAngles = angles;
			currentItem.transform.position = pos;
			currentItem.transform.rotation = newQuat;
			currentItem.transform.localScale = scale;
		}
	}
 
}
