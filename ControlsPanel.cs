/*
 * Controls help panel: while shown, B or the back button returns to the main menu, and no select
 * action is registered. Start appends the last line of instructions to progressText, naming the
 * triggers and B when a controller is connected, otherwise Q, W and E.
 */
using UnityEngine;

[AddComponentMenu("UI/ControlsPanel")]
public class ControlsPanel : MonoBehaviour
{
	public GameObject backButton;

	public SpriteText progressText;

	// Each time the panel is shown.
	private void OnEnable()
	{
		GameManager.Instance.controller.SetSelectButtonMethod(null, string.Empty);
		GameManager.Instance.controller.SetBackButtonMethod(this, "Back");
	}

	private void Start()
	{
		ObjectManager.Set_Active(backButton, false);

		if (GameManager.Instance.IsControllerConnected)
		{
			progressText.Text += "\n both Triggers and press B.";
		}
		else
		{
			progressText.Text += "\n Q, W, and E";
		}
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
		GameManager.Instance.controller.TransitionToMainMenu();
	}
}
