using UnityEngine;

/// <summary>
/// A tap opens the link for this build's store (iOS or Android) in the current language.
/// </summary>
public class ObjectURL : TouchObject {
	public string urlAndroidEng;
	public string urlAndroidRus;
	public string urlIOSEng;
	public string urlIOSRus;

	protected override void onTapAction() {
		bool rus = (PUBLIC.language == Language.Russian);
#if UNITY_IPHONE
		string url = rus ? urlIOSRus : urlIOSEng;
#else
		string url = rus ? urlAndroidRus : urlAndroidEng;
#endif
		if (url != null && url.Length > 0) {
			Application.OpenURL(url);
		}
	}
}
