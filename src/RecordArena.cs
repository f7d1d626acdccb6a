/*
 * Serializable arena data: scene name, star requirement, awards per star and time limits per star.
 */
using System;

[Serializable]
public class RecordArena
{
	public string id;
	public string visual;
	public uint requireStars;
	public RecordAward[] awards;
	public uint[] time_per_star;
	
	public RecordArena ()
	{
	}
	
	public RecordAward getAward(int stars)
	{
		// One star maps to awards[0]; zero, negative or excess stars return null.
		int i = stars - 1;
		if(awards == null || i < 0 || i > awards.Length-1)
			return null;
		
		return awards[i];
	}
	
	public string getSceneName()
	{
		return visual;
	}
}
