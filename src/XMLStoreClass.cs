using UnityEngine;
using System;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Base of the stored records: the public fields of a record go to XML in a file under
/// Application.persistentDataPath, plain or encrypted with CryptoHelper.
/// </summary>
public class XMLStoreClass {
	// File-format key of the encrypted saves (32 bytes as hex); changing it makes old saves unreadable.
	private const string KEY = "e1509f6cb1babfdb7069e47312213fe900f2ec2d28477493855e81772f1a00c1";

	public XMLStoreClass() {
	}

	private static string getPath(string fileName) {
		return Path.Combine(Application.persistentDataPath, fileName);
	}

	private static string toXML(object obj) {
		XmlSerializer serializer = new XmlSerializer(obj.GetType());
		using (StringWriter writer = new StringWriter()) {
			serializer.Serialize(writer, obj);
			return writer.ToString();
		}
	}

	private static object fromXML(Type type, string xml) {
		XmlSerializer serializer = new XmlSerializer(type);
		using (StringReader reader = new StringReader(xml)) {
			return serializer.Deserialize(reader);
		}
	}

	public void SaveToEncrypted(object obj, string fileName) {
		File.WriteAllBytes(getPath(fileName), CryptoHelper.EncryptUTF8(toXML(obj), KEY));
	}

	/// <summary>
	/// Null when the file is missing or cannot be decrypted and read as the given type.
	/// </summary>
	public object LoadFromEncrypted(Type type, string fileName) {
		string path = getPath(fileName);
		if (!File.Exists(path)) {
			return null;
		}
		try {
			return fromXML(type, CryptoHelper.DecryptUTF8(File.ReadAllBytes(path), KEY));
		} catch (Exception e) {
			Debug.LogWarning("XMLStoreClass.LoadFromEncrypted: " + fileName + ": " + e.Message);
			return null;
		}
	}

	/// <summary>
	/// Plain XML: an existing file wins and its content is returned; with no file the defaults are
	/// written and returned. An unreadable file gives null.
	/// </summary>
	public static object LoadAndSave(object obj, string fileName) {
		string path = getPath(fileName);
		XmlSerializer serializer = new XmlSerializer(obj.GetType());
		try {
			if (File.Exists(path)) {
				using (FileStream stream = File.OpenRead(path)) {
					return serializer.Deserialize(stream);
				}
			}
			using (FileStream stream = File.Create(path)) {
				serializer.Serialize(stream, obj);
			}
			return obj;
		} catch (Exception e) {
			Debug.LogWarning("XMLStoreClass.LoadAndSave: " + fileName + ": " + e.Message);
			return null;
		}
	}
}
