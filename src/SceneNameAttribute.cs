/*
 * Inspector property attribute that holds a selected index and an enableOnly flag.
 */
using UnityEngine;

public class SceneNameAttribute : PropertyAttribute
{
	public int selectedValue;
	public bool enableOnly = true;

	public SceneNameAttribute(bool enableOnly = true)
	{
		this.enableOnly = enableOnly;
	}
}
