/// <summary>
/// Music toggle button: tapping it on unmutes the sound manager and off mutes it, then saves the
/// state; each frame it also follows mute changes made elsewhere.
/// </summary>
public class ControlMusic : ObjectButtonText
{
	bool muted = false;
	
	void Awake()
	{
		onAwakeOn = true;
	}
	
	protected override void Update_This ()
	{
		if (SoundManager.MANAGER.isMuted() != muted)
		{
			muted = SoundManager.MANAGER.isMuted();
			SetState(!muted);
		}
	}	
	
	protected override void onTap ()
	{
		
		if (GetState()) 
		{
			SoundManager.MANAGER.Unmute();
		}
		else
		{
			SoundManager.MANAGER.Mute();
		}
		muted = SoundManager.MANAGER.isMuted();
		ACCOUNT.SetMusicState(!muted);
		ACCOUNT.Save();
	}
}
