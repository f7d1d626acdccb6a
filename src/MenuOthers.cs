/*
 * Fills the cross-promotion slots found under the PROMO child. init collects the slot objects once
 * and orders them. onActivate runs at the end of init and on later activation; it asks CrossPromo
 * for as many entries as there are slots and writes entry i into slot i.
 */
using UnityEngine;

public class MenuOthers: Menu {

	private GameObject[] items;
	//--------------------------------------
	public MenuOthers():base(){}
	//--------------------------------------
	protected override void init(){
		var objPromo = findWithNameDeep("PROMO");
		items = new GameObject[objPromo.transform.childCount];
		for(int i = 0; i < items.Length; i++)
			items[i] = objPromo.transform.GetChild(i).gameObject;
		// Slot i is paired with entry i in onActivate, so this ordering decides which slot shows
		// which entry.
		items = PUBLIC.SortByIndex(items);
		
		onActivate();
		
	}
	//--------------------------------------
	protected override void onActivate(){
		if(items != null) {
			CrossPromoData[] datas = CrossPromo.GetItems(items.Length);
			for(int i = 0; i < items.Length; i++) {
				redrawItem(items[i], datas[i]);
			}
		}
	}
	//--------------------------------------
	private void redrawItem(GameObject obj, CrossPromoData data) {
		SetPicture (obj, "icon", data.icon_name + ".png");
		SetText (obj, "txt-title", data.txtTitle.getString());
		SetText (obj, "txt-about", data.txtAbout.getString());

		// Each slot must carry an ObjectURL component, whose four link fields get the en and ru
		// values for each platform.
		ObjectURL url = obj.GetComponent<ObjectURL>();
		url.urlAndroidEng = data.urlAndroid.en;
		url.urlAndroidRus = data.urlAndroid.ru;
		url.urlIOSEng = data.urlIOS.en;
		url.urlIOSRus = data.urlIOS.ru;
	}
}
