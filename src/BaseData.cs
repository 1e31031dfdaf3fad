/*
 * Base class for data rows, giving each one an integer index.
 */
using UnityEngine;

// 全てのデータの親になるクラスです
[System.Serializable]
public class BaseData
{
    public int _index;
}
