/*
 * Drives the targets of a TweenPath along its waypoints using iTween. StartPath configures the
 * run, spawns the targets and unpauses. Each Update then advances a shared percentage by speed.
 * Each target trails the previous one by spacingModifier and is placed at percentage minus its
 * offset. When the run ends, the targets either respawn for a repeat, or the path is marked
 * complete and this object is destroyed half a second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Shooting/TweenPathHandler")]
public class TweenPathHandler : MonoBehaviour {

	#region inversion types

	public enum Inversion {
		Normal,
		InvertY,
		InvertX,
		InvertXY
	}

	#endregion

	#region end types

	public enum EndType {
		EndNormally,
		EndWithSpacing // end by shooting objects that have spacing
	}

	#endregion

	public TweenPath tweenPath;
	public float speed = 0.005f;
	public float spacingModifier = 0.06f; // space between next item on path
	public Inversion invertType;
	public EndType endType;
	public bool repeat;

	private float percentage;
	/// <summary>
	/// This starts true, so Update does nothing until StartPath runs.
	/// </summary>
	public bool pause = true;
	private bool startSequential;
	/// <summary>
	/// -1 repeats forever when repeat is set, and a positive value counts the remaining repeats.
	/// </summary>
	private int m_iRepeatCount = -1;
	private bool pathDoneCalled;

	#region get/set

	public int RepeatCount {
		get { return m_iRepeatCount; }
		set { m_iRepeatCount = value; }
	}

	#endregion

	public void StartPath(GameObject prefab, float pathSpeed, float spacing, bool canRepeat) {
		this.StartPath(prefab, pathSpeed, spacing, canRepeat, Inversion.Normal);
	}

	public void StartPath(GameObject prefab, float pathSpeed, float spacing, bool canRepeat, Inversion invert) {
		invertType = invert;	
		if(prefab != null) {
			tweenPath.prefab = prefab;
		}
		speed = pathSpeed;
		spacingModifier = spacing;
		repeat = canRepeat;
		SetInversion();
		tweenPath.SpawnTargets();
		pause = false;
	}

	public void SetRepeatCount(int count) {
		RepeatCount = count;
	}

	private void SetInversion() {
		// A negative scale on the TweenPath transform mirrors its children, flipping the route
		// across the chosen axis.
		switch(invertType) {
		case Inversion.Normal:
			tweenPath.transform.localScale = Vector3.one;
			break;
		case Inversion.InvertX:
			tweenPath.transform.localScale = new Vector3(-1, 1, 1);
			break;
		case Inversion.InvertY:
			tweenPath.transform.localScale = new Vector3(1, -1, 1);
			break;
		case Inversion.InvertXY:
			tweenPath.transform.localScale = new Vector3(-1, -1, 1);
			break;
		}
	}

	void Update() {
		if(pause) { return; }

		if(tweenPath.targetsDestroyed) {
			DoEndPath();
		}

		#region move targets
	
		switch(endType) {
		case EndType.EndNormally:
			// The run ends once the last target, offset by spacingModifier per index, passes 1:
			// with 5 targets and 0.06 spacing, percentage must reach 1.24.
			if((percentage - spacingModifier * (tweenPath.target.Count - 1)) >= 1.0f) { 
				DoEndPath();
			} else {
				percentage += speed;
			}
			break;
		case EndType.EndWithSpacing:
			if(percentage >= 1) { 
				// Targets stop at the end, and the coroutine launches them off the path one at a
				// time; startSequential keeps it from starting twice.
				if(!startSequential) {
					startSequential = true; 
					StartCoroutine("ShootObjectsSequentially");
				}
			} else {
				percentage += speed;
			}
			break;
		}

		#endregion

		DoPath(tweenPath.target.Count);
	}

	/// <summary>
	/// Only indices 0 to 7 are moved, so any target past the eighth stays where it spawned.
	/// </summary>
	private void DoPath(int numOfTargets) {
		AddToPath(numOfTargets, 0);
		AddToPath(numOfTargets, 1);
		AddToPath(numOfTargets, 2);
		AddToPath(numOfTargets, 3);
		AddToPath(numOfTargets, 4);
		AddToPath(numOfTargets, 5);
		AddToPath(numOfTargets, 6);
		AddToPath(numOfTargets, 7);
	}

	#region path functions

	private void AddToPath(int numOfTargets, int index) {
		// The count check runs first, so the list is never indexed out of range; index 3 with 0.06
		// spacing appears once percentage exceeds 0.18.
		if(numOfTargets >= (index + 1) && (tweenPath.target[index] != null) && percentage > (spacingModifier * index)){
			PutOnPath(index);
		}
	}

	private void PutOnPath(int index) {
		switch(endType) {
		case EndType.EndNormally:
			if((percentage - spacingModifier * index) <= 1) {
				iTween.PutOnPath(tweenPath.target[index], tweenPath.path, percentage - spacingModifier * index);		
			}
			break;
		case EndType.EndWithSpacing:
			// Once a target is shot, it is no longer pinned to the path.
			if(!tweenPath.shotTargets[index]) {
				iTween.PutOnPath(tweenPath.target[index], tweenPath.path, percentage - spacingModifier * index);		
			}
			break;
		}
	}

	private void DoEndPath() {
		if(repeat) {
			if(RepeatCount == -1) {
				tweenPath.ClearTargets();
				percentage = 0;
				tweenPath.SpawnTargets();		
			} else if(RepeatCount > 0) {
				RepeatCount--;
				tweenPath.ClearTargets();
				percentage = 0;
				tweenPath.SpawnTargets();		
			} else {
				// Update can reach DoEndPath again on later frames, so this guard ensures
				// ClearPath runs only once.
				if(!pathDoneCalled) {
					ClearPath();
				}
			}
		} else {
			if(!pathDoneCalled) {
				ClearPath();
			}
		}	

		startSequential = false;
		// Stopping by name works because Update started the coroutine by name.
		StopCoroutine("ShootObjectsSequentially");
	}

	private void ClearPath() {
		tweenPath.ClearTargets();
		tweenPath.PathCompleted = true;
		StartCoroutine(DelayedDelete());
		pathDoneCalled = true;
	}

	private IEnumerator DelayedDelete() {
		yield return new WaitForSeconds(0.5f);
		Destroy(gameObject);
	}

	private IEnumerator ShootObjectsSequentially() {
		yield return new WaitForSeconds(0.05f);
		for(int x = 0; x < tweenPath.target.Count; x++) {
			if(tweenPath.target[x] != null) {
				EnemyMovement em = tweenPath.target[x].GetComponent<EnemyMovement>();
				if(em != null) {
					// Launches each live target that has EnemyMovement and marks it shot, with
					// 0.25 seconds between targets.
					em.Begin();
					tweenPath.shotTargets[x] = true;
				}
				yield return new WaitForSeconds(0.25f);
			}
		}
	}

	#endregion
}
