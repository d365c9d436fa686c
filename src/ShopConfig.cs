/*
 * Fills the shop screen from saved user data: coin and diamond totals, and for each of four
 * power-ups the price and description of its next upgrade plus a status bar sprite for its current
 * level. Awake publishes the component through the static instance, and SetData redraws all six
 * parts from the levels it reads on that call. Each power-up's level, 0 to 4, picks one case, and
 * that case also writes that level's stat into user data, so showing the shop is what applies an
 * upgrade. Only the current level's stat is written; stats set at lower levels keep whatever user
 * data already holds.
 */
using UnityEngine;

public class ShopConfig : MonoBehaviour
{
    /// <summary>
    /// Prices for the four upgrade steps: step n is offered while the level is n minus 1, so at
    /// level 2 the shown price is 2500 and at level 4 none is offered.
    /// </summary>
    const int DoubleCoin_CostUp_1 = 1000;
    const int DoubleCoin_CostUp_2 = 2000;
    const int DoubleCoin_CostUp_3 = 2500;
    const int DoubleCoin_CostUp_4 = 5000;

    /// <summary>
    /// Descriptions paired with the prices above by step number; the newline breaks the line inside
    /// the TextMesh.
    /// </summary>
    const string DoubleCoin_TextUp_1 = "Duration +5s";
    const string DoubleCoin_TextUp_2 = "Chance to \n get Diamond";
    const string DoubleCoin_TextUp_3 = "Duration +10s";
    const string DoubleCoin_TextUp_4 = "More chance \nto get Diamond";

    /// <summary>
    /// Magnet and shield share the same price ladder of 900, 1800, 2600 and 3600.
    /// </summary>
    const int Magnet_CostUp_1 = 900;
    const int Magnet_CostUp_2 = 1800;
    const int Magnet_CostUp_3 = 2600;
    const int Magnet_CostUp_4 = 3600;

    const string Magnet_TextUp_1 = "Radius +20";
    const string Magnet_TextUp_2 = "Duration +3s";
    const string Magnet_TextUp_3 = "Radius +40";
    const string Magnet_TextUp_4 = "Duration +6s";

    const int Shield_CostUp_1 = 900;
    const int Shield_CostUp_2 = 1800;
    const int Shield_CostUp_3 = 2600;
    const int Shield_CostUp_4 = 3600;

    const string Shield_TextUp_1 = "Duration +5s";
    const string Shield_TextUp_2 = "Durability +1";
    const string Shield_TextUp_3 = "Duration +10s";
    const string Shield_TextUp_4 = "Durability +2";

    const int SpeedUp_CostUp_1 = 1000;
    const int SpeedUp_CostUp_2 = 1500;
    const int SpeedUp_CostUp_3 = 3000;
    const int SpeedUp_CostUp_4 = 6000;

    const string SpeedUp_TextUp_1 = "Duration +1s";
    const string SpeedUp_TextUp_2 = "Speed +50%";
    const string SpeedUp_TextUp_3 = "Duration +3s";
    const string SpeedUp_TextUp_4 = "Speed +100%";

    /// <summary>
    /// Set in Awake; if several ShopConfig components wake, the last one stays in this field.
    /// </summary>
    public static ShopConfig instance;
    
    public TextMesh Coin;
    public TextMesh Diamond;

    public TextMesh DoubleCoin_CostUp;
    public TextMesh DoubleCoin_TextUp;
    public SpriteRenderer DoubleCoin_StatusBar;
    public SpriteRenderer DoubleCoin_ButtonUpText;
    [HideInInspector]
    public bool DoubleCoin_CanUp;
    /// <summary>
    /// Price chosen by the last DoubleCoinData call; at level 4 it keeps what an earlier call set,
    /// or 0 if there was none.
    /// </summary>
    [HideInInspector]
    public int DoubleCoin_cost;
    [HideInInspector]
    public string DoubleCoin_text;
    /// <summary>
    /// Null at level 0, otherwise one of the four StatusBar sprites.
    /// </summary>
    [HideInInspector]
    public Sprite DoubleCoin_status;

    public TextMesh Magnet_CostUp;
    public TextMesh Magnet_TextUp;
    public SpriteRenderer Magnet_StatusBar;
    public SpriteRenderer Magnet_ButtonUpText;
    [HideInInspector]
    public bool Magnet_CanUp;
    [HideInInspector]
    public int Magnet_cost;
    [HideInInspector]
    public string Magnet_text;
    [HideInInspector]
    public Sprite Magnet_status;

    public TextMesh Shield_CostUp;
    public TextMesh Shield_TextUp;
    public SpriteRenderer Shield_StatusBar;
    public SpriteRenderer Shield_ButtonUpText;
    [HideInInspector]
    public bool Shield_CanUp;
    [HideInInspector]
    public int Shield_cost;
    [HideInInspector]
    public string Shield_text;
    [HideInInspector]
    public Sprite Shield_status;
    
    public TextMesh SpeedUp_CostUp;
    public TextMesh SpeedUp_TextUp;
    public SpriteRenderer SpeedUp_StatusBar;
    public SpriteRenderer SpeedUp_ButtonUpText;
    [HideInInspector]
    public bool SpeedUp_CanUp;
    [HideInInspector]
    public int SpeedUp_cost;
    [HideInInspector]
    public string SpeedUp_text;
    [HideInInspector]
    public Sprite SpeedUp_status;

    /// <summary>
    /// Indexed 0 to 3 for levels 1 to 4, so it must hold at least four sprites; level 0 shows no
    /// sprite at all.
    /// </summary>
    public Sprite[] StatusBar;
    public Sprite[] ButtonUpText;


    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The six calls are independent and each reads user data itself; calling again at unchanged
    /// levels writes the same stat values.
    /// </summary>
    public void SetData()
    {
        CoinData();
        DiamondData();
        DoubleCoinData();
        MagnetData();
        ShieldData();
        SpeedUpData();
    }

    void CoinData()
    {
        Coin.text = Singleton<DataMgr>.Instance.uData.Coin.ToString();
    }

    void DiamondData()
    {
        Diamond.text = Singleton<DataMgr>.Instance.uData.Diamond.ToString();
    }

    void DoubleCoinData()
    {        
        // At level 0 the bar has no sprite. At level 4 the price, text and upgrade button are
        // hidden; cost and text keep their old values but stay hidden. The levels also write the
        // stats: duration 15 at level 1, diamond rate 10 at level 2, duration 20 at level 3 and
        // rate 20 at level 4.
        switch (Singleton<DataMgr>.Instance.uData.DoubleCoinLevel)
        {
            case 0:
                DoubleCoin_cost = DoubleCoin_CostUp_1;
                DoubleCoin_text = DoubleCoin_TextUp_1;
                DoubleCoin_status = null;
                break;
            case 1:
                DoubleCoin_cost = DoubleCoin_CostUp_2;
                DoubleCoin_text = DoubleCoin_TextUp_2;
                DoubleCoin_status = StatusBar[0];                
                Singleton<DataMgr>.Instance.uData.DoubleCoinDuration = 15f;
                break;
            case 2:
                DoubleCoin_cost = DoubleCoin_CostUp_3;
                DoubleCoin_text = DoubleCoin_TextUp_3;
                DoubleCoin_status = StatusBar[1];                
                Singleton<DataMgr>.Instance.uData.TransmuteCoinToDiamondRate = 10f;
                break;
            case 3:
                DoubleCoin_cost = DoubleCoin_CostUp_4;
                DoubleCoin_text = DoubleCoin_TextUp_4;
                DoubleCoin_status = StatusBar[2];
                Singleton<DataMgr>.Instance.uData.DoubleCoinDuration = 20f;
                break;
            case 4:
                // Disabling the renderers keeps the TextMesh objects, and their text is still
                // assigned after the switch.
                DoubleCoin_CostUp.renderer.enabled = false;
                DoubleCoin_TextUp.renderer.enabled = false;
                DoubleCoin_status = StatusBar[3];             
                Singleton<DataMgr>.Instance.uData.TransmuteCoinToDiamondRate = 20f;
                // Requires ShopLogic.instance to be set by the time a power-up reaches level 4.
                ShopLogic.instance.DoubleCoin_ButtonUp.gameObject.SetActive(false);
                break;
        }
        // These lines run for every level, so a level outside 0 to 4 matches no case and shows
        // whatever cost, text and sprite the fields last held.
        DoubleCoin_CostUp.text = DoubleCoin_cost.ToString();
        DoubleCoin_TextUp.text = DoubleCoin_text;
        DoubleCoin_StatusBar.sprite = DoubleCoin_status;
    }

    void MagnetData()
    {
        // Also writes magnet stats: radius 1 at level 1, duration 13 at level 2, radius 1.2 at
        // level 3 and duration 16 at level 4; level 0 writes none.
        switch (Singleton<DataMgr>.Instance.uData.MagnetLevel)
        {
            case 0:
                // Example: at level 0 the shop offers the first step for 900 with the radius text
                // and an empty bar.
                Magnet_cost = Magnet_CostUp_1;
                Magnet_text = Magnet_TextUp_1;
                Magnet_status = null;
                break;
            case 1:
                Magnet_cost = Magnet_CostUp_2;
                Magnet_text = Magnet_TextUp_2;
                Magnet_status = StatusBar[0];
                Singleton<DataMgr>.Instance.uData.MagnetRadius = 1f;
                break;
            case 2:
                Magnet_cost = Magnet_CostUp_3;
                Magnet_text = Magnet_TextUp_3;
                Magnet_status = StatusBar[1];
                Singleton<DataMgr>.Instance.uData.MagnetDuration = 13f;
                break;
            case 3:
                Magnet_cost = Magnet_CostUp_4;
                Magnet_text = Magnet_TextUp_4;
                Magnet_status = StatusBar[2];
                Singleton<DataMgr>.Instance.uData.MagnetRadius = 1.2f;
                break;
            // Top level: price, description and upgrade button are hidden, and the bar shows the
            // last sprite.
            case 4:
                Magnet_CostUp.renderer.enabled = false;
                Magnet_TextUp.renderer.enabled = false;
                Magnet_status = StatusBar[3];
                Singleton<DataMgr>.Instance.uData.MagnetDuration = 16f;
                ShopLogic.instance.Magnet_ButtonUp.gameObject.SetActive(false);                
                break;
        }
        Magnet_CostUp.text = Magnet_cost.ToString();
        Magnet_TextUp.text = Magnet_text;
        Magnet_StatusBar.sprite = Magnet_status;
    }
    

    void ShieldData()
    {
        // Applies shield stats as well: duration 15 at level 1, Shield 2 at level 2, duration 20
        // at level 3 and Shield 3 at level 4.
        switch (Singleton<DataMgr>.Instance.uData.ShieldLevel)
        {
            case 0:
                Shield_cost = Shield_CostUp_1;
                Shield_text = Shield_TextUp_1;
                Shield_status = null;
                break;
            case 1:
                Shield_cost = Shield_CostUp_2;
                Shield_text = Shield_TextUp_2;
                Shield_status = StatusBar[0];
                Singleton<DataMgr>.Instance.uData.ShieldDuration = 15f;
                break;
            case 2:
                Shield_cost = Shield_CostUp_3;
                Shield_text = Shield_TextUp_3;
                Shield_status = StatusBar[1];
                Singleton<DataMgr>.Instance.uData.Shield = 2 ;
                break;
            case 3:
                Shield_cost = Shield_CostUp_4;
                Shield_text = Shield_TextUp_4;
                Shield_status = StatusBar[2];
                Singleton<DataMgr>.Instance.uData.ShieldDuration = 20f;
                break;
            case 4:
                // Here the stat is written before the screen is changed; the order has no effect,
                // as the two touch separate data.
                Singleton<DataMgr>.Instance.uData.Shield = 3;
                Shield_CostUp.renderer.enabled = false;
                Shield_TextUp.renderer.enabled = false;
                Shield_status = StatusBar[3];
                ShopLogic.instance.Shield_ButtonUp.gameObject.SetActive(false);                
                break;
        }
        Shield_CostUp.text = Shield_cost.ToString();
        Shield_TextUp.text = Shield_text;
        Shield_StatusBar.sprite = Shield_status;
    }

    void SpeedUpData()
    {
        // Writes speed stats too: duration 4 at level 1, speed 1500 at level 2, duration 6 at
        // level 3 and speed 2000 at level 4. At level 4 only Speed is written, so the duration
        // keeps whatever user data already holds.
        switch (Singleton<DataMgr>.Instance.uData.SpeedUpLevel)
        {
            case 0:
                SpeedUp_cost = SpeedUp_CostUp_1;
                SpeedUp_text = SpeedUp_TextUp_1;
                SpeedUp_status = null;
                break;
            case 1:
                // Example: at level 1 the shop offers step 2 for 1500 with the speed text, the bar
                // shows StatusBar[0] and the speed duration becomes 4.
                Singleton<DataMgr>.Instance.uData.SpeedDuration = 4f;
                SpeedUp_cost = SpeedUp_CostUp_2;
                SpeedUp_text = SpeedUp_TextUp_2;
                SpeedUp_status = StatusBar[0];
                break;
            case 2:
                Singleton<DataMgr>.Instance.uData.Speed = 1500f;
                SpeedUp_cost = SpeedUp_CostUp_3;
                SpeedUp_text = SpeedUp_TextUp_3;
                SpeedUp_status = StatusBar[1];
                break;
            case 3:
                Singleton<DataMgr>.Instance.uData.SpeedDuration = 6f;
                SpeedUp_cost = SpeedUp_CostUp_4;
                SpeedUp_text = SpeedUp_TextUp_4;
                SpeedUp_status = StatusBar[2];
                break;
            case 4:
                Singleton<DataMgr>.Instance.uData.Speed = 2000f;
                SpeedUp_CostUp.renderer.enabled = false;
                SpeedUp_TextUp.renderer.enabled = false;
                SpeedUp_status = StatusBar[3];
                ShopLogic.instance.SpeedUp_ButtonUp.gameObject.SetActive(false);                
                break;
        }
        // Same ending as the other power-ups: the chosen price, text and sprite are pushed to the
        // screen.
        SpeedUp_CostUp.text = SpeedUp_cost.ToString();
        SpeedUp_TextUp.text = SpeedUp_text;
        SpeedUp_StatusBar.sprite = SpeedUp_status;
    }
}
