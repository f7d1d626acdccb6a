// Stand-in for the PList manager plugin: hands the atlas plist (a TextAsset in Resources) to the plist-cil package and turns it into Hashtables.
using UnityEngine;
using System;
using System.Collections;
using System.Text;
using Claunia.PropertyList;

public class PListManager {
	/// <summary>
	/// dict gives Hashtable, string string, true/false bool, integer int, real float, array
	/// ArrayList. Returns false and leaves plist null when the asset is missing or unreadable.
	/// </summary>
	public static bool ParsePListFile(string xmlFile, ref Hashtable plist) {
		plist = null;
		TextAsset asset = Resources.Load(xmlFile) as TextAsset;
		if (asset == null) {
			Debug.LogWarning("PListManager: no plist " + xmlFile);
			return false;
		}
		try {
			plist = Convert(PropertyListParser.Parse(Encoding.UTF8.GetBytes(asset.text))) as Hashtable;
		} catch (Exception e) {
			Debug.LogWarning("PListManager: cannot parse " + xmlFile + ": " + e.Message);
			plist = null;
		}
		return plist != null;
	}

	static object Convert(NSObject o) {
		if (o is NSDictionary) {
			Hashtable res = new Hashtable();
			foreach (var kv in (NSDictionary) o) res[kv.Key] = Convert(kv.Value);
			return res;
		}
		if (o is NSArray) {
			ArrayList res = new ArrayList();
			foreach (NSObject item in ((NSArray) o).GetArray()) res.Add(Convert(item));
			return res;
		}
		if (o is NSString) return ((NSString) o).Content;
		if (o is NSNumber) {
			NSNumber n = (NSNumber) o;
			if (n.isBoolean()) return n.ToBool();
			if (n.isInteger()) return n.ToInt();
			return n.floatValue();
		}
		return o.ToObject();
	}
}
