/*
 * Runs a cloud enemy on the player's movement base. It advances at the current level's run speed,
 * kills the player on contact unless the player is speeding up, dies to the shield, and destroys
 * itself once it is 200 units behind the player.
 */
using UnityEngine;

public class CloudLogic : PlayerLogic {

	public bool hit = false;
	private PlayerLogic pLogic;

	protected override void onStart () 
	{
		base.onStart ();
		pLogic = GameObject.FindWithTag (ObjectTag.Player).GetComponent<PlayerLogic> ();
	}
	
	void FixedUpdate () {
		if (gameMgr.getGameState () != GameState.RUN) 
			return;

		// While the player speeds up the collider is off, so no contact is detected at all.
		if (pLogic.SpeedUp) 
			collider.enabled = false;
		else
			collider.enabled = true;

		// runSpeed is indexed by curLevel minus 1, so levels count from 1.
		playerPhysics.Move(new Vector2(runSpeed[gameMgr.curLevel-1]*dir,0.0f)* Time.deltaTime, dir);

		if(hit)
		{
			ObjState = ObjectState.JUMP;
			hit = false;
		}

		if (transform.position.x < pLogic.transform.position.x - 200.0f)
			Destroy (gameObject);
	}

	public void onDead()
	{
		ObjState = ObjectState.DEAD;
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.name == "Shield") 
			ObjState = ObjectState.DEAD;

		if (col.tag == ObjectTag.Player) {
			var p = col.GetComponent<PlayerLogic>();
			if(!(p.SpeedUp))
			{
				p.dead();

				ObjState = ObjectState.DEAD;
			}
		}
	}
}
