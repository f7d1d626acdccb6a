/// <summary>
/// Shows the account's in-game money; a tap opens MENU-IAP with the localized "buymoney" text.
/// </summary>
public class ControlMoneyIngame : ControlText
{
	protected override string getStringValue ()
	{
		return ACCOUNT.GetMoney().ingame.ToString();
	}
	
	protected override void onTapAction ()
	{
		StringLocalized localRec = RecordLocalization.getStringLoc("buymoney");
		
		PUBLIC.OpenMenu("MENU-IAP").GetComponent<MenuIAP>().Init(localRec.getString(), null);		
	}
}
