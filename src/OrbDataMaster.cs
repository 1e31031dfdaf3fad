/*
 * One orb level's master row: its type, level, per-level values and costs, with ORBTYPE listing
 * the orb kinds.
 */
using System;

[Serializable]
public class OrbDataMaster : BaseData
{
	//orb情報
	public int _level;
	public ORBTYPE _orbType;
	public NumberValue _unlockCost;
	public float _orbValue;
	public float _damageValue;
	public NumberValue _levelUpCost;


    public enum ORBTYPE{
        A,
        B,
        C,
        D,
        NOA,
        NOB,
        NOC

    }
}
