/*
 * Language toggle button that is on while PUBLIC.language matches its language and follows changes
 * each frame.
 */
using UnityEngine;

public class ControlLanguage : ObjectButtonText
{
	public Language language;
	
	void Awake ()
	{
		if (PUBLIC.language == language) onAwakeOn = true;
		else onAwakeOn = false;
	}
	
	protected override void Update_This ()
	{
		if (PUBLIC.language != language)
			if (GetState()) SetState(false);		

		if (PUBLIC.language == language)
			if (!GetState()) SetState(true);		
	}
	
	protected override void onTap()
	{
		// Only an on state switches the language, yet the choice is always saved.
		if (GetState()) PUBLIC.language = language;
		
		ACCOUNT.SetLanguage(language);
		ACCOUNT.Save();
	}
}
