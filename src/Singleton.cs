using UnityEngine;

/// <summary>
/// SingletonMonoBehaviourと同じもの（Instanceで参照する側の名前）
/// </summary>
public class Singleton<T> : SingletonMonoBehaviour<T> where T : MonoBehaviour
{
}
