/// <summary>
/// Holds a level set's texts in two languages plus skin name, star requirement and level range (1
/// to 10 by default); getTitle and getInfo return the Russian field only when PUBLIC.language is
/// Russian.
/// </summary>
public class LevelSetData
{
    public string title;
    public string titleRu;
    public string info;
    public string infoRu;
    public string villianSkin;
    public int require_stars;
    public int levelMin = 1;
    public int levelMax = 10;
	
    public string getTitle(){	string s = title; 
		if (PUBLIC.language == Language.Russian) s = titleRu;
		return s;
	}
	
	public StringLocalized getTitleLoc(){ 
		return new StringLocalized(){en = title, ru = titleRu}; 
	}
	
    public string getInfo(){ string s = info;
		if (PUBLIC.language == Language.Russian) s = infoRu;
		return s;
	}
    
}
