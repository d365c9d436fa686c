/*
 * Drives a lava obstacle: every physics step while the game is running, it moves left at the
 * current level's speed through a PlayerPhysics component added at start. It looks ahead of the
 * player by a distance that grows with the player's speed. Once the player plus that distance
 * reaches the lava, the lava switches to JUMP; otherwise it stays in RUN. While in that range it
 * is tagged as a ground obstacle only if it is still more than 20 units ahead of the player. The
 * ObjState setter plays the matching Spine animation only when the state actually changes.
 */
using UnityEngine;
using Spine;

public class LavaLogic : MonoBehaviour{

    [HideInInspector]
    public ObjectState objState;

    public float[] runspeed;

    private PlayerLogic pLogic;
    private float positionview;
    private float dir = -1f;
    private SkeletonAnimation skeletonAnimation;
    private PlayerPhysics playerPhysics;
    private GameManager gmr;

    void Start() {
        pLogic = GameObject.FindWithTag(ObjectTag.Player).GetComponent<PlayerLogic>();
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        playerPhysics = gameObject.AddComponent<PlayerPhysics>();
        gmr = GameObject.FindWithTag(ObjectTag.GameManager).GetComponent<GameManager>();
    }

    void FixedUpdate() {
        if (gmr.getGameState() != GameState.RUNNING) //Stop moving if game ends
            return;
        if (pLogic != null) {
            // The lookahead is the player's speed divided by 0.4, so a speed of 20 gives 50 units.
            positionview = pLogic.getSpeed() / 0.4f;
            if (pLogic.transform.position.x + positionview >= transform.position.x) {
                ObjState = ObjectState.JUMP;
                // For a player at x 100 with lookahead 50 and lava at 130: 150 ≥ 130 gives JUMP,
                // and 120 < 130 gives the GroundObstacle tag. With a lookahead of 20 or less the
                // tag never applies, because the lava is then no more than 20 units ahead.
                if (pLogic.transform.position.x + 20 < transform.position.x) {
                    transform.tag = ObjectTag.GroundObstacle;
                }
                else {
                    transform.tag = ObjectTag.Untagged;
                }
            }
            else{
                ObjState = ObjectState.RUN;
            }
            // The lava moves whatever its state is; only the player's absence or a stopped game
            // halts it. runspeed is indexed by curLevel-1.
            playerPhysics.Move(new Vector2(runspeed[gmr.curLevel-1] * dir, 0) * Time.deltaTime,dir);
        }
    }

    public ObjectState ObjState {
        get {
            return objState;
        }
        set {
            // Skipping equal values keeps the looping RUN animation from restarting on every
            // physics step.
            if (objState != value) {
                objState = value;
                switch (objState) {
                    case ObjectState.IDLE:
                        skeletonAnimation.state.SetAnimation(0, AnimationState.IDLE, true);
                        break;
                    case ObjectState.RUN:
                        skeletonAnimation.state.SetAnimation(0, AnimationState.RUN, true);
                        break;
                    case ObjectState.JUMP:
                        // JUMP plays once on track 1, while the other states replace track 0.
                        skeletonAnimation.state.SetAnimation(1, AnimationState.JUMP, false);
                        break;
                    case ObjectState.FALL:
                        skeletonAnimation.state.SetAnimation(0, AnimationState.FALL, false);
                        break;
                    case ObjectState.DEAD:
                        skeletonAnimation.state.SetAnimation(0, AnimationState.DEAD, false);
                        break;
                    case ObjectState.DEAD2:
                        skeletonAnimation.state.SetAnimation(0, AnimationState.DEAD2, false);
                        break;
                }
            }

        }
    }
}
