/*
 * Sets the player's double-coin flag on start; once the effect begins, counts frame time and
 * clears the flag after the stored duration.
 */
using UnityEngine;

public class DoubleCoin : Item {
	private float Duration;
	private float t;
	
	protected override void OnStart() {
		base.OnStart();
		playerLogic.DoubleCoin = true;
		Duration = Singleton<DataMgr>.Instance.uData.DoubleCoinDuration;
	}
	
	protected override void Action() {
		base.Action();
		
		if(!StartEff) {
			return;
		}
		
		t += Time.deltaTime;
		if(t > Duration) {
			Destroy(this.gameObject);
			playerLogic.DoubleCoin = false;
		}
	}
}
