/*
 * Keeps the attached camera orthographic, with its size set to half the smaller target dimension;
 * 1024×768 gives 384. The size is rechecked every frame, so changes to the static targets take
 * effect.
 */
using UnityEngine;

[RequireComponent(typeof (Camera))]
class Camera2D : MonoBehaviour {

	public static int targetWidth = 1024;
	public static int targetHeight = 768;

	// Use this for initialization
	void Awake () 
	{
		camera.orthographic = true;
		SetUniform();
	}
	
	// Update is called once per frame
	void Update () 
	{

		SetUniform();
	}
	
	
	float getTargetScreenWidth()
	{
		return targetWidth;
	}
	
	float getTargetScreenHeight()
	{
		return targetHeight;
	}
	
	void SetUniform()
	{			
		// Viewport setting
		float viewSize = getViewSize();
		
		if (viewSize != camera.orthographicSize)
		{
			camera.orthographicSize = viewSize;
		}
	}
	
	public float getViewSize()
	{
		return Mathf.Min(getTargetScreenHeight(), getTargetScreenWidth())/2;
	}
}
