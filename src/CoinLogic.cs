/*
 * Runs a single collectible coin. It loops one of two animations, depending on whether the
 * player's double-coin bonus is on. It copies the player's sorting layer and order so it draws
 * alongside the player, and after touching a magnet it drifts toward the player. On pickup it
 * hides itself, plays a pooled effect and adds one or two coins to the saved totals. In double
 * mode a pickup may also yield a diamond. CoinShapeResetter calls reset to clear the magnet pull
 * before a pooled coin is reused.
 */
using UnityEngine;
using System.Collections;

public class CoinLogic : MonoBehaviour 
{
    private GameObject coinEffect;
    private GameManager gamemnr;
    private GameObject player;
    private bool move = false;
    private PlayerLogic plogic;
    /// <summary>
    /// Because the field starts at DEAD1, setting DEAD1 in Start does not call SetAnimation.
    /// </summary>
    private ObjectState objState = ObjectState.DEAD1;
    private Vector3 initPosition;
    private SkeletonAnimation skeletonAnimation;

    // Use this for initialization
    void Start()
    {
        gamemnr = GameObject.FindWithTag(ObjectTag.GameManager).GetComponent<GameManager>();
        player = GameObject.FindWithTag(ObjectTag.Player);
        plogic = player.GetComponent<PlayerLogic>();
        skeletonAnimation = GetComponent<SkeletonAnimation>();

        if (!plogic.DoubleCoin)
            ObjState = ObjectState.DEAD1;
        else
            ObjState = ObjectState.DEAD2;
    }

    // Update is called once per frame
    void Update()
    {
        if (gamemnr.getGameState() != GameState.RUN)
            return;


        if (move && player != null)
        {
            // The lerp factor is speed / 3000. A speed of 600 closes 20 percent of the remaining
            // gap each frame, and 3000 or more snaps the coin onto the player.
            this.transform.position = Vector3.Lerp(this.transform.position, player.transform.position, plogic.getSpeed() / 3000.0f);
        }

        if (player)
        {
            if (this.renderer.sortingLayerName != player.renderer.sortingLayerName || this.renderer.sortingOrder != player.renderer.sortingOrder)
            {
                this.renderer.sortingLayerName = player.renderer.sortingLayerName;
                this.renderer.sortingOrder = player.renderer.sortingOrder;
            }
        }

        if (gamemnr.getGameState() != GameState.RUN)
            renderer.sortingLayerName = "Default";

        // This is rechecked every frame so an active coin switches animation when the bonus turns
        // on or off; the setter ignores repeated values.
        if (!plogic.DoubleCoin)
            ObjState = ObjectState.DEAD1;
        else
            ObjState = ObjectState.DEAD2;
    }

    void OnTriggerEnter(Collider other)
    {
        // Touching the collector hides the coin, and the player-tag checks below still run.
        if (other.gameObject.name.Contains("GarbageCollector"))
            this.gameObject.SetActive(false);

        if (other.tag == ObjectTag.Player || other.tag == ObjectTag.PlayerCoinCollider)
        {
            // No pickup is counted once the player is dead.
            if (gamemnr.getGameState() == GameState.DEAD)
                return;

            this.gameObject.SetActive(false);
            SoundEffect.Instance.CoinSound();
            // The effect is taken from the pool, restarted at the coin's position and given back
            // to the pool after 0.75 seconds.
            coinEffect = PoolManager.Spawn("CoinEffect6");

            {
                Animator effectAnimator = coinEffect.GetComponent<Animator>();
                effectAnimator.StopPlayback();
                effectAnimator.Play("coin-effect6");
                coinEffect.transform.position = this.transform.position;
                PoolObject effectPoolObject = coinEffect.GetComponent<PoolObject>();
                effectPoolObject.DespawnAfterSeconds(0.75f);
            }

            if (!plogic.DoubleCoin)
            {
                Singleton<DataMgr>.Instance.uData.Coin++;
                Singleton<DataMgr>.Instance.uData.coinsPerStage++;
            }
            else
            {
                Singleton<DataMgr>.Instance.uData.Coin += 2;
                Singleton<DataMgr>.Instance.uData.coinsPerStage += 2;
                
                // The int overload of Random.Range excludes its maximum, so rand runs from 0 to
                // 100, and a rate of 30 succeeds for 30 of the 101 values. Success clears
                // CanTransmute, so at most one diamond comes until it is set again.
                if (plogic.CanTransmute && Singleton<DataMgr>.Instance.uData.TransmuteCoinToDiamondRate > 0)
                { 
                    int rand = UnityEngine.Random.Range(0,101);
                    if(rand < Singleton<DataMgr>.Instance.uData.TransmuteCoinToDiamondRate)
                    {
                        Singleton<DataMgr>.Instance.uData.Diamond ++;
                        plogic.CanTransmute = false;
                    }
                }
            }
        }
        // Magnet contact starts the pull toward the player in Update.
        if(other.tag == ObjectTag.Magnet)
            move = true;
    }
 
    IEnumerator WaitAndDespawn(float waitTime)
    {
        Debug.Log("despawn");
        yield return new WaitForSeconds(waitTime);
        coinEffect.GetComponent<SkeletonAnimation>().state.TimeScale = 0;
        Debug.Log("timeScale");
    }

    public void reset()
    {
        move = false;
    }

    /// <summary>
    /// The setter plays the matching loop on track 0 only when the state changes; states other than
    /// DEAD1 and DEAD2 set no animation.
    /// </summary>
    private ObjectState ObjState
    {
        get { return this.objState; }
        set
        {
            if (this.objState != value)
            {
                this.objState = value;
                switch (this.objState)
                {
                    case ObjectState.DEAD1:
                        skeletonAnimation.state.SetAnimation(0, AnimationState.DEAD1, true);
                        break;
                    case ObjectState.DEAD2:
                        skeletonAnimation.state.SetAnimation(0, AnimationState.DEAD2, true);
                        break;
                }
            }

        }
    }
}
