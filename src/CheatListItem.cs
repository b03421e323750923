/*
 * Displays one cheat item in a list. Setup, or the Id setter, stores an id, and Apply reads that
 * item's master data, picks sprite names from the id, and shows either the owned count or the
 * price. IsOn swaps the on and off icons. IsEnableTouch toggles the button's BoxCollider, which
 * Awake fetches, so Awake has to run before Apply or IsEnableTouch are used. Count must be set
 * before Apply, because Apply checks it to choose between count and price. Taps reach OnTouch and
 * are passed to the delegate given through the callback setter.
 */
using UnityEngine;

public class CheatListItem : MonoBehaviour
{
    [SerializeField]
    private UISprite m_uiName = null;
    [SerializeField]
    private UISprite m_uiIconOff = null;
    [SerializeField]
    private UISprite m_uiIconOn = null;
    [SerializeField]
    private UILabel m_uiPrice = null;
    [SerializeField]
    private UISprite m_uiPriceBG = null;
    [SerializeField]
    private UISprite m_uiPriceIcon = null;
    [SerializeField]
    private UILabel m_uiCount = null;
    [SerializeField]
    private GameObject m_button = null;

    /// <summary>
    /// Fetched from m_button in Awake. Apply disables it for the Pause item, and IsEnableTouch
    /// reads and writes it.
    /// </summary>
    private BoxCollider m_uiCollider = null;

    /// <summary>
    /// data.
    /// </summary>
    private int m_id;
    private int m_price;
    private int m_count;
    private System.Action<CheatListItem> m_callback;

    #region props.

    /// <summary>
    /// ピースType.
    /// </summary>
    public int Id
    {
        get { return this.m_id; }
        // Assigning Id does more than store the value: it calls Setup, which redraws all sprites
        // and labels.
        set { this.Setup(value); }
    }

    /// <summary>
    /// 値段.
    /// </summary>
    public int Price { get { return this.m_price; } }
    /// <summary>
    /// 所持数.
    /// </summary>
    public int Count { get { return this.m_count; } set { this.m_count = value; } }

    /// <summary>
    /// オンオフ.
    /// </summary>
    public bool IsOn
    {
        get { return this.m_uiIconOn.enabled; }
        set
        {
            this.m_uiIconOn.enabled = value;
            // The off icon always takes the opposite state of the on icon, so only one of the two
            // is shown.
            this.m_uiIconOff.enabled = !this.m_uiIconOn.enabled;
        }
    }

    /// <summary>
    /// 所持数有効フラグ.
    /// </summary>
    public bool IsEnableCount
    {
        // The getter and setter do not mirror each other. The getter reports whether m_count is
        // above zero, while the setter only shows or hides the count label. Setting true with a
        // count of 0 still reads back false.
        get { return this.m_count > 0; }
        set { this.m_uiCount.enabled = value; }
    }
    /// <summary>
    /// Apply sets this to false for Pause and true otherwise. If the data lookup returns null, it
    /// keeps its previous value, which starts as false.
    /// </summary>
    private bool IsEnablePrice { get; set; }

    public bool IsEnableTouch
    {
        get { return this.m_uiCollider.enabled; }
        set { this.m_uiCollider.enabled = value; }
    }

    public System.Action<CheatListItem> callback { set { this.m_callback = value; } }

    #endregion props.

    /// <summary>
    /// アウェイク処理.
    /// </summary>
    void Awake()
    {
        // A missing reference is only logged and execution continues.
        if (this.m_uiName == null || m_uiIconOff == null || m_uiIconOn == null || m_uiPrice == null || m_uiPriceBG == null ||
            m_uiPriceIcon == null || m_uiCount == null || m_button == null)
        {
            Debug.LogError("There is not a necessary object.");
        }

        this.m_uiCollider = this.m_button.GetComponent<BoxCollider>();
        if (m_uiCollider == null)
        {
            Debug.LogError("There is not a necessary collider.");
        }
    }

    /// <summary>
    /// 指定項目セットアップ.
    /// </summary>
    /// <param name="id"></param>
    public void Setup(int id)
    {
        this.m_id = id;
        this.Apply();
    }

    /// <summary>
    /// データを再適用する.
    /// </summary>
    public void Apply()
    {
        string nameSprite = string.Empty;
        string iconOnSprite = string.Empty;
        string iconOffSprite = string.Empty;
        int price = 0;

        // If no cheat-kind data exists for the id, every sprite name stays empty and the price
        // stays 0.
        var data = SingletonBase<Data.MasterData>.Instance.GetItemData(this.m_id, (int)Network.Api.DataModel.eItemKind.CHEAT);
        if (data != null)
        {
            switch (this.m_id)
            {
            // 一時停止はそのまま
            case (int)eCheatItemType.Pause:
                nameSprite = string.Empty;
                iconOnSprite = "00_cheat";
                iconOffSprite = "00_cheat";
                price = data.use_cost;
                // The Pause item gets its collider switched off, so it cannot be tapped, and no
                // price is shown. Only the IsEnableTouch setter turns the collider back on.
                this.m_uiCollider.enabled = false;
                this.IsEnablePrice = false;
                break;
            // そのほか
            default:
                // The "00" format pads the id to two digits. For example, id 3 gives
                // "font_03_cheat", "03_cheat_on" and "03_cheat_off".
                nameSprite = "font_" + this.m_id.ToString("00") + "_cheat";
                iconOnSprite = this.m_id.ToString("00") + "_cheat_on";
                iconOffSprite = this.m_id.ToString("00") + "_cheat_off";
                price = data.use_cost;
                this.IsEnablePrice = true;
                break;
            }
        }

        // スプライト適用
        if (nameSprite != string.Empty)
        {
            // The name sprite is replaced only when a name was chosen, so Pause keeps whatever
            // name sprite the prefab already has.
            this.m_uiName.spriteName = nameSprite;
            this.m_uiName.MakePixelPerfect();
        }
        this.m_uiIconOn.spriteName = iconOnSprite;
        this.m_uiIconOff.spriteName = iconOffSprite;

        // 所持数・価格非表示
        this.m_uiPriceBG.enabled = false;
        // Everything is hidden first, so the branches below switch on only one group.
        this.m_uiPriceIcon.enabled = false;
        this.m_uiPrice.enabled = false;
        this.m_uiCount.enabled = false;

        if (IsEnableCount)
        {
            // An owned count takes priority over the price. With a count of 2 the label reads the
            // cross text followed by "2". Both branches use the same price background.
            this.m_uiCount.text = UIDef.GetNumCrossText() + this.m_count.ToString();
            this.m_uiPriceBG.enabled = true;
            this.m_uiCount.enabled = true;
        }
        else if (IsEnablePrice)
        {
            this.m_uiPrice.text = price.ToString();
            this.m_uiPriceBG.enabled = true;
            this.m_uiPriceIcon.enabled = true;
            this.m_uiPrice.enabled = true;
        }

        // Price is updated even when the price label stays hidden.
        this.m_price = price;
    }

    public void OnTouch()
    {
        // If no callback has been assigned, the tap is ignored.
        if (null != m_callback)
        {
            m_callback(this);
        }
    }
}
