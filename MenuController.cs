/*
 * Runs the main menu: an intro that fades a first logo and its text in and out while a goat sprite
 * rises and sinks, then fades a second logo, then spins and scales up the game logo, after which
 * menu input opens. The intro is a chain of flags read in Update and short coroutines that set
 * them, so each stage starts the next: AlphaFadeTOJAM, TOJamFade, WaitForTOJAM, AlphaFade,
 * TeamLogoFade, SpinGameLogo, IntroFinished. CheckInput and UpdateButtons act only when exactly
 * one of nav and secondaryNav has canUse set, and which one is set decides the handler run and the
 * method wired to the on-screen A button. SetState tints those buttons and shows the controller or
 * keyboard glyph to match the current input.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("UI/MenuController")]
public class MenuController : MonoBehaviour 
{
    public MenuNavigation nav; //Main menu navigation

    public MenuNavigation secondaryNav; //Secondary menu navigation

    public UIPanelManager panelManager; //Panel manager for main menu

    public UIPanelManager secondaryPanelManager; //Panel manager for play and main menu,  contacts nav

    public Sprite TOJAM; //logo

    public SpriteText presents; //name

    public Sprite logo; //logo

    public SpriteText logoText; //name

    public Sprite gameLogo; //Game logo

    public UIButton aButton; //select button

    public UIButton bButton; //back button

    /// <summary>
    /// Moved by ShowGoat and HideGoat during the first fade, roughly between y -7.9 and y -14.
    /// </summary>
    public Transform goat;
    /// <summary>
    /// Starts at 0, so DelayedStart's first SetColor calls leave the team logo and text invisible
    /// until TeamLogoFade runs.
    /// </summary>
    private float alpha; //the alpha level for the logo

    /// <summary>
    /// Also starts at 0, hiding the first logo and its text until TOJamFade raises it.
    /// </summary>
    private float tojamAlpha;

    private float gameLogoRotZ; //Rotation percentage

    private float gameLogoScale; //SCale percentage

    private Color logoColour; //Colour of Logo

    private Color logoTextColour; //Colour of text

    private Color tojamColour;

    private Color tojamTextColour;

    private bool canSpinLogo; //Can logo spin

    private bool canChangeAlpha; //Can change alpha

    private bool increaseAlpha; //Increase alpha

    private bool canChangeTOJAM;

    /// <summary>
    /// Starts true so the first pass of TOJamFade fades in; WaitForTOJAM sets it false to fade out.
    /// </summary>
    private bool increaseAlphaTOJAM = true;

    /// <summary>
    /// Stays true until IntroFinished, so Update skips CheckInput and UpdateButtons for the whole
    /// intro.
    /// </summary>
    private bool waiting = true; //Waiting

    void Start()
    {
        GameManager.Instance.Awake();

        if (GameManager.Instance != null)
        {
            // The GameManager keeps a reference to this controller, and while in the menu, quit
            // and pause are off and reset is on.
            GameManager.Instance.controller = this;
            GameManager.Instance.canQuit = false;
            GameManager.Instance.canPause = false;
            GameManager.Instance.canReset = true;
            GameManager.Instance.DeleteAllExcept(GMBase.MENU);
        }


        // The intro runs in a coroutine so its 0.1 second wait does not hold up Start.
        StartCoroutine(DelayedStart());
    }

    IEnumerator DelayedStart()
    {
        //disable button
        ScreenButtonState(false);
        //Set colour based on alpha level
        logoColour = new Color(1f, 1f, 1f, alpha);
        logo.SetColor(logoColour);

        //set text color base on alpha level
        logoTextColour = new Color(1f, 1f, 1f, alpha);
        logoText.SetColor(logoTextColour);

        tojamColour = new Color(1f, 1f, 1f, tojamAlpha);
        TOJAM.SetColor(tojamColour);

        tojamTextColour = new Color(1f, 1f, 1f, tojamAlpha);
        presents.SetColor(tojamTextColour);

        secondaryNav.canUse = false; //disable play buttons nav control
        yield return new WaitForSeconds(0.1f);


        // When skipMenuIntro is set, the menu opens straight onto the title screen with music and
        // input on, and the flag is cleared so the next menu load plays the intro again.
        if (GameManager.Instance.skipMenuIntro)
        {
            nav.canUse = true;

            SoundManager.Instance.Play("Credits",true);
            panelManager.BringInImmediate("TitleScreen");

            IntroFinished();

            GameManager.Instance.skipMenuIntro = false;
        }
        else
        {
            secondaryPanelManager.DismissImmediate(); //Dismiss secondary buttons immediate

            // Scale zero keeps the game logo hidden until SpinGameLogo grows it from 0 to 1.
            gameLogo.transform.localScale = Vector3.zero; //hide game logo

            panelManager.Dismiss(); //Dismiss main menu panel
            nav.canUse = false;


            // TOJamFade starts one second after this; nav stays off until TeamLogoFade has faded
            // the team logo out.
            StartCoroutine(AlphaFadeTOJAM());
        }
    }


    /// <summary>
    /// Moves the goat up by 4 units per second of smoothed frame time; deltaY is rebuilt on every
    /// call, so no speed carries over. At 60 frames per second that is about 0.067 per frame, so
    /// the goat can pass -7.9 by up to one step before TOJamFade stops calling this.
    /// </summary>
    void ShowGoat()
    {
        float deltaY = 0f;
        deltaY += Time.smoothDeltaTime * 4f;

        goat.localPosition = new Vector3(goat.localPosition.x, goat.localPosition.y + deltaY, goat.localPosition.z);
    }

    /// <summary>
    /// Mirror of ShowGoat, moving down 4 units per second; TOJamFade stops calling it once y drops
    /// below -14.
    /// </summary>
    void HideGoat()
    {
        float deltaY = 0f;
        deltaY -= Time.smoothDeltaTime * 4f;

        goat.localPosition = new Vector3(goat.localPosition.x, goat.localPosition.y + deltaY, goat.localPosition.z);

    }

    /// <summary>
    /// Each frame runs whichever intro stages are flagged, in a fixed order, and after the intro
    /// handles menu input; nothing here turns input off again once waiting is false.
    /// </summary>
    void Update()
    {
        if (canChangeTOJAM)
        {
            TOJamFade();
        }

        if (canChangeAlpha)
        {
            TeamLogoFade();
        }

        if (canSpinLogo)
        {
            SpinGameLogo();
        }

        if (!waiting)
        {
            CheckInput();
            UpdateButtons();
        }

    }

    /// <summary>
    /// Fades the first logo and its text at 0.52 alpha per second, so 0 to 1 takes about 1.9
    /// seconds (1 / 0.52). The goat moves up while fading in and down while fading out.
    /// </summary>
    void TOJamFade()
    {
        if (increaseAlphaTOJAM)
        {
            tojamAlpha += Time.smoothDeltaTime * 0.52f;

            // The goat keeps rising only while at or below -7.9, so it stops there even though the
            // fade goes on.
            if (goat.localPosition.y <= -7.9f)
            {
                ShowGoat();
            }

        }
        else
        {
            tojamAlpha -= Time.smoothDeltaTime * 0.52f;

            if (goat.localPosition.y >= -14)
            {
                HideGoat();
            }
        }

        // Clamping keeps the last frame's overshoot from reaching SetColor above 1.
        if (tojamAlpha >= 1f)
        {
            tojamAlpha = 1f;
            // Runs every frame while alpha is clamped at 1. The waits are started by reference, so
            // none is stopped by name: the first one to end turns the fade down one second in.
            WaitTOJAM(1f, false); //wait for others to change TOJAM logo
        }

        // Dropping below 0 ends this stage: canChangeTOJAM goes off, and a zero-second wait hands
        // over on the next frame to the team logo stage through WaitForTOJAM with other true.
        if (tojamAlpha < 0f)
        {
            tojamAlpha = 0f;
            canChangeTOJAM = false;
            WaitTOJAM(0f, true);
        }

        // The colour is rebuilt every frame from the clamped alpha so that logo and text stay in
        // step.
        tojamColour = new Color(1f, 1f, 1f, tojamAlpha);
        TOJAM.SetColor(tojamColour);

        tojamTextColour = new Color(1f, 1f, 1f, tojamAlpha);
        presents.SetColor(tojamTextColour);
    }

    /// <summary>
    /// Uses the same 0.52 per second fade as TOJamFade for the team logo and its text. At full
    /// alpha, each frame starts another one-second wait that turns the fade down, so the logo holds
    /// at 1 for about a second.
    /// </summary>
    void TeamLogoFade()
    {
        //Increase or decrease alpha
        if (increaseAlpha)
        {
            alpha += Time.smoothDeltaTime * 0.52f;
        }
        else
        {
            alpha -= Time.smoothDeltaTime * 0.52f;
        }

        if (alpha >= 1f)
        {
            alpha = 1f;
            //Wait for logo to fade out
            Wait(1f);
        }

        // At 0 the game logo starts to spin and main navigation turns on. canChangeAlpha stays set
        // until IntroFinished clears it, so this branch repeats every frame, and its Wait calls
        // keep increaseAlpha false, holding alpha at 0.
        if (alpha < 0f)
        {
            alpha = 0f;
            Wait(1f);
            canSpinLogo = true;
            nav.canUse = true;
        }

        logoColour = new Color(1f, 1f, 1f, alpha);
        logo.SetColor(logoColour);

        logoTextColour = new Color(1f, 1f, 1f, alpha);
        logoText.SetColor(logoTextColour);
    }

    /// <summary>
    /// Grows the game logo at 0.52 scale per second while turning it 1500 degrees per second about
    /// z. Over the roughly 1.9 seconds to reach scale 1 it turns about 2900 degrees; at 1 it snaps
    /// to 5 degrees and ends the intro.
    /// </summary>
    void SpinGameLogo()
    {
        // Called on every spin frame, so the title panel is kept in place while the logo grows.
        panelManager.BringInImmediate("TitleScreen"); //trigger panel

        gameLogoScale += Time.smoothDeltaTime * 0.52f;
        gameLogoRotZ -= Time.smoothDeltaTime * 1500f;

        if (gameLogoScale >= 1f)
        {
            gameLogoScale = 1f;
            gameLogoRotZ = 5f;
            IntroFinished();
            canSpinLogo = false;
        }

        gameLogo.transform.localScale = new Vector3(gameLogoScale, gameLogoScale, gameLogoScale);

        gameLogo.transform.localEulerAngles = new Vector3(0f, 0f, gameLogoRotZ);

    }

    void CheckInput()
    {
        // Both blocks test the canUse pair; after a menu choice the pair is in neither state, so a
        // press while a panel is shown does nothing here.
        if (ControlsBase.Instance.GetA_Select())
        {
            //Main menu
            if (nav.canUse && !secondaryNav.canUse)
            {
                //Play the Game 
                if (nav.buttonPosition == 0)
                {
                    PlayerOptions();
                }
                //Controls for YO! ninja 
                else if (nav.buttonPosition == 1)
                {
                    Controls();
                }
                //Credits 
                else if (nav.buttonPosition == 2)
                {
                    Credits();
                }
                //Quit the game 
                else if (nav.buttonPosition == 3)
                {
                    Quit();
                }
            }
            //Player Option Menu
            if (!nav.canUse && secondaryNav.canUse)
            {
                //Single Player
                if (secondaryNav.buttonPosition == 0)
                {
                    Play();
                }
                //VS Play 
                else if (secondaryNav.buttonPosition == 1)
                {
                    PlayVS();
                }
                else if (secondaryNav.buttonPosition == 2)
                {
                    PlayerOptionsBack();
                }
            }

        }
    }

    /// <summary>
    /// Keeps the on-screen A button pointed, by name, at the method the highlighted entry would
    /// call, so these strings must match the method names in this class. The back button is cleared
    /// in every case.
    /// </summary>
    void UpdateButtons()
    {
        if (nav.canUse && !secondaryNav.canUse)
        {
            if (nav.buttonPosition == 0)
            {
                SetSelectButtonMethod(this, "PlayerOptions");
                SetBackButtonMethod(null, string.Empty);
            }
            else if (nav.buttonPosition == 1)
            {
                SetSelectButtonMethod(this, "Controls");
                SetBackButtonMethod(null, string.Empty);

            }
            else if (nav.buttonPosition == 2)
            {
                SetSelectButtonMethod(this, "Credits");
                SetBackButtonMethod(null, string.Empty);
            }
            else if (nav.buttonPosition == 3)
            {
                SetSelectButtonMethod(this, "Quit");
                SetBackButtonMethod(null, string.Empty);
            }
        }

        if (!nav.canUse && secondaryNav.canUse)
        {
            if (secondaryNav.buttonPosition == 0)
            {
                SetSelectButtonMethod(this, "Play");
                SetBackButtonMethod(null, string.Empty);
            }
            else if (secondaryNav.buttonPosition == 1)
            {
                SetSelectButtonMethod(this, "PlayVS");
                SetBackButtonMethod(null, string.Empty);
            }
            else if (secondaryNav.buttonPosition == 2)
            {
                SetSelectButtonMethod(this, "PlayerOptionsBack");
                SetBackButtonMethod(null, string.Empty);
            }
        }
    }

    /// <summary>
    /// Starts the Credits track one second after the team logo stage is triggered.
    /// </summary>
    IEnumerator PlayTheme()
    {
        yield return new WaitForSeconds(1f);
        SoundManager.Instance.Play("Credits",true);

    }


    /// <summary>
    /// These delay coroutines only raise a flag; the fade itself runs in Update.
    /// </summary>
    IEnumerator AlphaFade()
    {
        yield return new WaitForSeconds(1f);
        canChangeAlpha = true; //start fading in and out
    }

    IEnumerator AlphaFadeTOJAM()
    {
        yield return new WaitForSeconds(1f);
        canChangeTOJAM = true; //start fading in and out
    }

    //wait for alpha to pause
    void Wait(float seconds)
    {
        // Each call starts its own coroutine, so calling this every frame stacks many waits. The
        // first to finish sets increaseAlpha false, and the later ones set it again.
        StartCoroutine(WaitFor(seconds));
    }

    //wait for alpha to pause
    IEnumerator WaitFor(float seconds)
    {
        // Only ever turns increaseAlpha off; WaitForTOJAM with other true is what turns it on.
        yield return new WaitForSeconds(seconds);
        increaseAlpha = false;
    }

    //wait for alpha to pause
    void WaitTOJAM(float seconds, bool other)
    {
        StopCoroutine("WaitForTOJAM");
        StartCoroutine(WaitForTOJAM(seconds, other));
    }

    //wait for alpha to pause
    IEnumerator WaitForTOJAM(float seconds, bool other)
    {
        yield return new WaitForSeconds(seconds);
        // With other true, control passes from the first logo to the team logo: the fade direction
        // is set to in, the first stage is closed, and the music and the team fade are each queued
        // one second out.
        if (other)
        {
            increaseAlpha = true;
            canChangeTOJAM = false;

            StartCoroutine(PlayTheme());
            StartCoroutine(AlphaFade());
        }
        else
        {

            // With other false, this only switches the first logo to fading out.
            increaseAlphaTOJAM = false;
        }
    }

    /// <summary>
    /// Called at the end of SpinGameLogo and on the skip path in DelayedStart. It opens input,
    /// shows both buttons with A lit and B greyed, and brings in the main buttons.
    /// </summary>
    public void IntroFinished()
    {
        waiting = false;

        //enable screen buttons
        ScreenButtonState(true);

        //Show the button highlights
        SetState(aButton, true);
        SetState(bButton, false);

        //Trigger panel
        secondaryPanelManager.BringIn("MainButtons");

        // Clearing canChangeAlpha stops TeamLogoFade, which until now kept running at alpha 0.
        if (canChangeAlpha)
        {
            canChangeAlpha = false;
        }
    }

    void Quit()
    {
        Application.Quit();
    }

    void Credits()
    {
        // Turning nav off before the panel comes in stops CheckInput from acting on the main list
        // while the panel is shown; A is greyed and B lit as the way out.
        nav.canUse = false;
        panelManager.BringIn("Credits_Panel");

        //Toggle buttons
        SetState(aButton, false);
        SetState(bButton, true);
    }

    void Controls()
    {
        // Same pattern as Credits, for the controls panel.
        nav.canUse = false;
        panelManager.BringIn("Controls_Panel");

        //Toggle buttons
        SetState(aButton, false);
        SetState(bButton, true);
    }


    //Shows the sub-main menu where you can select single player or VS
    void PlayerOptions()
    {
        nav.canUse = false;
        secondaryPanelManager.BringIn("PlayButtons");
        // DelaySecondaryOn resets the column, so the play buttons open on their first entry
        // whatever was highlighted last time.
        StartCoroutine(DelaySecondaryOn());
    }

    //Go back to the main menu from the VS or Single player menu
    void PlayerOptionsBack()
    {
        secondaryNav.canUse = false;
        secondaryPanelManager.BringIn("MainButtons");
        // The same 0.1 second delay keeps the main list from acting until the button panel has
        // switched back. nav's column is not reset, so the entry chosen before stays highlighted.
        StartCoroutine(DelayNavOn());
    }

    IEnumerator DelayNavOn()
    {
        yield return new WaitForSeconds(0.1f);
        nav.canUse = true;

    }

    IEnumerator DelaySecondaryOn()
    {
        yield return new WaitForSeconds(0.1f);
        secondaryNav.canUse = true;
        secondaryNav.Reset();
    }

    void Play()
    {
        GameManager.Instance.type = GameManager.GameType.SinglePlayer;

        // Both lists go off while level select is shown, and both buttons are lit, unlike the menu
        // screens where only A is lit.
        nav.canUse = false;
        secondaryNav.canUse = false;
        panelManager.BringIn("LevelSelect_Panel");
        ScreenButtonState(true);

        SetState(aButton, true);
        SetState(bButton, true);
    }

    void PlayVS()
    {
        // nav is already off in the play-button state this is reached from, so only secondaryNav
        // needs turning off.
        secondaryNav.canUse = false;

        GameManager.Instance.type = GameManager.GameType.MultiPlayer;

        panelManager.BringIn("CharacterSelect_Panel");

        SetState(aButton, true);
        SetState(bButton, true);
    }

    public void ScrollingText()
    {
        // Hides both on-screen buttons while the scrolling text panel is shown.
        ScreenButtonState(false);
        panelManager.BringIn("ScrollingText_Panel");
    }

    //Enable Screen Buttons
    public void ScreenButtonState(bool state)
    {
        // Each button is shown or hidden on its own, so a missing one does not stop the other.
        if(aButton != null)
            ObjectManager.Set_Active(aButton.gameObject, state);

        if (bButton != null)
            ObjectManager.Set_Active(bButton.gameObject, state);
    }

    public void SetState(UIButton button, bool state)
    {
        // Lights or greys one button. Among its child sprites, the one named Btn_Controller or
        // Btn_Keyboard that does not match the current input is hidden, and the matching one and
        // the text turn white when enabled, or grey (0.51) and dark grey (0.25) when not.
        if (button != null)
        {
            //Colours
            Color c_enable = Color.white; //white for enabled
            Color c_disabled = new Color(0.51f,0.51f,0.51f,1f); //grey for disabled
            Color t_disabled = new Color(0.25f,0.25f,0.25f,1f); //dark grey for disabled

            Sprite x_button = null; //controller button
            Sprite k_button = null; //keyboard button

            //Text
            SpriteText text = button.GetComponentInChildren<SpriteText>();

            //Get all children
            Sprite[] pics = button.GetComponentsInChildren<Sprite>();

            // If several children share one of the names, the last one found is used.
            for (int i = 0; pics.Length > 0 && i < pics.Length; i++)
            {
                if (pics[i] != null)
                {
                    if (pics[i].name == "Btn_Controller")
                    {
                        x_button = pics[i];
                    }

                    if (pics[i].name == "Btn_Keyboard")
                    {
                        k_button = pics[i];
                    }
                }
            }

            //Toggle the A from X or K
            if (GameManager.Instance.IsControllerConnected)
            {

                if (k_button != null)
                {
                    ObjectManager.Set_Active(k_button.gameObject,false);
                }

                if (x_button != null && text != null)
                {

                    if (state)
                    {
                        x_button.SetColor(c_enable);
                        text.SetColor(c_enable);
                    }
                    else
                    {
                        x_button.SetColor(c_disabled);
                        text.SetColor(t_disabled);
                    }
                }

            }
            else
            {

                if (x_button != null)
                {
                    ObjectManager.Set_Active(x_button.gameObject,false);
                }

                if (k_button != null && text != null)
                {

                    if (state)
                    {
                        k_button.SetColor(c_enable);
                        text.SetColor(c_enable);

                    }
                    else
                    {
                        k_button.SetColor(c_disabled);
                        text.SetColor(t_disabled);
                    }
                }
            }


            // controlIsEnabled is set whether or not the sprites or text were found.
            button.controlIsEnabled = state;
        }
    }

    public void SetSelectButtonMethod(MonoBehaviour script, string method)
    {
        SetButtonMethod(aButton, script, method);
    }

    public void SetBackButtonMethod(MonoBehaviour script, string method)
    {
        SetButtonMethod(bButton, script, method);
    }

    void SetButtonMethod(UIButton button, MonoBehaviour script, string method)
    {

        // A null button is ignored; a null script with an empty method leaves the button with no
        // target.
        if (button != null)
        {
            button.scriptWithMethodToInvoke = script;
            button.methodToInvoke = method;
        }


    }

    public void TransitionToMainMenu()
    {

        // Puts the menu back in the main-list state: nav on, A lit, B grey, title panel brought
        // in.
        nav.canUse = true;

        //Toggle Button highlights
        SetState(aButton, true);
        SetState(bButton, false);

        panelManager.BringIn("TitleScreen");

    }

    public void TransitionToSecondaryMenu()
    {
        // Same as TransitionToMainMenu but re-enables the play-button list, so the second block of
        // CheckInput becomes active again.
        secondaryNav.canUse = true;

        //Toggle Button highlights
        SetState(aButton, true);
        SetState(bButton, false);

        panelManager.BringIn("TitleScreen");

    }

    void OnDestroy()
    {
        // Stops pending delays so that none sets a flag or starts music after this object is gone.
        StopAllCoroutines();
    }

}
