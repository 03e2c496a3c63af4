// Plain stand-in for EZ GUI (a Unity user-interface library): the controls that the scripts use.
// Nothing is drawn; a button is pressed through the stand-in-only call Press.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke = string.Empty;
    public bool controlIsEnabled = true;

    // Stand-in only: a click, which invokes the method on the script while the button is enabled.
    public void Press()
    {
        if (!controlIsEnabled || scriptWithMethodToInvoke == null || string.IsNullOrEmpty(methodToInvoke)) return;
        for (System.Type t = scriptWithMethodToInvoke.GetType(); t != null; t = t.BaseType)
        {
            MethodInfo m = t.GetMethod(methodToInvoke, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
            if (m != null)
            {
                m.Invoke(scriptWithMethodToInvoke, null);
                return;
            }
        }
    }
}

// Its children are its panels, all hidden at first; the shown one is CurrentPanel. A hidden panel
// is inactive, so its scripts run only while it is shown.
public class UIPanelManager : MonoBehaviour
{
    GameObject current;

    public GameObject CurrentPanel { get { return current; } }

    void Awake()
    {
        foreach (Transform panel in transform.children) panel.gameObject.SetActive(false);
    }

    public void BringIn(string panelName)
    {
        Transform panel = transform.FindChild(panelName);
        if (panel == null || panel.gameObject == current) return;
        Dismiss();
        current = panel.gameObject;
        current.SetActive(true);
    }

    public void BringInImmediate(string panelName) { BringIn(panelName); }

    public void Dismiss()
    {
        if (current != null) current.SetActive(false);
        current = null;
    }

    public void DismissImmediate() { Dismiss(); }
}

public class UIProgressBar : MonoBehaviour
{
    [SerializeField] float value;

    // Kept within 0 to 1.
    public float Value { get { return value; } set { this.value = value < 0f ? 0f : value > 1f ? 1f : value; } }
}

public class UIScrollList : MonoBehaviour
{
    public GameObject[] sceneItems;
    [SerializeField] float scrollPosition;
    readonly List<GameObject> items = new List<GameObject>();

    // Kept within 0 to 1.
    public float ScrollPosition
    {
        get { return scrollPosition; }
        set { scrollPosition = value < 0f ? 0f : value > 1f ? 1f : value; }
    }

    public int Count { get { return items.Count; } }

    public GameObject GetItem(int index) { return items[index]; }

    public void AddItem(GameObject item) { items.Add(item); }

    // Lays the items out in Unity; nothing is drawn here.
    public void OnEnable() { }
}
