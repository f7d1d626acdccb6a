/*
 * Fills named descendants of a menu: price labels with coin sprites, pictures, text fields and tap
 * handlers. Instance overloads pass this.gameObject to the static ones, which work on any object
 * tree.
 */
using System;
using UnityEngine;

public class MenuClass : ObjBase
{
	protected void SetPrice(string objName, Money money){ SetPrice(this.gameObject, objName, money); }
	public static void SetPrice(GameObject objParent, string objName, Money money){
		GameObject objCost = findWithNameDeep(objParent, objName);
		PUBLIC.OutDebug("set price: objParent="+objCost + " objName="+objName);
		// The coin uses the real-currency sprite whenever real is above zero.
		GameObject objCoin = findWithNameDeep(objCost, "coin");
		if (objCoin!=null){ 
			string spr = "coin-ingame.png";
			if (money.real>0) spr = "coin-real.png";
			objCoin.GetComponent<SpriteTextureMap2D>().setPictureName(spr);
		}
		
		// When both amounts are positive the real amount overwrites the ingame one; when both are
		// zero the text is left as it was.
		if (money.ingame>0) SetText(objCost, "txt", money.ingame.ToString());
		if (money.real>0) SetText(objCost, "txt", money.real.ToString());
	}
	
	public static void SetPicture(GameObject objParent, string objName, string picName){
		GameObject obj = findWithNameDeep(objParent, objName);
		if (obj!=null){
			SpriteTextureMap2D spr = obj.GetComponent<SpriteTextureMap2D>();
			spr.setPictureName(picName);
		}
	}
	
	protected void SetPicture(string objName, string picName){ SetPicture(this.gameObject, objName, picName); }
	
	protected void SetText(string objName, int val){ this.SetText(objName, val.ToString()); }
	
	protected void SetText(string objName, string str){ SetText(this.gameObject, objName, str); }
	
	public static void SetText(GameObject objParent, string objName, string str){
		GameObject[] obj = findWithNameDeepSet(objParent, objName);
		if (obj!=null)
			foreach (GameObject o in obj){
				ObjectText objText = o.GetComponent<ObjectText>();
				// A null string or a missing ObjectText hides the object instead.
				if (str != null && objText!=null){ 
					o.SetActive(true);
					objText.setTextAll(str);
					objText.redraw();
				}else
					o.SetActive(false);
			}
	}
	
	public static void SetText(GameObject objParent, string objName, string str, FONT.FontType fontType){
		GameObject[] obj = findWithNameDeepSet(objParent, objName);
		if (obj!=null)
			foreach (GameObject o in obj){
				ObjectText objText = o.GetComponent<ObjectText>();
				objText.setTextAll(str);
				// Glow font types are kept; all others take the given font type.
				if (objText.FontType != FONT.FontType.GLOW_BLACK 
						&& objText.FontType != FONT.FontType.GLOW_WHITE) objText.setFontType(fontType);
				objText.redraw();
			}
	}
	
	/// <summary>
	/// Unlike attachTapAction, each match must carry a TouchObject.
	/// </summary>
	protected void setButton(string buttonName, Action action){
		GameObject[] obj = findWithNameDeepSet(buttonName);
		if (obj!=null)
			foreach (GameObject o in obj)
				o.GetComponent<TouchObject>().onTapActionExtern = action;
	}
}
