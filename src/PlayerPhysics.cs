using UnityEngine;

// basically this class defines the player physics
// movement-wise this is universal, meaning dividing and doing the raycasting
// is the same for player, platform, and spider.

[RequireComponent(typeof(BoxCollider))]
public class PlayerPhysics : MonoBehaviour {
	// numbers of rays to cast to check for collisions
	int collisionDivisionsX = 3;
	int collisionDivisionsY = 10;
	public LayerMask collisionMask;
	BoxCollider collider;
	Vector3 s, c;
	Vector3 originalSize;
	Vector3 originalCentre;
	// used to reduce collider size (to more accurately fit sprites) without changing the scale and hence optical size
	float colliderScale;
	// skin to account for collisions under edges of textures
	public float skinX = 0.005f;
	public float skinY;
	[HideInInspector]
	public bool grounded;
	[HideInInspector]
	public bool movementStopped;
	[HideInInspector]
	public bool canWallHold;
	Transform platform;
	Vector3 platformPositionOld;
	Vector3 deltaPlatformPos;
	[HideInInspector]
	public Vector3 finalTransform = Vector3.zero;

	public PlayerLogic owner;
	PlayerLogic plogic;


    Ray ray;
    RaycastHit hit;

	// Use this for initialization
	void Start () {
		collider = GetComponent<BoxCollider>();
		colliderScale = transform.localScale.x;
		originalSize = collider.size;
		originalCentre = collider.center;

		SetCollider(originalSize, originalCentre);
		if (GameObject.FindWithTag (ObjectTag.Player)) {
			plogic = GameObject.FindWithTag (ObjectTag.Player).GetComponent<PlayerLogic> ();
		}
	}
	
	/// <summary>
	/// Casts short probes from the collider edges in the move direction, then moves by the move
	/// plus any platform movement since the last step. Vertical probing runs first and sets
	/// grounded, which the horizontal pass does not change.
	/// </summary>
	public void Move(Vector2 moveAmount, float moveDirX){
		float deltaY = moveAmount.y;
		float deltaX = moveAmount.x;
		Vector2 p = transform.position;

		if(platform) {
			deltaPlatformPos = platform.position - platformPositionOld;
		} else {
			deltaPlatformPos = Vector3.zero;
		}

		// init these so it doesn't reset every frame whilst grounded or against wall
		grounded = false;
		

		// vertical collision 		
		for (int i = 0; i < collisionDivisionsX; i ++) {

            float direction = Mathf.Sign(deltaY);
            // Spreads rays evenly across the width. With 3 rays they sit at the left edge, the
            // middle and the right edge.
            float x = p.x + c.x - s.x/2 + s.x / (collisionDivisionsX-1) * i;
            float y = p.y + c.y + s.y/2 * direction;

            Vector2 rayBefore = new Vector2(x, y);
            // The probe reaches skinY beyond this step's move, so a fall of more than skinY a step
            // still finds the ground.
            Vector2 rayAfter = new Vector2(x, y + direction * (skinY + Mathf.Abs(deltaY)));

            // y-axis first
            Debug.DrawLine(rayBefore, rayAfter);

            if (Physics.Linecast(rayBefore, rayAfter, out hit, collisionMask)) {
                // hit ground or a moving platform
				platform = hit.transform;
				platformPositionOld = platform.position;

				// Moves up to skinY short of what was hit, and no further back than where it is.
				deltaY = direction * Mathf.Max(hit.distance - skinY, 0);
				grounded = true;
				if (platform.tag == ObjectTag.GroundObstacle) {
					if (owner && owner.tag == ObjectTag.Player) {
						if (!owner.SpeedUp) {
							owner.dead();
						} 
						// Owner is cleared after a ground obstacle is hit, so later platform and
						// cloud handling on this object skips the player.
						owner = null;
					}
				}

				if (platform.tag == ObjectTag.Platform)
                {
					PlatformLogic p1 = platform.gameObject.GetComponent<PlatformLogic> ();
					if (owner && owner.tag == ObjectTag.Player) {
						p1.onHitPlayer (owner);
						owner.PlatformSpeed (p1.runSpeed [Level.Instance.currentLevel - 1]);
						owner.Platform = platform;
                    }
                }

                if(platform.tag == ObjectTag.FlyPlatform)
                {
                    FlyPlatformLogic p1 = platform.gameObject.GetComponent<FlyPlatformLogic> ();
					if (owner && owner.tag == ObjectTag.Player) {
						p1.onHitPlayer (owner);
						owner.Platform = platform;
						Achievements.resetJumpedCloud ();
					}
                }
                
                if(platform.tag == ObjectTag.Cloud)
                {
                    CloudLogic p1 = platform.GetComponent<CloudLogic>();
					if (owner && owner.tag == ObjectTag.Player) {
						p1.hit = true;
						// Landing on a cloud replaces this level's jump height for good and
						// triggers a jump straight away.
						owner.jumpHeight [Level.Instance.currentLevel - 1] = owner.jumpafter;
						owner.jumpInput = true;
						owner.Platform = platform;
						Singleton<DataMgr>.Instance.uData.jumpedCloud++;
						// continuousCloudJump is bumped only when the counter equals the target
						// exactly, so it counts once per run of cloud jumps.
						if (Singleton<DataMgr>.Instance.uData.jumpedCloud == Achievements.CLOUD_WALKER_JUMP_CLOUD) {
							Singleton<DataMgr>.Instance.uData.continuousCloudJump++;
						}
                    }
                }

				break;
			} else {
                // A miss on a later ray clears a platform found by an earlier one only when no hit
                // broke the loop, so a single hit keeps the platform.
                platform = null;
            }   
		}

		movementStopped = false;
		canWallHold = false;

		// Horizontal probes also run when only the carrying platform moved, so riders are stopped
		// by walls too.
		if (deltaX != 0 || deltaPlatformPos.x != 0) {
			for (int i = 0; i < collisionDivisionsY; i++) {
				// Probes the way of the whole move, the carrying platform's included.
				float direction = Mathf.Sign(deltaX + deltaPlatformPos.x);
				float x = p.x + c.x + s.x/2 * direction;
				float y = p.y + c.y - s.y/2 + s.y / (collisionDivisionsY-1) * i;

                
                Vector2 rayBefore = new Vector2(x, y);
                Vector2 rayAfter = new Vector2(x + direction * skinX, y);

                // x-axis next
                Debug.DrawLine(rayBefore, rayAfter);

                if(Physics.Linecast(rayBefore, rayAfter, out hit, collisionMask)) {
                    if (hit.collider.tag == ObjectTag.GroundObstacle) {
						if(Mathf.Sign(deltaX) == Mathf.Sign(moveDirX) && moveDirX != 0) {
							// if boulder is running toward you
							// the player can't move past it
							canWallHold = true;

                    	}
					}
						
					//collided to an obstacle

					if (!plogic.SpeedUp && hit.collider.tag == ObjectTag.Platform) {
						// p1 is this mover, when it is a platform. p2 is the platform it ran into,
						// which gets restarted.
						PlatformLogic p1 = transform.gameObject.GetComponent<PlatformLogic> ();
						PlatformLogic p2 = hit.collider.gameObject.GetComponent<PlatformLogic> ();

						if (p2) {
							p2.onCheck ();
						}

						if (p1) {
							if (p1.run) {
								p1.run = false;
							}
						}

						if (p1 && p1.pLogic) {
							// An unshielded rider marks the collision, so the next landing kills.
							// With a shield, the struck rock breaks and one shield is spent.
							if (p1.pLogic.Shield == 0) {
								p1.isCollision = true;
							} else {
								Destroy (hit.collider.gameObject);
								GameObject g = (GameObject)Instantiate (Resources.Load ("Prefabs/Item/rockbreak"), hit.collider.gameObject.transform.position, Quaternion.identity);
								Destroy (g, 0.4f);
								p1.pLogic.Shield--;
							}
						}
					}


					deltaX = 0;
					deltaPlatformPos.x = 0;
					movementStopped = true;
					break;
				}
			}
		}


        // deltaPlatformPos = platform pos - the old platform pos from the last frame
        // deltaX is the amount of movement by player
		finalTransform = new Vector2(deltaX + deltaPlatformPos.x,deltaY);

        transform.Translate(finalTransform, Space.World);
    }

	public void SetCollider(Vector3 size, Vector3 centre) {
		collider.size = size;
		collider.center = centre;

		// Collider values are scaled by the x scale so the rays match the world size of the
		// collider.
		s = size * colliderScale;
		c = centre * colliderScale;


	}

	public void ResetCollider() {
		SetCollider(originalSize, originalCentre);
	}
}
