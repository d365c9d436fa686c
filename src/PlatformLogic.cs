/*
 * A moving platform that reuses the player's movement code but moves only horizontally at the
 * level's run speed. It reacts when the player lands on it or runs into it. PlayerPhysics calls
 * onHitPlayer on a landing and onCheck on a side contact. updateMove then carries the rider until
 * the rider jumps. While the rider is sped up, the platform's trigger smashes other platforms it
 * touches.
 */
using UnityEngine;

public class PlatformLogic : PlayerLogic
{
    public PlayerLogic pLogic;
    private GameObject rockbroken;
    private PlayerLogic player;
    public bool run = true;
    public bool isCollision;

    protected override void onStart()
    {
        base.onStart();
        rockbroken = Resources.Load("Prefabs/Item/rockbreak") as GameObject;
        player = GameObject.FindWithTag(ObjectTag.Player).GetComponent<PlayerLogic>();
    }

    public override void updateMove()
    {
        if (player.SpeedUp)
        {
            // skinX is the length of the side probe in PlayerPhysics.Move; at 0 a sped-up rider's
            // platform is not stopped by side contacts, otherwise the probe reaches 10 units
            // ahead.
            playerPhysics.skinX = 0f;
        }else{
            playerPhysics.skinX = 10f;
        }
        if (pLogic == null)
        {
            if(run){
                playerPhysics.Move(new Vector2(runSpeed[gameMgr.curLevel - 1] * dir, 0) * Time.deltaTime, dir);
            }else{
                // Move still runs with zero travel, so grounding and the carrying platform's
                // motion are still processed.
                playerPhysics.Move(new Vector2(0, 0) * Time.deltaTime, 1);
            }
        }
        else if (pLogic.ObjState != ObjectState.DEAD)
        {
            // Once the rider jumps off, the platform reverses to dir -1 and forgets the rider.
            if (pLogic.ObjState == ObjectState.JUMP)
            {
                dir = -1;
                pLogic = null;
            }
            playerPhysics.Move(new Vector2( runSpeed[gameMgr.curLevel-1] * dir, 0 ) * Time.deltaTime, dir);
        }

    }

    /// <summary>
    /// A landing on a platform already flagged by a side collision kills the player with the DEAD2
    /// flag set; otherwise it records the rider and moves forward.
    /// </summary>
    public void onHitPlayer(PlayerLogic pLogic)
    {
        if (!isCollision)
        {
            this.pLogic = pLogic;
            dir = 1;
        }
        else
        {
            pLogic.dead2 = true;
            pLogic.dead();
        }
    }
    public void onCheck()
    {
        if (!run)
         {
                run = true;
            }
    }

    void OnTriggerEnter(Collider col)
    {
        // Only a platform carrying a sped-up rider breaks others; the broken-rock effect is
        // removed after 0.4 s.
        if (!pLogic)
        {
            return;
        }

        if (!pLogic.SpeedUp)
        {
            return;
        }

        if (col.tag == ObjectTag.Platform)
        {
            Destroy(col.gameObject);
            GameObject g = (GameObject)Instantiate(rockbroken, col.gameObject.transform.position, Quaternion.identity);
            Destroy(g, 0.4f);
        }
    }
}
