/// <summary>
/// Shows the account's real money as text.
/// </summary>
public class ControlMoneyReal : ControlText
{
	protected override string getStringValue ()
	{
		return ACCOUNT.GetMoney().real.ToString();
	}
}
