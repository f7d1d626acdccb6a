/*
 * Runs an ordered tap task: tagList holds the messages in the required order. Each time the
 * expected message arrives, it sends the message with "-RUN" appended, advances, and shows the
 * next hint cloud, ignoring messages out of turn. After the last item the GAME1-BEAR sprite
 * switches picture and all TEXT-TASK objects are removed. Each hint cloud is a sprite on the
 * material whose texture matches textureName.
 */
using UnityEngine;
using System;

public class Game1 : ObjBase
{
    public string textureName = "texture";
    public string[] tagList;

    private int itemNum = 0;
    private GameObject cloudText;
    

    // Use this for initialization
	void Start ()
    {
        outCloudText();
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    /// <summary>
    /// E.g. with tagList {"A-X","B-Y"}, a first "B-Y" is ignored, while "A-X" sends "A-X-RUN" and
    /// shows the cloud for "B-Y".
    /// </summary>
    protected override void CatchMessage(string message)
    {
        if (itemNum < tagList.Length && message == tagList[itemNum])
        {
            SendMessage(message + "-RUN");
            itemNum++; outCloudText();
            
            if (itemNum >= tagList.Length)
            {
                gameOver();
            }
        }
    }

    private  void gameOver()
    {
        GameObject bear = GameObject.FindGameObjectWithTag("GAME1-BEAR");
        SpriteTextureMap2D bear_stm2d =bear.GetComponent<SpriteTextureMap2D>();
        string pict = bear_stm2d.getPictureName();
        // Every '1' in the name becomes '2', e.g. "bear1" gives "bear2".
        pict = pict.Replace('1', '2');

        bear_stm2d.setPictureName(pict);

        foreach (GameObject task in GameObject.FindGameObjectsWithTag("TEXT-TASK"))
        {
            Destroy(task);
        }
    }

    /// <summary>
    /// The old cloud is destroyed first so only one shows; after the last item no new cloud is
    /// made.
    /// </summary>
    private void outCloudText()
    {
        if (cloudText != null)
        {
            Destroy(cloudText);
        }
        if (itemNum < tagList.Length)
        {
            cloudText = getCloudText(itemNum);
            // The position is set before parenting, so (110, 310, 0) stays a world position.
            cloudText.transform.position = new Vector3(110, 310, 0);
            cloudText.transform.parent = gameObject.transform;
        }
    }

    private GameObject getCloudText(int n)
    {
        

        GameObject objCloudText = new GameObject();

        objCloudText.AddComponent<SpriteTextureMap2D>();

        Material mat = getMaterial(textureName);
        if (mat != null)
        {
            objCloudText.renderer.material = mat;
        }
        else
        {
            // No texture of that name: the cloud stays blank.
            return objCloudText;
        }


        string mName = tagList[n];
        string[] strN = mName.Split(new Char[] { '-' });
        // Tags need a '-' with text after it, e.g. "ITEM-APPLE" gives "<texture>-text-apple.png".
        mName = mat.mainTexture.name + "-text-" + strN[1].ToLower() + ".png";

        SpriteTextureMap2D stm2d = objCloudText.GetComponent<SpriteTextureMap2D>();
        stm2d.setPictureName(mName);

        print(mName);

        return objCloudText;
    }

    /// <summary>
    /// Scans every GameObject and matches the main texture name without regard to case; when
    /// several match, the last one found is returned, and null when none does.
    /// </summary>
    private Material getMaterial(string matName)
    {
        Material retMat = null;
        foreach (GameObject obj in FindObjectsOfType(typeof(GameObject)))
        {
            if (obj.renderer != null && obj.renderer.material)
            {
                Material mat = obj.renderer.material;
                if (mat.mainTexture != null && mat.mainTexture.name.ToLower() == matName.ToLower())
                {
                    retMat = mat;
                }
            }
        }
        return retMat;
    }

}
