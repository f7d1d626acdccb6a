/*
 * Holds three currency amounts, adds them field by field into a new instance, and compares them by
 * weighting real above special above ingame.
 */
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
		// decimal keeps the weighted sum from overflowing int: real 1 with special 0 gives
		// 100000000000, which is above special 99999 at 99999000000.
		decimal a = real * 100000000000m + special * 1000000m + ingame;
		decimal b = money.real * 100000000000m + money.special * 1000000m + money.ingame;
		if(a > b)
			return true;
		return false;
	}
	//------------------
	public override string ToString() {
		return "Money["
			+ " ingame=" + ingame
			+ " real=" + real
			+ " special=" + special
			+ "]";
	}
}
