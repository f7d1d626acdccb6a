/*
 * Fades this object in or out with iTween and reports the end through an optional message and
 * callback. alfa holds the target of the last fade, and startFade, run when messageToStart
 * arrives, picks the opposite direction. A finished fade-down deactivates the object on the next
 * Update.
 */
using System;

public class Darkness : ObjBase
{
	public string messageToStart;
	public string messageFadeUpFinish;
	public string messageFadeDownFinish;
    public float fadeTime = 1.0f;
	
	Action onComplete;
	
	private float alfa = 0;
	bool toKill = false;
	
	public void setAlpha(float a)
	{
		alfa = a;
		var sprite = gameObject.GetComponent<Sprite2D>();
		sprite.setAlfa(a);
	}
	
	public float getAlpha()
	{
		return alfa;
	}
	
	public void fadeUp()
	{
		fadeUp(null);
	}
	
	public void fadeUp(Action onCompleteAction)
	{
		onComplete = onCompleteAction;
		
		alfa = 1;
		// iTween calls fadeUpComplete by name when the tween ends; each new fade replaces
		// onComplete, so only the latest callback runs.
		iTween.FadeTo (gameObject, iTween.Hash("amount", alfa, "time", fadeTime, "easetype", "linear", "oncomplete", "fadeUpComplete"));
	}

	public void fadeDown()
	{
		fadeDown(null);
	}
	
	public void fadeDown(Action onCompleteAction)
	{
		PUBLIC.OutDebug("--- fade down -- " + onCompleteAction);
		
		onComplete = onCompleteAction;
		
		alfa = 0;
		iTween.FadeTo (gameObject, iTween.Hash("alpha", alfa, "time", fadeTime, "easetype", "linear", "oncomplete", "fadeDownComplete"));
	}
	
	private void fadeUpComplete()
	{
		if(messageFadeUpFinish != null)
		{
			SendMessage(messageFadeUpFinish);
		}
		
		if(onComplete != null)
		{
			onComplete();
		}
	}
	
	private void fadeDownComplete()
	{
		PUBLIC.OutDebug("--- fade down complete -- " + onComplete);
		
		if(messageFadeDownFinish != null)
		{
			SendMessage(messageFadeDownFinish);
		}
		
		if(onComplete != null)
		{
			onComplete();
		}
		
		// Deactivation waits for Update rather than happening inside the tween's completion call.
		toKill = true;
	}
	
	private void startFade()
	{
		if(alfa > 0)
		{
			fadeDown();
		}
		else
		{
			fadeUp();
		}
	}
	
	void Update()
	{
		if(toKill == true)
		{
			gameObject.SetActive(false);
			toKill = false;
		}
		
	}
	
	protected override void CatchMessage(string message)
	{
		if(message == messageToStart)
		{
			startFade();
		}
	}
}
