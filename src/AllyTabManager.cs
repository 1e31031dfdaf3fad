/*
 * Shows ally segments one at a time: a segment appears once the one before it is active.
 */
using UnityEngine;

public class AllyTabManager : ChildTabManagerBase {

	// Update is called once per frame
	protected override void Update () {
		// Starts true so the first child is always shown; with statuses [active, inactive,
		// inactive] the result is [shown, shown, hidden].
		bool IsActive = true;
		for (int i = 0; i < Children.Count; i++) {
			Children[i].gameObject.SetActive (Children[i].status._isActive || IsActive);
			IsActive = Children[i].status._isActive;
		}
	}
}
