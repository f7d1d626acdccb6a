/*
 * Plays one looping voice clip at a time through a single shared manager, crossfading between
 * clips. startSound queues a clip, and Update fades the current clip out, swaps in the queued one
 * at full volume, or otherwise fades back up. stopSound and a null clip only fade out. Mute stores
 * the clip so Unmute can restart it, and the static muteSounds flag stays true while a started
 * clip plays.
 */
using System;
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class SoundManager : ObjBase
{
	public static bool muteSounds = false;
	
	private AudioClip newClip = null;
	private AudioClip stoppedClip = null;
	private float fadeSpeed = 1f;
	private float maxVolume = 2f;
	
	private bool endSound = false;
	private bool muteManager = false;
	
	private string onStartMessage = null;
	
	public static SoundManager MANAGER = null;
	
	public static void init()
	{
		if (MANAGER == null)
		{
			initROOT();
			GameObject obj = new GameObject ("SOUND MANAGER");
			obj.transform.parent = ROOT.transform;
			MANAGER = obj.AddComponent< SoundManager > ();
		}
	}
	

	void Awake()
	{
		audio.rolloffMode = AudioRolloffMode.Linear;
		// Linear rolloff over a huge distance and no doppler keep the volume the same wherever the
		// listener is.
		audio.maxDistance = 10000000000;
		audio.dopplerLevel = 0;
		audio.loop = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (newClip != null || endSound)
		{
			if (audio.clip != null)
			{
				// Fades by fadeSpeed per second, so with fadeSpeed 1 a volume of 1 reaches 0 after
				// about one second. Only then is the clip dropped and the swap below done.
				audio.volume = Math.Max(0, audio.volume - fadeSpeed * Time.deltaTime);
				
				if (audio.volume <= 0)
				{
					audio.clip = null;
				}
			}
			else
			{
				AudioClip clip = newClip;
				if (clip != null)
				{
					GameObject.Destroy(audio.clip);
					audio.clip = clip;
					audio.Play();
					audio.volume = maxVolume;
					muteSounds = true;
				}
				newClip = null;
				endSound = false;
				
				SendMessage(onStartMessage);
				onStartMessage = null;
			}
		}
		else
		{
			if (audio.clip != null)
			{
				if (audio.volume < maxVolume)
				{
					audio.volume = Math.Min(maxVolume, audio.volume + fadeSpeed * Time.deltaTime);
				}
			}
		}
		
		if (audio.clip != null)
		{
			// A clip that stopped on its own is dropped, the flag is cleared and DICTOR-OFF is
			// sent up the hierarchy.
			if (!audio.isPlaying)
			{
				audio.clip = null;
				muteSounds = false;
				SendMessageUpwards("MessageManager", "DICTOR-OFF", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public void startSound()
	{
		startSound(stoppedClip);
		stoppedClip = null;
	}
	
	public void startSound (AudioClip clip, string onStartMessage)
	{
		this.onStartMessage = onStartMessage;
		startSound(clip);
	}
	
	public void startSound (AudioClip clip)
	{
		// A null clip requests a fade-out. A clip with the same name as the playing or pending one
		// is not queued again. While muted, the fade queue is bypassed and the clip is kept for Unmute.
		if (!muteManager)
		{
			string newClipName = null;
			if (clip != null)
			{
				newClipName = clip.name;
				if ((audio != null && audio.clip == null) || 
					((audio.clip.name != newClipName) || 
					(newClip != null && newClip.name != newClipName)))
				{
					newClip = clip;
				}
				endSound = false;
			}
			else
			{
				endSound = true;
			}
			
			stoppedClip = null;
		}
		else
		{
			audio.clip = clip;
			stoppedClip = clip;
		}
	}
	
	public void stopSound()
	{
		newClip = null;
		endSound = true;
		muteSounds = false;
	}
	
	public void Mute()
	{
		// A queued clip wins over the playing one, so Unmute restarts the clip that was about to
		// play.
		if (newClip)
		{
			stoppedClip = newClip;
		}
		else if (audio != null)
		{
			stoppedClip = audio.clip;
		}
		muteManager = true;
		stopSound();
	}
	
	public void Unmute()
	{
		muteManager = false;
		startSound();
	}
	
	public bool isMuted()
	{
		return muteManager;
	}
}
