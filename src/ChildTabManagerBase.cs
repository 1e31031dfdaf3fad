/*
 * Base for tab panels that fill a parent object with numbered segment instances and keep each
 * one's visibility in line with its status. Start fetches the GameManager and runs Setup only on
 * its first call, then calls UpdateView every time. Setup must run before Update, since Update
 * walks the Children list it builds. Subclasses override Setup, Update or UpdateView to change how
 * segments are built and refreshed.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Child tab manager base.
/// 子タブマネージャーの基底クラスです。
/// </summary>
public class ChildTabManagerBase : MonoBehaviour {

	public int SegmentNum;
	public GameObject Parent;
	public GameObject PrefSegment;
	protected List<SegmentControllerBase> Children;
	protected GameManager manager;
    /// <summary>
    /// Keeps Setup from rebuilding the segments if Start runs again.
    /// </summary>
    private bool isFirstStart = false;

    /// <summary>
    /// Start this instance.
    /// 初回起動時Setupメソッドを呼び出します。
    /// </summary>
    protected virtual void Start () {
        if (!isFirstStart)
        {
            manager = SingletonMonoBehaviour<GameManager>.getInstance();
            Setup();
            isFirstStart = true;
        }
        UpdateView();
	}

	/// <summary>
	/// Update this instance.
	/// フレーム更新ごとにSegmentControllerのアクティブ状態を反映されます。
	/// </summary>
	protected virtual void Update () {
		foreach (var segment in Children) {
			// Each segment's GameObject is shown or hidden from its own status flag every frame.
			segment.gameObject.SetActive (segment.status._isActive);
		}
    }

    /// <summary>
    /// Setup this instance.
    /// 初期セットアップを行います。
    /// PrefSegmentに対応するSegmentControllerをSegmentNum生成し、子にSetManagerを呼び出します。
    /// </summary>
    protected virtual void Setup ()
    {
        Children = new List<SegmentControllerBase>();
        // Clears whatever was already under Parent; Unity destroys these objects at the end of the
        // frame, not at once.
        foreach (Transform t in Parent.transform)
            Destroy(t.gameObject);
        // Segment ids run from 1 to SegmentNum, so with SegmentNum 3 the segments get 1, 2 and 3;
        // with 0 or less, none are made.
        for (int i=1; i<=SegmentNum; i++)
        {
            var obj = Instantiate (PrefSegment);
            obj.transform.SetParent ( Parent.transform );
            // SetParent keeps the world transform by default, so the local scale is set back to 1
            // to undo any scaling from the parent.
            obj.transform.localScale = new Vector3 ( 1, 1, 1 );
            var segment = obj.GetComponent < SegmentControllerBase > ();
            segment.Init (i);
            segment.SetManager (this);
            Children.Add (segment);
        }
    }

    /// <summary>
    /// Updates the view.
	/// 表示内容を更新する際このメソッドをオーバーライドします。
    /// </summary>
    protected virtual void UpdateView()
    {

    }
}
