using UnityEngine;
using Spine;

[RequireComponent(typeof (SkeletonAnimation))]
public class EffectLogic : MonoBehaviour 
{
	protected SkeletonAnimation skeletonAnimation;
	
	void Start () 
	{
		skeletonAnimation = GetComponent<SkeletonAnimation>();

		// The array is built but not used.
		string[] StateList = new string[skeletonAnimation.skeleton.Data.Animations.Count+1];
	}
}
