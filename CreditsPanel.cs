/*
 * Credits panel: each time it is shown, Back is registered and the AutoScroll may run. Start fills
 * the scroll list with the scene's Container objects and shows the version. Back or B resets the
 * scroll and returns to the main menu.
 */
using UnityEngine;

[AddComponentMenu("UI/CreditsPanel")]
public class CreditsPanel : MonoBehaviour
{
	public AutoScroll scroll;
	public SpriteText version = null;
	public GameObject backButton;

	private UIScrollList list;
	private int length = 0;
	
	// Each time the panel is shown: Back goes back and the credits scroll from the top.
	private void OnEnable()
	{
		GameManager.Instance.controller.SetSelectButtonMethod(null, string.Empty);
		GameManager.Instance.controller.SetBackButtonMethod(this, "Back");
		scroll.canScroll = true;
	}

	private void Start()
	{
		ObjectManager.Set_Active(backButton, false);

		if (version != null)
		{
			version.Text = "v" + GMBase.InstanceBase.Version;
		}

		list = scroll.list;

		// One child is left out of the count. Items are found by two-digit name: i = 3 gives
		// Container03 and i = 12 gives Container12.
		length = list.transform.GetChildCount() - 1;
		list.sceneItems = new GameObject[length];
		string prefix = "Container0";

		for (int i = 0; i < length; i++)
		{
			if (i < 10)
			{
				prefix = "Container0";
			}
			else
			{
				prefix = "Container";
			}
			list.sceneItems[i] = GameObject.Find(prefix + i);
			list.AddItem(GameObject.Find(prefix + i));
		}

		list.OnEnable();
	}
	
	private void Update()
	{
        if(ControlsBase.Instance.GetB_Select())
        {
            Back();
        }
	}

	private void Back()
	{
		scroll.Reset();
		GameManager.Instance.controller.TransitionToMainMenu();
	}
}
