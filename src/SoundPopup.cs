/*
 * Lets the player switch background music and sound effects on or off. OnAwake loads both volumes
 * from UserData and sets each button sprite. The buttons flip a volume between 0 and 1 and swap
 * the sprite, and OnUpdate applies the current values every frame so changes are heard at once.
 * Closing stores both values in UserData and saves them before calling the close callback.
 */
using System;
using UnityEngine;
using Data;

public class SoundPopupParam : PopupParamBase
{

    public SoundPopupParam()
    {

    }

    /// <summary>
    /// ポップアップを閉じる際のコールバック
    /// </summary>
    public Action CallbackCloseBtn { get; set; }

    /// <summary>
    /// 初期化.
    /// </summary>
    public override void Clear()
    {
        base.Clear();

        this.CallbackCloseBtn = null;
    }
}

public class SoundPopup : PopupBase
{
    private const string onBtnName = "WindowBaseON";
    private const string offBtnName = "WindowBaseOFF";
    [SerializeField]
    private UISprite bgmBtn;
    [SerializeField]
    private UISprite seBtn;
    private SoundPopupParam Param { get; set; }

    private float currentBgmVolume { get; set; }
    private float currentSeVolume { get; set; }

    protected override void OnAwake()
    {
        currentBgmVolume = UserData.Instance.BgmVolume;
        currentSeVolume = UserData.Instance.SeVolume;


        // Any non-zero volume counts as on.
        bgmBtn.spriteName = currentBgmVolume != 0 ? onBtnName : offBtnName;
        seBtn.spriteName = currentSeVolume != 0 ? onBtnName : offBtnName;
    }

    public override void Setup(PopupParamBase param)
    {
        this.Param = param as SoundPopupParam;
    }


    protected override void OnUpdate()
    {
        SoundManager.Instance.SetBGMVolume(currentBgmVolume, 0f, 0f);
        UserData.Instance.SeVolume = currentSeVolume;
    }


    public void OnTouchBgmBtn()
    {
        // Maps any non-zero value to 0 and zero to 1, so a stored 0.5 becomes 0 and then 1. The
        // sprite flips from its own name, not from the volume; both start in step from OnAwake.
        currentBgmVolume = currentBgmVolume != 0 ? 0 : 1;
        bgmBtn.spriteName = !bgmBtn.spriteName.Equals(onBtnName) ? onBtnName : offBtnName;
    }

    public void OnTouchSeBtn()
    {
        currentSeVolume = currentSeVolume != 0 ? 0 : 1;
        seBtn.spriteName = !seBtn.spriteName.Equals(onBtnName) ? onBtnName : offBtnName;
    }

	public void OnTouchCloseBtn()
	{
		// Volumes are stored and saved only when a close callback was given.
		if (this.Param.CallbackCloseBtn != null)
		{
            UserData.Instance.BgmVolume = currentBgmVolume;
            UserData.Instance.SeVolume = currentSeVolume;

            Controller.getInstance().SaveDataManager.SaveUserData();
			Param.CallbackCloseBtn();
		}
	}
}
