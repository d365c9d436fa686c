/*
 * Base for effect objects; it caches the required SkeletonAnimation in Start for subclasses.
 */
using UnityEngine;
using Spine;

[RequireComponent(typeof (SkeletonAnimation))]
public class EffectLogic : MonoBehaviour 
{
	protected SkeletonAnimation skeletonAnimation;
	
	void Start () 
	{
		skeletonAnimation = GetComponent<SkeletonAnimation>();
	}
}
