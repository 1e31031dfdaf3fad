/*
 * Stores any serializable object in PlayerPrefs as Base64 text of its BinaryFormatter bytes, with
 * one slot per type name, and reads it back. Loading accepts only the saved type and the types
 * reachable through its serialized fields.
 */
using UnityEngine;
using System.IO;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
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
			// The key is the short name of the compile-time type T, not the runtime type of the
			// object.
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
		// The value passed in is replaced, not merged. A missing key returns default, and a stored
		// null also gives default.
		if(PlayerPrefs.HasKey(typeof(T).Name))
		{
			//Deserialize
			BinaryFormatter bf= new BinaryFormatter();
			bf.Binder = new SaveDataBinder(typeof(T));
			MemoryStream stream=new MemoryStream(System.Convert.FromBase64String(PlayerPrefs.GetString(typeof(T).Name)));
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

	/// <summary>
	/// 読み込みで許す型は、保存する型のフィールドから辿れる型だけ
	/// </summary>
	private sealed class SaveDataBinder : SerializationBinder
	{
		private readonly HashSet<Type> allowed = new HashSet<Type>();

		public SaveDataBinder(Type root)
		{
			Allow(root);
		}

		private void Allow(Type type)
		{
			// HashSet.Add returns false for a type already seen, which stops the recursion, so
			// self-referencing types finish.
			if (type == null || !allowed.Add(type)) return;
			Allow(type.GetElementType());
			foreach (Type argument in type.IsGenericType ? type.GetGenericArguments() : Type.EmptyTypes) Allow(argument);
			for (Type t = type; t != null; t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!field.IsNotSerialized) Allow(field.FieldType);
				}
			}
		}

		public override Type BindToType(string assemblyName, string typeName)
		{
			Type type = Type.GetType(typeName + ", " + assemblyName);
			// Any type in the stream outside the collected set stops the load with a
			// SerializationException.
			if (type == null || !allowed.Contains(type)) throw new SerializationException("Unexpected type in save data: " + typeName);
			return type;
		}
	}

}
