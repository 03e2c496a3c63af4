/*
 * Lays out two cameras either side by side, stacked, or one at a time, and slides between the
 * single-screen views. Awake finds any unassigned camera by its object name and sets the starting
 * layout. After that, Update advances a swipe toward whichever screen is current. ChangeScreens
 * picks the target screen and marks the swipe as in progress.
 */
using UnityEngine;

[AddComponentMenu("Battles/MultiplayerCameraManager")]
public class MultiplayerCameraManager : MonoBehaviour
{
	public Camera screenOne;
	public Camera screenTwo;
	public float orthographicSize = 600;

	/// <summary>
	/// Set to Swiping by ChangeScreens; it only returns to Done when one of the swipe methods
	/// reaches its end.
	/// </summary>
	private SwipeState mState = SwipeState.Done;
	public bool IsSwiping()
	{
		return (mState == SwipeState.Swiping);
	}

	public Screens currentScreen;
	public SplitScreen split = SplitScreen.Vertical;

	/// <summary>
	/// rectX is both screen one's width and screen two's left edge, and rectW is screen two's
	/// width. Both are viewport fractions.
	/// </summary>
	private float rectW;
	private float rectX;

	#region functions
	void Awake()
	{
		if (screenOne == null) {
			GameObject screen = GameObject.Find("CameraOne");
			if (screen != null) 
				screenOne = screen.GetComponent<Camera>();
		}
		if (screenTwo == null) {
			GameObject screen = GameObject.Find("CameraTwo");
			if (screen != null) 
				screenTwo = screen.GetComponent<Camera>();
		}

		if (screenOne == null || screenTwo == null) {
			Debug.LogError("One of the cameras is null! FIX DAT");
			return;
		} else {
			switch (currentScreen) {
			case Screens.Both:
				switch (split) {
				case SplitScreen.Vertical:
					{
						Rect screenOneRect = new Rect(0f, 0f, 0.5f, 1f);
						Rect screenTwoRect = new Rect(0.5f, 0f, 0.5f, 1f);
						Vector3 screenPos = new Vector3(-400f, 0f, -80f);
						ShowBoth(orthographicSize, screenOneRect, screenTwoRect, screenPos);
						break;
					}
				case SplitScreen.Horizontal:
					{
						Rect screenOneRect = new Rect(0f, 0.5f, 1f, 0.5f);
						Rect screenTwoRect = new Rect(0f, 0f, 1f, 0.5f);
						Vector3 screenPos = new Vector3(0f, 0f, -80f);
						// Each camera gets only half the screen height, so halving the
						// orthographic size keeps the same world scale on screen.
						ShowBoth(orthographicSize / 2f, screenOneRect, screenTwoRect, screenPos);
						break;
					}
				}
				break;
			case Screens.ScreenOne:
				screenTwo.rect = new Rect(1f, 0f, 0f, 1f);
				break;
			case Screens.ScreenTwo:
				// Seeds rectW, so screen two shows at once and the first swipe back to screen one
				// starts from it.
				rectW = 1f;
				screenOne.rect = new Rect(0f, 0f, 0f, 1f);
				break;
			}
		}
	}

	void Update()
	{
		if (screenOne == null || screenTwo == null)
			return;
        
		switch (currentScreen) {
		case Screens.ScreenOne:
			SwipeToScreenOne();
			break;
		case Screens.ScreenTwo:
			SwipeToScreenTwo();
			break;
		}
	}

	/// <summary>
	/// Asking for the current screen is ignored, so a repeated call doesn't mark a swipe that never
	/// moves.
	/// </summary>
	public void ChangeScreens(Screens nextScreen)
	{
		if (currentScreen == nextScreen)
			return;

		mState = SwipeState.Swiping;
		currentScreen = nextScreen;
	}

	void SwipeToScreenOne()
	{
		// Done animating
		if (rectX >= 1f || rectW <= 0f) {
			rectX = 1f;
			rectW = 0f;
			mState = SwipeState.Done;
			return;
		}

		if (rectW >= 0f) 
            rectW -= 0.03f;

		if (rectX <= 1f)
			rectX += 0.03f;

		screenOne.rect = new Rect(0f, 0f, rectX, 1f);
		screenTwo.rect = new Rect(rectX, 0f, rectW, 1f);
	}

	void SwipeToScreenTwo()
	{
		// Done animating
		if (rectX <= 0 || rectW >= 1) {
			rectW = 1f;
			rectX = 0f;
			mState = SwipeState.Done;
			return;
		}

		if (rectW <= 1f) 
			rectW += 0.03f;

		if (rectX >= 0f)
			rectX -= 0.03f;

		screenOne.rect = new Rect(0f, 0f, rectX, 1f);
		screenTwo.rect = new Rect(rectX, 0f, rectW, 1f);
	}

	void ShowBoth(float size, Rect rectOne, Rect rectTwo, Vector3 position)
	{
		screenOne.orthographicSize = size;
		screenTwo.orthographicSize = size;

		screenOne.rect = rectOne;
		screenTwo.rect = rectTwo;

		screenOne.transform.localPosition = position;
		screenTwo.transform.localPosition = position;
	}
	#endregion

	#region enumerations
	public enum Screens { ScreenOne, ScreenTwo, Both };
	public enum SplitScreen { Vertical, Horizontal }

	private enum SwipeState { Swiping, Done };
	#endregion
}
