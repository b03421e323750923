/*
 * Drives one tile in the character catalogue list. SetUp copies the tile's parameters and shows
 * either the owned character's icon or a silhouette tinted black for one the player does not own.
 * It then sets the New, achievement and sortie tags and the owned count from user and master data.
 * Tapping an owned tile opens the organize popup and passes it callbacks. One sends the sortie
 * request, another runs the flag and star animation on a tile once popup transitions stop, and
 * another forwards centering requests to the list's own callback. Unowned tiles ignore taps and
 * have their press-scale effect turned off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Data;
using Data.MasterDataTable;
using UnityEngine;

/// <summary>
/// ねこ図鑑階層アイコン用パラメーターデータ
/// </summary>
public class NyankoBookItemParam
{
    /// <summary> ねこID </summary>
    public int NyankoId;

    /// <summary>
    /// Passed to the icon initialization as the image id, while NyankoId is used for the user and
    /// master data lookups.
    /// </summary>
    public int SeriesId;

    /// <summary> 持ってるか否か</summary>
    public bool HasNyanko;

    /// <summary> リストデータ用 </summary>
    public List<int> NyankoIdList;

    /// <summary> Newタグを表示するか </summary>
    public bool IsNewNyanko;
    
    /// <summary> Nyanko Idを取るコールバック </summary>
    public Action<Transform> CallbackCenterWindow;

    /// <summary> Nyankoを見る時　表示するウィンドウのはんとりする </summary>
    public Dictionary<int, string> rootWindowObjList;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NyankoBookItemParam()
    {
        // rootWindowObjList and CallbackCenterWindow are not set here and stay null unless the
        // caller assigns them.
        NyankoId = 0;
        SeriesId = 0;
        HasNyanko = false;
        NyankoIdList = null;
        IsNewNyanko = false;
	}
}

/// <summary>
/// ねこ図鑑アイコン動的生成後の処理
/// </summary>
public class NyankoBookItem : MonoBehaviour
{

    /// <summary>
    /// ねこ表示部分
    /// </summary>
    [SerializeField] private GameObject m_icon;

    /// <summary>
    /// ねこNew付箋画像
    /// </summary>
    [SerializeField] private UISprite m_newImg;

    /// <summary>
    /// ねこ付箋画像
    /// </summary>
    [SerializeField] private UISprite m_achievementImg;

    /// <summary>
    /// 出陣設定中にねこ付箋画像
    /// </summary>
    [SerializeField] private UISprite m_shutsujinImg;

    /// <summary>
    /// 旗アニメーション
    /// </summary>
    [SerializeField] private Animation m_flagAnim;
    
    /// <summary>
    /// 所持数表示のオブジェクト
    /// </summary>
    [SerializeField] private GameObject m_nyankoNumObj;

    /// <summary>
    /// 所持数表示のテキスト
    /// </summary>
    [SerializeField] private UILabel m_nyankoNumText;

	/// <summary>
	/// Nyanko.Id
	/// </summary>
    private int m_nyankoId;

    /// <summary>
    /// ねこを持った確認
    /// </summary>
    private bool m_hasNyanko;

    /// <summary>
    /// NyankoがNewタグ付いのかStatus
    /// </summary>
    private bool m_isNewNyanko;

    /// <summary>
    /// リストデータ
    /// </summary>
	private List<int> nyankoIdList;

    /// <summary>
    /// コールバック
    /// </summary>
    private Action<NyankoBookItem> m_callback;

    /// <summary>
    /// Window表示させるリスト
    /// </summary>
	private Dictionary<int, string> windowObjList;

    /// <summary>
    /// 本体画像のセンターに持ってくるコールとバック
    /// </summary>
    private Action<Transform> callbackCenterWindow;
    
    /// <summary>
    /// コールバック
    /// </summary>
    public Action<NyankoBookItem> callback
    {
        // Write-only: this only stores the delegate in m_callback.
        set
        {
            m_callback = value;
        }
    }

    /// <summary>
    /// 初期設定
    /// </summary>
    /// <param name="param">ねこ図鑑階層アイコン用パラメーターデータ</param>
    public void SetUp(NyankoBookItemParam param)
    {
        m_nyankoId = param.NyankoId;
        m_hasNyanko = param.HasNyanko;
        // The list and dictionary are stored by reference and later handed to the organize popup
        // as the same objects.
        nyankoIdList = param.NyankoIdList;
        m_isNewNyanko = param.IsNewNyanko;
        windowObjList = param.rootWindowObjList;
        callbackCenterWindow = param.CallbackCenterWindow;
        // ねこ画像初期的なセッティング
        if (m_icon != null)
        {
            // For an owned character, the icon loads at the placeholder sprite's depth and the
            // placeholder is hidden. If the sprite is missing, no icon is loaded at all.
            if (param.HasNyanko)
            { 
				Icon.Icon icon = m_icon.GetComponent<Icon.Icon>();
                UISprite _sprite = m_icon.GetComponent<UISprite>();

				int curDepth = 10;
                if (_sprite != null)
                {
                    curDepth = _sprite.depth;
                    _sprite.enabled = false;
					icon.Initialize(Icon.Category.Character, param.SeriesId, Icon.Size.L, curDepth);
                }
			} else {
				// For an unowned character, the press-scale effect is turned off, the same icon is
				// loaded, and IconLoadCoroutine tints it black once loading finishes.
				UIButtonScale buttonScale = gameObject.GetComponent<UIButtonScale>();
				buttonScale.enabled = false;
				Icon.Icon icon = m_icon.GetComponent<Icon.Icon>();
				UISprite _sprite = m_icon.GetComponent<UISprite>();
				int curDepth = 10;
				if (_sprite != null) {
					curDepth = _sprite.depth;
					_sprite.enabled = false;
					icon.Initialize(Icon.Category.Character, param.SeriesId, Icon.Size.L, curDepth);
					StartCoroutine(IconLoadCoroutine(icon));
				}
			}
        }

        // 今回の設定でNewタグ出すか
        if (m_newImg != null)
        {
            Network.Api.DataModel.MainCharacter mychara = SingletonBase<UserData>.Instance.GetMainCharacter(m_nyankoId);
            // The New tag shows only for a new character that is not set up as Shutujin. A
            // Shutujin character shows the sortie flag instead, which matches what
            // SetShutsujinFlag enforces.
            if (m_isNewNyanko && mychara.SetUp != SetUpType.Shutujin)
            {
                m_newImg.enabled = true;
            }
            else
            {
                m_newImg.enabled = false;
            }
        }

        // app設定で達成条件付き時Nyankoのみオブジェクトを出せます
        if (m_achievementImg != null)
        {
			// Comes straight from the master data flag for this id, whether or not the character
			// is owned.
			m_achievementImg.enabled = SingletonBase<MasterData>.Instance.GetNyankoDamaBaseData(m_nyankoId).achievement_flag;
        }
        // 出陣設定中ねこを持つか否かで付箋画像を出せます
        if (m_shutsujinImg != null)
        {
            if (m_hasNyanko == true)
            {
                Network.Api.DataModel.MainCharacter mychara = SingletonBase<UserData>.Instance.GetMainCharacter(m_nyankoId);
                // The sortie flag shows only when the user's copy of this character is set up as
                // Shutujin.
                m_shutsujinImg.enabled = mychara.SetUp == SetUpType.Shutujin;
            }
            else
            {
                m_shutsujinImg.enabled = false;
            }
        }

        // The count label is only touched when it is assigned, and m_nyankoNumObj must then be
        // assigned too.
        if(m_nyankoNumText != null)
        {
            // NOTE : ねこの所持数を表示する
            if(m_hasNyanko == true)
            {
                Network.Api.DataModel.MainCharacter mychara = SingletonBase<UserData>.Instance.GetMainCharacter(m_nyankoId);
                int num = mychara.num;

                // Counts of 0 or 1 hide the whole count object; for example, a count of 3 shows
                // "3".
                if (num <= 1)
                {
                    // 所持数1以下だったら何も表示しない
                    m_nyankoNumObj.SetActive(false);
                }
                else 
                {
                    m_nyankoNumText.text = num.ToString();
                }
            }
            else
            {
                m_nyankoNumObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 本体画像のクリック処理
    /// </summary>
    public void OnSelectNyanko()
    {
        // Unowned tiles open nothing.
        if (!m_hasNyanko) return;

        // ポップアップ処理
        NyankoOrganizePopupParam param = PopupManager.Instance.GetParam<NyankoOrganizePopupParam>();
        // The popup opens in organize mode, with this tile's id as the selection and the user's
        // currently selected character as the current one.
        param.isOrganize = true;
        param.SelectNyankoId = m_nyankoId;
        param.CurrentNyankoId = SingletonBase<Data.UserData>.Instance.SelectedNyankoData.main_character_id;
        param.NyankoIdList = nyankoIdList;
        param.rootWindowObjList = windowObjList;

        // 旗アニメーションコールバック
        param.FlagAnimeCoroutine = new Action<NyankoBookItem>((nyankoItem) =>
        {
            // The popup decides which tile to animate, but the coroutine runs on this tile's
            // MonoBehaviour.
            StartCoroutine(StartFlagAnimation(nyankoItem));
        });

        // 出陣ボタンコールバック

        param.CallbackSelectButton = new Action(() => {
			// NOTE : Sending set Ninanko main_character_id,0,0 to presetup battle
            Network.Api.ApiRequestManager.Instance.RequestMainCharacter(Network.Api.MainCharacterProtocol.set_position, null, param.SelectNyankoId, 0, 0);
			// Sends set_position with the selected id and two zeros, then calls Hide straight
			// after the request call returns.
			PopupManager.Instance.Hide();
		});
        
        // 本体画像のセンターに持ってくるコールとバック
        param.CallbackCenterWindow = new Action<Transform>((trans) =>
        {
            // Forwards to the centering callback that the list supplied in SetUp.
            callbackCenterWindow.Invoke(trans);
        });

        // 閉じるボタンコールバック
        param.CallbackCloseButton = new Action(()=> {
            PopupManager.Instance.Hide();
        });
        PopupManager.Instance.ShowPut<NyankoOrganizePopup>(param);
    }

    /// <summary>
    /// 旗アニメーションコールバック関数
    /// </summary>
    IEnumerator StartFlagAnimation(NyankoBookItem nyankoItem)
    {
        // Checks once per frame and waits until no popup transition is running, so the flag
        // appears only after the popup has finished moving.
        while (PopupManager.Instance.IsTranslating())
        {
            yield return null;
        }

        // The flag is turned on before the animation plays, which also clears any New tag on that
        // tile.
        nyankoItem.SetShutsujinFlag(true);
        nyankoItem.PlayFlagAnimation();
    }

    /// <summary>
    /// NyankoIconL ロードディレイコルーチン
    /// </summary>
	IEnumerator IconLoadCoroutine(Icon.Icon icon) {
		// Waits until the icon finishes loading, because the tinted sprite is a child that only
		// exists after loading.
		while(icon.Loading) {
			yield return null;
		}
		GameObject gameObject = m_icon.gameObject;
		// Looks for the loaded child by its instantiated name "CharacterIconL(Clone)" under m_icon
		// and tints that sprite black to make the silhouette.
		UISprite icon_sprite = gameObject.transform.FindChild("CharacterIconL(Clone)").GetComponent<UISprite>();
		if (icon_sprite != null)
		{
			icon_sprite.color = Color.black;
		}
	}

	/// <summary>
	///　Nyankoを検査する　もっているか得る確認関数
	/// </summary>
	public bool IsNewNyanko()
    {
        // Returns the New flag as it was set in SetUp.
        return m_isNewNyanko;
    }

    /// <summary>
    /// NyankoのユニークIdを回収する
    /// </summary>
    public int GetNyankoId()
    {
        return m_nyankoId;
    }

    /// <summary>
    /// 出陣中NyankoのFlagを設定する関数
	/// </summary>
	public void SetShutsujinFlag(bool enable)
    {
        // Turning the flag on also turns the New tag off, so the two never show together. Turning
        // the flag off does not bring the New tag back.
        m_shutsujinImg.enabled = enable;

        if(m_shutsujinImg.enabled && m_newImg.enabled)
        {
            m_newImg.enabled = false;
        } 
    }

    /// <summary>
    /// Flagを出すのAnimetionを実装です
    /// </summary>
    public void PlayFlagAnimation()
    {
        // The star effect and the flag animation start in the same frame.
        StartCoroutine(StartOrganizeStarCoroutine());
        m_flagAnim.Play();
    }

    /// <summary>
    /// 出陣中アイコンに本体画像を入る星のエフェクト
    /// </summary>
    IEnumerator StartOrganizeStarCoroutine()
    {
        // The star prefab is loaded from Resources and instantiated each time this runs. It stays
        // inactive while it is parented under this tile, keeping its local transform, and is
        // activated only once attached.
        GameObject starObj = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("GamePrefabs/UIs/Organize/OrganizeStarDirect"));
        starObj.SetActive(false);
        starObj.transform.SetParent(this.gameObject.transform, false);
        starObj.SetActive(true);
        // Checks the star's Animation each frame and destroys the instance as soon as it stops
        // playing.
        while (starObj.GetComponent<Animation>().isPlaying)
        {
            yield return null;
        }

        UnityEngine.Object.Destroy(starObj);
    }
}
