/*
 * Base for scene objects. Awake finds the game logic by tag, and affectLight swaps the shader on
 * the object's material and reassigns that material after each frame's updates.
 */
using UnityEngine;

public class Entity : MonoBehaviour 
{	
	protected AbstractGameLogic gameLogic;
	protected bool isLighting = false;
	
	protected Material cachedMat;
	
	void Awake()
	{
		GameObject go = GameObject.FindGameObjectWithTag(ObjectTag.GameLogic);
		gameLogic = go.GetComponent<AbstractGameLogic>();
	}

	public void affectLight(Shader sd) 
	{
		isLighting = true;
		if (renderer) {
			// Reading renderer.material gives this renderer its own material instance, so the
			// shader swap changes only this object.
			cachedMat = renderer.material;
			
			cachedMat.shader = sd;
		}
	}
	
	void LateUpdate()
	{
		if(renderer && cachedMat && isLighting)
		{
			renderer.material = cachedMat;
		}
	}
}
