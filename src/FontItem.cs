/*
 * A character sprite that, once release is called, arcs from where it sits to its FontCellItem
 * over maxT seconds while its scale grows to 1. Then the cell shows the character and this object
 * is deleted. attachTo must set the cell before release.
 */
using UnityEngine;

public class FontItem : ObjBase {
	private char fontChar = ' ';
	private FontCellItem fontCell = null;
	private Vector3 s0 = Vector3.zero;
	private Vector3 p1 = Vector3.zero;
	private Vector3 p2 = Vector3.zero;
	private float maxT = 1.0f;
	private float startTime = -1;
	
	private void Start(){
	}
	private void Update(){
		// Motion runs only once release has set a non-zero target in p2.
		if (p2.magnitude > 0) {
			float t = Time.time - startTime;
			if (t < maxT) {
				
				//кривая падения - квадратичная функция с минимальным весом в центре траектории
				float vx = 0;
				float vy = 200;
				float vz = 0;
				float t2 = maxT*maxT;
				// Each axis follows (p2 − p1 − v·T)·t²/T² + v·t + p1, which is p1 at t = 0 and p2
				// at t = T. With T = 1 and equal start and end y, y = 200t − 200t², which peaks 50
				// units up at t = 0.5.
				float x = (p2.x - p1.x - vx*maxT)*t*t/t2 + vx*t + p1.x;
				float y = (p2.y - p1.y - vy*maxT)*t*t/t2 + vy*t + p1.y;
				float z = (p2.z - p1.z - vz*maxT)*t*t/t2 + vz*t + p1.z;
				
				transform.position = new Vector3(x, y, z);
				// Scale moves linearly from its value at release to 1.
				float sx = s0.x + (1.0f - s0.x) * t /(maxT);
				float sy = s0.y + (1.0f - s0.y) * t /(maxT);
				float sz = s0.z + (1.0f - s0.z) * t /(maxT);
				transform.localScale = new Vector3(sx,sy,sz);
				
			}
			else {
				fontCell.showChar();
				ObjBase.Delete(gameObject);
			}
		}
	}
	public void release(){

		transform.parent = ObjBase.ROOT.transform;
		// The letter is placed one unit in z in front of the cell's z so it draws over the cell
		// while flying.
		transform.position = new Vector3(transform.position.x,transform.position.y,fontCell.transform.position.z - 1);
		s0 = transform.localScale;
		p1 = transform.position;
		p2 = fontCell.transform.position;
		startTime = Time.time;

		showChar ();
	}

	public void	showChar(){
		SpriteTextureMap2D sprite = GetComponent <SpriteTextureMap2D>();
		if (sprite != null) {
			sprite.renderer.enabled = true;
			sprite.setAlpha(1);
		}
	}

	public void attachTo(FontCellItem fontCell){
		this.fontCell = fontCell;
	}
	public void setChar(char c){
		fontChar = c;
	}
	public char getChar(){
		return (fontChar);
	}
}
