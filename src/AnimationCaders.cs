/*
 * Steps a sprite through animation frames laid out as a grid in one texture. Start records the
 * sprite's initial texture rectangle. Each Update works out the frame from a running float and
 * moves that rectangle by whole cells plus padding, then pushes it to the sprite and rebuilds its
 * mesh.
 */
using UnityEngine;

[RequireComponent(typeof(Sprite2D))]
public class AnimationCaders : MonoBehaviour {
    public Vector2 texSize = new Vector2(512, 512);
    public int cadersNumber = 1;
    public int cadersPadding = 2;
    public int speed = 10;

    private Rect firstTexCoords;
    private float currFloat;

    private Sprite2D spr;

    void Start() {
        print("Animation start!");
        spr = gameObject.GetComponent<Sprite2D>();
        if (spr != null) {
            firstTexCoords = spr.TextureCoords;
            print(spr.name);
        } else {
            print("no sprite2D!");
        }
    }
	
	void Update() {
        if (spr != null) {
            int frame = (int)currFloat;

            // Padding is added to the width too, so the last column needs no trailing gap:
            // (512+2)/(126+2) gives 4.
            int columnsCount = (int)((texSize.x + cadersPadding) / (spr.Size.x + cadersPadding));
            // Frames run left to right, then row by row; with texSize.x 512, a 128-wide sprite and
            // no padding there are 4 columns, so frame 5 is row 1, column 1.
            int currRow = (int)Mathf.Floor(frame / columnsCount);
            int currCol = frame - columnsCount * currRow;

            float x = firstTexCoords.x + currCol * (spr.Size.x + cadersPadding);
            float y = firstTexCoords.y + currRow * (spr.Size.y + cadersPadding);
            float width = firstTexCoords.width;
            float height = firstTexCoords.height;

            spr.TextureCoords = new Rect(x, y, width, height);
            spr.UpdateMesh();

            // Advances by speed frames per second and wraps to 0 on reaching cadersNumber, so
            // frames run from 0 to cadersNumber-1.
            currFloat += speed * Time.deltaTime;
            if (currFloat >= cadersNumber) {
                currFloat = 0;
            }
        }
    }
}
