using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Clock display; it rotates 30 degrees per step and shows "step+1/max".
/// </summary>
public class GameUI : MonoBehaviour
{
    public GameManager gm;
    public PlayerController pc;

    private int timeStep;
    private int maxTimeSteps = 20;

    // Start is called before the first frame update
    void Start()
    {
        // Runs the setter, which refreshes the label at once.
        MaxTimeSteps = gm.numberOfTurns;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The maximum number of time steps.
    /// </summary>
    public int MaxTimeSteps
    {
        get
        {
            return maxTimeSteps;
        }
        set
        {
            maxTimeSteps = value;
            UpdateTimeLabel();
        }
    }

    /// <summary>
    /// Update the game's time
    /// </summary>
    public int TimeStep
    {
        set
        {
            // Invoke if time is valid and willchange
            if (value >= 0 && value < maxTimeSteps)
            {
                bool forward = timeStep < value;
                bool changed = (timeStep != value);
                if (changed)
                {

                    timeStep = value;
                    IncrementClock(forward);
                }
            }
        }
        get { return timeStep; }
    }

    /// <summary>
    /// Step forward one unit of time.
    /// </summary>
    public void StepForward()
    {
        TimeStep++;
    }

    /// <summary>
    /// Step back one unit of time
    /// </summary>
    public void StepBack()
    {
        TimeStep--;
    }

    /// <summary>
    /// Rotate the clock and update time display
    /// </summary>
    /// <param name="forward">which direction to rotate the clock</param>
    private void IncrementClock(bool forward)
    {
        GameObject clock = GameObject.Find("ClockHand");
        clock.GetComponent<RectTransform>().Rotate(new Vector3(0, 0, 30 * (forward ? -1 : 1)));
        UpdateTimeLabel();

        if (!forward)
        {
            // Turning the clock back also steps the player and game back one turn.
            pc.RevertCharacter();
        }
    }

    /// <summary>
    /// Updates the current time label
    /// </summary>
    private void UpdateTimeLabel()
    {
        GameObject label = GameObject.Find("TimeLabel");
        Text timeText = label.GetComponent<Text>();

        // Shown one-based: step 0 of 50 reads "1/50".
        timeText.text = string.Format("{0}/{1}", TimeStep + 1, MaxTimeSteps);
    }

    public void OnClickNeedle()
    {
        gm.GoToEnd();
    }
}
