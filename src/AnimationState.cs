/*
 * Holds the animation state names as shared string constants, so every caller uses the same
 * spelling for each state.
 */
using UnityEngine;

public class AnimationState
{
    public static readonly string IDLE = "idle";
    public static readonly string RUN = "run";

    public static readonly string JUMP = "jump";
    public static readonly string FALL = "fall";
    public static readonly string DEAD = "dead";
    public static readonly string DEAD1 = "dead1";
    public static readonly string DEAD2 = "dead2";
}
