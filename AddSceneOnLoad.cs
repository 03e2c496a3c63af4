/*
 * Passes this game object to GMBase.InstanceBase.AddScene when the component starts.
 */
using UnityEngine;

[AddComponentMenu("Utils/AddSceneOnLoad")]
public class AddSceneOnLoad : MonoBehaviour {

    // Use this for initialization

    void Start()
    {
        GMBase.InstanceBase.AddScene(this.gameObject);
    }

}
