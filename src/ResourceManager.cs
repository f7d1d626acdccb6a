/*
 * Static helpers that create sprite, number and button GameObjects, caching atlases and materials
 * in two static lists. createSprite gets its material through getMaterial and adds a MeshRenderer,
 * MeshFilter and SpriteTextureMap2D. Number sprites and buttons are built on top of createSprite.
 * Refresh empties both caches, so the next request loads again.
 */
using UnityEngine;
using System.Collections;

public class ResourceManager : MonoBehaviour {
	/// <summary>
	/// Filled lazily by getMaterial and getAtlas. Both lists stay null until the first miss and
	/// return to null after Refresh.
	/// </summary>
	static ArrayList matList = null;
	static ArrayList atlasList;
	
	public static void Refresh() {
		if (matList != null) {
			matList.Clear();
		}
		matList = null;
		if (atlasList != null) {
			atlasList.Clear();
		}
		atlasList=null;
	}
	
	/// <summary>
	/// Scans the whole cache without stopping, so the last atlas with a matching plist file name
	/// wins. On a miss, a new TextureMapPlist is initialised with the name and added.
	/// </summary>
	public static TextureMapPlist getAtlas(string atlasName) {
		TextureMapPlist result = null;
		if (atlasList != null) {
			for(int i=0; i < atlasList.Count; i++) {
				TextureMapPlist atl = atlasList[i] as TextureMapPlist; 
				if (atl != null && atl.getPlistFileName() == atlasName) {
					result = atl;
				}
			}
		}
		if (result == null) {
			result = new TextureMapPlist();
			result.init( atlasName );
			if (atlasList == null) {
				atlasList = new ArrayList();
			}
			atlasList.Add(result);
		}
		return result;
	}
	
	public static Material getMaterial(string matName) {
		Material result=null;
		if (matList != null) {
			for(int i=0; i < matList.Count; i++) {
				Material mat = matList[i] as Material; 
				if (mat != null && mat.name == matName) {
					result = mat;
				}
			}
		}
		
		if (result == null) {
			// A name without a slash is loaded from the "materials/" resource folder, so
			// "interface" becomes "materials/interface". A name with a slash, such as "ui/panel",
			// is used as the full resource path.
			string path = "materials/";
			if (matName.Split('/').Length > 1) {
				path = string.Empty;
			}
			result = Resources.Load (path + matName) as Material;
			if (matList == null) {
				matList = new ArrayList();
			}
			matList.Add(result);
		}
		return result;
	}

	
	/// <summary>
	/// When objName is null, the object is named "SPR-" plus the picture name and a random number
	/// from 0 to 999. The name is set before ".png" is added, so "num-4" gives something like
	/// "SPR-num-4-517".
	/// </summary>
	public static GameObject createSprite(string matName, string picName, string objName) {
		int r = UnityEngine.Random.Range(0, 1000);
		GameObject root = new GameObject();
		if (objName !=  null) {
			root.name = objName;			
		} 
		else {
			root.name = "SPR-" + picName + "-" + r;			
		}
		
		Material mat = getMaterial (matName);

		// A picture name with no dot gets ".png" appended, so "num-4" becomes "num-4.png". Any
		// name containing a dot is left as it is.
		string[] strs = picName.Split('.');
		if (strs.Length < 2) {
			picName = picName + ".png";
		}
		
		root.AddComponent<MeshRenderer>();
		root.AddComponent<MeshFilter>();
		// sharedMaterial assigns the cached material itself to the renderer.
		root.renderer.sharedMaterial = mat;
		
		root.AddComponent<SpriteTextureMap2D>();
		SpriteTextureMap2D pic = root.GetComponent<SpriteTextureMap2D>();
		pic.setPictureName(picName);
		return root;
	}
	
	public static GameObject createSprite(string matName, string picName) {
		return ResourceManager.createSprite(matName, picName, null);
	}

	public static GameObject createNumberSpr(int n)  {
		return createNumberSprExtra(n, "num-");
	}
	
	public static GameObject createNumberSpriteWhite(int n)  {
		return createNumberSprExtra(n, "numWhite-");
	}

	public static GameObject createNumberSpriteBrown(int n)  {
		return createNumberSprExtra(n, "numBrown-");
	}

	/// <summary>
	/// Builds one sprite per decimal digit, least significant first. Each new, higher digit becomes
	/// the parent of the previous result, which is moved one sprite width to its right, so the
	/// returned object is the leftmost digit. For 42, i=0 gives digit 2 and i=1 gives digit 4, with
	/// the "2" sprite parented to "4". The loop then stops because 42 &lt; 100. Zero gets a single
	/// "0" sprite; negative numbers never enter the loop and return null.
	/// </summary>
	protected static GameObject createNumberSprExtra(int n, string prefix)  {
		GameObject result = null;
		int i;
		Vector3 direction = new Vector3(1, 0, 0);
		if (n == 0) {
			result = ResourceManager.createSprite("interface", prefix + "0");
		}
		else {
			for(i=0;n>=Mathf.Pow(10, i); i++) {
				float div = Mathf.Pow(10, i+1);
				// Isolates digit i: it removes everything at or above 10^(i+1), divides by 10^i
				// and floors the result.
				float digit = Mathf.Floor((n - Mathf.Floor(n/div)*div)/Mathf.Pow(10, i));
				{
					GameObject digitSprite = ResourceManager.createSprite("interface", prefix + digit.ToString());
					if (result != null) {
						result.transform.position = digitSprite.transform.position + direction * PUBLIC.getSpriteSize(digitSprite).x;
						result.transform.parent = digitSprite.transform;
					}
					result = digitSprite;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Leaves digit layout to a SpriteNumber2D component on an empty object and returns that
	/// component rather than the object.
	/// </summary>
	public static SpriteNumber2D createSpriteNumber2D(int n, string skinPrefix) {
		GameObject result = new GameObject();
		result.AddComponent<SpriteNumber2D>();
		SpriteNumber2D script = result.GetComponent<SpriteNumber2D>();
		script.setPrefixName(skinPrefix);
		script.setValue(n);
		return script;
	}
	
	/// <summary>
	/// The BoxCollider gives the sprite a hit area for taps; the TouchObject carries the message
	/// sent on tap.
	/// </summary>
	public static GameObject createButton(string matName, string picName, string onTapMessage) {
		GameObject result = createSprite(matName, picName);
		
		if (result != null) {
			result.AddComponent<BoxCollider>();
			result.AddComponent<TouchObject>();
			TouchObject script = result.GetComponent<TouchObject>();
			script.onTapMessage = onTapMessage;
		}
		
		return result;
	}
}
