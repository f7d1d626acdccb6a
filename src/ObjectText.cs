using UnityEngine;

/// <summary>
/// A bitmap-font label: the text that FONT.getText builds is held as a child and rebuilt by
/// redraw(). Setters only store the value; redraw(), or the next Update after a change, shows it.
/// </summary>
public class ObjectText : ObjBase {
	public StringLocalized text = new StringLocalized { en = "", ru = "" };
	public int size = 36;
	public FONT.FontType fontType = FONT.FontType.BASE;
	public FONT.Align align = FONT.Align.CENTER;
	public FONT.VAlign valign = FONT.VAlign.MIDDLE;

	private GameObject textObj = null;
	private bool changed = true;

	public FONT.FontType FontType {
		get { return fontType; }
	}

	public float FontSize {
		get { return size; }
	}

	// One text for every language.
	public void setTextAll(string str) {
		text = new StringLocalized { en = str, ru = str };
		changed = true;
	}

	// Shown in the current language (PUBLIC.language) at each redraw.
	public void setText(StringLocalized str) {
		text = str;
		changed = true;
	}

	public void setFontType(FONT.FontType fontType) {
		this.fontType = fontType;
		changed = true;
	}

	public void setAlign(FONT.Align align) {
		this.align = align;
		changed = true;
	}

	public void setSize(int size) {
		this.size = size;
		changed = true;
	}

	public void redraw() {
		changed = false;
		if (textObj != null) {
			ObjBase.Delete(textObj);
		}
		string str = (text != null) ? text.getString() : null;
		textObj = FONT.getText(size, fontType, align, valign, str != null ? str : string.Empty);
		// getText scales the text by size; that scale is kept relative to this object.
		Vector3 scale = textObj.transform.localScale;
		textObj.transform.parent = transform;
		textObj.transform.localPosition = Vector3.zero;
		textObj.transform.localRotation = Quaternion.identity;
		textObj.transform.localScale = scale;
	}

	void Update() {
		if (changed) {
			redraw();
		}
	}
}
