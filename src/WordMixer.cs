using UnityEngine;

/// <summary>
/// Shuffles the letters of a word.
/// </summary>
public class WordMixer {
	/// <summary>
	/// A random permutation of the word's letters (Fisher-Yates); the result may equal the word.
	/// </summary>
	public static string Mix(string word) {
		char[] chars = word.ToCharArray();
		for (int i = chars.Length - 1; i > 0; i--) {
			int j = Random.Range(0, i + 1);
			char c = chars[i];
			chars[i] = chars[j];
			chars[j] = c;
		}
		return new string(chars);
	}
}
