using UnityEngine;

/// <summary>
/// Each tap moves to the next of statesNumber states, after the last back to 0. A state with a
/// name in pictureNames shows that picture on the object's SpriteTextureMap2D.
/// </summary>
public class ObjectSwitcher : TouchObject {
	public int statesNumber = 2;
	public int currentN = 0;
	public string[] pictureNames = null;

	void Start() {
		redraw();
	}

	public int GetCurrentN() {
		return currentN;
	}

	protected override void onTapAction() {
		currentN = (currentN + 1) % statesNumber;
		redraw();
	}

	private void redraw() {
		SpriteTextureMap2D sprite = GetComponent<SpriteTextureMap2D>();
		if (sprite != null && pictureNames != null && currentN < pictureNames.Length) {
			sprite.setPictureName(pictureNames[currentN]);
		}
	}
}
