/*
 * Draws one cell of a scene-selection menu and asks to start that scene when tapped. Init should
 * supply the scene and its display index before Start runs, because Start adds a box collider if
 * none exists, hooks a tap handler and then calls Redraw once. Redraw fills the three star icons
 * from the saved result, dims the stars of unavailable scenes, shows how many more stars unlock a
 * locked scene, and pulses the background of the last available scene.
 */
using UnityEngine;

public class SceneMainItem : MenuClass {
    private SceneData sceneData = null;
    private int index = -1;
    public SceneMainItem() {
        
    }
    public void Init(SceneData sceneData, int index) {
        this.sceneData = sceneData;
        this.index = index;
    }
    void Start() {
        if (collider == null) {
            gameObject.AddComponent<BoxCollider>();
        }

        gameObject.AddComponent<TouchObject>().onTapActionExtern = onTap;

        Redraw();
    }

    /// <summary>
    /// A zero or negative count hides the "stars-required" group; for example, 10 required with 12
    /// earned gives -2 and hides it.
    /// </summary>
    void setStarsRequired(int stars) {
        if (stars > 0) {
            SetText("txt-stars", stars.ToString());
        } else {
            GameObject go = findWithNameDeep("stars-required");
            if (go != null) {
                go.SetActive(false);
            }
        }
    }

    void Redraw() {
        // An index of 0 or below shows "--".
        if (index > 0) {
            SetText("txt", index.ToString());
        } else {
            SetText("txt", "--");
        }
        string star1Pic = "star-small-empty.png";
        string star2Pic = "star-small-empty.png";
        string star3Pic = "star-small-empty.png";

        string fullStarPic = "star-small-full.png";
               
        // A null scene also takes the unavailable branch below.
        if (sceneData != null && LEVELS.Available(sceneData.id)) {
            RecordResult res = ACCOUNT.GetResults(sceneData.id);
            if (res != null) {
                if (res.stars >= 1) {
                    star1Pic = fullStarPic;
                }
                
                if (res.stars >= 2) {
                    star2Pic = fullStarPic;
                }
                
                // Only a three-star result switches the cell to the best background.
                if (res.stars >= 3) {
                    star3Pic = fullStarPic;
                    SetPicture("bg", "item-cell-best.png");
                }
            }
        } else { //unavailable         
            collider.enabled = false;
            // The stars are only dimmed here; their pictures are still set below.
            findWithNameDeep("star-1").GetComponent<SpriteTextureMap2D>().setAlpha(0.5f);
            findWithNameDeep("star-2").GetComponent<SpriteTextureMap2D>().setAlpha(0.5f);
            findWithNameDeep("star-3").GetComponent<SpriteTextureMap2D>().setAlpha(0.5f);
        }

        if (sceneData != null && ACCOUNT.IsSceneUnlocked(sceneData.id) == false) {
            setStarsRequired(sceneData.required_stars - ACCOUNT.GetStars());
        } else {
            setStarsRequired(0);
        }
        
        SetPicture("star-1", star1Pic);
        SetPicture("star-2", star2Pic);
        SetPicture("star-3", star3Pic);

        if (sceneData != null) {
            // Only the cell whose id matches the last available scene gets a looping scale up to
            // 1.2.
            SceneData availableScene = LEVELS.GetLastAvailableScene();
            if (availableScene != null && availableScene.id == sceneData.id) {
                ObjectScale os = findWithNameDeep("bg").AddComponent<ObjectScale>();
                os.scaleTo = 1.2f;
                os.loop = true;
                os.startOnAwake = true;
                
            }
        }
    }

    void onTap() {
        if (sceneData != null) {
            // The message joins the start-scene constant and the scene id with a colon.
            SendMessage(SceneMain.MESSAGE_START_SCENE + ":" + sceneData.id);
        }
    }
}
