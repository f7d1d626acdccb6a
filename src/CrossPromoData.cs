/// <summary>
/// Holds one promo entry: icon key, localized title and description, per-platform links.
/// </summary>
public class CrossPromoData
{
	public string icon_name;
	public StringLocalized urlAndroid, urlIOS, txtTitle, txtAbout;
	
	public string ToString()
	{
		return "[icon_name=" + icon_name +
	", txtTitle=" + txtTitle.en + "]";
	}
}
