/*
 * Shows one weapon's button: its picture, the owned count or a buy prompt, and a tap that fires
 * the weapon or opens the buy menu. Init sets the id before Start, which deletes the button when
 * fewer scenes are complete than the record requires. ToRedraw defers a full redraw to the next
 * Update_This; CatchMessage redraws on count changes and dims the picture per game state.
 */
using UnityEngine;

public class ControlWeapon : TouchObject
{
	public const string WEAPON_CHANGES = "CONTROL-WEAPON-CHANGES";
	public string weapon_id;
	/// <summary>
	/// Count as last drawn; it is -1 until the first RedrawCount, and CatchMessage compares it with
	/// the account.
	/// </summary>
	int count = -1;
	bool shopMode = false;
	bool buyAvailable = true;
	protected SpriteTextureMap2D pic;
	
	bool toRedraw = false;
	
	GameObject onKillUnhide;
	
	public void Init (string weapon_id, bool shopMode, GameObject onKillUnhide)
	{
		this.weapon_id = weapon_id;
		this.shopMode = shopMode;
		this.onKillUnhide = onKillUnhide;
	}
	
	void Start ()
	{
		RecordWeapon item = WEAPON.GetItem(weapon_id);
		
		pic = transform.FindChild("pic").GetComponent<SpriteTextureMap2D>();
		if(item.require_arena_n <= ACCOUNT.GetCompleteSceneCount())
		{
			Redraw();
			RedrawCount();
			if(collider == null)
			{
				gameObject.AddComponent<BoxCollider>();
			}
		}
		else
		{
			Delete();
		}

	}

	public void BuyAvailable(bool available)
	{
		buyAvailable = available;
		Redraw();
		RedrawCount();
	}
	
	public void SetShopMode(bool isOn)
	{
		shopMode = isOn;
	}

	public void ToRedraw()
	{
		toRedraw = true;
	}
	
	void Redraw ()
	{
		toRedraw = false;
		RecordWeapon item = WEAPON.GetItem(weapon_id);
		pic.setPictureName(item.visual + ".png");
		
		// Dims only when none are owned and buying is off; an owned weapon stays opaque even when
		// buying is off.
		if(getCount() < 1 && buyAvailable == false)
		{
			pic.setAlpha(0.5f);		
		}
		else
		{
			pic.setAlpha(1f);		
		}
	}

	void RedrawCount ()
	{
		count = getCount();
		
		string str = string.Empty;
		if(count > 0)
		{
			str = count.ToString();
		}
		else
		{
			
			// With none owned the label reads the localized buy string, or - - - when buying is
			// off.
			if(buyAvailable == true)
			{	
				str = RecordLocalization.getStringLoc("buy").getString();					
			}
			else
			{
				str = "- - -";					
			}
		}
		SetText("txt-count", str);
	}
	
	int getCount()
	{
		Weapon item = ACCOUNT.GetWeapon(weapon_id);
		if(item != null)
		{
			return (int)item.count;
		}
		
		return 0;
	}
	
	override protected void onTapAction()
	{
		// In shop mode, or with none owned, a tap opens the buy menu instead.
		if(shopMode == false && getCount() > 0)
		{
			Activate();
		}
		else
		{
			openShop();
		}
	}
	
	void Activate ()
	{
		// Rechecks the count, so nothing is sent when none are owned.
		if(getCount() > 0)
		{
			SendMessageDown(GAME.MESSAGE_WEAPON_ACTIVATED + ":" + weapon_id);
		}
	}
	
	void openShop()
	{
		GameObject menu = PUBLIC.OpenMenu("MENU-BUY-WEAPON");
		MenuBuyWeapon menuBuyWeapon = menu.GetComponent<MenuBuyWeapon>();
		menuBuyWeapon.Init(weapon_id);
		menuBuyWeapon.AddOnKillUnhide(onKillUnhide);
	}

	protected void SetText(string objName, string str)
	{
		SetText(gameObject, objName, str);
	}
	
	protected void SetText(GameObject objParent, string objName, string str)
	{
		// Every deep match named objName is updated; a null str, or a match lacking ObjectText, is
		// hidden instead.
		GameObject[] objs = findWithNameDeepSet(objParent, objName);
		if(objs != null)
		{
			foreach(GameObject obj in objs)
			{
				ObjectText text = obj.GetComponent<ObjectText>();
				if(str != null && text != null)
				{
					obj.SetActive(true);
					text.setTextAll(str);
					text.redraw();
				}
				else
				{
					obj.SetActive(false);
				}
			}
		}
	}
	
	protected void SetText(GameObject objParent, string objName, string str, FONT.FontType fontType)
	{
		GameObject[] objs = findWithNameDeepSet(objParent, objName);
		if(objs != null)
		{
			foreach(GameObject obj in objs)
			{
				ObjectText text = obj.GetComponent<ObjectText>();
				if(str != null && text != null)
				{
					obj.SetActive(true);
					text.setTextAll(str);
					text.setFontType(fontType);
					text.redraw();
				}
				else
				{
					obj.SetActive(false);
				}
			}
		}
	}

	private void outGlow()
	{
		// The glow spawns 5 units along forward and follows the button.
		GameObject glow = Instantiate(Resources.Load("GLOW"), transform.position + 5 * Vector3.forward, transform.rotation) as GameObject;
		glow.AddComponent<ObjectDestroyOnFinish>();
		glow.transform.parent = this.transform;
	}

	protected override void Update_This ()
	{
		if(toRedraw == true)
		{
			Redraw();
			RedrawCount();
		}
	}

	override protected void CatchMessage(string message)
	{
		if(message == WEAPON_CHANGES)
		{
			// Only a count that differs from the last drawn one redraws the label and spawns a
			// glow.
			if(count != ACCOUNT.GetWeaponCount(weapon_id))
			{
				RedrawCount ();
				outGlow();
			}
		}

		if(message == GAME.MESSAGE_STATE_LETTER && getCount() > 0)
		{
			// In the letter state SOLVER dims and FINDER is opaque; the word state below swaps
			// them, both only when some are owned.
			if(weapon_id == WEAPON.SOLVER)
			{
				pic.setAlpha(0.5f);
			}
			if(weapon_id == WEAPON.FINDER)
			{
				pic.setAlpha(1f);
			}
		}
		if(message == GAME.MESSAGE_STATE_WORD && getCount() > 0)
		{
			if(weapon_id == WEAPON.SOLVER)
			{
				pic.setAlpha(1f);
			}
			if(weapon_id == WEAPON.FINDER)
			{
				pic.setAlpha(0.5f);
			}
		}
		if(message == GAME.MESSAGE_STATE_STOP)
		{
			pic.setAlpha(0.5f);
			// The stop state dims and blocks taps whatever the count.
			collider.enabled = false;
		}
	}
}
