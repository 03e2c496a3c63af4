/*
 * On start, registers this object's AudioListener with GMBase if no listener is registered yet; if
 * neither exists, a listener is added to this object and registered instead.
 */
using UnityEngine;

[AddComponentMenu("Utils/AudioListenerHandler")]
public class AudioListenerHandler : MonoBehaviour
{
    AudioListener listener;

	// Use this for initialization
	void Start ()
    {
        listener = gameObject.GetComponent<AudioListener>();

        if (listener != null)
        {
            if (GMBase.InstanceBase.listener == null)
            {
                GMBase.InstanceBase.listener = listener;
            }
        }

	    if(GMBase.InstanceBase.listener == null && listener == null)
        {
            listener = gameObject.AddComponent<AudioListener>();
            GMBase.InstanceBase.listener = listener;
        }
	}

}
