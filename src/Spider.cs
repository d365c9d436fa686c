/*
 * A spider enemy that drops in ahead of the player and is squashed when the player reaches it.
 * Each frame it compares its x with the player's x plus a look-ahead of getSpeed() / 0.6. Outside
 * that range it idles; inside, it falls for 1.5 s and then runs. Within 20 units of the player it
 * latches dead, disables its collider and plays its death animation. It is destroyed once the
 * player is more than 350 units past it. As a PlayerLogic, its onStart also wires up the physics
 * component.
 */
using UnityEngine;
using System.Collections;

public class Spider : PlayerLogic
{
    private GameObject player;
    private PlayerLogic playerLogic;
    bool spiderfall = false;
    public float postionview = 500;
    bool dead = false;

    protected override void onStart()
    {
        base.onStart();
        player = GameObject.FindWithTag(ObjectTag.Player);
        playerLogic = player.GetComponent<PlayerLogic>();
    }


    // Update is called once per frame
    void Update()
    {

        // The look-ahead grows with the player's speed; for example, a speed of 300 gives 500
        // units.
        postionview = (playerLogic.getSpeed() / 0.6f);

        if (player.transform.position.x + postionview > transform.position.x)
        {

            if (player.transform.position.x + 20 > transform.position.x && !dead)
            {

                // is there to only dead once.
                dead = true;
                // The dead flag and the disabled collider keep the kill from being counted again
                // on later frames.
                collider.enabled = false;

				// SPIDERS ON STAGE 1 LEVEL 2
                if (Singleton<DataMgr>.Instance.uData.currentLevel == Achievements.STOMPER_OF_8_LEGS_LEVEL && gameLogic.getStage() == Achievements.STOMPER_OF_8_LEGS_STAGE) {
                
					Singleton<DataMgr>.Instance.uData.spiderKillsStage1Level2++;
                }
            }

            if (!dead)
            {
                // The fall coroutine sets spiderfall after 1.5 s; until then the spider stays in
                // its fall animation.
                if (!spiderfall)
                {
                    StartCoroutine(Fall());
                }
                else
                {
                    ObjState = ObjectState.RUN;
                }
            }
            else
            {
                // The fall sound plays only on the first dead frame, and not while the player is
                // sped up.
                if (ObjState != ObjectState.DEAD && !playerLogic.SpeedUp)
                {
                    SoundEffect.Instance.SpiderFell();
                }
                ObjState = ObjectState.DEAD;
                // The spider lingers until the player is more than 350 units past it.
                if (playerLogic.transform.position.x - transform.position.x > 350)
                {
                    Destroy(this.gameObject);
                }
            }
        }
        else
        {
            
            ObjState = ObjectState.IDLE;
        }
    }


    IEnumerator Fall()
    {
        ObjState = ObjectState.FALL;
        yield return new WaitForSeconds(1.5f);
        spiderfall = true;
    }
}
