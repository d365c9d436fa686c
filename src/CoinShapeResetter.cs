/*
 * Restores a pooled coin shape before reuse. Awake records each child's SkeletonAnimation,
 * CoinLogic and world position in lists in child order. CoinShapeSpawner then calls the three
 * reset methods, which restore the animations, clear the magnet pull and put the group and its
 * coins back in place.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinShapeResetter : MonoBehaviour
{
    List<SkeletonAnimation> coinAnimations;
    List<CoinLogic> coinLogics;
    List<Vector3> coinInitPositions;
    List<Transform> childs;
    Vector3 initPos;
    PlayerLogic plogic;

    void Awake()
    {
        initPos = transform.position;
        coinAnimations = new List<SkeletonAnimation>();
        coinLogics = new List<CoinLogic>();
        coinInitPositions = new List<Vector3>();
        childs = new List<Transform>();

        for (int i = 0, z = transform.childCount; i < z; i++)
        {
            Transform child = transform.GetChild(i);
            coinAnimations.Add(child.GetComponent<SkeletonAnimation>());
            coinLogics.Add(child.GetComponent<CoinLogic>());
            // World positions are stored so that resetPosition puts coins back even after they
            // drifted toward the player.
            coinInitPositions.Add(child.position);
            childs.Add(child);
        }
    }

    void Start()
    {
        plogic = GameObject.FindWithTag(ObjectTag.Player).GetComponent<PlayerLogic>();
    }

    void Update()
    {

    }

    public void resetCoinLogic()
    {
        foreach (CoinLogic cLogic in coinLogics)
        {
            cLogic.reset();
        }
    }

    public void resetAnimation()
    {
        foreach (SkeletonAnimation cAnimation in coinAnimations)
        {
            // Until Start has found the player, plogic is null and the loop returns without
            // changing anything.
            if (plogic == null)
                return;

            if (!plogic.DoubleCoin)
                cAnimation.state.SetAnimation(0, AnimationState.DEAD1, true);
            else
                cAnimation.state.SetAnimation(0, AnimationState.DEAD2, true);
        }
    }

    public void resetPosition()
    {
        this.transform.position = initPos;

        // Children are placed after the parent, so the parent's move cannot shift their restored
        // positions.
        for (int i = 0, z = childs.Count; i < z; i++)
        {
            childs[i].position = coinInitPositions[i];
        }
    }
}
