/*
 * Runs the two-player planet pick. Player one and then player two each choose three planets from a
 * grid driven by MenuNavigation, with a live preview of the highlighted entry. Picks are stored as
 * grid indexes in mSelectedPlanets, and Update moves through PlayerOne, PlayerTwo and Ready as
 * each player reaches three. On Ready, CheckPlanets copies the picks into GameManager's lists and
 * rerolls each Max pick into a random planet until all six picks differ. A countdown message runs
 * meanwhile, then the panel fades out and the battle loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("UI/CharacterSelectPanel")]
public class CharacterSelectPanel : MonoBehaviour
{
	public MenuNavigation nav;
	public GameObject backButton;
	public Transform playerPreview;
	public SpriteText playerTitle = null;
	public SpriteText playerText = null;
	public SpriteText highlightText = null;
	public GameObject playerTwoSelect;
	public Transform[] playerOneSelections;
	public Transform[] playerTwoSelections;
	public PlanetBase.Planet[] names;
	public Sprite[] planets;
	public SpriteText[] texts;

	/// <summary>
	/// Grid indexes in pick order. Entries 0 to 2 belong to player one and 3 to 5 to player two,
	/// which GetSelection relies on.
	/// </summary>
	private List<int> mSelectedPlanets = new List<int>();
	/// <summary>
	/// Sprites of the spawned pick models in the same order, so FadeOut can address them as six
	/// slots.
	/// </summary>
	private List<Sprite> mPlanets = new List<Sprite>();
	
	/// <summary>
	/// Grey tint for grid entries that were already taken.
	/// </summary>
	private Color Inactive = new Color(0.75f, 0.75f, 0.75f, 0.75f);
	
	private List<PlanetBase.Planet> mPlayerOne = new List<PlanetBase.Planet>();
	private List<PlanetBase.Planet> mPlayerTwo = new List<PlanetBase.Planet>();
	
	private enum SelectionState { PlayerOne = 0, PlayerTwo, Ready }
	private SelectionState mState;
	
	/// <summary>
	/// Picks made by the current player; Update resets it to 0 at each state change.
	/// </summary>
	private int iPlanetsSelected = 0;
	
	/// <summary>
	/// Set by CheckForDuplicates when it ends; CrossCheckLists polls it to wait for each run.
	/// </summary>
	private bool mCheckingFinished = false;
	/// <summary>
	/// Set once the cross check has ended; StartGameMessage keeps adding dots until it is true.
	/// </summary>
	private bool mCrossCheckingFinished = false;
	
	private GameObject planetPreview;
	private string oldPreview = null;
	/// <summary>
	/// Either flag makes Update return at once, so input and the Ready case stop once the game
	/// begins.
	/// </summary>
	private bool gameStarting = false;
	private bool fading = false;

	private ErrorMessage eMessage;

	private void Start()
	{
		ObjectManager.Set_Active(backButton, false);
		ObjectManager.Set_Active(playerTwoSelect, false);
		
		// Registers SelectPlanet and Back by name, so the controller's buttons call into this
		// panel.
		GameManager.Instance.controller.SetSelectButtonMethod(this, "SelectPlanet");
		GameManager.Instance.controller.SetBackButtonMethod(this, "Back");

		nav.pInput = MenuNavigation.PlayerInput.Player1;
	}

	private void CheckPlanets()
	{
		// The message starts first so its dots run while the picks are read and cross checked; it
		// waits on mCrossCheckingFinished before counting down.
		StartCoroutine(StartGameMessage());
		
		GetSelection();
		StartCoroutine(CrossCheckLists(mPlayerOne, mPlayerTwo));
	}

	private void AssignFinalPlanets()
	{
		// Overwrites GameManager's lists with the rerolled picks, replacing the raw values
		// GetSelection wrote there.
		TransferFromTo(mPlayerOne, GameManager.Instance.playerOne);
		TransferFromTo(mPlayerTwo, GameManager.Instance.playerTwo);
		
		Debug.Log("Planets assigned");
	}
	
	private void GetSelection()
	{
		// Rebuilds both lists from the stored grid indexes, so any earlier reroll is dropped and
		// Max picks come back as Max. GameManager's playerOne and playerTwo must already hold at
		// least three entries, since they are written by index.
		mPlayerOne.Clear();
		mPlayerTwo.Clear();

		for (int i = 0; i < mSelectedPlanets.Count; i++)
		{
			if (i < 3)
			{
				GameManager.Instance.playerOne[i] = names[mSelectedPlanets[i]];
				mPlayerOne.Add(GameManager.Instance.playerOne[i]);
			}
			else
			{
				GameManager.Instance.playerTwo[i - 3] = names[mSelectedPlanets[i]];
				mPlayerTwo.Add(GameManager.Instance.playerTwo[i - 3]);
			}
		}
	}

	/// <summary>
	/// Rerolls random picks until all six differ. State 0 resolves each player's Max picks with
	/// CheckForDuplicates and gathers both lists into allPicks. State 2 counts each pick in
	/// allPicks, and on any duplicate, state 1 reloads the raw picks and returns to state 0. A
	/// clean pass adds one to noMatches per pick, so six distinct picks give 6, which trips the
	/// count - 1 break at the next loop.
	/// </summary>
	private IEnumerator CrossCheckLists(List<PlanetBase.Planet> playerOne, List<PlanetBase.Planet> playerTwo)
	{
		Debug.Log("Started cross checking");
		mCrossCheckingFinished = false;
		List<PlanetBase.Planet> allPicks = new List<PlanetBase.Planet>();
		int noMatches = 0;
		int count = 3;
		int checkState = 0;

		while (noMatches < count)
		{
			if (noMatches >= count - 1)
			{
				break;
			}
			
			if (checkState == 1)
			{
				// playerOne and playerTwo here are mPlayerOne and mPlayerTwo, so this refills the
				// very lists being checked.
				GetSelection();
				checkState = 0;
			}
			else if (checkState == 0)
			{
				allPicks.Clear();
				
				// Waits in 0.1 s steps until the nested check has finished before the next list
				// starts.
				StartCoroutine(CheckForDuplicates(playerOne));
				// CheckForDuplicates clears mCheckingFinished before its first yield, so this wait
				// can't pass on the true left by a previous run.
				while (!mCheckingFinished)
				{
					yield return new WaitForSeconds(0.1f);
				}
				
				StartCoroutine(CheckForDuplicates(playerTwo));
				while (!mCheckingFinished)
				{
					yield return new WaitForSeconds(0.1f);
				}
				
				for (int i = 0; i < playerOne.Count; i++)
				{
					allPicks.Add(playerOne[i]);
				}
				
				for (int i = 0; i < playerTwo.Count; i++)
				{
					allPicks.Add(playerTwo[i]);
				}
				
				yield return new WaitForSeconds(0.1f);
				checkState = 2;
				noMatches = 0;
			}
			else if (mCheckingFinished)
			{
				for (int i = 0; i < allPicks.Count; i++)
				{
					// After a duplicate sets state 1, the rest of the pass is skipped, so
					// noMatches stays 0 and the loop goes around again.
					if (checkState == 1) { continue; }
					
					// Each pick counts itself once, so a count above 1 means another slot holds
					// the same planet.
					int temp = CompareItemToList(allPicks[i], allPicks);
					
					if (temp > 1)
					{
						checkState = 1;
						noMatches = 0;
					}
					else
					{
						noMatches++;
					}
				}
			}
			
			yield return null;
		}
		
		mCrossCheckingFinished = true;
		Debug.Log("Finished cross checking");
		if (mCrossCheckingFinished)
		{
			AssignFinalPlanets();
		}
	}

	/// <summary>
	/// Replaces the Max entries of one player's list with random planets that differ from each
	/// other and from the list's other entries. draws holds one roll per Max; state -1 rolls them,
	/// the other state checks them, and any clash returns to -1. count is set so three clean passes
	/// are needed: one draw adds 1 a pass against count 4 (break at 3), two draws add 2 against 7
	/// (break at 6).
	/// </summary>
	private IEnumerator CheckForDuplicates(List<PlanetBase.Planet> list)
	{
		mCheckingFinished = false;
		List<PlanetBase.Planet> draws = new List<PlanetBase.Planet>();
		int noMatches = 0;
		int checkState = -1;
		
		int count = 4;
		while (noMatches < count)
		{
			if (noMatches >= count - 1)
			{
				break;
			}
			
			if (checkState == -1)
			{
				draws.Clear();
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] == PlanetBase.Planet.Max)
					{
						draws.Add(list[i]);
					}
				}
				
				// No Max entries means nothing to roll, so the loop is left and the flag is set at
				// once.
				if (draws.Count == 0)
				{
					noMatches = count;
					break;
				}
				
				// With three Max entries, the first slot gets a planet straight away and stays in
				// list, so the two remaining draws are checked against it.
				if (draws.Count == 3)
				{
					list[0] = RandomPlanet();
					draws.RemoveAt(0);
				}
				
				for (int i = 0; i < draws.Count; i++)
				{
					draws[i] = RandomPlanet();
				}
				
				if (draws.Count > 1)
				{
					count = 7;
				}
				
				if (draws.Count > 2)
				{
					count = 10;
				}
				
				checkState = 0;
				noMatches = 0;
			}
			else
			{
				if (draws.Count == 0)
				{
					break;
				}
				
				// Draws equal to each other are rolled again; the count includes the draw itself,
				// hence the threshold of 1.
				if (draws.Count > 1)
				{
					for (int i = 0; i < draws.Count; i++)
					{
						int temp = CompareItemToList(draws[i], draws);
						if (temp > 1)
						{
							checkState = -1;
							noMatches = 0;
						}
					}
				}
				
				for (int i = 0; i < draws.Count; i++)
				{
					if (checkState == -1) { continue; }
					
					// list still holds Max in the slots being filled, so a count above 0 means the
					// draw equals a planet already chosen in this list.
					int temp = CompareItemToList(draws[i], list);
					
					if (temp > 0)
					{
						checkState = -1;
						noMatches = 0;
					}
					else
					{
						noMatches++;
					}
				}
			}
			
			yield return null;
		}

		// Fills each Max slot with the first remaining draw and removes it. With at most two
		// draws, as a three-entry list leaves, each slot takes one: draws [A, B] put A in the
		// first Max slot and B in the second.
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] == PlanetBase.Planet.Max)
			{
				for (int j = 0; j < draws.Count; j++)
				{
					list[i] = draws[j];
					draws.RemoveAt(j);
				}
			}
		}
		mCheckingFinished = true;
	}
	
	/// <summary>
	/// Counts how many entries of list equal item; an empty list gives 0.
	/// </summary>
	private int CompareItemToList(PlanetBase.Planet item, List<PlanetBase.Planet> list)
	{
		int temp = 0;
		
		for (int i = 0; i < list.Count; i++)
		{
			if (item == list[i])
			{
				temp++;
			}
		}
		return temp;
	}
	
	/// <summary>
	/// Copies by position for as many entries as toList holds, so fromList must be at least as
	/// long.
	/// </summary>
	private void TransferFromTo(List<PlanetBase.Planet> fromList, List<PlanetBase.Planet> toList)
	{
		for (int i = 0; i < toList.Count; i++)
		{
			toList[i] = fromList[i];
		}
	}

	private void StartGame()
	{
		SoundManager.Instance.Stop("Credits");
		GameManager.Instance.LoadAndDelete(GameManager.VS_BATTLE, GMBase.MENU);
	}

	/// <summary>
	/// Shows the message in an Error prefab beside the panel. It adds three dots half a second
	/// apart, then one more every half second until the cross check ends, then counts down 3, 2, 1
	/// a second apart and starts FadeOut. If the prefab lacks ErrorMessage, none of this runs and
	/// StartGame is never reached.
	/// </summary>
	private IEnumerator StartGameMessage()
	{
		GameObject temp = (Instantiate(ObjectManager.LoadResource(
			"Prefabs/Menus/", "Error"))) as GameObject;
		temp.transform.parent = this.transform.parent;
		eMessage = temp.GetComponent<ErrorMessage>();
		if (eMessage != null)
		{
			eMessage.SetMessage("Starting in");
			
			yield return new WaitForSeconds(0.5f);
			eMessage.AddToMessage(".");
			
			yield return new WaitForSeconds(0.5f);
			eMessage.AddToMessage(".");
			
			yield return new WaitForSeconds(0.5f);
			eMessage.AddToMessage(".");
			
			while (!mCrossCheckingFinished)
			{
				yield return new WaitForSeconds(0.5f);
				eMessage.AddToMessage(".");
				yield return null;
			}

			yield return new WaitForSeconds(1f);
			eMessage.AddToMessage("\n3...");

			yield return new WaitForSeconds(1f);
			eMessage.AddToMessage("\n2...");

			yield return new WaitForSeconds(1f);
			eMessage.AddToMessage("\n1...");

			yield return new WaitForSeconds(1f);
			StartCoroutine(FadeOut());
		}
	}

	private void Update()
	{
		if (fading || gameStarting) { return; }

		UpdateInfo();

		// The state check runs before input, so the third pick switches players on the next frame.
		// Ready runs once, because gameStarting makes later frames return above.
		switch(mState)
		{
		case SelectionState.PlayerOne:
			if (iPlanetsSelected >= 3)
			{
				iPlanetsSelected = 0;
				mState = SelectionState.PlayerTwo;
				nav.pInput = MenuNavigation.PlayerInput.Player2;

				ObjectManager.Set_Active(playerTwoSelect, true);
				playerTitle.Text = "Player 2: please select your planets";
				highlightText.Text = "P2";
			}
			break;
		case SelectionState.PlayerTwo:
			if (iPlanetsSelected >= 3)
			{
				iPlanetsSelected = 0;
				mState = SelectionState.Ready;
			}
			break;
		case SelectionState.Ready:
			nav.canUse = false;
			gameStarting = true;
			CheckPlanets();
			break;
		}

		if (ControlsBase.Instance.GetA_Select())
		{
			SelectPlanet();
		}

		if(ControlsBase.Instance.GetB_Select())
        {
            Back();
        }
	}

	private void SelectPlanet()
	{
		// Grid indexes below 9 can be taken only once across both players; index 9 and above skip
		// this check and can be picked again.
		for (int i = 0; i < mSelectedPlanets.Count; i++)
		{
			if (nav.TableIndex < 9 && nav.TableIndex == mSelectedPlanets[i])
			{
				return;
			}
		}

			// The model goes into slot iPlanetsSelected of the current player's row, so after the
			// switch player two fills slots 0 to 2.
			SpawnSelection(iPlanetsSelected, names[nav.TableIndex].ToString(), mState == SelectionState.PlayerOne);
			mSelectedPlanets.Add(nav.TableIndex);
			if (nav.TableIndex < 9)
			{
				planets[nav.TableIndex].SetColor(Inactive);
			}
			iPlanetsSelected++;
	}
	
	private void SpawnSelection(int index, string planet, bool playerOne)
	{
		GameObject temp = (Instantiate(ObjectManager.LoadResource(
			"Prefabs/Planets/", "MP_" + planet))) as GameObject;
		temp.transform.parent = playerOne ? playerOneSelections[index] : playerTwoSelections[index];
		temp.transform.localPosition = Vector3.zero;
		float scale = 0.45f;
		// Jupiter and Saturn get a smaller scale, 0.38 against 0.45.
		if (planet == "Jupiter" || planet == "Saturn") { scale = 0.38f; }
		temp.transform.localScale = new Vector3(scale, scale, 1f);
		mPlanets.Add(temp.GetComponentInChildren<Sprite>());
	}
	
	private PlanetBase.Planet RandomPlanet()
	{
		// The int overload excludes its upper bound, so this yields enum values 0 to 7.
		int i = Random.Range(0, 8);
		return (PlanetBase.Planet)i;
	}

	private void Back()
	{
		GameManager.Instance.controller.TransitionToSecondaryMenu();
	}

	private void UpdateInfo()
	{
		// The preview model is rebuilt only when the highlighted entry's name changes, loading MP_
		// plus that name.
		string preview = names[nav.TableIndex].ToString();
		if (preview != oldPreview)
		{
			Destroy(planetPreview);
			planetPreview = null;
		}

		if (planetPreview == null)
		{
			planetPreview = (Instantiate(ObjectManager.LoadResource(
				"Prefabs/Planets/", "MP_" + preview))) as GameObject;
			planetPreview.transform.parent = playerPreview;
			planetPreview.transform.localPosition = Vector3.zero;
			planetPreview.transform.localScale = new Vector3(0.64f, 0.64f, 1f);
		}
		
		oldPreview = preview;
		
		// The Max entry is labelled Random on screen, while the model lookup above still uses Max.
		if (preview == "Max")
        {
            preview = "Random";
        }
        
        playerText.Text = preview;
	}


	/// <summary>
	/// Lowers alpha by 0.01 a frame, about 100 frames, on the preview, the pick sprites, ten grid
	/// sprites, three texts and both labels, then starts the game. mPlanets needs at least six
	/// picks and planets ten entries.
	/// </summary>
	private IEnumerator FadeOut()
	{
		Destroy(eMessage.gameObject);

		fading = true;
		float alpha = 1f;
		ObjectManager.Set_Active(nav.buttonHighlight.gameObject, false);
		GameManager.Instance.controller.ScreenButtonState(false);
		
		while (alpha > 0f)
		{
			if (alpha <= 0f)
			{
				break;
			}
			
			alpha -= 0.01f;
			
			planetPreview.GetComponentInChildren<Sprite>().SetColor(alpha);
			
			if (mPlanets[0] != null)
			{
				mPlanets[0].SetColor(alpha);
			}
			if (mPlanets[1] != null)
			{
				mPlanets[1].SetColor(alpha);
			}
			if (mPlanets[2] != null)
			{
				mPlanets[2].SetColor(alpha);
			}
			if (mPlanets[3] != null)
			{
				mPlanets[3].SetColor(alpha);
			}
			if (mPlanets[4] != null)
			{
				mPlanets[4].SetColor(alpha);
			}
			if (mPlanets[5] != null)
			{
				mPlanets[5].SetColor(alpha);
			}

			planets[0].SetColor(alpha);
			planets[1].SetColor(alpha);
			planets[2].SetColor(alpha);
			planets[3].SetColor(alpha);
			planets[4].SetColor(alpha);
			planets[5].SetColor(alpha);
			planets[6].SetColor(alpha);
			planets[7].SetColor(alpha);
			planets[8].SetColor(alpha);
			planets[9].SetColor(alpha);
			texts[0].SetColor(alpha);
			texts[1].SetColor(alpha);
			texts[2].SetColor(alpha);
			
			playerTitle.SetColor(alpha);
			playerText.SetColor(alpha);

			yield return null;
		}

		StartGame();
	}
}
