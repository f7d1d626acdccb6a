/*
 * Serializable award data: money, an item id with count, and a score.
 */
using System;

[Serializable]
public class RecordAward
{
	public Money money;
	public string item_id;
	public uint item_count;
	public int score;

	public RecordAward ()
	{
		
	}

	public string ToString ()
	{
		return "RecordAward[ money=" + money.ToString() + ", item_id=" + item_id + ", item_count=" + item_count + " ]";
	}

}
