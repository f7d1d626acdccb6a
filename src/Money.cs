using UnityEngine;


[System.Serializable]
public class Money {
	public int ingame;
	public int real;
	public int special;
	//------------------
	public Money Add(Money money) {
		Money res = new Money ();
		res.ingame = ingame + money.ingame;
		res.real = real + money.real;
		res.special = special + money.special;
		return res;
	}
	//------------------
	public bool More(Money money) {
		float a = real * 100000000000f + special * 1000000f + ingame;
		float b = money.real * 100000000000f + money.special * 1000000f + money.ingame;
		if(a > b)
			return true;
		return false;
	}
	//------------------
	public string ToString() {
		return "Money["
			+ " ingame=" + ingame
			+ " real=" + real
			+ " special=" + special
			+ "]";
	}
}
