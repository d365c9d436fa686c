/*
 * Hooks the four stage buttons and the back button of a stage map to this handler and acts on
 * their events. Highlighting a stage button unhighlights the other three and remembers it, and a
 * click starts a stage only when the clicked button is the one last highlighted. Starting a stage
 * stores its number, 1 to 4, in user data, loads it and sets the current level to 3. The back
 * button instead starts the main menu coroutine from the Main component on the object named Main
 * Camera.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapEventHandler : MonoBehaviour {

	Transform forest;
	Transform atlantic;
	Transform lavasea;
	Transform cloud;
	Transform back;

	ButtonHighlight forestHighlight;
	ButtonHighlight atlanticHighlight;
	ButtonHighlight lavaseaHighlight;
	ButtonHighlight cloudHighlight;

	/// <summary>
	/// Last button that raised Highlights; it stays null until the first highlight, so stage clicks
	/// before then start nothing.
	/// </summary>
	ButtonHighlight currentHighlighted;
	/// <summary>
	/// Holds only the four stage buttons; the back button is left out, so highlighting never
	/// touches it.
	/// </summary>
	List<ButtonHighlight> highlightButtons;

	// Use this for initialization
	void Start () {
		forest = GameObject.Find("forest_button").transform;
		forestHighlight = forest.GetComponent<ButtonHighlight>();
		forestHighlight.Clicks += new ButtonHighlight.OnClicked(onClicked);
		forestHighlight.Highlights += new ButtonHighlight.OnHighlighted(onHighlighted);
		forestHighlight.Unhighlights += new ButtonHighlight.OnUnhighlighted(onUnhighlighted);

		atlantic = GameObject.Find("atlantic_button").transform;
		atlanticHighlight = atlantic.GetComponent<ButtonHighlight>();
		atlanticHighlight.Clicks += new ButtonHighlight.OnClicked(onClicked);
		atlanticHighlight.Highlights += new ButtonHighlight.OnHighlighted(onHighlighted);
		atlanticHighlight.Unhighlights += new ButtonHighlight.OnUnhighlighted(onUnhighlighted);
		
		lavasea = GameObject.Find("lavasea_button").transform;
		lavaseaHighlight = lavasea.GetComponent<ButtonHighlight>();
		lavaseaHighlight.Clicks += new ButtonHighlight.OnClicked(onClicked);
		lavaseaHighlight.Highlights += new ButtonHighlight.OnHighlighted(onHighlighted);
		lavaseaHighlight.Unhighlights += new ButtonHighlight.OnUnhighlighted(onUnhighlighted);
		
		cloud = GameObject.Find("cloud_button").transform;
		cloudHighlight = cloud.GetComponent<ButtonHighlight>();
		cloudHighlight.Clicks += new ButtonHighlight.OnClicked(onClicked);
		cloudHighlight.Highlights += new ButtonHighlight.OnHighlighted(onHighlighted);
		cloudHighlight.Unhighlights += new ButtonHighlight.OnUnhighlighted(onUnhighlighted);

		back = GameObject.Find("back_button").transform;
		back.GetComponent<ButtonState>().Clicks += new ButtonState.OnClicked(onClicked);

		highlightButtons = new List<ButtonHighlight>();
		highlightButtons.Add(forestHighlight);
		highlightButtons.Add(atlanticHighlight);
		highlightButtons.Add(lavaseaHighlight);
		highlightButtons.Add(cloudHighlight);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Compares by reference, so every listed button except the sender gets unhighlight called,
	/// whether or not it is lit.
	/// </summary>
	void onHighlighted(GameObject btn){
		currentHighlighted = btn.GetComponent<ButtonHighlight>();
		foreach(ButtonHighlight i in highlightButtons){
			if (currentHighlighted != i){
				i.unhighlight();
            }
		}
	}

	void onUnhighlighted(GameObject btn){
	}

	/// <summary>
	/// Example: clicking the lavasea button while it is the highlighted one writes stage 3 and
	/// calls endlessMode(3); clicking it while another button is highlighted does nothing.
	/// </summary>
	void onClicked(GameObject btn){
		if (btn == forest.gameObject && currentHighlighted == btn.GetComponent<ButtonHighlight>()){
			Singleton<DataMgr>.Instance.uData.playerSelectedStage = 1;
			endlessMode(1);
		}
		if (btn == atlantic.gameObject && currentHighlighted == btn.GetComponent<ButtonHighlight>()){
			Singleton<DataMgr>.Instance.uData.playerSelectedStage = 2;
			endlessMode(2);
		}
		if (btn == lavasea.gameObject && currentHighlighted == btn.GetComponent<ButtonHighlight>()){
			Singleton<DataMgr>.Instance.uData.playerSelectedStage = 3;
			endlessMode(3);
		}
		if (btn == cloud.gameObject && currentHighlighted == btn.GetComponent<ButtonHighlight>()){
			Singleton<DataMgr>.Instance.uData.playerSelectedStage = 4;
			endlessMode(4);
		}
		if (btn == back.gameObject){
			Main m = GameObject.Find ("Main Camera").GetComponent<Main>();
			StartCoroutine(m.showMainMenu());
		}
	}

    /// <summary>
    /// Each stage is entered with current level 3; only the stage number passed to Load differs.
    /// </summary>
    void endlessMode(int stage) {
        Load.Instance.Stage(stage);
        Achievements.resetCoinPerStage();
        Singleton<Level>.Instance.currentLevel = 3;
    }
}
