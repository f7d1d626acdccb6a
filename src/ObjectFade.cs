/*
 * Fades a material's alpha between alphaMin and alphaMax along a sine curve, and can apply it to
 * all child objects. Go marks the start of the phase, and Update_This derives alpha from the time
 * passed. When the phase ends it sends finish messages, then stops or restarts if loop is set. A
 * run starts from startOnAwake, a tap or messageToStart, and messageToReset runs Start again.
 */
using UnityEngine;

public class ObjectFade : TouchObject
{
	public bool fadeChilds = true;
	public float fadeTime = 1;
	public string messageToReset;
	public bool startOnAwake;
	public bool loop;
	public string messageToStart;
	public string messageFadeFinish;
	public string messageRiseFinish;
	public float alphaMin;
	public float alphaMax = 1;
	public bool fadeUpFirst;
	public bool oneWay;
	public bool blockTapAction;
	public bool randomStartPhase;
	public bool disableColliderOnTransparent;
	private float alpha;
	private bool stop;
	private float startPhaseTime = -1;
	private bool started = false;

	void Start()
	{
		// Shows the object at its starting alpha before any run begins.
		if(fadeUpFirst)
		{
			setAlpha(alphaMin);
		}
		if(startOnAwake) Go();
	}

	void Go()
	{
		// Backdates the start by up to one full phase, so looping objects go out of step.
		if(randomStartPhase) startPhaseTime = Time.time - Random.Range(0, dT());
		else startPhaseTime = Time.time;
		started = true;
		stop = false;
	}

	float f(float x)
	{
		// The argument runs from 0 to π/2 for oneWay or to π otherwise. With fadeUpFirst false and
		// fadeTime 1, alpha goes max→min at t=1 and back to max at t=2.
		if(fadeUpFirst == false) return 1-Mathf.Sin(x);
		else return Mathf.Sin(x);
	}

	void setAlpha(float a)
	{
		alpha = Mathf.Max(0, a);
		setAlpha(gameObject, alpha);
	}

	void setAlpha(GameObject obj, float a)
	{
		a = Mathf.Max(0, a);
		if(obj.renderer != null)
		{
			Color c = obj.renderer.material.color;
			c.a = a;
			obj.renderer.material.color = c;
		}
		if(disableColliderOnTransparent && obj.collider != null)
		{
			// The collider is on only while alpha is above the middle of the range; for 0..1 that
			// means above 0.5.
			if(a > (alphaMin + (alphaMax - alphaMin) / 2))
			{
				if(obj.collider.enabled == false) obj.collider.enabled = true;
			}
			else
			{
				if(obj.collider.enabled == true) obj.collider.enabled = false;
			}
		}
		if(fadeChilds && obj.transform.childCount > 0)
		{
			for(int i = 0; i < obj.transform.childCount; i++)
			{
				// Recurses, so all descendants are faded, not only direct children.
				setAlpha(obj.transform.GetChild(i).gameObject, a);
			}
		}
	}

	float dT()
	{
		if(oneWay) return fadeTime;
		else return fadeTime * 2;
	}

	override protected void Update_This()
	{
		if(!frozen)
		{
			if(!stop)
			{
				if(started)
				{
					float passedTime = Time.time - startPhaseTime;
					float newAlpha = alpha;
					if(passedTime < dT())
					{
						newAlpha = alphaMin + (alphaMax - alphaMin) * f(passedTime*Mathf.PI/(fadeTime*2));
					}
					else
					{
						// Evaluates the curve at its end point (π/2 or π). The clamp below keeps
						// it in range and decides which finish message is sent.
						newAlpha = alphaMin + (alphaMax - alphaMin) * f(Mathf.PI*dT()/(fadeTime * 2));
						newAlpha = Mathf.Max(Mathf.Min(newAlpha, alphaMax), alphaMin);
						if(newAlpha == alphaMax) SendMessage(messageRiseFinish);
						if(newAlpha == alphaMin) SendMessage(messageFadeFinish);

						if(!loop)
						{
							stop = true;
						}
						else
						{
							startPhaseTime = Time.time;
						}
					}
					setAlpha(newAlpha);
				}
			}
		}
	}

	override protected void onTapAction()
	{
		// started is never cleared, so a tap can start the fade only once.
		if(!started && !blockTapAction)
		{
			Go();
		}
	}

	override protected void CatchMessage(string message)
	{
		if(message == messageToReset) Start();
		if(message == messageToStart)
		{
			// Restarts only if the fade has never run or has stopped.
			if(!started || stop)
			{
				if(audioAction != null) playAudio(audioAction);
				Go();
			}
		}
	}
}
