using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loads prefabs from Resources once and keeps them, and switches objects on and off. GMBase adds
/// it to the game manager.
/// </summary>
[AddComponentMenu("Utils/ObjectManager")]
public class ObjectManager : MonoBehaviour
{
    //***********************************************
    static Dictionary<string, Object> mResources = new Dictionary<string, Object>();
    //***********************************************

    //***********************************************
    public static Object LoadResource( string folder, string name )
    {
        Object resource = null;

        if( !mResources.TryGetValue( folder + name, out resource ) || resource == null )
        {
            resource = Resources.Load( folder + name );
            mResources[folder + name] = resource;
        }

        return resource;
    }

    public static void ClearResources()
    {
        mResources.Clear();
    }

    public static void Set_Active( GameObject obj, bool state )
    {
        obj.SetActive( state );
    }

    public static bool active_( GameObject obj )
    {
        return obj.activeSelf;
    }
    //***********************************************
}
