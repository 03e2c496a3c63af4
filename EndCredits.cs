/*
 * End-of-game credits. Awake blocks pausing, starts the credits music and hides screenText, and
 * Start fills and starts the scroll list the way the credits panel does. Once the scroll nearly
 * reaches its end, Update stops it and, each frame, fades the music and runs TextFade. TextFade
 * brings screenText in, holds it, fades it out and then loads the main menu.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("UI/EndCredits")]
public class EndCredits : MonoBehaviour
{
	public AutoScroll scroll;
	public SpriteText screenText;

	private UIScrollList list;
	private int length = 0;

	private float alpha = 0f;
	private Color textColour;
	private bool canDoFade = false, increaseAlpha = true;
	
	private void Awake()
	{
		GameManager.Instance.canPause = false;
		SoundManager.Instance.Play("Credits", true);
		
		textColour = new Color(1f, 1f, 1f, alpha);
		screenText.SetColor(textColour);
	}

	private void Start()
	{
		list = scroll.list;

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

		list.ScrollPosition = 0f;
		scroll.list.ScrollPosition = 0f;
		list.OnEnable();
		scroll.canScroll = true;
	}
	
	private void Update()
	{
		if (scroll.position >= 0.999f && !canDoFade)
		{
			scroll.canScroll = false;
			canDoFade = true;
		}

		if (canDoFade)
		{
			SoundManager.Instance.FadeOut("Credits", 0.003f);
			TextFade();
		}
	}

	private void TextFade()
	{
		if (increaseAlpha)
		{
			// At 0.52 a second, the text takes about 1.9 s to go from 0 to 1.
			alpha += Time.smoothDeltaTime * 0.52f;
		}
		else
		{
			alpha -= Time.smoothDeltaTime * 0.52f;
		}
		
		// While alpha sits at 1 this runs every frame, each time starting another two-second wait;
		// the first to finish clears increaseAlpha, and alpha then falls.
		if (alpha >= 1f)
		{
			alpha = 1f;
			StartCoroutine(WaitForFadeOut());
		}

		if (alpha < 0f)
		{
			alpha = 0f;
			LoadMainMenu();
		}
		
		textColour = new Color(1f, 1f, 1f, alpha);
		screenText.SetColor(textColour);
	}

	private IEnumerator WaitForFadeOut()
	{
		yield return new WaitForSeconds(2f);
		increaseAlpha = false;
	}

	private void LoadMainMenu()
	{
		// The flag is set on GameManager before the menu scene loads.
		GameManager.Instance.skipMenuIntro = true;
		SoundManager.Instance.ClearAllSources();
		GameManager.Instance.LoadAndDelete(GMBase.MENU, GameManager.END_CREDITS);
	}
}
