/*
 * Single-player level picker. A row of planets on moveableObject slides to the planet chosen in
 * MenuNavigation, and planets beyond SinglePlayerProgress are dimmed and can't be started. Picking
 * an unlocked planet sets GameManager's boss and fades the screen out. It then loads the shoot
 * level, or calls ScrollingText when there is no progress yet. A locked planet shows a two-second
 * error instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("UI/LevelSelectPanel")]
public class LevelSelectPanel : MonoBehaviour
{
	public MenuNavigation nav;
	public GameObject backButton;

	public GameObject moveableObject;
	public Sprite sun;
	public Sprite earth;
	public Sprite[] planets;
	public SpriteText[] planetNames;
	
	/// <summary>
	/// Direction of the last index change; DoMove reads it to pick which way to slide.
	/// </summary>
	private bool indexIncrease = false;
	private int planetIndex = 0, previousPlanetIndex = 0;
	private int farthestPlanet = 0;

	private Color sInactive = new Color(0.75f, 0.75f, 0.75f, 0.75f);
	private Color tInactive = new Color(0.25f, 0.25f, 0.25f, 1f);

	private bool fading = false;

	private float speed = 0.5f;
	
	private void Start()
    {
		ObjectManager.Set_Active(backButton, false);

		GameManager.Instance.controller.SetSelectButtonMethod(this, "LoadShoot");
		GameManager.Instance.controller.SetBackButtonMethod(this, "Back");

		CheckProgress();
    }

	private void CheckProgress()
	{
		// Planets above the progress value are dimmed along with their names; a negative value
		// leaves all of them at full colour.
		farthestPlanet = GameManager.Instance.SinglePlayerProgress;
		
		for (int i = 0; i < planets.Length; i++)
		{
			if (planets[i] != null && farthestPlanet >= 0)
			{
				if (i > farthestPlanet)
				{
					planets[i].SetColor(sInactive);
					planetNames[i].SetColor(tInactive);
				}
			}
		}
	}

	private void Update()
	{
		if (fading)
		{
			nav.canUse = false;
			return;
		}
		// A change from last frame's index starts one slide. previousPlanetIndex is updated at the
		// end so the same change isn't seen twice.
		planetIndex = nav.buttonPosition;

		if (planetIndex != previousPlanetIndex)
		{
			if (planetIndex > previousPlanetIndex)
			{
				indexIncrease = true;
			}
			else
			{
				indexIncrease = false;
			}
			StartCoroutine(DoMove());
		}

		if (ControlsBase.Instance.GetA_Select())
		{
			LoadShoot();
		}

		if(ControlsBase.Instance.GetB_Select())
        {
            Back();
        }

		previousPlanetIndex = planetIndex;
	}

	private void Back()
	{
		SoundManager.Instance.FadeIn("Credits", 1f);
		GameManager.Instance.controller.TransitionToSecondaryMenu();
	}
	
	private void LoadShoot()
	{
		if (planetIndex <= farthestPlanet)
		{
			// Indexes 0 and 1 keep their enum values and higher ones shift up by one, so index 2
			// gives value 3 and value 2 is never chosen here.
			GameManager.Instance.boss = (PlanetBase.Planet)(planetIndex < 2 ? planetIndex : (planetIndex + 1));
			SoundManager.Instance.FadeOut("Credits", 0.01f);
			GameManager.Instance.canPause = true;
			StartCoroutine(FadeOut());
		}
		else
		{
            ShowError();
		}
	}
	
	
	/// <summary>
	/// Fades everything out over about 100 frames while Update keeps navigation off. Sun and planet
	/// sprites lose 0.01 from their own alpha, so locked planets starting at 0.75 reach 0 sooner;
	/// the loop ends on the alpha counter.
	/// </summary>
	private IEnumerator FadeOut()
    {
        fading = true;
		float alpha = 1f;
		GameManager.Instance.controller.ScreenButtonState(false);
		
		while (alpha > 0f)
		{
			if (alpha <= 0f)
			{
				break;
			}
			
			alpha -= 0.01f;
			
			earth.SetColor(alpha);
			
			sun.color.a -= 0.01f;
			sun.SetColor(sun.color.a);
			
			planets[0].color.a -= 0.01f;
			planets[0].SetColor(planets[0].color.a);
			
			planets[1].color.a -= 0.01f;
			planets[1].SetColor(planets[1].color.a);
			
			planets[2].color.a -= 0.01f;
			planets[2].SetColor(planets[2].color.a);
			
			planets[3].color.a -= 0.01f;
			planets[3].SetColor(planets[3].color.a);
			
			planets[4].color.a -= 0.01f;
			planets[4].SetColor(planets[4].color.a);
			
			planets[5].color.a -= 0.01f;
			planets[5].SetColor(planets[5].color.a);
			
			planets[6].color.a -= 0.01f;
			planets[6].SetColor(planets[6].color.a);
			
			planets[7].color.a -= 0.01f;
			planets[7].SetColor(planets[7].color.a);
			
			planetNames[0].SetColor(alpha);
			
			planetNames[1].SetColor(alpha);
			
			planetNames[2].SetColor(alpha);
			
			planetNames[3].SetColor(alpha);
			
			planetNames[4].SetColor(alpha);
			
			planetNames[5].SetColor(alpha);
			
			planetNames[6].SetColor(alpha);
			
			planetNames[7].SetColor(alpha);
			
			yield return null;
		}

		if (GameManager.Instance.SinglePlayerProgress > 0)
		{
			GameManager.Instance.LoadAndDelete(GameManager.SHOOT, GMBase.MENU);
		}
		else
		{
			GameManager.Instance.controller.ScrollingText();
		}
    }
	
	private void ShowError()
	{
		GameObject temp = (Instantiate(ObjectManager.LoadResource(
			"Prefabs/Menus/", "Error"))) as GameObject;
		temp.transform.parent = transform.parent;
		ErrorMessage eMessage = temp.GetComponent<ErrorMessage>();
		if (eMessage != null)
		{
			eMessage.SetMessage("You haven't unlocked this planet yet!", 2f);
		}
	}

	/// <summary>
	/// Slides the row 0.5 a frame toward end, the target column's local x negated: a column at x =
	/// 6 gives end = -6. Once within 0.6 of end it takes one last step, then snaps to (end, 0, 0).
	/// Navigation stays off until then.
	/// </summary>
	private IEnumerator DoMove()
	{
		bool thereYet = false;
		
		Vector3 temp = new Vector3(speed, 0f, 0f);
		
		float end = nav.rows[0].columns[nav.buttonPosition].transform.localPosition.x * -1f;
		
		nav.canUse = false;
		
		while(!thereYet)
		{
			if (indexIncrease)
			{
				if (moveableObject.transform.localPosition.x < end + 0.6f)
				{
					thereYet = true;
				}
				moveableObject.transform.localPosition -= temp;
			}
			else
			{
				if (moveableObject.transform.localPosition.x > end - 0.6f)
				{
					thereYet = true;
				}
				moveableObject.transform.localPosition += temp;
			}
			
			yield return null;
		}
		
		moveableObject.transform.localPosition = new Vector3(end, 0f, 0f);
		nav.canUse = true;
	}
}
