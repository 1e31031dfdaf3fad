using UnityEngine;

/// <summary>
/// シーン上で生きているインスタンスを返す。無ければ新しいGameObjectに作る
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			// A cached instance from a scene that was unloaded compares equal to null, so the
			// current scene is searched again.
			if (instance == null)
			{
				instance = FindObjectOfType<T>();
				if (instance == null)
				{
					instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return instance;
		}
	}

	public static T getInstance()
	{
		return Instance;
	}
}
