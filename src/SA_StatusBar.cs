/*
 * Shows one string on both a title and a shadow TextMesh. The static text property searches the
 * scene for a bar on each access and returns empty or does nothing when none is found.
 */
using UnityEngine;

public class SA_StatusBar : MonoBehaviour{
	
	public TextMesh title;
	public TextMesh shadow;
	

	public void SetText(string text){
		title.text = text;
		shadow.text  = text;
	}

	public static string text {
		get {
			SA_StatusBar bar = FindObjectOfType<SA_StatusBar>();
			if(bar == null) {
				return string.Empty;
			}
			return bar.title.text;
		}

		set {
			SA_StatusBar bar = FindObjectOfType<SA_StatusBar>();
			if(bar == null) {
				return;
			}
			bar.SetText(value);
		}
	}

}
