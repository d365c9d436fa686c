/*
 * Holds the player's progress and settings, written and read as XML by DataMgr. XmlSerializer uses
 * the public fields and the parameterless constructor. Fields marked XmlIgnore are never written,
 * so after each load they hold their initializer values and serve as per-session state. A saved
 * field with no element in the stored XML keeps its initializer value.
 */
using System;
using System.Xml.Serialization;

[Serializable]
public class UserData
{
    public float totalLength = 0f;
    public int Shield = 1;
    
    [XmlIgnore] public int coinsPerStage = 0;
    [XmlIgnore] public int completedStage = 0;
    
    /// <summary>
    /// Read by Highscore.saveScore, which records a best endless score only when this is 3.
    /// </summary>
    [XmlIgnore] public int currentLevel = 1;    
    
    public int deadBySeaLion2 = 0;
    public int deadOn4thStage = 0;
    public int deadOn3rdStage = 0;
    public int spiderKillsStage1Level2 = 0;
    
    [XmlIgnore] public int continueCount = 0;
    
    public int runCount = 0;
    public int continuousCloudJump = 0;
    [XmlIgnore] public int jumpedCloud = 0;

    // will set back to false everytime start game
    [XmlIgnore] public bool isInit = false;

    [XmlIgnore] public float Lenght = 0f;
    [XmlIgnore] public int currentStage = 1;
    [XmlIgnore] public int Combo = 0;

    /// <summary>
    /// Has no initializer, so new players start with 0.
    /// </summary>
    public int Diamond;
    
    public int fbSharingCount = 0;
    
    // flags
    public bool isFastRunnerAchieved = false;
    public bool isFastRunnerClaimed = false;
    
    public bool isSprinterAchieved = false;
    public bool isSprinterClaimed = false;
    
    public bool isRollingMeatballAchieved = false;
    public bool isRollingMeatballClaimed = false;
    
    public bool isNavigatorAchieved = false;
    public bool isNavigatorClaimed = false;
    
    public bool isGoldHungerAchieved = false;
    public bool isGoldHungerClaimed = false;
    
    public bool isTreasureCollectorAchieved = false;
    public bool isTreasureCollectorClaimed = false;
    
    public bool isMyPreciousAchieved = false;
    public bool isMyPreciousClaimed = false;    
    
    public bool isExplorerAchieved = false;
    public bool isExplorerClaimed = false;

    public bool isDangerSeekerAchieved = false;
    public bool isDangerSeekerClaimed = false;
    
    public bool isCrashAndFallAchieved = false;
    public bool isCrashAndFallClaimed = false;
    
    public bool isBurialAtSeaAchieved = false;
    public bool isBurialAtSeaClaimed = false;
    
    public bool isStomperOf8LegsAchieved = false;
    public bool isStomperOf8LegsClaimed = false;
    
    public bool isCheatDeathAchieved = false;
    public bool isCheatDeathClaimed = false;
    
    public bool isCatchMeIfDeathCanAchieved = false;
    public bool isCatchMeIfDeathCanClaimed = false;
    
    public bool isProDidoRunnerAchieved = false;
    public bool isProDidoRunnerClaimed = false;
    
    public bool isCloudWalkerAchieved = false;
    public bool isCloudWalkerClaimed = false;
    
    public bool isSocialDidoAchieved = false;
    public bool isSocialDidoClaimed = false;

    // dialog flags
    public bool isDoubleJumpDialogDisplayed = false;
    public bool isEndlessModeDialogDisplayed = false;
    /// <summary>
    /// Defaults to true, unlike the other dialog flags.
    /// </summary>
    public bool isAchievementsViewed = true;
    
    // endless mode
    public float classicScore = 0f;
    public float endlessStage1Score = 0f;    
    public float endlessStage2Score = 0f;    
    public float endlessStage3Score = 0f;    
    public float endlessStage4Score = 0f;    
    
    /// <summary>
    /// Compared with endlessScore by Highscore.saveScore and truncated to int when it is higher.
    /// </summary>
    [XmlIgnore] public float currentScore = 0f;  
    /// <summary>
    /// This and the next two session counters are zeroed by Highscore.resetEndlessSessionData.
    /// </summary>
    [XmlIgnore] public float currentEndlessSessionDistance = 0f;
    [XmlIgnore] public int currentEndlessSessionCombo = 0;
    [XmlIgnore] public int currentEndlessSessionCoin = 0;
    [XmlIgnore] public float endlessDistanceForGa = 0f;
    /// <summary>
    /// The value Highscore.postScore sends to Facebook.
    /// </summary>
    public int endlessScore = 0;
   
    [XmlIgnore] public bool hasJumpedToPortal = false;
    
    [XmlIgnore] public int playerSelectedStage = 0;
    
    public int Coin = 0;
    
    public int DoubleCoinLevel = 0;
    public int MagnetLevel = 0;
    public int ShieldLevel = 0;
    public int SpeedUpLevel = 0;
    public bool FirstPlay = true;
    public bool SoundEnable = true;
    public bool MusicEnable = true;
    
    /// <summary>
    /// Saved like the upgrade levels, so once a save exists the stored values override these
    /// initializers. Changing an initializer affects only players with no stored value.
    /// </summary>
    public float Speed = 1000;
    public float SpeedDuration = 3;
    
    public float ShieldDuration = 10;
    public float MagnetDuration = 10;
    public float MagnetRadius = 0.8f;
    public float DoubleCoinDuration = 10;
    public float TransmuteCoinToDiamondRate = 0;
}
