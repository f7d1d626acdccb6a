/*
 * Shows a start-up interstitial ad and reports when the game may go on. Awake requests an
 * interstitial if none is loaded, and Update shows it once it arrives. Readiness comes from the
 * interstitial-finished message, or after 10 seconds if none was ever shown. onReady runs the
 * callback at most once, and with killOnReady the object deletes itself on the Update after that.
 */
using UnityEngine;
using System;

public class STARTBanner : ObjBase
{
	private bool ready = false;
	private bool bannerReady = false;
	private float startTime;
	
	private Action onReadyAction;
	
	private bool killOnReady;
	
	public static void Create(Action onReadyAction)
	{
		Debug.Log ("StartBanner Create: has="+ BANNER.HasInterstitial());
		
		GameObject obj = new GameObject("START-BANNER");
		obj.transform.parent = ROOT.transform;
		STARTBanner bnr = obj.AddComponent< STARTBanner >();
		bnr.Init(onReadyAction, true);
	}
	
	public void Init(Action onReadyAction, bool killOnReady)
	{
		this.onReadyAction = onReadyAction;
		this.killOnReady = killOnReady;
	}
	
	void Awake()
	{
		Debug.Log ("StartBanner awake: has="+ BANNER.HasInterstitial());
		
		if (!BANNER.HasInterstitial())
		{
			BANNER.RequestInterstitial();
		}
		startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!ready)
		{
			if (!bannerReady && BANNER.HasInterstitial())
			{
				BANNER.ShowInterstitial();
				// Once the ad is shown, the timeout check below no longer applies, so only
				// CatchMessage can make it ready.
				bannerReady = true;
			}
			
			// With no interstitial after 10 s it becomes ready the same way, onReadyAction included.
			if (!bannerReady && !BANNER.HasInterstitial() && Time.time - startTime > 10)
			{
				onReady();
			}
		}
		else if (killOnReady)
		{
			Delete();
		}
	}
	
	private void onReady()
	{
		if (!ready)
		{
			ready = true;
			if (onReadyAction != null)
			{
				onReadyAction();
			}
		}
	}
	
	public bool Ready()
	{
		return ready;
	}
	
	protected override void CatchMessage(string message)
	{
		if (message == BANNER.MESSAGE_INTERSTITIAL_FINISHED)
		{
			onReady();
			Debug.Log("-------- STARTBanner: ready catched");
		}
	}
}
