/*
 * Runs a flying platform on the player's movement base. It copies the player's sorting onto itself
 * and its first child. After onHitPlayer records a rider, it moves at run speed while that rider
 * runs and lets the rider go once the rider jumps. Without a rider it stays 10 units ahead of the
 * player on x, at its own height.
 */
using UnityEngine;

public class FlyPlatformLogic : PlayerLogic
{

    public PlayerLogic pLogic;
    PlayerLogic player;
    bool collision = false;
    float posY;
    float dirY = 1.0f;

    protected override void onStart()
    {
        base.onStart();
        posY = this.transform.position.y;
        player = GameObject.FindWithTag(ObjectTag.Player).GetComponent<PlayerLogic>();
    }

    public override void updateMove()
    {
        if (player)
        {
            if (this.renderer.sortingLayerName != player.renderer.sortingLayerName || this.renderer.sortingOrder != player.renderer.sortingOrder)
            {
                this.renderer.sortingLayerName = player.renderer.sortingLayerName;
                this.renderer.sortingOrder = player.renderer.sortingOrder;
                this.transform.GetChild(0).renderer.sortingLayerName = player.renderer.sortingLayerName;
                this.transform.GetChild(0).renderer.sortingOrder = player.renderer.sortingOrder;
            }
        }

        if (pLogic != null)
        {
            // The platform moves only while the rider runs; in other states it stays still.
            if (pLogic.ObjState == ObjectState.RUN)
            {
                playerPhysics.Move(new Vector2(runSpeed[gameMgr.curLevel - 1] * dir, 0.0f) * Time.deltaTime, dir);
            }

            if (pLogic.ObjState == ObjectState.JUMP)
            {
                // Clearing the rider sends the platform back to following the player.
                pLogic = null;
            }
        }
        else
        {
            this.transform.position = new Vector3(player.transform.position.x + 10.0f, this.transform.position.y, this.transform.position.z);
        }
    }

    public void onHitPlayer(PlayerLogic pLogic)
    {
        this.pLogic = pLogic;

        // Resets the rider's jump height for this level, indexed by curLevel minus 1, to its
        // default.
        pLogic.jumpHeight[gameMgr.curLevel - 1] = pLogic.jumpdefault;

    }
}
