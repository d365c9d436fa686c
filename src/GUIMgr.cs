/*
 * Runs immediate-mode panels: each OnGUI call walks guis in order and calls update with
 * Time.deltaTime on every panel whose Showing flag is set.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class BaseGUI {
	protected bool showing = false;

	public bool Showing {
		get { return showing; }
		set { showing = value; }
	}

	public abstract void update(float dt);
}

public class GUIMgr : Singleton<GUIMgr> {

	protected LinkedList<BaseGUI> guis = new LinkedList<BaseGUI>();

	protected GUIMgr()
	{
	}

	// Use this for initialization
	void Start () {

	}

	void OnGUI()
	{
		for (LinkedListNode<BaseGUI> gui = guis.First; gui != null; gui = gui.Next) {
			if(gui.Value.Showing){
				gui.Value.update(Time.deltaTime);
			}
		}
	}
}
