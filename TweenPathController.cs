/*
 * Acts as a scene-wide singleton that loads path prefabs and starts them. A caller passes a path
 * name to StartPath, which fetches a cached or freshly instantiated path object, attaches it under
 * the caller's transform and hands prefab, speed, spacing, repeat and mirroring to that object's
 * TweenPathHandler. The handler receiving the call is kept as CurrentPathHandler. Instance finds
 * or creates the controller on first use, and Awake overwrites it with whichever controller wakes.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Shooting/TweenPathController")]
public class TweenPathController : MonoBehaviour {

	static TweenPathController mInstance;
	public PathTypes pathTypes;
	private TweenPathHandler m_currentPathHandler;

	private List<GameObject> m_loadedPaths = new List<GameObject>();

	#region path types

	public enum PathTypes {
		Wave,
		WaveSeq,
		Circle,
		Line,
		Bend,
		Angle,
		AnglePattern,
		BendPattern,
		XPattern,
		CirclePattern
	}

	#endregion

	#region static variables

	/// <summary>
	/// These are resource names of path prefabs, usable as the path argument of StartPath.
	/// </summary>
	public static string PATH_WAVE 		 		= "PathWave"; 			
	public static string PATH_WAVE_SEQ 			= "PathWaveSeq"; 		
	public static string PATH_CIRCLE  			= "PathCircle"; 		
	public static string PATH_LINE 				= "PathLine";			
	public static string PATH_BEND 				= "PathBend";			
	public static string PATH_ANGLE 			= "PathAngle";	

	#endregion

	#region get/set

	/// <summary>
	/// On first access this reuses a scene object named _PathController, or else instantiates the
	/// PathController prefab and renames it so later searches find it.
	/// </summary>
	public static TweenPathController Instance {
		get {
			if(mInstance == null) {
				GameObject goPathController = GameObject.Find("_PathController");
				if(goPathController == null) {
					GameObject go = Instantiate(ObjectManager.LoadResource("Prefabs/Paths/", "PathController")) as GameObject;
					go.name = "_PathController";
					mInstance = go.GetComponent<TweenPathController>();
				} else {
					mInstance = goPathController.GetComponent<TweenPathController>();
				}
			} 
			return mInstance;
		}
	}

	public TweenPathHandler CurrentPathHandler {
		get { return m_currentPathHandler; }
		set { m_currentPathHandler = value; }
	}

	#endregion

	#region unity functions

	void Awake() {
		mInstance = this;
	}

	#endregion

	#region tween path functions

	public void StartPath(Transform parent, string path, GameObject prefab, float pathSpeed, float spacing) {
		this.StartPath(parent, path, prefab, pathSpeed, spacing, false);
	}

	public void StartPath(Transform parent, string path, GameObject prefab, float pathSpeed, float spacing, bool repeat) {
		// The shorter overloads default repeat to false and the inversion to Normal.
		this.StartPath(parent, path, prefab, pathSpeed, spacing, repeat, TweenPathHandler.Inversion.Normal);
	}

	public void StartPath(Transform parent, string path, GameObject prefab, float pathSpeed, float spacing, bool repeat, TweenPathHandler.Inversion invert) {
		// An empty name logs an error and spawns nothing.
		if(path == string.Empty) { Debug.LogError("Path directory is null! Path not instantiated"); return; }
		GameObject go = GetPath(path);
		if(go != null) {
			go.transform.parent = parent;
			// The waypoints end up positioned relative to the caller's transform.
			go.transform.localPosition = Vector3.zero;
			TweenPathHandler pathHandler = go.GetComponent<TweenPathHandler>();
			if(pathHandler != null) {
				CurrentPathHandler = pathHandler;
				pathHandler.StartPath(prefab, pathSpeed, spacing, repeat, invert);
			}
		}
	}

	public PathTypes RandomPath() {
		// Integer Range excludes its upper bound, so this yields 0 to 8, the first nine enum
		// values.
		int randomNum = UnityEngine.Random.Range(0, 9);
		return (PathTypes)randomNum;
	}

	#endregion

	#region helper functions

	private GameObject GetPath(string path) {
		GameObject newPath = null;
		bool pathAlreadyLoaded = false;

		// There is no break, so when several cached objects share the name, the last one wins.
		for(int x = 0; x < m_loadedPaths.Count; x++) {
			if(m_loadedPaths[x] != null && m_loadedPaths[x].name == path) {
				newPath = m_loadedPaths[x];
				pathAlreadyLoaded = true;
			}
		}

		// On a cache miss the prefab is instantiated and remembered for later lookups.
		if(!pathAlreadyLoaded) {
			Debug.Log("New TweenPath loaded");
			newPath = Instantiate(ObjectManager.LoadResource("Prefabs/Paths/", path)) as GameObject;
			m_loadedPaths.Add(newPath);
		}

		return newPath;
	}
	#endregion
}
