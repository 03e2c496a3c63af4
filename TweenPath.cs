/*
 * Spawns numOfTargets copies of prefab under this object, starting at the first waypoint of path,
 * and tracks which ones have been shot or destroyed. TweenPathHandler calls SpawnTargets and
 * ClearTargets, moves the targets along path and polls targetsDestroyed to end the run.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Shooting/TweenPath")]
public class TweenPath : MonoBehaviour {

	public GameObject prefab;
	public int numOfTargets;

	/// <summary>
	/// m_targets, m_shotTargets and m_destroyedTargets are parallel lists, so index x in each
	/// refers to the same spawned target.
	/// </summary>
	private List<GameObject> m_targets = new List<GameObject>();
	private List<bool> m_shotTargets = new List<bool>();
	private List<bool> m_destroyedTargets = new List<bool>();

	public Transform[] path;

	private float spawnSpacing;
	private bool m_pathCompleted;

	#region get/set

	public List<GameObject> target {
		get { return m_targets; }
	}

	public List<bool> shotTargets {
		get { return m_shotTargets; }
		set { m_shotTargets = value; }
	}

	public bool targetsDestroyed {
		get { 
			int numOfDestroyed = 0;
			for(int x = 0; x < m_destroyedTargets.Count; x++) {
				if(m_destroyedTargets[x]) {
					numOfDestroyed++;
				}
			}
			// This compares against numOfTargets, not the list size, so it is true when
			// numOfTargets is 0 and nothing was spawned.
			if(numOfDestroyed == numOfTargets) {
				return true;
			}
			return false;
		}
	}

	public bool PathCompleted {
		get { return m_pathCompleted; }
		set { m_pathCompleted = value; }
	}

	#endregion

	public void SpawnTargets() {
		for(int x = 0; x < numOfTargets; x++) {
			GameObject go = Instantiate(prefab) as GameObject;
			go.transform.parent = transform;
			// Each target is offset on local x by spawnSpacing, giving offsets of 0, 150, 300 and
			// so on, until ClearTargets resets the offset.
			go.transform.localPosition = new Vector3(path[0].localPosition.x + spawnSpacing, path[0].localPosition.y, path[0].localPosition.z);
			m_targets.Add(go);
			m_shotTargets.Add(false);
			m_destroyedTargets.Add(false);

			EnemyMovement movement = go.GetComponent<EnemyMovement>();
			if(movement != null) { movement.movementType = EnemyMovement.MovementType.TweenPath; }
			DestroyProjectile destroyProjectile = go.GetComponent<DestroyProjectile>();
			if(destroyProjectile) { destroyProjectile.movementType = DestroyProjectile.MovementType.TweenPath; }

			spawnSpacing += 150;
			PathCompleted = false;
		}
	}

	public void ClearTargets() {
		// Only the lists are emptied; the spawned GameObjects stay in the scene.
		m_targets.Clear();
		m_shotTargets.Clear();
		m_destroyedTargets.Clear();
		spawnSpacing = 0;
	}

	void Update() {
		for(int x = 0; x < m_targets.Count; x++) {
			// A destroyed Unity object compares equal to null, so each target killed elsewhere is
			// marked here.
			if(m_targets[x] == null) {
				m_destroyedTargets[x] = true;
			}
		}
	}
}
