using UnityEngine;
using System.IO;
using System.Linq;
using System;
using System.Runtime.Serialization.Formatters.Binary;

public static class SaveDataManager{

	/***************************************************
	 * 保存
	 ***************************************************/
	public static bool Save<T>(this T serializableObject)
	{
		MemoryStream stream = new MemoryStream();
		BinaryFormatter bin = new BinaryFormatter();

		try
		{
			bin.Serialize(stream, serializableObject);

			string data = Convert.ToBase64String(stream.ToArray());
			PlayerPrefs.SetString(typeof(T).Name, data);

		}catch (PlayerPrefsException){
			return false;
		}

		return true;
	}

	/***************************************************
	 * 読み込み
	 ***************************************************/
	public static T Load<T>(this T loadObj)
	{
		if(PlayerPrefs.HasKey(typeof(T).Name))
		{
			//Deserialize
			BinaryFormatter bf= new BinaryFormatter();
			String sss = PlayerPrefs.GetString(typeof(T).Name);
			MemoryStream stream=new MemoryStream(System.Convert.FromBase64String(sss));
			var data = (T)bf.Deserialize(stream);

			if(data == null)
			{
				loadObj = default (T);
			}else{
				loadObj = data;
			}
		}else{
			return default(T);
		}

		return loadObj;
	}

	public static bool HasKey<T>()
	{
		return PlayerPrefs.HasKey(typeof(T).Name);
	}

}
