/*
 * Shows the detail popup for one selected character from a list, in organize mode or summon mode,
 * and lets the player step through the list, set the character for sortie, or share it on social
 * services. OnAwake places a mask clone under the popup camera and remembers the on-screen
 * NyankoBookItem whose character is already in Shutujin state. Setup and RefreshPopup both run
 * SetupNyankoInfo, SetupButton and SetNyankoItem for the selected id, in that order. Pressing
 * select sets isPlayingFlgAnim; when the leave transition ends, that flag decides whether a
 * confirmation popup appears before the mask is destroyed and the flag animation starts.
 * SetLobiIcon copies the series thumbnail into the temporary cache and stores its path in
 * imagePath, which the share buttons attach.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SWorker;

public class NyankoOrganizePopup : PopupBase
{
    /// <summary>
    /// Mask prefab; OnAwake clones it, and the clone is destroyed either when the leave transition
    /// finishes or when the confirmation button is pressed.
    /// </summary>
    [SerializeField]
    private GameObject m_mask;
	
    [SerializeField]
    private GameObject organizeBtnGroupObj;
    
    [SerializeField]
    private GameObject summonBtnGroupObj;
    
    [SerializeField]
    private GameObject preButton;
    
    [SerializeField]
    private GameObject nextButton;

    /// <summary>
    /// Shown only in summon mode, and only when the param marks the character as new.
    /// </summary>
    [SerializeField]
    private UISprite newIcon;

    /// <summary>
    /// Icon instance built by SetupNyankoInfo; RefreshPopup destroys it before building the next
    /// one, so icons do not pile up under IconPanel/Icon.
    /// </summary>
    private GameObject iconObj;
    /// <summary>
    /// List item whose id matches the selected character, or null if none matches; it is read when
    /// the confirmation callback runs and is handed to FlagAnimeCoroutine.
    /// </summary>
    private NyankoBookItem nyankoItem;
    /// <summary>
    /// Item that was in Shutujin state when the popup woke; OnTouchSelectButton clears its flag
    /// because a new character is taking that role.
    /// </summary>
    private NyankoBookItem currentShutsujinItem;
    /// <summary>
    /// Set by OnTouchSelectButton, then read and reset in OnFinishedTranslateLeave.
    /// </summary>
    private bool isPlayingFlgAnim = false;
    private GameObject maskObj;
    
    protected override void OnAwake()
    {
        base.OnAwake();
        
        maskObj = Instantiate(m_mask, new Vector3(0.0f,0.0f,0.0f), Quaternion.identity) as GameObject;
        // Parenting with worldPositionStays false places the mask at the popup camera's local
        // origin instead of keeping its world position.
        maskObj.transform.SetParent(NGUITools.FindCameraForLayer(LayerMask.NameToLayer("Popup")).transform, false);
        
        // Items whose character data is null are skipped, and the loop stops at the first Shutujin
        // match, so only one item is remembered.
        foreach (NyankoBookItem nyankoBookItem in FindObjectsOfType<NyankoBookItem>())
        {
            Network.Api.DataModel.MainCharacter mainChara = Data.UserData.Instance.GetMainCharacter(nyankoBookItem.GetNyankoId());
            if(mainChara != null && mainChara.SetUp == Data.SetUpType.Shutujin)
            {
                currentShutsujinItem = nyankoBookItem;
                break;
            }
        }
    }
    
    public override void Setup(PopupParamBase param)
    {
        // The cast gives null for any other param type, and every later use of Param expects Setup
        // to have run with the right type.
        Param = param as NyankoOrganizePopupParam;
        
        // Organize mode shows the organize buttons and never the new icon; summon mode shows the
        // summon buttons.
        if(Param.isOrganize)
        {
            organizeBtnGroupObj.SetActive(true);
            summonBtnGroupObj.SetActive(false);
            newIcon.enabled = false;
        }
        else
        {
            organizeBtnGroupObj.SetActive(false);
            summonBtnGroupObj.SetActive(true);
            newIcon.enabled = Param.isNewNyanko;
        }
        
        SetupNyankoInfo(Param.SelectNyankoId);
        SetupButton(Param.SelectNyankoId);
        SetNyankoItem(Param.SelectNyankoId);
        
        // With zero or one ids there is nothing to step to, so both arrows are hidden; the arrow
        // handlers also return early when the count is one.
        if(Param.NyankoIdList == null || Param.NyankoIdList.Count <= 1)
        {
            preButton.SetActive(false);
            nextButton.SetActive(false);
        }
    }

    protected override void OnBeginTranslateLeave()
    {
        base.OnBeginTranslateLeave();
    }
    
    protected override void OnFinishedTranslateLeave()
    {
        base.OnFinishedTranslateLeave();
        // Only a leave caused by the select button shows the confirmation; any other leave just
        // removes the mask.
        if(isPlayingFlgAnim)
        {
            Common1ButtonPopupParam commonParam = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
            commonParam.Title = "にゃんこ玉　出陣設定";
            string mainCharacterName = Data.MasterData.Instance.GetNyankoDamaBaseData(Param.SelectNyankoId).name;
            commonParam.Text = string.Format("「{0}」を出陣にゃんこ玉に設定しました。", mainCharacterName);
            // Order inside the callback: hide the confirmation, remove the mask, then start the
            // flag animation on whatever nyankoItem holds at that moment.
            commonParam.CallbackBtn = () => {
                PopupManager.Instance.Hide();
                DestroyImmediate(maskObj);
                Param.FlagAnimeCoroutine(nyankoItem);
            };
            PopupManager.Instance.ShowPut<Common1ButtonPopup>(commonParam);
            // Reset here so that a later leave does not show the confirmation again.
            isPlayingFlgAnim = false;
        }
        else
        {
            DestroyImmediate(maskObj);
        }
    }
    
    private void SetupNyankoInfo(int nekoId)
    {
        Network.Api.DataModel.MainCharacter mainChara = Data.UserData.Instance.GetMainCharacter(nekoId);
        
        UIUtil.SetElement(ref m_NekoElement, mainChara.BaseData.element);
        
        // にゃんこアイコン
        Transform icon = transform.FindChild("windowbase/IconPanel/Icon");
        // A new icon instance is created on every call, reset to unit scale and zero local
        // position under the icon anchor.
        GameObject obj = UnityEngine.Object.Instantiate<GameObject>(prefabNyankoIconB);
        UIUtil.SetLayerRecursively(obj, icon.gameObject.layer);
        obj.transform.parent = icon.transform;
        obj.transform.localScale = new Vector3(1f, 1f, 1f);
        obj.transform.localPosition = new Vector3(0f, 0f, 0f);

        Transform nyankoHosiTrans = obj.transform.FindChild("hosi");
        nyankoHosiTrans.gameObject.SetActive(false);

        // Icon
        Network.Api.DataModel.MainCharacter nyankoData = new Network.Api.DataModel.MainCharacter();
		nyankoData.main_character_id = mainChara.main_character_id;
		nyankoData.level = mainChara.level;
        nyankoData.skill_level = mainChara.skill_level;

        // Nyanko
        if (nyankoData != null)
        {
            PartsRootNyankoIcon0 nyankoPartsRoot = obj.GetComponent<PartsRootNyankoIcon0>();
            nyankoPartsRoot.NyankoData = nyankoData;
        }
        iconObj = obj;

        Transform label = transform.FindChild("windowbase/label/font_nyanpei");
        Icon.Icon iconText = label.GetComponent<Icon.Icon>();
        if(iconText != null)
        {
            int iconSize = 30;
            iconText.Initialize(Icon.Category.Character, mainChara.SeriesId, Icon.Size.Label, iconSize, mainChara.main_character_id);
            iconText.ReleaseOnDestroy = true;
        }

        // 能力値
        this.SetPowStars(mainChara.LvData.hp);
        this.SetAtkStars(mainChara.LvData.attack);
        this.SetJumpStars(mainChara.LvData.jump);
        this.SetScoreStars(mainChara.LvData.score_bonus);

        // 特技
        TokugiDesc.text = DataUtil.GetSkillDescription(mainChara.SkillData.skill_id, mainChara.SkillData.skill_level);
        TokugiName.text = mainChara.SkillData.SkillData.name;
        // にゃんこ説明テキスト
        NyankoDesc.text = Data.MasterData.Instance.GetNyankoDamaBaseData(nekoId).description;
        // レアリティー
        this.SetRarityStar(mainChara.BaseData.initial_evolve, mainChara.BaseData.max_evolve, mainChara.BaseData.element);

        // にゃんこ情報(ロビー)テクスチャーの情報を保持
        StartCoroutine(SetLobiIcon(mainChara.SeriesId));
    }

    /// <summary>
    /// Builds the file name from the zero-padded series id, for example 42 gives
    /// chara_00042_th_l.png, and reads it through WWW from streaming assets. It always writes to
    /// the same cache name, so each call overwrites the previous copy.
    /// </summary>
    private IEnumerator SetLobiIcon(int seriesId)
    {
        string iconPath = "chara_" + string.Format("{0:D5}", seriesId) + "_th_l.png";
        string iconName = "NyankoIcon.png";

        string filepath = string.Empty;
        filepath = System.IO.Path.Combine(Application.streamingAssetsPath, iconPath);
        WWW www = new WWW(filepath);
        yield return www;
        string toPath = System.IO.Path.Combine(Application.temporaryCachePath, iconName);
        System.IO.File.WriteAllBytes(toPath, www.bytes);
        string result = System.IO.Path.Combine(Application.temporaryCachePath, iconName);

        float timer = 0f;
        // Polls once per frame for the copied file and stops after 10 seconds of frame time; on
        // timeout imagePath is left unchanged.
        while(!(System.IO.File.Exists(result)))
        {
            yield return null;
            timer += Time.deltaTime;
            // タイムアウト
            if(timer >= 10f)
                yield break;
        }
        filepath = result;
        imagePath = filepath;
    }

    /// <summary>
    /// Rebuilds the popup for another id: removes the old icon, clears the rarity stars, runs the
    /// same three setup steps as Setup, and then asks the caller to center the list window whose
    /// key matches the id.
    /// </summary>
    private void RefreshPopup(int id)
    {
        if (iconObj != null)
        {
            DestroyImmediate(iconObj);
        }
        
        // SetRarityStar only touches the first maxLv sprites, so without this a character with
        // fewer stars would keep the previous character's extra stars lit.
        for(int i=0; i<Stars.Count; i++)
        {
            Stars[i].enabled = false;
        }
        
        SetupNyankoInfo(id);
        SetupButton(id);
        SetNyankoItem(id);

        foreach(KeyValuePair<int, string> pair in Param.rootWindowObjList)
        {
            // GameObject.Find is called with the stored object name, so the callback gets that
            // object's transform.
            if(pair.Key == id)
                Param.CallbackCenterWindow(GameObject.Find(pair.Value).transform);
        }
    }
    
    /// <summary>
    /// There is no break, so if several items share the id the last one found wins; with no match
    /// the field stays null.
    /// </summary>
    private void SetNyankoItem(int id)
    {
        nyankoItem = null;
        foreach (NyankoBookItem obj in FindObjectsOfType<NyankoBookItem>())
        {
            if (obj.GetNyankoId() == id)
            {
                nyankoItem = obj;
            }
        }
    }

    // レアリティ設定
    private void SetRarityStar(int curLv, int maxLv, int element)
    {
        // Requires Stars to hold at least maxLv sprites. Example: curLv 2 and maxLv 4 gives stars
        // 0 and 1 in the filled style and stars 2 and 3 in the unfilled style.
        for(int i=0; i<maxLv; i++)
        {
            UISprite star = Stars[i];
            star.enabled = true;
            if(i < curLv)
                UIUtil.SetRarityStar(ref star, element, true);
            else
                UIUtil.SetRarityStar(ref star, element, false);
        }
    }

    /// <summary>
    /// Example: value 3 with five sprites lights 0 to 2 and turns off 3 and 4; zero or less turns
    /// all off, and a value above the count lights all of them.
    /// </summary>
    private void SetPowStars(int value)
    {
        for(int i=0; i<StarsPow.Count; i++)
        {
            if(i < value)
                StarsPow[i].enabled = true;
            else
                StarsPow[i].enabled = false;
        }
    }

    private void SetAtkStars(int value)
    {
        for(int i=0; i<StarsAtk.Count; i++)
        {
            if(i < value)
                StarsAtk[i].enabled = true;
            else
                StarsAtk[i].enabled = false;
        }
    }

    private void SetJumpStars(int value)
    {
        for(int i=0; i<StarsJump.Count; i++)
        {
            if(i < value)
                StarsJump[i].enabled = true;
            else
                StarsJump[i].enabled = false;
        }

    }

    private void SetScoreStars(int value)
    {
        for(int i=0; i<StarsScore.Count; i++)
        {
            if(i < value)
                StarsScore[i].enabled = true;
            else
                StarsScore[i].enabled = false;
        }
    }

    /// <summary>
    /// State None enables the sortie button with the i_shutsujin2 sprite, and Shutujin disables it
    /// with i_shutsujin; any other state leaves the button as it was.
    /// </summary>
    private void SetupButton(int nekoId)
    {
        Network.Api.DataModel.MainCharacter mainChara = Data.UserData.Instance.GetMainCharacter(nekoId);

        if(mainChara.SetUp == Data.SetUpType.None)
        {
            ShutsujinButton.enabled = true;
            ShutsujinImg.spriteName = "i_shutsujin2";
        }
        else if(mainChara.SetUp == Data.SetUpType.Shutujin)
        {
            ShutsujinButton.enabled = false;
            ShutsujinImg.spriteName = "i_shutsujin";
        }
    }


    public void OnTouchSelectButton()
    {
        // The flag is set before the callback so that the leave this callback triggers shows the
        // confirmation.
        isPlayingFlgAnim = true;
        if(currentShutsujinItem != null)
            currentShutsujinItem.SetShutsujinFlag(false);
        Param.CallbackSelectButton();
    }
    
    public void OnTouchCloseButton()
    {
        Param.CallbackCloseButton();
    }

    /// <summary>
    /// Steps backward and wraps around: with the list 5, 8, 9 and 5 selected, index 0 wraps to the
    /// last entry, 9.
    /// </summary>
    public void OnTouchPreNyankoButton()
    {
        if(Param.NyankoIdList.Count == 1)
        {
            return;
        }
        
        int index = Param.NyankoIdList.IndexOf(Param.SelectNyankoId);
        int nyankoId = 0;
        if(index != 0)
        {
            nyankoId = Param.NyankoIdList[index - 1];
        }
        else
        {
            nyankoId = Param.NyankoIdList[Param.NyankoIdList.Count - 1];
        }
        Param.SelectNyankoId = nyankoId;
        
        RefreshPopup(nyankoId);
    }

    /// <summary>
    /// Steps forward and wraps around: with the list 5, 8, 9 and 9 selected, index 2 is the last,
    /// so the choice wraps to 5.
    /// </summary>
    public void OnTouchNextNyankoButton()
    {
        if(Param.NyankoIdList.Count == 1)
        {
            return;
        }
        
        int index = Param.NyankoIdList.IndexOf(Param.SelectNyankoId);
        int nyankoId = 0;
        if((index + 1) != Param.NyankoIdList.Count)
        {
            nyankoId = Param.NyankoIdList[index + 1];
        }
        else
        {
            nyankoId = Param.NyankoIdList[0];
        }
        Param.SelectNyankoId = nyankoId;
        
        RefreshPopup(nyankoId);
    }
    
    /// <summary>
    /// The placeholder {0} receives the character's name when a share message is built.
    /// </summary>
    string message =
        @"「{0}」のにゃんこをゲットしたニャ！" + System.Environment.NewLine +
        @"ゴロニャ！はここ↓からDLしてニャ。#にゃんこ玉" + System.Environment.NewLine +
        @"iOS https://app.example/ios" + System.Environment.NewLine +
        @"android https://app.example/android";

    /// <summary>
    /// url is passed to the Twitter post; imagePath is filled by SetLobiIcon.
    /// </summary>
    string url = string.Empty;
    string imagePath = string.Empty;
    
    public void OnTouchTwitterButton()
    {
        Network.Api.DataModel.MainCharacter mainChara = Data.UserData.Instance.GetMainCharacter(Param.SelectNyankoId);
        string mes = string.Format(message, mainChara.BaseData.name);

        SWorker.SocialWorker.PostTwitter(mes, url, imagePath, OnResult);
    }
    
    public void OnTouchFacebookButton()
    {
        // Facebook receives only the image path, with no message text.
        SWorker.SocialWorker.PostFacebook(imagePath, OnResult);
    }
    
    public void OnTouchLineButton()
    {
        Network.Api.DataModel.MainCharacter mainChara = Data.UserData.Instance.GetMainCharacter(Param.SelectNyankoId);
        string mes = string.Format(message, mainChara.BaseData.name, NKBDefine.STORE_URL);
        SWorker.SocialWorker.PostLine(mes, imagePath, OnResult);
    }

    /// <summary>
    /// Only logs the result; a value outside the three cases logs an empty string.
    /// </summary>
    public void OnResult(SocialWorkerResult res)
    {
        string res_catpion = string.Empty;

        switch (res)
        {
        case SocialWorkerResult.Success:
            res_catpion = "Result : Success";
            break;
        case SocialWorkerResult.NotAvailable:
            res_catpion = "Result : NotAvailable";
            break;
        case SocialWorkerResult.Error:
            res_catpion = "Result : Error";
            break;
        }

        Debug.Log(res_catpion);
    }

	#region GetterSetter
    /// <summary>
    /// Assigned in Setup; all handlers below read it.
    /// </summary>
    private NyankoOrganizePopupParam Param{ get; set; }

    [SerializeField]
    private UIButton m_ShutsugekiButton;
    private UIButton ShutsujinButton { get { return m_ShutsugekiButton; } }
    [SerializeField]
    private UISprite m_ShutsugekiImg;
    private UISprite ShutsujinImg { get { return m_ShutsugekiImg; } }
    [SerializeField]
    private UISprite m_NekoElement;
    private UISprite NekoElement { get { return m_NekoElement; } }
    [SerializeField]
    private UILabel m_TokugiName;
    private UILabel TokugiName { get { return m_TokugiName; } }
    [SerializeField]
    private UILabel m_TokugiDesc;
    private UILabel TokugiDesc { get { return m_TokugiDesc; } }
    [SerializeField]
    private UILabel m_NyankoDesc;
    private UILabel NyankoDesc { get { return m_NyankoDesc; } }
    /// <summary>
    /// Rarity sprites, indexed from zero up to the character's max_evolve.
    /// </summary>
    [SerializeField]
    private List<UISprite> m_Stars;
    private List<UISprite> Stars { get { return m_Stars; } }
    [SerializeField]
    private List<UISprite> m_Stars_Pow;
    private List<UISprite> StarsPow { get { return m_Stars_Pow; } }
    [SerializeField]
    private List<UISprite> m_Stars_Atk;
    private List<UISprite> StarsAtk { get { return m_Stars_Atk; } }
    [SerializeField]
    private List<UISprite> m_Stars_Jump;
    private List<UISprite> StarsJump { get { return m_Stars_Jump; } }
    [SerializeField]
    private List<UISprite> m_Stars_Score;
    private List<UISprite> StarsScore { get { return m_Stars_Score; } }

    [SerializeField]
    private GameObject prefabNyankoIconB = null;

	#endregion

}
