// The host's example of the screen helpers (the Samples scene): places objects with ScreenPlacement,
// sets the status bar text, swaps a texture, and writes what came of each into a Text.
using UnityEngine;

public class SamplesReport : MonoBehaviour
{
	public GameObject placed;
	public GameObject scaled;
	public SA_Texture texture;
	public GameObject report;

	void Start()
	{
		foreach (Transform t in placed.transform)
		{
			t.gameObject.ScreenPlacement((ScreenPosition)System.Enum.Parse(typeof(ScreenPosition), t.name), new Vector2(10f, 10f));
			Ui.Label(report, t.name, t.name + " " + t.position);
		}
		Ui.Label(report, "XScaleModifayer", "XScaleModifayer width " + PreviewScreenUtil.getObjectBounds(scaled).width + " scale " + scaled.transform.localScale);
		SA_StatusBar.text = "Samples";
		Ui.Label(report, "SA_StatusBar", "SA_StatusBar " + SA_StatusBar.text);
		Texture before = texture.texture;
		texture.texture = Resources.Load<Texture>("Samples/checker");
		Ui.Label(report, "SA_Texture", "SA_Texture " + (before == null ? "none" : before.name) + " -> " + texture.texture.name);
	}
}
