/*
 * Shows one minion's health as a bar that slides in, tracks health and slides out. Callers link a
 * minion through SetMinion and choose the state with SetIsNone, SetIsIntro and SetIsBattle, and
 * Update then runs that state each frame. Intro slides the bar left to x 12.8 and fills it,
 * setting IsDoneIntro once the bar reads full. Battle writes current over maximum health into the
 * bar; when the linked controller reads null it empties the bar and falls back to None, which
 * slides the bar right to x 14 unless a new minion has been linked.
 */
using UnityEngine;

[AddComponentMenu("UI/MinionHUD")]
public class MinionHUD : MonoBehaviour {

    public MinionController controller;

    public BarValueInterpolator healthBar;

    public float health = 0f;

    public bool canUpdate = false;

    private enum BarState
    {
        None, //hide the bar
        Intro, //shows the bar
        Battle, //Operation mode
    }

    private BarState mBarState = BarState.None;

    private int minionHealth;

    private int minionMax;

    private float xPos; //local x position for LEB

    /// <summary>
    /// Units per frame, not per second, so the slide speed depends on frame rate.
    /// </summary>
    private float speed; //Speed of intro bar

    private bool bIsDoneIntro = false;

    private bool bMinionDefeated = false;

    public bool IsDoneIntro
    {
        get { return bIsDoneIntro; }
    }

    void Start()
    {
        xPos = healthBar.transform.localPosition.x;
        speed = 0.05f;
    }

    public void SetMinion(GameObject minion)
    {
        controller = minion.GetComponent<MinionController>();

        if (controller != null)
        {
            controller.hud = this; //link to this class

            // The health at linking time becomes the maximum, so a minion linked after taking
            // damage starts with a full bar at that lower value.
            minionMax = controller.enemyBlowup.health;
            minionHealth = minionMax;

            Debug.Log("Minion health: " + minionHealth);
        }

    }

    public void SetIsNone()
    {
        mBarState = BarState.None;
    }

    public void SetIsIntro()
    {
        mBarState = BarState.Intro;
        speed = 0.05f;
    }

    public void SetIsBattle()
    {
        mBarState = BarState.Battle;
    }

    void Update()
    {
        //Update the LEB on what state it is
        switch (mBarState)
        {
            case BarState.None:
                None();
                break;
            case BarState.Intro:
                Intro();
                break;
            case BarState.Battle:
                Battle();
                break;
        }
    }

    void None()
    {
        // Once the bar has emptied, the intro may run again and the bar's increase flag is set
        // back on.
        if (healthBar.amount == 0f)
        {
            bIsDoneIntro = false;
            healthBar.increase = true;
        }

        if (bMinionDefeated)
        {
            // A controller present again means a new minion was linked, so the slide-out is
            // dropped.
            if (controller != null)
            {
                bMinionDefeated = false;
                return;
            }


            xPos = healthBar.transform.localPosition.x;
            xPos += speed;

            if (xPos >= 14f)
            {
                speed = 0f;
                xPos = 14f;
            }

            healthBar.transform.localPosition = new Vector3(xPos, 0f, -4f);
            
        }

    }

    void Intro()
    {
        xPos = healthBar.transform.localPosition.x;
        xPos -= speed;

        // Starting from x 14 at 0.05 per frame, the bar reaches 12.8 in 24 frames, and only then
        // is it set to full.
        if(xPos <= 12.8f)
        {
            speed = 0f;
            xPos = 12.8f;

            //Make LEB full
            healthBar.amount = 1f;

        }


        healthBar.transform.localPosition = new Vector3(xPos, 0f, -4f);

        // The intro counts as done only when the bar's shown Value is exactly 1, not when amount
        // is set.
        if (healthBar.bar.Value == 1f)
        {
            //Start LEB bar updating
            canUpdate = true;
            bIsDoneIntro = true;
        }

    }

    void Battle()
    {
        // In Unity, a destroyed minion's controller compares equal to null, which is what ends the
        // battle here.
        if (controller == null)
        {
            healthBar.amount = 0f;
            health = 0f;
            canUpdate = false;

            bMinionDefeated = true;

            speed = 0.05f;

            mBarState = BarState.None;

            Debug.Log("Minion destroyed");
            return;
        }

        if (controller != null && canUpdate)
        {
            healthBar.increase = false;

            minionHealth = controller.enemyBlowup.health;

            // Example: 30 health out of a 120 maximum gives 0.25.
            health = (float)(minionHealth) / (float)minionMax;

            healthBar.amount = health;
        }

    }


}
