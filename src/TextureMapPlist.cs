/*
 * Loads a texture-atlas plist and turns its "frames" entries into TextureMapItem records.
 * TextureMapPlist.init parses the file once into a Hashtable through PListManager. getItem and
 * getItemList then read the "frames" dictionary and build a fresh TextureMapItem for each
 * requested name. TextureMapItem.init converts the plist's brace-formatted strings into Unity Rect
 * and Vector2 values.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class TextureMapItem {
	public string picName;					// "Resources/objects/pageK-m0.png",
	public Rect spriteColorRect;			// "{{2.0, 1.0}, {80.0, 52.0}}",
	public Vector2 spriteOffset = Vector2.zero;				// "{6, -5}" / 2,
	public Vector2 spriteSize = Vector2.zero;					// "{80, 52}" / 2,
	public Vector2 spriteSourceSize = Vector2.zero;			// "{100, 60}" / 2,
	public bool spriteTrimmed;				// true,
	public Rect textureRect;				// "{{918, 437}, {52, 80}}" / 2,
	public bool textureRotated;				// true
	
	public TextureMapItem() {
	}
	
	/// <summary>
	/// A null hash leaves every field at its default (zero vectors, empty rects, false).
	/// </summary>
	public void init(string picName, Hashtable hash) {
		this.picName = picName;
		if (hash != null) {
			spriteColorRect = getRect(hash["spriteColorRect"]);
			spriteOffset = getVector2(hash["spriteOffset"]);
			spriteSize = getVector2(hash["spriteSize"]);
			spriteSourceSize = getVector2(hash["spriteSourceSize"]);
			spriteTrimmed = getBool(hash["spriteTrimmed"]);
			textureRect = getRect(hash["textureRect"]);
			textureRotated = getBool(hash["textureRotated"]);
		}
	}

	/// <summary>
	/// A present value must be a boxed bool, or the cast throws.
	/// </summary>
	private bool getBool(object val) {
		bool res = false;
		if (val != null) {
			res = ((bool) val);
		}
		return res;
	}

	/// <summary>
	/// Braces become spaces and the text is split on commas, e.g. "{{2.0, 1.0}, {80.0, 52.0}}"
	/// gives four parts parsed as Rect(2, 1, 80, 52). The surrounding spaces are accepted by
	/// float.Parse, and InvariantCulture keeps '.' as the decimal point on every locale.
	/// </summary>
	private Rect getRect(object val) {
		Rect res = new Rect();
		if (val != null) {
			string sval = ((string) val);
			sval = sval.Replace('{', ' ');
			sval = sval.Replace('}', ' ');
			string[] asval = sval.Split(',');
			res = new Rect(float.Parse(asval[0], CultureInfo.InvariantCulture), float.Parse(asval[1], CultureInfo.InvariantCulture),
							float.Parse(asval[2], CultureInfo.InvariantCulture), float.Parse(asval[3], CultureInfo.InvariantCulture));
		}
		return res;
	}
	/// <summary>
	/// Uses the same brace stripping as getRect but reads only the first two numbers, e.g. "{6,
	/// -5}" gives (6, -5).
	/// </summary>
	private Vector2 getVector2(object val) {
		Vector2 res = Vector2.zero;
		if (val != null) {
			string sval = ((string) val);
			sval = sval.Replace('{', ' ');
			sval = sval.Replace('}', ' ');
			string[] asval = sval.Split(',');
			res = new Vector2(float.Parse(asval[0], CultureInfo.InvariantCulture), float.Parse(asval[1], CultureInfo.InvariantCulture));
		}
		return res;
	}
	
	public override string ToString() {
		string res = "TextureMapItem[ picture=" + picName;
		res += ", spriteColorRect=" + spriteColorRect.ToString();
		res += ", spriteOffset=" + spriteOffset.ToString();
		res += ", spriteSize=" + spriteSize.ToString();
		res += ", spriteSourceSize=" + spriteSourceSize.ToString();
		res += ", spriteTrimmed=" + spriteTrimmed.ToString();
		res += ", textureRect=" + textureRect.ToString();
		res += ", textureRotated=" + textureRotated.ToString();
		res += "]";
		return res;
	}
}



public class TextureMapPlist {
	
	private string plistFileName;
	private Hashtable hashTable;

	void Awake () {
	}

	/// <summary>
	/// A null name only logs, leaving the table unloaded, so the getters below return null.
	/// </summary>
	public void init(string plistFileName) {
		if (plistFileName != null) {
			this.plistFileName = plistFileName;
			load(plistFileName);
		} else {
			Debug.Log("------ TextureMapPlist: flistFileName == NULL");
		}
	}

	private void load(string filename) {
		// Parsing happens only once; a later init with another name updates plistFileName but
		// keeps the first table.
		if (hashTable == null) {
			PListManager.ParsePListFile(filename, ref hashTable);
		}
	}
	
	private Hashtable searchHashTable() {
		Hashtable res = null;
		GameObject[] goList = (GameObject[]) GameObject.FindObjectsOfType(typeof(GameObject));
		foreach (GameObject go in goList) {
			SpriteTextureMap2D sprite = go.GetComponent<SpriteTextureMap2D>();
			if (sprite != null) {
Debug.Log("~~~" + sprite.name);
				TextureMapPlist texMap = sprite.getTexMap();
				if (texMap != null) {
Debug.Log("~~~~~~" + texMap.getPlistFileName() + " : " + texMap.getHashTable());
					if (texMap.getPlistFileName() == plistFileName) {
						if (texMap.getHashTable() != null) {
							res = texMap.getHashTable();
						}
					}
				}
			}
		}
		if (res != null) {
			Debug.Log("~~~~~~~~~ found: " + res["pageG-m0.png"]);
		} else {
			Debug.LogWarning("~~~~~~~ not found");
		}
		return res;
	}
	public Hashtable getHashTable() {
		return hashTable;
	}
	
	public string getPlistFileName() {
		return plistFileName;
	}

	// get array of items
	// 
	public TextureMapItem[] getItemList() {
		// Each key under "frames" becomes one item through getItem.
		ArrayList itemRegistry = new ArrayList();
		TextureMapItem[] texMapItems = null;
		if (hashTable == null) Debug.Log("--------- TextureMapPlist: getItemList: hashTable == null");
		else {
			Hashtable hash = hashTable["frames"] as Hashtable;
			if (hash == null) {
				Debug.Log("--------- TextureMapPlist: getItemList: hash == null");
			} else {
				foreach (object key in hash.Keys) {
					itemRegistry.Add(getItem(key.ToString()));
				}
			}
		}
		// Returns null rather than an empty array when the table, the frames dictionary or its
		// entries are missing.
		if (itemRegistry.Count > 0) {
			texMapItems = new TextureMapItem[itemRegistry.Count];
			for (int i=0; i<itemRegistry.Count; i++) {
				texMapItems[i] = itemRegistry[i] as TextureMapItem;
			}
		}
		return texMapItems;
	}

	// get specified item
	// 
	public TextureMapItem getItem(string itemName) {
		TextureMapItem res = null;
		if (hashTable == null) {
			Debug.Log("--------- TextureMapPlist: getItem: hashTable == null");
		}
		// Each call builds a new TextureMapItem, so callers receive independent copies of the
		// parsed values.
		if (hashTable != null && itemName != null) {
			Hashtable hash = hashTable["frames"] as Hashtable;
			Hashtable itemHash = hash != null ? hash[itemName] as Hashtable : null;
				if (itemHash != null) {
					res = new TextureMapItem();
					res.init(itemName, itemHash);
				}
		}
		return res;
	}
}
