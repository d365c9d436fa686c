/*
 * Moves the object sideways each physics step via an added PlayerPhysics, at the current level's
 * speed times dir, while the game runs.
 */
using UnityEngine;

public class BasicMove : MonoBehaviour {

    public float[] runspeed;

    public float dir;

   
    PlayerPhysics playerPhysics;

    GameManager gameMgr;

    void Start () {
         gameObject.AddComponent<PlayerPhysics>();
         playerPhysics = GetComponent<PlayerPhysics>();
         gameMgr = GameObject.FindWithTag (ObjectTag.GameManager).GetComponent<GameManager>();
         if(transform.name=="Bird(Clone)"){
			GameObject burble =Instantiate(Resources.Load("Prefabs/Level2/BirdEffect"),transform.position,Quaternion.identity)as GameObject;
			// Parenting makes the effect follow the bird.
			burble.transform.parent=this.transform;
		}

    }

    void FixedUpdate () {

        // Movement happens only while the game is running.
        if (gameMgr.getGameState() != GameManager.RUNNING) {
            return;
        }
        
        // Level 1 reads runspeed[0], so runspeed needs one entry per level.
        playerPhysics.Move(new Vector2(runspeed[gameMgr.curLevel-1] * dir, 0) * Time.deltaTime, dir);
	}
}
