// Stand-in for the uTools tween plugin: the two tweens the game drives.
using UnityEngine;
using UnityEngine.UI;

namespace uTools
{
	/// <summary>Toggle flips isToggle and moves the object between its two positions.</summary>
	public class uTweenPosition : MonoBehaviour
	{
		public Vector3 from;
		public Vector3 to;
		public bool isToggle;

		public void Toggle()
		{
			isToggle = !isToggle;
			transform.localPosition = isToggle ? to : from;
		}
	}

	/// <summary>While enabled, the target's alpha swings between from and to.</summary>
	public class uTweenAlpha : MonoBehaviour
	{
		public Graphic target;
		public float from = 1f;
		public float to = 0.3f;
		public float duration = 0.5f;
		float elapsed;

		void Update()
		{
			elapsed += Time.deltaTime;
			float k = elapsed / duration % 2f;
			Color c = target.color;
			c.a = from + (to - from) * (k > 1f ? 2f - k : k);
			target.color = c;
		}
	}
}
