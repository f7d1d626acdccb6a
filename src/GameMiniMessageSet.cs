using UnityEngine;

/// <summary>
/// Both callbacks are empty.
/// </summary>
public class GameMiniMessageSet : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
}
