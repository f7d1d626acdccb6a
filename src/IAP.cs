/*
 * Defines shared in-app purchase constants: message names for purchase and restore results, four
 * store product identifiers, and static Money bundles paired with three of those identifiers.
 */
using UnityEngine;

public class IAP:ObjBase {
	public const string MESSAGE_PURCHASE_COMPLETE		="IAP_PURCHASE_COMPLETE";
	public const string MESSAGE_PURCHASE_FAILED			="IAP_PURCHASE_FAILED";
	public const string MESSAGE_RESTORE_COMPLETE		="IAP_RESTORE_COMPLETE";
	public const string MESSAGE_RESTORE_FAILED			="IAP_RESTORE_FAILED";
	

	public const string ID0		="ru.daldaza.pryncess.Full";
	public const string ID1		="ru.daldaza.superwords.1usd";
	public const string ID3		="ru.daldaza.superwords.3usd";
	public const string ID5		="ru.daldaza.superwords.5usd";
	
	/// <summary>
	/// Starts as null and, being static, is shared by every reader.
	/// </summary>
	public static Money purchasedMoney=null;
	public static Money MONEY_ID1=new Money(){ingame=250};
	public static Money MONEY_ID3=new Money(){ingame=800};
	public static Money MONEY_ID5=new Money(){ingame=1350};
}
