/*
 * Runs the main menu scene. Start finds scene objects by name, subscribes onClicked to each
 * button's Clicks event, collects the menu buttons and logo in menuComponents, and makes sure a
 * persistent Achievements panel and a StoreEvents object exist. onClicked dispatches on which
 * button sent the click. Each panel (achievements, highscores, shop, map) opens through a
 * coroutine that first shrinks the menu components, waits MENU_COMPONENTS_SCALE_DURATION, and then
 * slides the panel in. Any close button runs showMainMenu, which slides every panel back to the
 * right and grows the menu again. Clicks are ignored while the menu is shrinking or growing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Main : MonoBehaviour, ISceneSwitchable {
  private const string Achievements_b = "Achieve";
  private const string Classic = "Classic";
  private const string Endless = "Endless";
  private const string HighScore = "Highscore";
  private const string Setting = "Setting";
  private const string Music_bt = "Music";
  private const string Quit = "Quit";
  private const string Sound_bt = "Sound";

  private const string ACHIEVEMENTS = "Achievements";

  private const string MAIN_MENU = "MainMenu";
  private const string ACHIEVEMENTS_BUTTON = "achievements";

  private const string SHOP_BUTTON = "shop";

  private const string CLASSIC_BUTTON = "classic";
  private const string ENDLESS_BUTTON = "endless";
  private const string MUSIC_BUTTON = "music";
  private const string RANKING_BUTTON = "ranking";
  private const string SETTINGS_BUTTON = "settings";
  private const string SOUND_BUTTON = "sound";
  private const string LOGO = "main_logo";

  private const string BACK_BUTTON = "back_button";
  private const string TITLE = "title";

  private const string MAP_BG = "map_bg";

  private const string SHOPCLOSE_BUTTON = "Button_Close";

  private const float MENU_COMPONENTS_SCALE_DURATION = 0.5f;
  private const string MAP = "Map";
  private const string STAGES = "Stages";
  /// <summary>
  /// The achievements panel rests at the CENTER position while shown. The RIGHT position is where
  /// it is parked when hidden, and the highscores and shop panels are parked there too.
  /// </summary>
  public static readonly Vector2 ACHIEVEMENTS_POS_CENTER = new Vector2(-36f, 0f);
  public static readonly Vector2 ACHIEVEMENTS_POS_RIGHT = new Vector2(850, 0f);

  //shop, highscore
  private const string HIGHSCORES = "Highscores";

  private const string SHOP = "Shop";

  public GameObject mainMenu;
  /// <summary>
  /// Positions the music and sound toggles slide to when the settings button expands them.
  /// Collapsing sends both back to the settings button's position.
  /// </summary>
  public Vector3 musicTargetPosition = new Vector3(-342, 0, 0);
  public Vector3 soundTargetPosition = new Vector3(-342, -90, 0);

  private AbstractSceneSwitcher switcher;

  [HideInInspector]
  public bool isAchievementsShowing = false;

  private GameObject achievements;

  private Ray ray;
  private RaycastHit hit;
  private Transform button;

  private GameObject map;
  private GameObject achievementsButton;
  private GameObject shopButton;

  private GameObject classicButton;
  private GameObject endlessButton;
  private GameObject musicButton;
  private GameObject rankingButton;
  private GameObject settingsButton;
  private GameObject soundButton;
  private GameObject logo;

  /// <summary>
  /// The buttons and the logo that shrink and grow together. The shop close button is not in this
  /// list, so it keeps its scale.
  /// </summary>
  private List<GameObject> menuComponents;
  private GameObject backButton;
  private GameObject title;
  private GameObject stages;

  private SpriteRenderer mapBgRenderer;
  private Toogle musicToogle;
  private Toogle soundToogle;

  /// <summary>
  /// True while the music and sound toggles are spread out from the settings button.
  /// </summary>
  private bool expanded = false;

  /// <summary>
  /// Set by hideMenuComponents and showMenuComponents for the length of their animation. onClicked
  /// returns early while it is true.
  /// </summary>
  private bool isMenuComponentsScaling = false;

  // 將原本通過EventHandler註冊的Handler保存下來，以便在併這邊刪掉也可以確保離開這個scene之後註冊也會被移除
  private EventHandler.OnCloseButtonClicked achievementsClickHandler;

  /// <summary>
  /// Delegate subscribed in Start to the Highscores panel's CloseButtonClicks.
  /// </summary>
  private HighscoresHandler.OnCloseButtonClicked highscoresClickHandler;

  // shop , highscore
  private GameObject highscores;

  private GameObject shop;

  private GameObject shopCloseButton;

  private void OnGUI() {
    GUI.enabled = true;

    if (switcher != null) {
      return;
    }
  }

  // Use this for initialization
  private void Start() {
    // Fixes the frame rate at 60 and the resolution at 800x480 full screen, which the hard-coded
    // slide positions below are laid out for.
    Application.targetFrameRate = 60;
    Screen.SetResolution(800, 480, true);

    menuComponents = new List<GameObject>();
    var resourceMgr = Singleton<ResourcesManager>.Instance;
    mapBgRenderer = GameObject.Find(Main.MAP_BG).GetComponent<SpriteRenderer>();
    mapBgRenderer.enabled = true;

    // The map background starts fully transparent. dim fades it in, and showMainMenu checks this
    // alpha to decide whether to fade it out again.
    var color = mapBgRenderer.material.color;
    color.a = 0.0f;
    mapBgRenderer.material.color = color;

    achievements = GameObject.FindGameObjectWithTag(ObjectTag.Achievements);

    // 從某個scene跳到這個scene時，因為原本的Achievement會被移除，所以需要載入一個新的Achievement
    if (achievements == null) {
      achievements = Instantiate(Resources.Load("Prefabs/Achievements/Achievements")) as GameObject;
    }

    // Keeps the panel alive across scene loads, which is why Start first looks for an existing one
    // by tag.
    DontDestroyOnLoad(achievements);

    // 進到這個場景時把Achievement註冊的這邊的handler記錄下來，離開時再拿掉
    achievementsClickHandler = this.onCloseButtonClicked;
    achievements.GetComponent<EventHandler>().unregisterDelegate();
    // Subscribing through the stored field lets unregisterClickHandler remove exactly this
    // delegate with -= before the scene changes.
    achievements.GetComponent<EventHandler>().CloseButtonClicks += achievementsClickHandler;

    //main menu display
    mainMenu = GameObject.Find(Main.MAIN_MENU);

    achievementsButton = GameObject.Find(Main.ACHIEVEMENTS_BUTTON);
    achievementsButton.GetComponent<ButtonState>().Clicks += this.onClicked;
    menuComponents.Add(achievementsButton);

    //shop popup
    shop = GameObject.Find(Main.SHOP);

    shopButton = GameObject.Find(Main.SHOP_BUTTON);
    shopButton.GetComponent<ButtonState>().Clicks += this.onClicked;
    menuComponents.Add(shopButton);

    shopCloseButton = GameObject.Find(Main.SHOPCLOSE_BUTTON);
    shopCloseButton.GetComponent<ButtonState>().Clicks += this.onClicked;
    Debug.Log(shopCloseButton.transform.position);

    classicButton = GameObject.Find(Main.CLASSIC_BUTTON);
    classicButton.GetComponent<ButtonState>().Clicks += this.onClicked;
    menuComponents.Add(classicButton);

    endlessButton = GameObject.Find(Main.ENDLESS_BUTTON);
    endlessButton.GetComponent<ButtonState>().Clicks += this.onClicked;
    menuComponents.Add(endlessButton);

    musicButton = GameObject.Find(Main.MUSIC_BUTTON);
    // The music and sound buttons carry a Toogle instead of a ButtonState, but they raise the same
    // Clicks callback.
    musicToogle = musicButton.GetComponent<Toogle>();
    musicToogle.Clicks += this.onClicked;
    menuComponents.Add(musicButton);

    rankingButton = GameObject.Find(Main.RANKING_BUTTON);
    rankingButton.GetComponent<ButtonState>().Clicks += this.onClicked;
    menuComponents.Add(rankingButton);

    settingsButton = GameObject.Find(Main.SETTINGS_BUTTON);
    settingsButton.GetComponent<ButtonState>().Clicks += this.onClicked;
    menuComponents.Add(settingsButton);

    soundButton = GameObject.Find(Main.SOUND_BUTTON);
    soundToogle = soundButton.GetComponent<Toogle>();
    soundToogle.Clicks += this.onClicked;
    menuComponents.Add(soundButton);

    // Endless mode stays disabled until the user data records isExplorerAchieved.
    ButtonState buttonState = endlessButton.GetComponent<ButtonState>();
    if (!Singleton<DataMgr>.Instance.uData.isExplorerAchieved) {
      buttonState.disable();
    } else {
      buttonState.normalize();
    }

    logo = GameObject.Find(Main.LOGO);
    // The logo gets no click handler. It is listed only so it shrinks and grows with the buttons.
    menuComponents.Add(logo);

    map = GameObject.Find(Main.MAP);
    stages = GameObject.Find(Main.STAGES);
    title = GameObject.Find(Main.TITLE);
    backButton = GameObject.Find(Main.BACK_BUTTON);

    highscores = GameObject.Find(Main.HIGHSCORES);

    highscoresClickHandler = this.onHighscoresCloseButtonClicked;
    highscores.GetComponent<HighscoresHandler>().CloseButtonClicks += highscoresClickHandler;

    // IAP names the object "StoreEvents" and keeps it across loads, so on later visits to this
    // scene the Find succeeds and no second store is created.
    if (!GameObject.Find("StoreEvents")) {
      this.IAP();
    }

    this.showAds();
  }

  // Update is called once per frame
  private void Update() {
  }

  private void onCloseButtonClicked() {
    StartCoroutine(this.showMainMenu());
  }

  private void onHighscoresCloseButtonClicked() {
    StartCoroutine(this.showMainMenu());
  }

  /// <summary>
  /// Compares the sender by reference with each stored button. Each check is a separate if, so only
  /// the branch for the matching object runs.
  /// </summary>
  private void onClicked(GameObject btn) {
    if (isMenuComponentsScaling) {
      return;
    }

    if (btn == achievementsButton) {
      StartCoroutine(this.showAchievement());
    }

    if (btn == classicButton) {
      goToFirstLevelFirstStage();
    }

    if (btn == endlessButton) {
      StartCoroutine(this.showMap());
    }

    if (btn == musicButton) {
      // Only flips the flag. MusicEffect.Update applies it to the AudioSource and saves it to user
      // data every frame.
      MusicEffect.Instance.Enable = !MusicEffect.Instance.Enable;
    }

    if (btn == rankingButton) {
      StartCoroutine(this.showHighscores());
    }
    if (btn == shopButton) {
      StartCoroutine(this.showShop());
    }

    // Starts the shop's own close animation and the return to the main menu at the same time.
    if (btn == this.shopCloseButton) {
      StartCoroutine(ShopLogic.instance.CloseShopPack());
      StartCoroutine(this.showMainMenu());
    }

    if (btn == settingsButton) {
      SmoothDamp musicPosition = musicButton.GetComponent<SmoothDamp>();
      SmoothDamp soundPosition = soundButton.GetComponent<SmoothDamp>();

      // If the toggles are expanded, both collapse onto the settings button. Otherwise they spread
      // to their target positions. The flag is then flipped.
      if (expanded) {
        musicPosition.moveTo(settingsButton.transform.position);
        soundPosition.moveTo(settingsButton.transform.position);
      } else {
        musicPosition.moveTo(musicTargetPosition);
        soundPosition.moveTo(soundTargetPosition);
      }

      expanded = !expanded;
    }

    if (btn == soundButton) {
      // Writes straight to user data. SoundEffect.Update reads it back every frame.
      Singleton<DataMgr>.Instance.uData.SoundEnable = !Singleton<DataMgr>.Instance.uData.SoundEnable;
    }
  }

  /// <summary>
  /// Hides the menu and removes the achievements close handler, because the achievements object
  /// outlives this scene. It then hands control to the Intro switcher (switchScene, then
  /// beginFrame), resets the per-stage coin count and starts at level 1.
  /// </summary>
  private void goToFirstLevelFirstStage() {
    mainMenu.SetActive(false);
    this.unregisterClickHandler();
    switcher = gameObject.GetComponent<Intro>();
    switcher.switchScene();
    switcher.beginFrame();

    Achievements.resetCoinPerStage();
    Singleton<Level>.Instance.currentLevel = 1;
  }

  public void prepareForNextStage() {
  }

  public void setScreenSwitcher(AbstractSceneSwitcher switcher) {
    this.switcher = switcher;
  }

  /// <summary>
  /// hideMenuComponents runs in parallel, and this coroutine waits the same 0.5 s before sliding
  /// the shop in, so the shop only moves once the menu has shrunk.
  /// </summary>
  private IEnumerator showShop() {
    StartCoroutine(this.hideMenuComponents());
    yield return new WaitForSeconds(Main.MENU_COMPONENTS_SCALE_DURATION);
    this.moveShopToLeft();
  }

  private void moveShopToLeft() {
    // Slides the shop to the origin (0, 0) over 0.5 s.
    StartCoroutine(Util.Move(shop.transform, Vector2.zero.x, Vector2.zero.y, 0.5f));
  }

  private IEnumerator showHighscores() {
    StartCoroutine(this.hideMenuComponents());
    yield return new WaitForSeconds(Main.MENU_COMPONENTS_SCALE_DURATION);
    this.moveHighscoresToLeft();
  }

  private void moveShopsToRight() {
    StartCoroutine(Util.Move(shop.transform, ACHIEVEMENTS_POS_RIGHT.x, ACHIEVEMENTS_POS_RIGHT.y, 0.5f));
  }

  private void moveHighscoresToLeft() {
    StartCoroutine(Util.Move(highscores.transform, Vector2.zero.x, Vector2.zero.y, 0.5f));
    highscores.GetComponent<HighscoresHandler>().show();
  }

  private void moveHighscoresToRight() {
    StartCoroutine(Util.Move(highscores.transform, ACHIEVEMENTS_POS_RIGHT.x, ACHIEVEMENTS_POS_RIGHT.y, 0.5f));
    highscores.GetComponent<HighscoresHandler>().hide();
  }

  /// <summary>
  /// Activates the panel and each of its direct children, and refreshes the progress font and
  /// sorting layer before the menu shrinks and the panel slides in.
  /// </summary>
  private IEnumerator showAchievement() {
    achievements.SetActive(true);
    var childCount = achievements.transform.childCount;
    for (var i = 0; i < childCount; i++) {
      achievements.transform.GetChild(i).gameObject.SetActive(true);
    }
    var handler = achievements.GetComponent<EventHandler>();
    handler.updateProgressFont();
    handler.changeSortingLayer();
    StartCoroutine(this.hideMenuComponents());
    yield return new WaitForSeconds(Main.MENU_COMPONENTS_SCALE_DURATION);
    this.moveAchievementsToLeft();
  }

  /// <summary>
  /// Sends all four panels and the stage map to the right, whichever one is open. It fades the
  /// background out only if dim left it non-transparent, and shrinks the back button and title.
  /// After 0.5 s it clears isAchievementsShowing and grows the menu back.
  /// </summary>
  public IEnumerator showMainMenu() {
    this.moveAchievementsToRight();
    this.moveHighscoresToRight();
    this.moveShopsToRight();
    this.moveMapToRight();

    if (mapBgRenderer.material.color.a != 0.0f) {
      this.unDim();
    }

    StartCoroutine(Util.swingInScale(0.0f, Main.MENU_COMPONENTS_SCALE_DURATION, backButton.transform));
    StartCoroutine(Util.swingInScale(0.0f, Main.MENU_COMPONENTS_SCALE_DURATION, title.transform));
    yield return new WaitForSeconds(Main.MENU_COMPONENTS_SCALE_DURATION);

    this.isAchievementsShowing = false;

    StartCoroutine(this.showMenuComponents());
  }

  /// <summary>
  /// Once the menu has shrunk, fades the background in, slides the stages to x = -283, and grows
  /// the back button and title to full scale.
  /// </summary>
  public IEnumerator showMap() {
    StartCoroutine(this.hideMenuComponents());
    yield return new WaitForSeconds(Main.MENU_COMPONENTS_SCALE_DURATION);
    this.dim();
    this.moveMapToLeft();

    StartCoroutine(Util.swingOutScale(1.0f, Main.MENU_COMPONENTS_SCALE_DURATION, backButton.transform));
    StartCoroutine(Util.swingOutScale(1.0f, Main.MENU_COMPONENTS_SCALE_DURATION, title.transform));
  }

  /// <summary>
  /// Shrinks every menu component to scale 0 over 0.5 s, keeping isMenuComponentsScaling true for
  /// that time.
  /// </summary>
  private IEnumerator hideMenuComponents() {
    this.isMenuComponentsScaling = true;
    foreach (GameObject obj in menuComponents) {
      StartCoroutine(Util.swingInScale(0.0f, Main.MENU_COMPONENTS_SCALE_DURATION, obj.transform));
    }
    yield return new WaitForSeconds(Main.MENU_COMPONENTS_SCALE_DURATION);
    this.isMenuComponentsScaling = false;
  }

  private IEnumerator showMenuComponents() {
    this.isMenuComponentsScaling = true;
    foreach (GameObject obj in menuComponents) {
      StartCoroutine(Util.swingOutScale(1.0f, Main.MENU_COMPONENTS_SCALE_DURATION, obj.transform));
    }
    yield return new WaitForSeconds(Main.MENU_COMPONENTS_SCALE_DURATION);
    this.isMenuComponentsScaling = false;
  }

  private void moveAchievementsToLeft() {
    // Snapping to the right-hand position first makes the panel always slide in from the right,
    // wherever it was left.
    achievements.transform.position = ACHIEVEMENTS_POS_RIGHT;
    StartCoroutine(Util.Move(achievements.transform, ACHIEVEMENTS_POS_CENTER.x, ACHIEVEMENTS_POS_CENTER.y, 0.5f));
    this.isAchievementsShowing = true;

    // Resets the scroll list to its top each time the panel opens.
    var handler = achievements.GetComponentInChildren<Drag>();
    handler.scrollToTop();
    handler.maintainXPosition();
  }

  private void moveAchievementsToRight() {
    StartCoroutine(Util.Move(achievements.transform, ACHIEVEMENTS_POS_RIGHT.x, ACHIEVEMENTS_POS_RIGHT.y, 0.5f));
  }

  private void moveMapToLeft() {
    // The stage map sits at x = -283 when shown and at x = 570 (moveMapToRight) when hidden.
    StartCoroutine(Util.Move(this.stages.transform, -283, 0, 0.5f));
  }

  private void moveMapToRight() {
    StartCoroutine(Util.Move(this.stages.transform, 570, 0, 0.5f));
  }

  private void dim() {
    // Fades the map background's alpha from 0 to 1 over 0.5 s. unDim reverses it.
    StartCoroutine(Util.fade(0.0f, 1.0f, 0.5f, this.mapBgRenderer));
  }

  private void unDim() {
    StartCoroutine(Util.fade(1.0f, 0.0f, 0.5f, this.mapBgRenderer));
  }

  private void unregisterClickHandler() {
    achievements.GetComponent<EventHandler>().CloseButtonClicks -= achievementsClickHandler;
  }

  private void showAds() {
    var ads = GameObject.Find("Ads").GetComponent<Ads>();
    // If no ad is cached under "Main", this visit only caches one. A later visit that finds the
    // cache shows it.
    if (!ads.hasCache("Main")) {
      ads.Cache("Main");
    }
    else {
      ads.showAds("Main");
    }
  }

  private void IAP() {
    // Creates the store object at the origin and gives it the exact name Start searches for. It
    // adds a Store component and keeps the object across scene loads.
    GameObject storeEvents = Instantiate(Resources.Load("Prefabs/StoreEvents"), Vector3.zero, Quaternion.identity) as GameObject;
    storeEvents.name = "StoreEvents";
    storeEvents.AddComponent<Store>();
    DontDestroyOnLoad(storeEvents);
  }
}
