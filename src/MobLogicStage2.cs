/*
 * Mob built on the player logic that, when jumping is enabled, triggers one jump once canWallHold
 * is reported.
 */
using UnityEngine;


public class MobLogicStage2 : PlayerLogic {
	private bool canJump = false;
	protected bool isJump = false;

	protected override void onStart() {
		base.onStart();
	}

	void Update() {
		updateFlip();
		if (canJump && !isJump && playerPhysics.canWallHold) {
			isJump = true;
			jumpInput = true;
		}
    }

	public void setJump(bool bol) {
		canJump = bol;
	}

}
