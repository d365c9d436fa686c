/*
 * Moves the object along a queue of waypoints in fixed steps. setMoving supplies parallel lists of
 * target positions, leg durations and pauses. FixedUpdate moves the object in a straight line from
 * startPos to the first target, raises End once when it gets there, waits out that leg's pause,
 * and then pops the leg so the next one starts from the point just reached.
 */
using UnityEngine;
using System.Collections;

public class BorderMoving : MonoBehaviour {

    public delegate void StartEndDelegate(int index);
    public event StartEndDelegate Begin;
    public event StartEndDelegate End;

    public Vector2 startPos;
    private float time;
    private ArrayList movingPositions = new ArrayList();
    private ArrayList movingDurations = new ArrayList();
    private ArrayList delay = new ArrayList();
    /// <summary>
    /// Leg count as of the last setMoving call, so size minus the remaining count is the index of
    /// the current leg.
    /// </summary>
    private int size;
    private int index = 0;

    // Use this for initialization
    void Start()
    {
        startPos = new Vector2(gameObject.transform.position.x, gameObject.transform.position.y);
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if (movingPositions.Count > 0)
        {
            time += Time.fixedDeltaTime;
            // Example: with a duration of 2 and time at 0.5, percent_step is 0.25, so a leg from x
            // 0 to x 100 puts the object at x 25.
            if (time < (float)movingDurations[0])
            {
                float percent_step = time / ((float)movingDurations[0]);
                Vector2 pos = (Vector2)movingPositions[0];
                float deltaX = pos.x - startPos.x;
                float deltaY = pos.y - startPos.y;
                
                this.gameObject.transform.position = new Vector3(deltaX * percent_step + startPos.x, deltaY * percent_step + startPos.y, 0);                 
            }
            else
            {
                // End reports each reached waypoint once, with its leg's index, and not again
                // during the delay that follows.
                if (End != null && index == size - movingPositions.Count)
                {
                    End(index);
                    index++;
                }

                Vector2 pos = (Vector2)movingPositions[0];
                this.gameObject.transform.position = pos;
                // During the delay this branch runs every step until the delay for this leg has
                // passed.
                if (delay.Count > 0)
                {
                    if (time - (float)movingDurations[0] < (float)delay[0])
                        return;
                    else
                        delay.RemoveAt(0);
                }
                // Resetting time and making the reached point the new start lets the next leg run
                // from here.
                time = 0;
                startPos = new Vector2(pos.x, pos.y);
                movingDurations.RemoveAt(0);
                movingPositions.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// The caller's lists are stored by reference and emptied from the front as the path runs. Each
    /// duration and delay must be a boxed float, or the unboxing casts throw. The delay list may be
    /// shorter than the others.
    /// </summary>
    public void setMoving(ArrayList movingPositions, ArrayList movingDurations, ArrayList delay)
    {
        this.movingPositions = movingPositions;
        this.movingDurations = movingDurations;
        this.delay = delay;
        size = movingPositions.Count;
    }
}
