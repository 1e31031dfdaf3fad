/*
 * One monster row: id, ally id, model and texture names, advent id.
 */
using System;

[Serializable]
public class MonsterMaster : BaseData
{
    public int _id;
    public int _allyId;
    public string _modelName;
    public string _textureName;
    public int _adventId;
}
