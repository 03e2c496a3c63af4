/*
 * Moves a highlight over a grid of button transforms and tracks which one is selected. Each frame,
 * while canUse is set, Update reads the left stick and d-pad for all players or for one, moves the
 * highlight onto the current cell, and steps the selection from the arrow keys or from a stick or
 * d-pad held past 0.9. Vertical and Horizontal modes use only row 0 and change the column index;
 * Both changes row and column. Stick and d-pad steps go through DelayButtonChange, which uses
 * startedButton to allow one step per 0.1 seconds, while arrow keys step once per key press. Other
 * scripts turn it on and off through canUse and read the selection through buttonPosition.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("UI/MenuNavigation")]
public class MenuNavigation : MonoBehaviour
{
    [System.Serializable]
    public class NavigationRow
    {
        /// <summary>
        /// One row of selectable transforms; the column index is a position in this array.
        /// </summary>
        public Transform[] columns;
    }

    public enum PlayerInput
    {
        All,
        Player1,
        Player2,
        Player3,
        Player4
    }

    public enum NavDirection
    {
        Vertical,
        Horizontal,
        Both
    }

    /// <summary>
    /// All reads ControlsBase's combined axes; each Player value reads that one player's axes only.
    /// </summary>
    public PlayerInput pInput = PlayerInput.All;

    public NavDirection direction = NavDirection.Vertical;

    public Transform buttonHighlight;

    public bool removeLastButton = false;

    public NavigationRow[] rows;

    /// <summary>
    /// Set while a DelayButtonChange step is pending, so CheckVertical and CheckHorizontal start no
    /// new step until it clears.
    /// </summary>
    private bool startedButton = false;

    private bool m_canUse = true;

    /// <summary>
    /// The stick and d-pad axes are cached each frame by Update and read again by DelayButtonChange
    /// after its wait.
    /// </summary>
    private float LS_X;

    private float LS_Y;

    private float DP_X;

    private float DP_Y;

    private int mRowIndex;

    private int mColumnIndex;

    public bool canUse
    {
        get { return m_canUse; }
        set { m_canUse = value; }
    }

    public int buttonPosition
    {
        // In Vertical and Horizontal mode this is the button's place in row 0, which
        // MenuController compares with 0 to 3.
        get { return mColumnIndex; }
    }

    public int ColumnIndex
    {
        get { return mColumnIndex; }
    }

    public int RowIndex
    {
        get { return mRowIndex; }
    }

    public int TableIndex
    {
        // Equals 2 * RowIndex + ColumnIndex; row 1, column 1 gives 3, so cells count in reading
        // order when each row has two columns.
        get { return (RowIndex + ColumnIndex) + RowIndex; }
    }

    void Start()
    {
        // rows[0] must have at least one column and buttonHighlight must be assigned, or this
        // throws.
        MoveHightlight(buttonHighlight, rows[0].columns[0]);
    }


    void Update()
    {

        // With canUse false nothing moves, not even the highlight, which stays where it was.
        if (!canUse)
            return;


        switch (direction)
        {
            case NavDirection.Vertical:
                LS_Y = Get_LS_Y();
                DP_Y = Get_DP_Y();

                // The highlight is placed before this frame's input is handled, so a step shows on
                // the next frame.
                MoveHightlight(buttonHighlight, rows[0].columns[mColumnIndex]);
                CheckVertical();

                // Up lowers the index toward column 0 and Down raises it, treating index 0 as the
                // top entry.
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    UpdateColumn(true);
                }

                if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    UpdateColumn(false);
                }
                break;

            // A stick pushed right reaches DelayButtonChange as decrease true, which inverts it so
            // that right raises the index, like the Right arrow.
            case NavDirection.Horizontal:
                LS_X = Get_LS_X();
                DP_X = Get_DP_X();

                MoveHightlight(buttonHighlight, rows[0].columns[mColumnIndex]);
                CheckHorizontal();

                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    UpdateColumn(true);
                }

                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    UpdateColumn(false);
                }
                break;

            case NavDirection.Both:
                LS_X = Get_LS_X();
                LS_Y = Get_LS_Y();
                DP_X = Get_DP_X();
                DP_Y = Get_DP_Y();

                // Here the row index is used too, so it must be in range for rows, and the column
                // must be in range for that row.
                MoveHightlight(buttonHighlight, rows[mRowIndex].columns[mColumnIndex]);
                CheckVertical();
                CheckHorizontal();

                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    UpdateRow(true);
                }

                if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    UpdateRow(false);
                }

                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    UpdateColumn(true);
                }

                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    UpdateColumn(false);
                }
                break;
        }

    }


    void CheckHorizontal()
    {
        // A positive axis starts a decrease step and a negative one an increase step. The early
        // return leaves the whole method, so while a step is pending neither side starts another.
        if (LS_X >= 0.9f || DP_X >= 0.9f)
        {
            if (startedButton)
                return;


            StartCoroutine(DelayButtonChange(true));
        }

        if (LS_X <= -0.9f || DP_X <= -0.9f)
        {
            if (startedButton)
                return;

            StartCoroutine(DelayButtonChange(false));
        }
    }

    void CheckVertical()
    {
        // Same test on the y axes: pushing up to 0.9 or more lowers the index, and pushing down
        // raises it.
        if (LS_Y >= 0.9f || DP_Y >= 0.9f)
        {
            if (startedButton)
                return;

            StartCoroutine(DelayButtonChange(true));
        }
        if (LS_Y <= -0.9f || DP_Y <= -0.9f)
        {
            if (startedButton)
                return;

            StartCoroutine(DelayButtonChange(false));
        }
    }

    public void MoveHightlight(Transform highlight, Transform button)
    {
        // Copies the button position and moves z back by 0.01, putting the highlight just in front
        // of the button for a camera looking along +z.
        highlight.position = new Vector3(button.position.x, button.position.y, button.position.z - 0.01f);
    }


    /// <summary>
    /// Steps once, then after 0.1 seconds clears startedButton and ends, so while the axis is held
    /// the next Update starts the next step: one step every 0.1 seconds.
    /// </summary>
    public IEnumerator DelayButtonChange(bool decrease)
    {
        // Set before stepping, so a check later in the same frame (Both mode runs both checks)
        // does not start a second step.
        startedButton = true;

        switch (direction)
        {
            case NavDirection.Vertical:
                UpdateColumn(decrease);

                if (decrease ? LS_Y >= 0.9f || DP_Y >= 0.9f : LS_Y <= -0.9f || DP_Y <= -0.9f)
                {
                    yield return new WaitForSeconds(0.1f);
                    startedButton = false;
                }
                break;
            case NavDirection.Horizontal:
                UpdateColumn(!decrease);

                if (decrease ? LS_X >= 0.9f || DP_X >= 0.9f : LS_X <= -0.9f || DP_X <= -0.9f)
                {
                    yield return new WaitForSeconds(0.1f);
                    startedButton = false;
                }
                break;
            case NavDirection.Both:

                // In Both mode, decrease true means stick right or up: right raises the column
                // (hence !decrease) and up lowers the row. With both axes held, the column steps,
                // then after 0.1 seconds the row steps if its axis still reads past the threshold,
                // followed by another 0.1 seconds.
                if (decrease)
                {
                    if (LS_X >= 0.9f || DP_X >= 0.9f)
                    {
                        UpdateColumn(!decrease);
                        yield return new WaitForSeconds(0.1f);
                        startedButton = false;
                    }

                    if (LS_Y >= 0.9f || DP_Y >= 0.9f)
                    {
                        UpdateRow(decrease);
                        yield return new WaitForSeconds(0.1f);
                        startedButton = false;

                    }
                }
                else
                {
                    if (LS_X <= -0.9f || DP_X <= -0.9f)
                    {
                        UpdateColumn(!decrease);
                        yield return new WaitForSeconds(0.1f);
                        startedButton = false;
                    }

                    if (LS_Y <= -0.9f || DP_Y <= -0.9f)
                    {
                        UpdateRow(decrease);
                        yield return new WaitForSeconds(0.1f);
                        startedButton = false;
                    }
                }

                break;
        }
        
    }

    /// <summary>
    /// Clamps to the range 0 to rows.Length - 1, and the column to the new row's last.
    /// </summary>
    void UpdateRow(bool decrease)
    {
        if (decrease)
        {
            mRowIndex--;
            if (mRowIndex <= 0)
            {
                mRowIndex = 0;
            }
        }
        else
        {
            mRowIndex++;
            if (mRowIndex >= RowMax())
            {
                mRowIndex = RowMax();
            }
        }

        // Example: with rows of 3 and 2 columns, at row 0 column 2, moving down gives row 1 column
        // 1.
        if (mColumnIndex > ColumnMax(rows[mRowIndex]))
            mColumnIndex = ColumnMax(rows[mRowIndex]);
    }

    void UpdateColumn(bool decrease)
    {
        // Clamps without wrapping, using the current row's length: with 4 columns, raising from 3
        // stays at 3 and lowering from 0 stays at 0.
        if (decrease)
        {
            mColumnIndex--;
            if (mColumnIndex <= 0)
            {
                mColumnIndex = 0;
            }
        }
        else
        {
            mColumnIndex++;
            if (mColumnIndex >= ColumnMax(rows[mRowIndex]))
            {
                mColumnIndex = ColumnMax(rows[mRowIndex]);
            }
        }
    }

    /// <summary>
    /// Resets the column
    /// </summary>
    public void Reset()
    {
        // Leaves the row unchanged; MenuController calls this when it shows the play buttons.
        Reset(false);
    }

    /// <summary>
    /// Resets column and row
    /// </summary>
    public void Reset(bool resetBoth)
    {
        mColumnIndex = 0;

        if (resetBoth)
            mRowIndex = 0;
    }

    /// <summary>
    /// Max value for column
    /// </summary>
    int ColumnMax(NavigationRow row)
    {
        // The last valid column index, one less than the row's length.
        return row.columns.Length - 1;
    }

    /// <summary>
    /// Max value for row
    /// </summary>
    int RowMax()
    {
        return rows.Length - 1;
    }


    float Get_LS_X()
    {
        float lsx = 0f;

        // Each enum value reads its own source; all five values are handled, so 0 comes back only
        // for a value outside the enum.
        switch (pInput)
        {
            case PlayerInput.All:
                lsx = ControlsBase.Instance.LS_X();
                break;
            case PlayerInput.Player1:
                lsx = ControlsBase.Instance.player1.LS_X();
                break;
            case PlayerInput.Player2:
                lsx = ControlsBase.Instance.player2.LS_X();
                break;
            case PlayerInput.Player3:
                lsx = ControlsBase.Instance.player3.LS_X();
                break;
            case PlayerInput.Player4:
                lsx = ControlsBase.Instance.player4.LS_X();
                break;
        }

        return lsx;
    }

    float Get_LS_Y()
    {
        float lsy = 0f;

        // Same pattern as Get_LS_X for the stick's y axis; Get_DP_X and Get_DP_Y do the same for
        // the d-pad.
        switch (pInput)
        {
            case PlayerInput.All:
                lsy = ControlsBase.Instance.LS_Y();
                break;
            case PlayerInput.Player1:
                lsy = ControlsBase.Instance.player1.LS_Y();
                break;
            case PlayerInput.Player2:
                lsy = ControlsBase.Instance.player2.LS_Y();
                break;
            case PlayerInput.Player3:
                lsy = ControlsBase.Instance.player3.LS_Y();
                break;
            case PlayerInput.Player4:
                lsy = ControlsBase.Instance.player4.LS_Y();
                break;
        }

        return lsy;
    }

    float Get_DP_X()
    {
        float dpx = 0f;

        switch (pInput)
        {
            case PlayerInput.All:
                dpx = ControlsBase.Instance.DP_X();
                break;
            case PlayerInput.Player1:
                dpx = ControlsBase.Instance.player1.DP_X();
                break;
            case PlayerInput.Player2:
                dpx = ControlsBase.Instance.player2.DP_X();
                break;
            case PlayerInput.Player3:
                dpx = ControlsBase.Instance.player3.DP_X();
                break;
            case PlayerInput.Player4:
                dpx = ControlsBase.Instance.player4.DP_X();
                break;
        }

        return dpx;
    }

    float Get_DP_Y()
    {
        float dpy = 0f;

        switch (pInput)
        {
            case PlayerInput.All:
                dpy = ControlsBase.Instance.DP_Y();
                break;
            case PlayerInput.Player1:
                dpy = ControlsBase.Instance.player1.DP_Y();
                break;
            case PlayerInput.Player2:
                dpy = ControlsBase.Instance.player2.DP_Y();
                break;
            case PlayerInput.Player3:
                dpy = ControlsBase.Instance.player3.DP_Y();
                break;
            case PlayerInput.Player4:
                dpy = ControlsBase.Instance.player4.DP_Y();
                break;
        }

        return dpy;
    }

}
