/*
 * One parsed encounter row: a stage number and a never-null list of ids.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class EncountMaster : BaseData
{
	public int _stage;
	
	public List<int> _monsterIdList;
	public EncountMaster(){
		_monsterIdList =new List<int>();
	}
}
