/*
 * Plays a one-shot jump animation on a mob when the player is within animationTime seconds of
 * reaching it, then settles the mob once that animation has run. FixedUpdate estimates the
 * player's arrival time as the x gap divided by the player's run speed for the current level. It
 * adds up fixed steps while in range and compares the total with the length of the Spine animation
 * on track 0. The ObjState property turns each state change into a SetAnimation call on track 0.
 * Start must run first to find the game manager, player and skeleton.
 */
using UnityEngine;
using Spine;

public class MobTimingLogic : MonoBehaviour {
    /// <summary>
    /// Seconds, compared with the estimated arrival time; for example a gap of 200 at a run speed
    /// of 250 gives 0.8, which is within 1.04 and starts the jump.
    /// </summary>
    public float animationTime = 1.04f;
    private GameObject player;
    private PlayerLogic playerLogic;
    private GameManager gameManager;

    private SkeletonAnimation skeletonAnimation;
    private ObjectState objState;
    /// <summary>
    /// Grows only while the mob is in range and its jump has not been latched as finished.
    /// </summary>
    private float passedTime;
    private bool isJumpAnimationFinished;

    // Use this for initialization
    void Start () {
        gameManager = GameObject.FindGameObjectWithTag(ObjectTag.GameManager).GetComponent<GameManager>();
        player = GameObject.FindGameObjectWithTag("Player");
        playerLogic = player.GetComponent<PlayerLogic>();
        skeletonAnimation = gameObject.GetComponent<SkeletonAnimation>();
    }

    /// <summary>
    /// Whatever index is passed, it inspects track 0 and swaps a running jump for looping idle; any
    /// other animation is left as is.
    /// </summary>
    private void onStartEndDelegate(Spine.AnimationState state, int trackingIndex){
        TrackEntry entry = state.GetCurrent(0);
        if (entry != null && entry.animation.name.Equals(AnimationState.JUMP))
        {
            state.SetAnimation(0, AnimationState.IDLE, true); 
        }
    }

	void FixedUpdate () {
        if (player == null)
        {
            return;
        }
        // Positive while the mob is ahead of the player; a mob already passed gives a negative
        // duration, which also meets the test below.
        float distance = gameObject.transform.position.x - player.transform.position.x;
        // runSpeed is indexed from zero, so level 1 reads element 0.
        float duration = distance / playerLogic.runSpeed[gameManager.curLevel - 1];
        if (duration <= animationTime && !isJumpAnimationFinished)
        {
            passedTime += Time.fixedDeltaTime;
            // Assigning JUMP on every step does not restart the animation, because the setter
            // ignores an unchanged state.
            ObjState = ObjectState.JUMP;
            // This small portion is only to check if animation is finished.
            TrackEntry snap = skeletonAnimation.state.GetCurrent(0);
            // With no current entry nothing is latched, and passedTime keeps growing until an
            // entry shows up.
            if (snap == null)
            {
                return;
            }
            else if(passedTime >= snap.animation.duration){
                isJumpAnimationFinished = true;
            }
           
        }else if(isJumpAnimationFinished){
            // The object's name is matched as a substring; a matching mob is switched to FALL and
            // then destroyed in the same step.
            if(gameObject.name.Contains("Pelican")){
                ObjState = ObjectState.FALL;
                Destroy(gameObject);
            }
            if (gameObject.name.Contains("Octopus")){
                ObjState = ObjectState.IDLE;
            }
        }
	}

    /// <summary>
    /// Acts only when the state changes; JUMP, DEAD and DEAD2 play once, while IDLE, RUN and FALL
    /// loop.
    /// </summary>
    public ObjectState ObjState {
        get { return objState; }
        set {
            if (objState != value) {
                this.objState = value;
                switch (objState) 
                {
                case ObjectState.IDLE:
                    skeletonAnimation.state.SetAnimation(0, AnimationState.IDLE, true);
                    break;
                case ObjectState.RUN:
                    skeletonAnimation.state.SetAnimation(0, AnimationState.RUN, true);
                    break;
                case ObjectState.JUMP:
                    skeletonAnimation.state.SetAnimation(0, AnimationState.JUMP, false);
                    break;
                case ObjectState.FALL:
                    skeletonAnimation.state.SetAnimation(0, AnimationState.FALL, true);
                    break;
                case ObjectState.DEAD:
                    skeletonAnimation.state.SetAnimation(0, AnimationState.DEAD, false);
                    break;
                case ObjectState.DEAD2:
                    skeletonAnimation.state.SetAnimation(0, AnimationState.DEAD2, false);
                    break;
                default:
                    break;
                }

            }
        }
    }
}
