/*
 * Keeps its GameObject across scene loads, reapplied every frame.
 */
using UnityEngine;

[AddComponentMenu("Utils/MakePersistent")]
public class MakePersistent : MonoBehaviour {

    void Update()
    {
        GameObject.DontDestroyOnLoad(gameObject);
    }
}
