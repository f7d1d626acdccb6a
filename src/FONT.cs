/*
 * Builds text as a tree of per-letter sprites taken from texture atlases, one picture per
 * character code. getText measures each glyph in the base atlas at a reference size of 72 and lays
 * the letters out in rows starting at the origin. It shifts each finished row for horizontal
 * alignment through shiftRow, then shifts all letters for vertical alignment, and finally scales
 * the whole object to the requested size. getMatName picks the atlas for a colour, getPicName
 * turns a character into a picture name, and the base atlas is loaded lazily and cached in a
 * static field.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class FONT : MonoBehaviour {
	
	public	enum	FontType {
		BASE,
		WHITE,
		YELLOW,
		CYAN,
		RED,
		BLACK,
		GLOW_BLACK,
		GLOW_WHITE
	};

	public enum Align {

		CENTER,
		LEFT,
		RIGHT,
	};

	public enum VAlign {

		MIDDLE,
		TOP,
		BOTTOM,
	};

	public static	string BASE = "font-base";
	public static	string CYAN = "font-base-cyan";
	public static	string BLACK = "font-base-black";
	public static	string WHITE = "font-white";
	public static	string YELLOW = "font-yellow";
	public static	string RED = "font-red";
	public static	string GLOW_BLACK = "font-glow-black";
	public static	string GLOW_WHITE = "font-glow-white";
	/// <summary>
	/// Any FontType without its own case, BASE included, maps to BASE.
	/// </summary>
	public static	string getMatName(FontType fontType){
		
		string result = BASE;
		
		switch(fontType)
		{
		case FontType.WHITE:	result = WHITE;		break;
		case FontType.YELLOW:	result = YELLOW;	break;
		case FontType.CYAN:		result = CYAN;		break;
		case FontType.BLACK:	result = BLACK;		break;
		case FontType.RED:		result = RED;		break;
		case FontType.GLOW_BLACK:	result = GLOW_BLACK;	break;
		case FontType.GLOW_WHITE:	result = GLOW_WHITE;	break;
		}
		return result;
	}

	public static string getPicName(char fontChar){
		
		int code = fontChar;
		string digits = code.ToString();
		
		// Pads by overwriting: 'A' (65) first gives "065" and then "0065", 233 gives "0233", and
		// codes of 1000 and above are used unpadded.
		if(code < 1000)	digits = "0"+code.ToString();
		if(code < 100)	digits = "00"+code.ToString();			
		
		string result = "font-"+digits+".png";
		
		return	result;
	}
	
	static int sizeBase = 72;
	
	public static Vector2 getSpaceSize(int size){

		TextureMapPlist baseMapList = ResourceManager.getAtlas(BASE);
		
		// The size of 'I' stands in for a space at the reference size; for example, size 36 halves
		// it.
		Vector2 result = baseMapList.getItem(getPicName('I')).spriteSize;
		
		float scale = (float)size/sizeBase;
		
		return	result*scale;
	}

	static TextureMapPlist baseMapList = null;
	static char spaceX = System.Convert.ToChar(0xA0);// non breaking space
	
	private	static bool	isSpace(char c) {

		if(c==' ' || c==spaceX)	return true;
		
		return	false;
	}

	private	static bool	isEnter(char c) {

		// A backslash also counts as a line break, so the text cannot show a literal backslash.
		if(c=='\n' || c=='\\')	return true;

		return	false;
	}
	
	public static GameObject getText(int size, FontType fontType, Align align, VAlign valign, string text) {
		
		string matName = getMatName(fontType);
		// The new object sits at the origin with unit scale, so the world positions given to the
		// letters below equal their local positions until the final scaling.
		GameObject result = new GameObject("text-data");
		
		ArrayList	row = new ArrayList();
		
		int	deltaW = 0;
		int	deltaH = 0;
		int	hRow = 0;
		
		if(baseMapList==null)	baseMapList = ResourceManager.getAtlas(BASE);

		for (int i = 0; i < text.Length; i++) {
			
			if(isEnter(text[i])) {
				
				shiftRow(row, align, deltaW);
				row.Clear();
				
				// Moves down by 1.15 row heights: for example, an hRow of 72 drops by 83. A row
				// with no characters leaves hRow at 0 and adds no height.
				deltaH = (int)(Mathf.Round(deltaH - hRow*1.15f));
				deltaW = 0;
				hRow = 0;
				
			} else {
				
				char ch = text[i];
				// Spaces advance by the width of 'i' but get no sprite below.
				if(isSpace(text[i]))	ch = 'i';

				string	picName = getPicName(ch);
				if(picName==null)
				{
					Debug.LogWarning("FONT.getText error! char="+ch+" from text="+text+" don't exist!");
					picName = getPicName('?');
				}

				TextureMapItem mapItem = baseMapList.getItem(picName);
				if(mapItem==null)
				{
					Debug.LogWarning("FONT.getText error! picName="+picName+" don't exist!");
					picName = getPicName('?');
					mapItem = baseMapList.getItem(picName);
				}

				// The advance is the rounded glyph width plus 72/15 = 4.8 of spacing, truncated: a
				// width of 40 gives 44.
				int wChar = (int)(Mathf.Round(mapItem.textureRect.width) + sizeBase/15.0f);
		
				// Row height is 1.2 times the height of 'I' from the base atlas, fixed at the
				// first character of each row.
				if(hRow==0)	hRow = (int)(Mathf.Round(baseMapList.getItem(getPicName('I')).spriteSize.y * 1.2f));
				
				if(isSpace(text[i])==false) {

					GameObject	obj = ResourceManager.createSprite(matName, picName);
					// Letters are placed by their centres, with each row's left edge at x = 0
					// before shiftRow.
					obj.transform.position = new Vector3(deltaW+wChar/2.0f, deltaH, 0);
					obj.transform.parent = result.transform;
					row.Add(obj);
				}
				deltaW += wChar;
			}
		}
		shiftRow(row, align, deltaW);
		row.Clear();
		
		float dy = 0.0f;

		switch (valign) {
		case VAlign.TOP:	dy = 0.0f;					break;
		// deltaH is the total drop, zero or negative. For example, three rows with drops of 83
		// give -166, so MIDDLE lifts everything by 83 and puts the middle row at y = 0, while
		// BOTTOM puts the last row there.
		case VAlign.MIDDLE:	dy = Mathf.Abs(deltaH/2.0f);	break;
		case VAlign.BOTTOM:	dy = Mathf.Abs(deltaH);		break;
		}
		for(int i = 0; i < result.transform.childCount; i++)
		{
			Transform	t = result.transform.GetChild(i);
			t.position += Vector3.up*dy;
		}

		result.transform.localScale = Vector3.one * (float)size/sizeBase;
		
		return	result;
	}

	/// <summary>
	/// dW is the row's full advance, trailing spacing included; LEFT, CENTER and RIGHT make x = 0
	/// the row's left edge, middle or right edge.
	/// </summary>
	private static void	shiftRow(ArrayList row, Align align, int dW) {
		
		float	shift = 0.0f;
		switch (align) {

		case Align.LEFT:	shift = 0.0f;	break;
		case Align.CENTER:	shift = dW/2.0f;	break;
		case Align.RIGHT:	shift = dW;		break;
		}
		
		for (int j = 0; j < row.Count; j++) {
			GameObject go = (GameObject)row[j];
			go.transform.position += new Vector3(-shift, 0.0f, 0.0f);
		}
		
	}
	public static void outText(float x0, float y0, float z0, Transform parentTrans, int size, FontType fontType, Align align, VAlign valign, string text) {
		
		GameObject	go = getText(size, fontType, align, valign, text);
		// The position is set before parenting; Unity keeps the world position when the parent is
		// assigned.
		go.transform.position = new Vector3(x0, y0, z0);
		go.transform.parent = parentTrans;
	}
}
