/*
 * Runs the in-level GUI: the pause menu, the game-over and score screens, the revive offer that
 * costs one diamond, the diamond shop, the share dialog and the achievements panel. Start finds or
 * instantiates every object and Number display it needs. Update and FixedUpdate then keep the
 * counters, the sound and music buttons, the combo label and the shop loading indicator in step
 * with GameManager and the Store state. TouchDown and TouchUp receive the pressed button's
 * transform, and TouchUp acts on the button's name. Menus slide through the Move coroutine, and a
 * dark overlay from FadeIn and FadeOut sits behind them; flags such as canclick, showshop,
 * showgameover and showfacebook tie these steps together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GUImanager :  MonoBehaviour, ISceneSwitchable
{
    // GUI Manager Object
    public static GUImanager Instance;

    // Object GUI
    public GameObject Pause_Menu, Gameover_Menu, Detail_Score, Shop;
    /// <summary>
    /// Score shown on Detail_Score; totalScore counts it up in three phases: distance, then combo,
    /// then coins.
    /// </summary>
    public GameObject GameOver_score;
    public GameObject DiamondInGame, Diamond_popup;
    public GameObject Shop_popup;
    public GameObject Coin;
    public GameObject Distance;
    public GameObject comboJump;
    /// <summary>
    /// While the game is running on levels below 3, FixedUpdate moves this marker through posDido.
    /// It travels 200 units across as Lenght goes from 0 to maxLenght.
    /// </summary>
    public GameObject race_dido;
    public GameObject button_pause;
    public GameObject Combo;
    public GameObject Score;
    public GameObject button_share;

    /// <summary>
    /// Start overwrites any value set in the inspector with the child named by ENDLESS_DIALOG.
    /// </summary>
    public Transform endlessDialog;

    /// <summary>
    /// SharePopUp slides this in to (20, 0) after a share succeeds, and slides it out to (20, -500)
    /// when the done button is pressed.
    /// </summary>
    public GameObject shareDialog;

    // Effect GUI Object
    private GameObject ScoreEffect;
    /// <summary>
    /// Glow drawn behind the share dialog or behind Detail_Score. InstanceScore creates it together
    /// with ScoreEffect.
    /// </summary>
    private GameObject LightEffect;

    // Black Screen Object
    private GameObject black;

    //Load Object
    private GameObject shopLoad;

    // Pause Game
    [HideInInspector]
    public bool pause = false;

    // Connect To Facebook

    private Social facebook;

    ///// Other Script and Object /////
    private GameObject camera;
    private CameraLogic cameraLogic;
    private GameObject player;
    /// <summary>
    /// Set only through setScreenSwitcher; while it is null, beginFrame does nothing.
    /// </summary>
    private AbstractSceneSwitcher sceneSwitcher;

    // Script number
    private Number GameOver_scoreLogic, Distance_number, Coin_number, comboJump_number, Diamond_Ingame_number, Score_number, Diamond_popup_number;
    private Combo Combo_effect;

    // Realtime
    private float lastTime, realTime;

    // Y combo 
    private float ComboY;

    // Fade Object
    private Fade fade;

    // Fade Screen
    private bool fadescreen = false;
    [HideInInspector]
    public bool fadescreentowhite = false;

    // Click State
    private bool canclick = true;

    // Animation Button
    private Transform button;
    /// <summary>
    /// Time into the ScoreEffect animation; totalScore places the effect only when this is 0 and
    /// wraps it at the animation's duration.
    /// </summary>
    private float t = 0f;

    /// <summary>
    /// Unity creates MonoBehaviours itself, so all setup is done in Start.
    /// </summary>
    public GUImanager()
    {

    }

    // Checking Animation State
    private bool move = false;
    /// <summary>
    /// Set by GameOver. DetailScore and ShowShop read it to decide whether Gameover_Menu must slide
    /// off screen.
    /// </summary>
    private bool showgameover = false;
    /// <summary>
    /// True from ShowShop until CloseShop finishes. Update shows the shop loading indicator only
    /// during this time.
    /// </summary>
    private bool showshop = false;
    /// <summary>
    /// Once true, FixedUpdate no longer opens the share dialog on a success response. PLAY, HOME,
    /// NEXT and ACHIEVEMENTS set it, so a late response cannot pop the dialog up over those
    /// screens.
    /// </summary>
    private bool showfacebook = false;
    /// <summary>
    /// Keeps totalScore from starting more than once.
    /// </summary>
    private bool showscore = false;

    private GameManager gameMgr;
    /// <summary>
    /// Set by Rebirth after its 1.6 s wait, and one of the three conditions for the reload in
    /// FixedUpdate.
    /// </summary>
    private bool isRebirth = false;

    private GameObject sound;
    private AbstractGameLogic gameLogic;

    // Object Name
    private const string SOUND = "button_sound", MUSIC = "button_music", PAUSE = "button_pause", RESUME = "button_resume",
                         YES = "button_yes", PLAY = "button_play", HOME = "button_home", NO = "button_no", X = "button_x",
                         NEXT = "button_next", NULL = "null", ENDLESS_DIALOG = "EndlessDialog", FACEBOOK_DONE = "button_done",
                         FACEBOOK = "button_share", DONE = "done", ACHIEVEMENTS = "button_achievements", EXCLAIMATION = "exclaimation", DiamondPack10 = "Diamond10", DiamondPack50 = "Diamond50",
                         DiamondPack100 = "Diamond100";

    // Achievements
    private GameObject achievements;
    /// <summary>
    /// One delegate instance is kept so registerClickHandler and unregisterClickHandler add and
    /// remove the same handler.
    /// </summary>
    private EventHandler.OnCloseButtonClicked achievementsClickHandler;
    private GameObject exclaimation;

    // Store
    private Store store;
    private PlayerLogic pLogic;

    private bool reachNewRecord = false;

    private static Dictionary<string, int> cf;

    /// <summary>
    /// Order matters here: gameMgr must be found before YComBo, and InstanceScore, onLoadShop and
    /// the Number lookups must run before the first FixedUpdate uses their results.
    /// </summary>
    void Start()
    {
        // Reuses an achievements panel already tagged in the scene, or else instantiates the
        // prefab. Its children are then hidden until showAchievements activates them.
        achievements = GameObject.FindGameObjectWithTag(ObjectTag.Achievements);
        if (achievements == null)
        {
            achievements = Instantiate(Resources.Load("Prefabs/Achievements/Achievements")) as GameObject;
        }
        for (int i = 0, childCount = achievements.transform.childCount; i < childCount; ++i)
        {
            achievements.transform.GetChild(i).gameObject.SetActive(false);
        }
        // Called before this manager's own handler is created, so the panel starts out with none
        // of its delegates registered.
        achievements.GetComponent<EventHandler>().unregisterDelegate();
        achievementsClickHandler = new EventHandler.OnCloseButtonClicked(onCloseButtonClicked);
        // Found by name. DetailScore and showAchievements hide it by setting its scale to 0.
        exclaimation = GameObject.Find(EXCLAIMATION); 

        // Instance GUIManager
        Instance = this; 

        // Instance Social
        facebook = ((GameObject)Instantiate(Resources.Load("Prefabs/Facebook"), Vector3.zero, Quaternion.identity)).GetComponent<Social>();
        
        // Find scrpit
        gameMgr = GameObject.Find("GameManager").GetComponent<GameManager>();
        gameLogic = GameObject.FindWithTag(ObjectTag.GameLogic).GetComponent<AbstractGameLogic>();

        // Disable Object GUI
        EnableDisable(Shop, false);
        EnableDisable(Detail_Score, false);
        EnableDisable(Gameover_Menu, false);
        EnableDisable(Pause_Menu, false);
        EnableDisable(Shop_popup, false);

        // Add Input Manager 
        this.gameObject.AddComponent<InputManager>();

        ///// Get Number /////
        GameOver_scoreLogic = GameOver_score.GetComponent<Number>();
        Distance_number = Distance.GetComponent<Number>();
        comboJump_number = comboJump.GetComponent<Number>();
        Diamond_Ingame_number = DiamondInGame.GetComponent<Number>();
        Combo_effect = Combo.GetComponent<Combo>();
        Coin_number = Coin.GetComponent<Number>();
        Diamond_popup_number = Diamond_popup.GetComponent<Number>();
        // Score_number is fetched only when Level.Instance.currentLevel is 3, and FixedUpdate
        // reads it only when gameMgr.curLevel is 3.
        if (Level.Instance.currentLevel == 3)
        {
            Score_number = Score.GetComponent<Number>();
        }

        // Replaces the inspector value with this object's child of that name.
        endlessDialog = transform.FindChild(ENDLESS_DIALOG);

        ///// Find Object /////
        player = GameObject.FindWithTag(ObjectTag.Player);
        pLogic = player.GetComponent<PlayerLogic>();
        camera = GameObject.Find("MainCamera");
        cameraLogic = camera.GetComponent<CameraLogic>();

        // Get Time
        lastTime = Time.realtimeSinceStartup;

        // Y Position Combo
        YComBo();

        // Instance Score Effect
        InstanceScore();

        // Get Sound vs Object
        sound = GameObject.Find("CountSound");

        // Instance Load
        GameObject load = Instantiate(Resources.Load("Prefabs/Load/Load"), Camera.main.transform.position, Quaternion.identity) as GameObject;
        load.name = "Load";

        store = GameObject.Find("StoreEvents").GetComponent<Store>();

        // Creates the hidden shop loading indicator that Update shows while the store connects.
        onLoadShop();
    }

    void Update()
    {
        // Example: realtimeSinceStartup going from 10.00 to 10.02 gives realTime 0.02, even with
        // Time.timeScale at 0.
        realTime = Time.realtimeSinceStartup - lastTime;
        lastTime = Time.realtimeSinceStartup;

        // disable music when lost
        if (gameMgr.getGameState() == GameState.LOST)
        {
            // Runs every frame once the game is lost, so the music stays at volume 0.
            MusicEffect.Instance.volume = 0f;
        }
        // Music Render
        MusicRender();
        // Effect volume is reset to 1 every frame, whatever the game state.
        SoundEffect.Instance.volume = 1f;
        // Sound Render
        SoundRender();

        // Show Load Shop
        if (showshop == true)
        {   
            // While the store connects, the loading indicator is centred on the camera at z 0. It
            // is drawn at order 8 and the overlay at 7, so it sits above the dark screen.
            if (store.state == Store.STORE_CONNECTING)
            {
                EnableDisable(shopLoad, true);
                shopLoad.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0);
                shopLoad.GetComponent<MeshRenderer>().sortingLayerName = "GUI";
                shopLoad.GetComponent<MeshRenderer>().sortingOrder = 8;
                black.GetComponent<SpriteRenderer>().sortingOrder = 7;
            }
            else if (store.state == Store.STORE_CONNECTED)
            {
                // Once connected, the indicator is hidden and the overlay, if it still exists,
                // drops back to order 1.
                EnableDisable(shopLoad, false);
                if (black)
                {
                    black.GetComponent<SpriteRenderer>().sortingOrder = 1;
                }
            }
        }
    }

    void FixedUpdate()
    {
        // Both diamond counters are refreshed from the saved diamond count every fixed step. They
        // use different base offsets and widths per digit: 325/18 and 33/24.
        FixPositionDiamond(DiamondInGame.transform, Diamond_Ingame_number, 325, 18);
        FixPositionDiamond(Diamond_popup.transform, Diamond_popup_number, 33, 24);
        if (player && gameMgr.getGameState() == GameState.RUNNING)
        {
            // Goes through the ComboEffect setter, which moves the combo label only when the value
            // changes, and otherwise eases it toward its resting place.
            ComboEffect = player.GetComponent<PlayerLogic>().combo;
        }
        else
        {
            ComboEffect = 0;
        }

        // Rebirth
        if (fadescreentowhite && fade.isCompleted() && isRebirth)
        {   
            // A bought revive ends here: once the overlay has faded and the rebirth animation wait
            // is over, the scene reloads with length and combo carried over.
            RestartDiamond();
        }

        // The maxLenght check keeps posDido from dividing by zero.
        if(gameMgr.getGameState() == GameState.RUNNING && gameMgr.curLevel < 3 && gameMgr.maxLenght != 0)
        {
            race_dido.transform.position = posDido();
        }

        // enable fade screen
        if (fade != null && fade.isCompleted() && black)
        {
            // Right after FadeIn, fade is null, so a freshly created overlay survives until
            // FadeOut assigns a Fade and that fade finishes.
            Destroy(black);
        }

        // Instance Score
        if (gameMgr.curLevel == 3)
        {
            // The endless-level score shown during play is the whole-number distance, and its
            // position is shifted for each extra digit.
            Score_number.point = (int)gameMgr.Lenght;
            FixPositionScore(Score.transform, Score_number, 0, 20);
            if (gameMgr.getGameState() == GameState.RUNNING)
            {
                Score.SetActive(true);
            }
        }

        // The state is set back to STORE_CONNECTED right away, so CloseShop starts once per
        // completed purchase and not on every fixed step.
        if (store.state == Store.STORE_COMPLETED)  
        {
            StartCoroutine(CloseShop());
            store.state = Store.STORE_CONNECTED;
        }

        // lastResponse stays at "Success Response" after a share. The first FixedUpdate that sees
        // it opens the dialog and counts the share; later fixed steps only keep the share button
        // finished.
        if (facebook.lastResponse == "Success Response" && showfacebook == false)
        {
            showfacebook = true;
            DataMgr.Instance.uData.fbSharingCount++;
            // The glow sits 28 units right of the share dialog, scaled to 0.6 and drawn at order
            // 11. canclick is false, so only the done button works until it is pressed.
            // SharePopUp(20, 0, 10) slides the dialog in and then raises the overlay to order 10.
            LightEffect.transform.position = shareDialog.transform.position + new Vector3(28, 0);
            LightEffect.renderer.sortingOrder = 11;
            LightEffect.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
            canclick = false;
            StartCoroutine(SharePopUp(20, 0, 10));
        }
        else if(facebook.lastResponse == "Success Response")
        {
            // Once a share has succeeded, the share button keeps the finished sprite.
            button_share.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("GUI/Button/button_share_finish");

        }
    }

    #region Enable Disable

    // Show GUImenu
    void EnableDisable(GameObject what, bool activate)
    {
        // Only switches the object's active state.
        what.SetActive(activate);
    }
    #endregion

    #region Move

    /// <summary>
    /// Slides a transform's local position from where it is now to (endPosX, endPosY) over time
    /// seconds of unscaled time, keeping its z. Example: time 0.5 gives rate 2; at realTime 0.02
    /// per frame, i grows by 0.04 each frame and reaches 1 after about 25 frames. Vector3.Lerp
    /// clamps i to 1, so the last step lands exactly on the target. Every call in this class passes
    /// show as true, which activates the object before it moves.
    /// </summary>
    private IEnumerator Move(Transform menuTransform, float endPosX, float endPosY, float time, bool show)
    {
        move = true;
        EnableDisable(menuTransform.gameObject, show);

        float i = 0.0f;
        float rate = 1.0f / time;
        Vector3 startPos = menuTransform.localPosition;
        Vector3 endPos = new Vector3(endPosX, endPosY, menuTransform.localPosition.z);

        while (i < 1.0)
        {
            i += realTime * rate;
            menuTransform.localPosition = Vector3.Lerp(startPos, endPos, i);
            // Yields for one frame.
            yield return 0;
        }

        move = false;
    }
    #endregion

    #region Touch
    /// <summary>
    /// The pressed look comes from swapping in the button's "_black" sprite, loaded by name, and
    /// scaling it by 1.25. TouchUp scales by 0.8, and 1.25 × 0.8 = 1 restores the original size.
    /// Diamond-pack buttons skip both steps.
    /// </summary>
    public void TouchDown(Transform transform)
    {
        if (transform.name != FACEBOOK_DONE && canclick == false)
        {
            return;
        }
        if (transform.tag == ObjectTag.DiamondPack)
        {
            return;
        }
        SpriteRenderer renderer = transform.GetComponent<SpriteRenderer>();
        Sprite sprite1 = Resources.Load<Sprite>("GUI/Button_black/" + transform.name + "_black");
        renderer.sprite = sprite1;
        Vector3 scale = transform.localScale;
        transform.localScale = scale * 1.25f;

    }
    public void TouchUp(Transform transform)
    {
        if (transform.name != FACEBOOK_DONE && canclick == false)
        {
            return;
        }
        SpriteRenderer renderer = transform.GetComponent<SpriteRenderer>();
        if (transform.tag != ObjectTag.DiamondPack)
        {
            // The share button keeps its pressed sprite until a share has succeeded. Every other
            // button gets its normal sprite back, loaded by name.
            if (transform.name != FACEBOOK || facebook.lastResponse == "Success Response")
            {
                Sprite sprite0 = Resources.Load<Sprite>("GUI/Button/" + transform.name);
                renderer.sprite = sprite0;
            }
        }
        if (transform.tag != ObjectTag.DiamondPack)
        {
            Vector3 scale = transform.localScale;
            transform.localScale = scale * 0.8f;
        }



        // Actions are chosen by the GameObject name, so each button's name must match one of the
        // constants exactly. PAUSE and RESUME both call Pause, which toggles.
        switch (transform.name)
        {
            // With at least one diamond, the revive spends it, hides the game-over menu and fades
            // the overlay out over 1.6 s, the same as Rebirth's wait; FixedUpdate then reloads the
            // stage. Without diamonds, the shop opens instead.
            case YES:
                EnableDisable(Shop_popup, false);
                if (DataMgr.Instance.uData.Diamond >= 1)
                {
                    DataMgr.Instance.uData.Diamond--;

                    if (fadescreentowhite == false)
                    {
                        DisableGameOver();
                        FadeOut(1.6f);
                        StartCoroutine(Rebirth());
                        fadescreentowhite = true;
                    }
                    DataMgr.Instance.uData.continueCount++;
                    // If no analytics instance exists yet, one is created from its prefab before
                    // the event is tracked.
                    if (GoogleAnalytics.instance == null)
                    {
                        Instantiate(Resources.Load("Prefabs/GA"));
                    }
                    // Example: stage 2 on level 1 gives the label "stage_2_1".
                    string label = string.Format("stage_{0}_{1}", gameLogic.getStage(), gameMgr.curLevel);
                    GoogleAnalytics.instance.trackEvent("item", "use", label, 1L);
                }
                else
                {
                    StartCoroutine(ShowShop());
                }


                break;
            case NO:
                EnableDisable(Shop_popup, false);
                // The overlay goes back to order 1 under the menus before the score details slide
                // in.
                black.GetComponent<SpriteRenderer>().sortingOrder = 1;
                StartCoroutine(DetailScore());
                break;
            case PAUSE:
                Pause();
                break;
            case RESUME:
                Pause();
                break;
            case PLAY:
                // Setting showfacebook stops a late share response from opening the dialog. The
                // counting sound is also muted before the level restarts.
                showfacebook = true;
                LightEffect.SetActive(false);
                ScoreEffect.SetActive(false);
                sound.audio.volume = 0;
                RestartNormal();
                break;
            case HOME:
                showfacebook = true;
                Home();
                break;
            case SOUND:
                Sound();
                break;
            case MUSIC:
                Music();
                break;
            case X:
                StartCoroutine(DetailScore());
                break;
            case NEXT:
                showfacebook = true;
                LightEffect.SetActive(false);
                ScoreEffect.SetActive(false);
                sound.audio.volume = 0;
                // On level 1, after stage 4, the endless-mode dialog is shown once, and the saved
                // flag stops it from showing again. The break skips beginFrame, so the scene does
                // not switch yet.
                if (DataMgr.Instance.uData.isEndlessModeDialogDisplayed == false)
                {
                    int stage = gameLogic.getStage();
                    if (stage == 4 && Level.Instance.currentLevel == 1)
                    {
                        DataMgr.Instance.uData.isEndlessModeDialogDisplayed = true;
                        StartCoroutine(showEndlessDialog());
                        break;
                    }
                }
                DisableDetailScore();
                
                beginFrame();
                break;
            case FACEBOOK:
                facebook.PostScreenShot();
                break;
            case FACEBOOK_DONE:
                // This is the only button that works while canclick is false. It restores input
                // and slides the share dialog down to y -500, and SharePopUp drops the overlay to
                // order 1.
                canclick = true;
                LightEffect.SetActive(false);
                StartCoroutine(SharePopUp(20, -500, 1));
                break;
            case DONE:
                beginFrame();
                break;
            case ACHIEVEMENTS:
                showfacebook = true; 
                LightEffect.SetActive(false);
                showAchievements();
                break;
            // A pack is bought only while the store is connected; a press at any other time is
            // ignored.
            case DiamondPack10:
                if (store.state == Store.STORE_CONNECTED)
                {
                    Soomla.StoreInventory.BuyItem(MyStoreAssets.Diamond10.ItemId);
                }
                break;
            case DiamondPack50:
                if (store.state == Store.STORE_CONNECTED)
                {
                    Soomla.StoreInventory.BuyItem(MyStoreAssets.Diamond50.ItemId);
                }
                break;
            case DiamondPack100:
                if (store.state == Store.STORE_CONNECTED)
                {
                    Soomla.StoreInventory.BuyItem(MyStoreAssets.Diamond100.ItemId);
                }
                break;
        }
    }

    /// <summary>
    /// Hands over to the scene switcher, if one has been set through setScreenSwitcher.
    /// </summary>
    private void beginFrame()
    {
        if (sceneSwitcher == null)
        {
            return;
        }
        sceneSwitcher.beginFrame();
    }
    #endregion

    // End Game
    public IEnumerator GameOver()
    {
        // Shows the game-over menu. On the endless level (curLevel 3), it first computes and saves
        // the run's score and reports it to analytics.
        showgameover = true;

        if (gameMgr.curLevel == 3)
        {
            gameMgr.resetTimeScale();
            int comboscore;
            if (gameMgr.maxCombo == 0)
            {
                comboscore = 0;
            }
            else
            {
                // Combo points are 5 to the power maxCombo, but 0 when there was no combo, rather
                // than 5^0 = 1.
                comboscore = (int)Mathf.Pow(5, gameMgr.maxCombo);

            }
            // Example: Lenght 120.7 is cut to 120. With pointPerPixel 2, maxCombo 3 (125 points),
            // 10 coins and pointPerCoin 5, the score is 240 + 125 + 50 = 415.
            float instantScore = (int)gameMgr.Lenght * gameMgr.pointPerPixel + comboscore + gameMgr.totalCoin() * gameMgr.pointPerCoin;

            DataMgr.Instance.uData.currentScore = instantScore;
            // Compared against the stored endless score before Highscore.saveScore is called. The
            // result decides whether totalScore shows the new-record stamp.
            if(instantScore > DataMgr.Instance.uData.endlessScore)
            {
                reachNewRecord = true;
            }

            Highscore.resetEndlessSessionData();
            Highscore.saveScore();
            // The score is posted only while logged in through the Facebook SDK's FB.
            if (FB.IsLoggedIn)
            {
                Highscore.postScore();
            }
        }



        //post to report score
        if (gameMgr.curLevel == 3)
        {
            if (GoogleAnalytics.instance == null)
            {
                Instantiate(Resources.Load("Prefabs/GA"));
            }
            string stageString = string.Format("stage_{0}_{1}", gameLogic.getStage(), gameMgr.curLevel);

            // rangeFor gives a lower and upper bound, which go into an action name such as
            // "play_{low}_to_{high}_m_dead". The stored distance is then reset to 0 for the next
            // run.
            float[] range = GoogleAnalytics.instance.rangeFor(DataMgr.Instance.uData.endlessDistanceForGa);
            string distance = string.Format("play_{0}_to_{1}_m_dead", range[0], range[1]);
            GoogleAnalytics.instance.trackEvent("distance", distance, stageString, 1L);
            DataMgr.Instance.uData.endlessDistanceForGa = 0;

            // This label uses the player's selected stage, while the distance event above uses
            // gameLogic's stage.
            stageString = string.Format(GoogleAnalytics.LABEL_STAGE, DataMgr.Instance.uData.playerSelectedStage, gameMgr.curLevel);
            range = GoogleAnalytics.instance.rangeFor(gameMgr.totalCoin(), GoogleAnalytics.instance.coinRanges);
            string earn = string.Format(GoogleAnalytics.ACTION_EARN, range[0], range[1]);
            track(GoogleAnalytics.CATEGORY_COIN, earn, stageString);
        }

        if (fadescreen == false)
        {
            FadeIn();
            fadescreen = true;
        }
        // WaitForSeconds counts scaled time, so this delay depends on Time.timeScale.
        yield return new WaitForSeconds(0.4f); // Wait Fade
        // The menu slides to (-24, 20) after the overlay has had 0.4 s to darken.
        StartCoroutine(Move(Gameover_Menu.transform, -24, 20, 0.5f, true));
        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Slides the share dialog to (x, y) and sets the overlay's sorting order after 0.3 s: 10 when
    /// opening, 1 when closing. The glow appears after 0.5 s only while clicks are still blocked,
    /// which means the dialog was opening.
    /// </summary>
    public IEnumerator SharePopUp(float x, float y, int order)
    {
        StartCoroutine(Move(shareDialog.transform, x, y, 0.5f, true));
        yield return new WaitForSeconds(0.3f);
        black.renderer.sortingOrder = order;
        yield return new WaitForSeconds(0.2f);
        if (canclick == false)
        {
            LightEffect.SetActive(true);
        }
    }
    /// <summary>
    /// Pushes the score details off screen to y -1000 while the endless-mode dialog slides in to
    /// (0, 20).
    /// </summary>
    public IEnumerator showEndlessDialog()
    {
        StartCoroutine(Move(Detail_Score.transform, 0f, -1000f, 0.5f, true));
        StartCoroutine(Move(endlessDialog, 0, 20, 0.5f, true));
        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Brings in the score details and pushes the game-over menu and shop away if they are up.
    /// After 0.5 s it starts the count-up once. If achievements were never viewed, after one more
    /// second it also pops up the exclamation mark.
    /// </summary>
    public IEnumerator DetailScore()
    {
        exclaimation.transform.localScale = new Vector3(0f, 0f, 0f);

        StartCoroutine(Move(Detail_Score.transform, 0, 20, 0.5f, true));
        if (showgameover == true)
        {
            StartCoroutine(Move(Gameover_Menu.transform, -24, -1000, 0.5f, true));
        }
        if (showshop == true)
        {
            StartCoroutine(Move(Shop.transform, 0, -1000, 0.5f, true));
        }
        yield return new WaitForSeconds(0.5f);
        if (showscore == false)
        {
            StartCoroutine(totalScore());
        }
        if (DataMgr.Instance.uData.isAchievementsViewed)
        { }
        else
        {
            yield return new WaitForSeconds(1f);
            StartCoroutine(Util.swingOutScale(1, 0.25f, exclaimation.transform));
        }
    }

    /// <summary>
    /// showshop is set first, so Update begins tracking the store connection while the shop slides
    /// in.
    /// </summary>
    public IEnumerator ShowShop()
    {
        showshop = true;
        StartCoroutine(Move(Shop.transform, 0, 20, 0.5f, true));
        if (showgameover == true)
        {
            StartCoroutine(Move(Gameover_Menu.transform, 0, -1000, 0.5f, true));
        }

        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Blocks all buttons for the 0.5 s in which the shop slides away and the revive popup returns
    /// to (0, 0).
    /// </summary>
    public IEnumerator CloseShop()
    {
        canclick = false;
        StartCoroutine(Move(Shop.transform, 0, -1000, 0.5f, true));
        StartCoroutine(Move(Shop_popup.transform, 0, 0, 0.5f, true));
        yield return new WaitForSeconds(0.5f);
        showshop = false;
        canclick = true;
    }

    /// <summary>
    /// The rebirth effect is placed by stage: below the player on stages 1 and 3 (stage 3 falls
    /// back to the camera if the player is gone), and at a fixed height left of the camera on
    /// stages 2 and 4. Other stage numbers spawn nothing, but still set isRebirth.
    /// </summary>
    public IEnumerator Rebirth()
    {
        MusicEffect.Instance.volume = 0f;
        SoundEffect.Instance.RebirthSound();
        if (gameMgr.curStage == 1)
        {
            Instantiate(Resources.Load("Prefabs/Rebirth"), new Vector3(player.transform.position.x, player.transform.position.y - 15, -2), Quaternion.identity);
        }
        if (gameMgr.curStage == 2)
        {
            Instantiate(Resources.Load("Prefabs/Rebirth"), new Vector3(camera.transform.position.x - 190, -175, -2), Quaternion.identity);
        }
        if (gameMgr.curStage == 3)
        {
            if (player)
            {
                Instantiate(Resources.Load("Prefabs/Rebirth"), new Vector3(player.transform.position.x, player.transform.position.y - 15, -2), Quaternion.identity);
            }
            else
            {
                Instantiate(Resources.Load("Prefabs/Rebirth"), new Vector3(camera.transform.position.x - 190, -180, -2), Quaternion.identity);
            }
        }
        if (gameMgr.curStage == 4)
        {
            Instantiate(Resources.Load("Prefabs/Rebirth"), new Vector3(camera.transform.position.x - 190, -160, -2), Quaternion.identity);
        }
        // Matches the 1.6 s FadeOut started by the revive button, so the fade and this wait end
        // together.
        yield return new WaitForSeconds(1.6f); // Wait Rebirth Animation!!
        isRebirth = true;
    }
    /// <summary>
    /// DiamondData carries the current length and combo into the uData, and the stage scene is then
    /// reloaded by its build index curStage.
    /// </summary>
    public void RestartDiamond()
    {
        DataMgr.Instance.uData.FirstPlay = false;
        DiamondData();
        Application.LoadLevel(gameMgr.curStage);
    }

    /// <summary>
    /// Clears the carried length and combo. Outside the endless level, play restarts from level 1,
    /// stage 1; on level 3 it restarts at the player's selected stage.
    /// </summary>
    public void RestartNormal()
    {
        DataMgr.Instance.uData.runCount++;
        NormalData();
        DataMgr.Instance.uData.FirstPlay = false;
        Achievements.resetCoinPerStage();
        Achievements.resetContinueCount();

        if (Level.Instance.currentLevel != 3)
        {
            Level.Instance.currentLevel = 1;
            Load.Instance.Stage(1);
        }
        else
        {
            Load.Instance.Stage(DataMgr.Instance.uData.playerSelectedStage);
        }
    }

    /// <summary>
    /// Does nothing after a loss. Pausing darkens the screen, stops time and slides the menu to (0,
    /// 0), which still works at timeScale 0 because Move uses realTime. Resuming fades the overlay
    /// out over 0.3 s and slides the menu to x -400.
    /// </summary>
    public void Pause()
    {
        if (gameMgr.getGameState() == GameState.LOST)
        {
            return;
        }

        if (pause == false)
        {
            FadeIn();
            Time.timeScale = 0;
            pause = true;
            StartCoroutine(Move(Pause_Menu.transform, 0, 0, 0.3f, true));
            EnableDisable(button_pause, false);
        }
        else
        {
            FadeOut(0.3f);
            pause = false;
            EnableDisable(button_pause, true);
            StartCoroutine(Move(Pause_Menu.transform, -400, 0, 0.3f, true));
            Time.timeScale = 1;
        }
    }

    // Go Home
    public void Home()
    {
        // Clears the session data, restores normal time in case the game was paused, and loads
        // scene 0.
        NormalData();
        Highscore.resetEndlessSessionData();
        Achievements.resetCoinPerStage();
        Achievements.resetContinueCount();
        DataMgr.Instance.uData.runCount++;
        Time.timeScale = 1;
        Application.LoadLevel(0);
    }

    // On Off Sound
    public void Sound()
    {
        // Toggles the saved sound setting based on SoundEffect's current Enable. SoundRender picks
        // its sprite from that same Enable.
        if (SoundEffect.Instance.Enable)
        {
            DataMgr.Instance.uData.SoundEnable = false;
        }
        else
        {
            DataMgr.Instance.uData.SoundEnable = true;
        }
    }
    /// <summary>
    /// Runs every Update and looks the buttons up by name each time. GameObject.Find returns only
    /// active objects, so it returns early while no active object named by MUSIC exists.
    /// </summary>
    private void SoundRender()
    {
        if (GameObject.Find(MUSIC) == false)
        {
            return;
        }
        SpriteRenderer sound = GameObject.Find(SOUND).GetComponent<SpriteRenderer>();
        if (SoundEffect.Instance.Enable)
        {
            sound.sprite = Resources.Load<Sprite>("GUI/Button/button_sound");
        }
        else
        {
            sound.sprite = Resources.Load<Sprite>("GUI/Button/button_sound_off");
        }
    }

    //On Off Music
    public void Music()
    {
        // Toggles MusicEffect directly; MusicRender shows the matching sprite on the next Update.
        if (MusicEffect.Instance.Enable)
        {
            MusicEffect.Instance.Enable = false;
        }
        else
        {
            MusicEffect.Instance.Enable = true;
        }
    }
    private void MusicRender()
    {
        if (GameObject.Find(MUSIC) == false)
        {
            return;
        }
        SpriteRenderer music = GameObject.Find(MUSIC).GetComponent<SpriteRenderer>();
        if (MusicEffect.Instance.Enable)
        {
            music.sprite = Resources.Load<Sprite>("GUI/Button/button_music");
        }
        else
        {
            music.sprite = Resources.Load<Sprite>("GUI/Button/button_music_off");
        }
    }

    /// <summary>
    /// Replaces the PLAY button under Detail_Score with a NEXT button. The new button copies the
    /// old one's position, sorting layer and order, and collider, so a press on it reaches the NEXT
    /// case in TouchUp.
    /// </summary>
    public void prepareForNextStage()
    {
        // 1 create gameObject for next_button.
        GameObject gameObj = new GameObject();

        // 2 prepare next_button's position.
        Transform replaceTransform = Detail_Score.transform.FindChild(PLAY);
        gameObj.transform.position = replaceTransform.transform.position;

        // 3 prepare next_button's image.
        Texture tex = (Texture)Resources.Load("GUI/Button/button_next");
        SpriteRenderer renderer = gameObj.AddComponent<SpriteRenderer>();
        // The sprite uses the texture's full size, a centred pivot and 1 pixel per unit, so one
        // texel spans one world unit.
        renderer.sprite = Sprite.Create((Texture2D)tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f), 1f);
        renderer.sortingOrder = replaceTransform.renderer.sortingOrder;
        renderer.sortingLayerName = replaceTransform.renderer.sortingLayerName;
        //4 prepare next_button's name.
        gameObj.name = NEXT;

        //5 prepare tag.
        gameObj.tag = ObjectTag.Gui;

        //6 prepare collider.
        BoxCollider collider = gameObj.AddComponent<BoxCollider>();
        collider.center = replaceTransform.GetComponent<BoxCollider>().center;
        collider.size = replaceTransform.GetComponent<BoxCollider>().size;

        //7 delete "play"
        UnityEngine.Object.Destroy(replaceTransform.gameObject);

        //8 link next_button to Details.
        gameObj.transform.parent = Detail_Score.transform;
    }

    public void DisableGameOver()
    {
        EnableDisable(Gameover_Menu, false);
    }
    public void DisableDetailScore()
    {
        EnableDisable(Detail_Score, false);
    }
    /// <summary>
    /// Unlike DisableDetailScore, this also hides the endless-mode dialog.
    /// </summary>
    public void disableDetailScore()
    {
        EnableDisable(Detail_Score, false);
        EnableDisable(endlessDialog.gameObject, false);
    }
    #region Fix Position Diamond
    /// <summary>
    /// Refreshes the counter from the saved diamonds, then places it pos units right of its parent
    /// plus size for each digit beyond the first. The checks run in order, so the last one that
    /// matches wins. Example: 250 diamonds with pos 325 and size 18 gives x = parent.x + 361. Below
    /// 10, x stays wherever it was.
    /// </summary>
    private void FixPositionDiamond(Transform transform, Number num, float pos, float size)
    {
        num.point = DataMgr.Instance.uData.Diamond;
        if (num.point >= 10)
        {
            transform.position = new Vector3(transform.parent.transform.position.x + pos + size, transform.position.y, transform.position.z);
        }
        if (num.point >= 100)
        {
            transform.position = new Vector3(transform.parent.transform.position.x + pos + (size * 2), transform.position.y, transform.position.z);
        }
        if (num.point >= 1000)
        {
            transform.position = new Vector3(transform.parent.transform.position.x + pos + (size * 3), transform.position.y, transform.position.z);
        }
        if (num.point >= 10000)
        {
            transform.position = new Vector3(transform.parent.transform.position.x + pos + (size * 4), transform.position.y, transform.position.z);
        }
    }

    /// <summary>
    /// Same digit shift as FixPositionDiamond, up to six digits, but it does not set num.point.
    /// </summary>
    private void FixPositionScore(Transform transform, Number num, float pos, float size)
    {
        if (num.point >= 10)
        {
            transform.position = new Vector3(transform.parent.transform.position.x + pos + size, transform.position.y, transform.position.z);
        }
        if (num.point >= 100)
        {
            transform.position = new Vector3(transform.parent.transform.position.x + pos + (size * 2), transform.position.y, transform.position.z);
        }
        if (num.point >= 1000)
        {
            transform.position = new Vector3(transform.parent.transform.position.x + pos + (size * 3), transform.position.y, transform.position.z);
        }
        if (num.point >= 10000)
        {
            transform.position = new Vector3(transform.parent.transform.position.x + pos + (size * 4), transform.position.y, transform.position.z);
        }
        if (num.point >= 100000)
        {
            transform.position = new Vector3(transform.parent.position.x + pos + (size * 5), transform.position.y, transform.position.z);
        }
    }
    #endregion

    // Total Score
    private IEnumerator totalScore()
    {
        // Runs once, from DetailScore. It counts distance, then combo, then coins into the shown
        // score, flashing ScoreEffect for one frame on each step.
        showscore = true;
        // Set Position Effect
        if (Distance_number.point == 0)
        {
            LightEffect.SetActive(true);
            // fix bug
            if (LightEffect.renderer.sortingLayerName != Detail_Score.transform.FindChild("background").renderer.sortingLayerName
                || LightEffect.renderer.sortingOrder != Detail_Score.transform.FindChild("background").renderer.sortingOrder)
            {
                LightEffect.renderer.sortingOrder = Detail_Score.transform.FindChild("background").renderer.sortingOrder - 1;
                LightEffect.renderer.sortingLayerName = Detail_Score.transform.FindChild("background").renderer.sortingLayerName;
            }
        }
        LightEffect.transform.position = Detail_Score.transform.position;
        if (ScoreEffect)
        {
            if (t == 0)
            {
                // Placed at a random spot within ±60 of the camera's x and about 20 below the
                // score, ±30.
                ScoreEffect.transform.position = new Vector3(Camera.main.transform.position.x + Random.Range(-60, 60), GameOver_score.transform.position.y - 20 + Random.Range(-30, 30), GameOver_score.transform.position.z);
                ScoreEffect.transform.parent = Detail_Score.transform;
            }
            SkeletonAnimation ske = ScoreEffect.GetComponent<SkeletonAnimation>();
            t += Time.fixedDeltaTime;
            if (t >= ske.state.GetCurrent(0).animation.duration)
            {
                t = 0;
            }
        }
        while (Distance_number.point < gameMgr.Lenght)
        {
            // Adds half the length per second, so the count takes about 2 s for any length.
            // Example: Lenght 300 at deltaTime 0.02 adds 3 per frame, 100 frames in all.
            Distance_number.point += gameMgr.Lenght * Time.deltaTime / 2;
            GameOver_scoreLogic.point = (int)((int)Distance_number.point * gameMgr.pointPerPixel);
            FixPositionScore(GameOver_score.transform, GameOver_scoreLogic, 0, 15);
            sound.audio.enabled = true;
            ScoreEffect.SetActive(true);
            yield return new WaitForEndOfFrame();
            ScoreEffect.SetActive(false);
        }
        // A combo count still at 0 means this is the first pass, so distance and score are snapped
        // to their exact values and the sound is stopped.
        if (comboJump_number.point == 0)
        {
            Distance_number.point = gameMgr.Lenght;
            GameOver_scoreLogic.point = (int)gameMgr.Lenght * gameMgr.pointPerPixel;
            sound.audio.enabled = false;
        }
        if (gameMgr.maxCombo != 0)
        {
            yield return new WaitForSeconds(1.5f);
            // Uses <=, so the count runs one step past maxCombo; the shown score then snaps to
            // the exact 5^maxCombo part.
            while (comboJump_number.point <= gameMgr.maxCombo)
            {
                // Adds maxCombo per second, so the combo count takes about one second.
                comboJump_number.point += gameMgr.maxCombo * Time.deltaTime;
                GameOver_scoreLogic.point = (int)((int)gameMgr.Lenght * gameMgr.pointPerPixel + Mathf.Pow(5, comboJump_number.point));
                FixPositionScore(GameOver_score.transform, GameOver_scoreLogic, 0, 15);
                ScoreEffect.SetActive(true);
                sound.audio.enabled = true;
                yield return new WaitForEndOfFrame();
                ScoreEffect.SetActive(false);
            }
            // Example: Lenght 120, pointPerPixel 2, maxCombo 3 gives 240 + 125 = 365.
            GameOver_scoreLogic.point = (int)((int)gameMgr.Lenght * gameMgr.pointPerPixel + Mathf.Pow(5, gameMgr.maxCombo));
        }
        if (Coin_number.point == 0)
        {
            sound.audio.enabled = false;
        }
        if (gameMgr.totalCoin() != 0)
        {
            yield return new WaitForSeconds(1.5f);
            while (Coin_number.point <= gameMgr.totalCoin())
            {
                int comboscore;
                if (gameMgr.maxCombo == 0)
                {
                    comboscore = 0;
                }
                else
                {
                    comboscore = (int)Mathf.Pow(5, gameMgr.maxCombo);
                }
                // Adds half the total coins per second, so the count takes about 2 s. After each
                // frame the display is reset to the full total, so the full total remains once the
                // loop ends.
                Coin_number.point += gameMgr.totalCoin() * Time.deltaTime / 2;
                GameOver_scoreLogic.point = (int)((int)gameMgr.Lenght * gameMgr.pointPerPixel + comboscore + Coin_number.point * gameMgr.pointPerCoin);
                FixPositionScore(GameOver_score.transform, GameOver_scoreLogic, 0, 15);
                ScoreEffect.SetActive(true);
                sound.audio.enabled = true;
                yield return new WaitForEndOfFrame();
                GameOver_scoreLogic.point = (int)gameMgr.Lenght * gameMgr.pointPerPixel + comboscore + gameMgr.totalCoin() * gameMgr.pointPerCoin;
                ScoreEffect.SetActive(false);

            }
            if (Coin_number.point > gameMgr.totalCoin())
            {
                sound.audio.enabled = false;
            }
        }
        // Yields at least one frame before the record check.
        yield return new WaitForSeconds(0);
        // The stamp appears only on the endless level, when GameOver found a new record.
        if (gameMgr.curLevel == 3 && reachNewRecord)
        {
            showHighscoreStamp();
        }
    }

    /// <summary>
    /// The stamp is parented to Detail_Score at local (92, 85), starts ten times larger, and is
    /// handed to Util.linearScale with 1 and 0.3f.
    /// </summary>
    private void showHighscoreStamp()
    {
        GameObject earnPopup = Instantiate(Resources.Load("Prefabs/NewRecord")) as GameObject;
        earnPopup.transform.parent = Detail_Score.transform;
        earnPopup.transform.localScale = new Vector3(10f, 10f, 1f);
        earnPopup.transform.localPosition = new Vector3(92f, 85f, 0f);
        StartCoroutine(Util.linearScale(1, 0.3f, earnPopup.transform));
    }

    #region Dido

    private Vector3 posDido()
    {
        // Example: Lenght 150 of maxLenght 300 puts the marker 100 units right of camera.x - 126,
        // at y 210.
        return new Vector3(posInCamera().x + (((gameMgr.Lenght / gameMgr.maxLenght) * 200)), posInCamera().y, posInCamera().z);
    }

    private Vector3 posInCamera()
    {
        // Fixed point for the marker on the camera's view: 126 left of its x, y 210, z -4.
        return new Vector3(camera.transform.position.x - 126, 210, -4);
    }
    #endregion

    #region Combo
    /// <summary>
    /// Setting a new value puts the label above the player on the GUI layer at order 7. Setting the
    /// same non-zero value eases it 10% of the way per fixed step toward (camera.x - 200, ComboY,
    /// -2). A value of 0 repeated leaves it in place.
    /// </summary>
    int ComboEffect
    {
        get
        {
            return Combo_effect.combo;
        }
        set
        {
            if (Combo_effect.combo != value)
            {
                Combo_effect.combo = value;
                Combo.transform.position = ComboPos(player);
                Combo.renderer.sortingLayerName = "GUI";
                Combo.renderer.sortingOrder = 7;
            }
            else if (Combo_effect.combo != 0)
            {
                Combo.transform.position = Vector3.Lerp(Combo.transform.position, new Vector3(Camera.main.transform.position.x - 200, ComboY, -2), 0.1f);
            }
        }
    }
    Vector3 ComboPos(GameObject obj)
    {
        // Half the renderer's bounds height plus 20 units above the object's position, at z -2.
        return new Vector3(obj.transform.position.x, obj.transform.position.y + obj.renderer.bounds.size.y / 2 + 20, -2);
    }
    void YComBo()
    {
        // The settled combo label sits at y 200 on stage 2 and at y 100 on every other stage.
        if (gameMgr.curStage == 2)
        {
            ComboY = 200;
        }
        else
        {
            ComboY = 100;
        }
    }
    #endregion

    public void setScreenSwitcher(AbstractSceneSwitcher switcher)
    {
        sceneSwitcher = switcher;
    }

    /// <summary>
    /// Each call instantiates a new "Sceneblack" overlay, fading it from 0 to 0.8 opacity over 1 s,
    /// and replaces the black reference. The last fade-out is done with, so FixedUpdate leaves the
    /// new overlay alone until FadeOut fades it.
    /// </summary>
    private void FadeIn()
    {
        this.fade = null;
        // The overlay is centred on the camera's x at y 0. Order 1 keeps it under the menus until
        // other steps raise it.
        black = Instantiate(Resources.Load("Prefabs/Scene/SceneBlack"), new Vector2(camera.transform.position.x, 0), Quaternion.identity) as GameObject;
        black.transform.name = "Sceneblack";
        black.GetComponent<SpriteRenderer>().sortingLayerName = "GUI";
        black.GetComponent<SpriteRenderer>().sortingOrder = 1;
        Fade fade = black.AddComponent<Fade>();
        fade.setDstOpacity(0.8f);
        fade.setSrcOpacity(0f);
        fade.setDuration(1f);
    }
    /// <summary>
    /// FadeOut works on the overlay found by name, which is the one FadeIn created. It does nothing
    /// without an overlay or a Fade component, and stores the Fade it finds so FixedUpdate can
    /// destroy the overlay when done.
    /// </summary>
    public void FadeOut(float duration)
    {
        GameObject black = GameObject.Find("Sceneblack");
        if (black == null)
        {
            return;
        }
        fade = black.GetComponent<Fade>();
        if (fade == null)
        {
            return;
        }
        // Restarts the same Fade, now running from 0.8 to 0 opacity over the given duration.
        fade.resetTime();
        fade.setDstOpacity(0f);
        fade.setSrcOpacity(0.8f);
        fade.setDuration(duration);
    }

    #region Reset Score
    void NormalData()
    {
        // A normal restart or going home starts the next run with no carried length or combo.
        DataMgr.Instance.uData.Lenght = 0;
        DataMgr.Instance.uData.Combo = 0;
    }
    void DiamondData()
    {
        // A revive carries the run's length and best combo into the reloaded scene through the
        // saved data.
        DataMgr.Instance.uData.Lenght = gameMgr.Lenght;
        DataMgr.Instance.uData.Combo = gameMgr.maxCombo;
    }

    // Get Audio Sound vs Object
    AudioSource Audio(string name)
    {
        // Looks up an AudioSource by object name; nothing in this class calls it.
        return GameObject.Find(name).GetComponent<AudioSource>();
    }

    #endregion

    private void InstanceScore()
    {
        // ScoreEffect is drawn at order 9, above LightEffect at 6, on the GUI layer. Both start
        // inactive.
        ScoreEffect = (GameObject)Instantiate(Resources.Load("Prefabs/ScoreEffect"), new Vector3(0f, 0f, 0), Quaternion.identity);
        ScoreEffect.name = "ScoreEffect";
        ScoreEffect.renderer.sortingLayerName = "GUI";
        ScoreEffect.renderer.sortingOrder = 9;
        ScoreEffect.SetActive(false);
        LightEffect = (GameObject)Instantiate(Resources.Load("Prefabs/LightEffect"), new Vector3(0f, 0f, 0), Quaternion.identity);
        LightEffect.name = "LightEffect";
        LightEffect.renderer.sortingLayerName = "GUI";
        LightEffect.renderer.sortingOrder = 6;
        LightEffect.SetActive(false);
    }

    private void showAchievements()
    {
        // The close handler is registered each time the panel opens and removed in
        // hideAchievements, so exactly one subscription is active while it is open.
        this.registerClickHandler();

        this.achievements = GameObject.FindGameObjectWithTag(ObjectTag.Achievements);
        for (int i = 0, childCount = this.achievements.transform.childCount; i < childCount; ++i)
        {
            this.achievements.transform.GetChild(i).gameObject.SetActive(true);
        }
        Vector2 target = Main.ACHIEVEMENTS_POS_RIGHT;
        // The panel starts off to the right of the camera and slides to the centre over 0.5 s,
        // while Detail_Score slides out to x -850.
        achievements.transform.position = new Vector3(Camera.main.transform.position.x + target.x, target.y, 0);

        EventHandler script = this.achievements.GetComponent<EventHandler>();
        script.updateProgressFont();
        script.changeSortingLayer();

        target = Main.ACHIEVEMENTS_POS_CENTER;
        StartCoroutine(Util.Move(this.achievements.transform, Camera.main.transform.position.x + target.x, target.y, 0.5f));

        Drag dragScript = this.achievements.GetComponentInChildren<Drag>();
        dragScript.scrollToTop();
        dragScript.maintainXPosition();

        StartCoroutine(Util.Move(Detail_Score.transform, -850, 20, 0.5f));
        // Marking achievements as viewed stops DetailScore from popping up the exclamation mark
        // again.
        DataMgr.Instance.uData.isAchievementsViewed = true;
        exclaimation.transform.localScale = new Vector3(0f, 0f, 0f);
    }

    private void hideAchievements()
    {
        // Reverses showAchievements: the panel slides back to the right and Detail_Score returns
        // to (0, 20).
        Vector2 target = Main.ACHIEVEMENTS_POS_RIGHT;
        StartCoroutine(Util.Move(this.achievements.transform, Camera.main.transform.position.x + target.x, target.y, 0.5f));
        this.unregisterClickHandler();
        StartCoroutine(Util.Move(Detail_Score.transform, 0, 20, 0.5f));
    }

    private void onCloseButtonClicked()
    {
        this.hideAchievements();
    }
    private void registerClickHandler()
    {
        this.achievements.GetComponent<EventHandler>().CloseButtonClicks += this.achievementsClickHandler;
    }

    private void unregisterClickHandler()
    {
        this.achievements.GetComponent<EventHandler>().CloseButtonClicks -= this.achievementsClickHandler;
    }

    private void onLoadShop()
    {
        // Created hidden at the origin; Update moves it onto the camera while the store connects.
        shopLoad = Instantiate(Resources.Load("Prefabs/ShopLoad"), Vector3.zero, Quaternion.identity) as GameObject;
         EnableDisable(shopLoad, false);
    }

    private string getStageString()
    {
        // Builds the same stage label format used for the coin event in GameOver.
        return string.Format(GoogleAnalytics.LABEL_STAGE, gameLogic.getStage(), gameMgr.curLevel);
    }

    private void track(string category, string action, string label)
    {
        // Creates the analytics object from its prefab when none exists, then sends the event with
        // a value of 1.
        if (GoogleAnalytics.instance == null)
        {
            Instantiate(Resources.Load("Prefabs/GA"));
        }
        GoogleAnalytics.instance.trackEvent(category, action, label, 1L);
    }
}
