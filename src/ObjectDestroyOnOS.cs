using UnityEngine;

public class ObjectDestroyOnOS : ObjBase {

	public bool oniOS = false;
    public bool onAndroid = false;
	// Use this for initialization
	void Start ()
    {
        // Only onAndroid is checked, on Android; oniOS has no effect here.
        if (onAndroid && Application.platform == RuntimePlatform.Android)
            Delete();
	}
}
