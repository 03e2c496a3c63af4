/*
 * Loops a UIScrollList's scroll position while canScroll is true. Each frame it applies mPosition
 * and then advances it, wrapping from 1 back to 0. Reset stops scrolling and rewinds to the top.
 */
using UnityEngine;

[AddComponentMenu("UI/AutoScroll")]
public class AutoScroll : MonoBehaviour {

	public UIScrollList list;
	public float speedModifier = 0.05f;

	private float mPosition;

	private bool startScroll;

	#region get/set

	public float position {
		get { return mPosition; }
	}

	public bool canScroll {
		get { return startScroll; }
		set { startScroll = value; }
	}

	#endregion

	void Update() {
		if(startScroll) {
			list.ScrollPosition = mPosition;
			// At the default speedModifier of 0.05, one pass from 0 to 1 takes about 20 seconds.
			mPosition += Time.smoothDeltaTime * speedModifier;
			if(mPosition >= 1) { mPosition = 0; }
		}
	}

	public void Reset() {
		mPosition = 0;
		list.ScrollPosition = 0;
		startScroll = false;
	}
}
