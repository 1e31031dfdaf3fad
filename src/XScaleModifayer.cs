/*
 * Scales the object so its bounds width matches XMaxSize percent of the screen width. It does this
 * on Awake and on every FixedUpdate unless calulateStartOnly is set.
 */
using UnityEngine;

public class XScaleModifayer : MonoBehaviour {


	public bool scaleDownOnly = false;
	public bool calulateStartOnly = false;

	public float XMaxSize = 10;



	void Awake () {
		Calculate ();
	} 

	void FixedUpdate () {
		if(!calulateStartOnly) Calculate ();
	} 

	public void Calculate () {
		Rect bounds = PreviewScreenUtil.getObjectBounds(gameObject);
		// For example, an 800-pixel-wide screen with XMaxSize 10 gives a target width of 80.
		float maxXSize = Screen.width / 100f * XMaxSize;
		
		// When scaleDownOnly is set, an object that is already narrower than the target keeps its
		// scale.
		if (bounds.width < maxXSize && scaleDownOnly) return;

		float scaleFactor = maxXSize / bounds.width;
			
		transform.localScale = transform.localScale * scaleFactor;

	
	}
}
