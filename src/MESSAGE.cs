/*
 * Shows a modal message by instantiating the MESSAGE-FORM prefab under ObjBase.ROOT, setting its
 * bg-black child to half alpha and writing the text into its text child. An added
 * ObjectDestroyOnMessage component removes the form once BUTTON-CLOSE arrives.
 */
using UnityEngine;

public class MESSAGE  {
	public const string GAME_SUCCESS = "GAME_SUCCESS";
	public const string GAME_FAIL = "GAME_FAIL";
	
	public static void OutGlobal(string message){ OutGlobal(message, FONT.Align.CENTER); }
	public static void OutGlobal(string message, FONT.Align align){
		// The form is placed 20 units along Vector3.back from the root's position.
		GameObject obj = Object.Instantiate(
				Resources.Load("MESSAGE-FORM"), 
				ObjBase.ROOT.transform.position + Vector3.back * 20.0f, 
				ObjBase.ROOT.transform.rotation) as GameObject;
		
		obj.transform.parent = ObjBase.ROOT.transform;
		
		GameObject objBg = findObject(obj, "bg-black");
		
		Sprite2D bgSprite = objBg.GetComponent<Sprite2D>();
		Color col = bgSprite.renderer.material.color;
		// Color is a struct, so the changed copy must be assigned back to the material.
		col.a = 0.5f; bgSprite.renderer.material.color=col;
		
		ObjectText objText = findObject(obj, "text").GetComponent<ObjectText>();
		objText.setTextAll(message);
		objText.redraw();
		
		ObjectDestroyOnMessage objDestroy = obj.AddComponent<ObjectDestroyOnMessage>();
		objDestroy.messageToDestroy = "BUTTON-CLOSE";
	}
	
	/// <summary>
	/// Searches direct children only; if several share the name the last wins, and null comes back
	/// when none matches.
	/// </summary>
	static GameObject findObject(GameObject objParent, string objName){
		GameObject resultObj = null;
		for (int i=0; i<objParent.transform.childCount; i++){
			Transform trChild = objParent.transform.GetChild(i);
			if (trChild.name == objName){
				resultObj = trChild.gameObject;
			}
		}
		
		return resultObj;
	}
}
