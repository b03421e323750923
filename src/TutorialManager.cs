/*
 * Keeps one persistent tutorial manager that records seen tutorial pages as bits in the user's
 * tutorial_progress and saves that value to the server. Setup instantiates it from a Resources
 * prefab when none exists, Awake destroys any second copy, and Start keeps the object across scene
 * loads. ShowTutorialPopUp shows a page's popup only the first time, setting and saving its bit
 * beforehand. A failed save locks the controller and offers a return to the error default scene.
 */
using Network.Api;

using UnityEngine;
using Data;

public class TutorialManager : UnityEngine.MonoBehaviour {
    /// <summary>
    /// Guide ids of the run game (RunGame.StartTutorialGuid, the animation "guidNN"), the same ids
    /// as NKBDefine.RungameGuidWithTutorialProgres.
    /// </summary>
    public enum TutorialList
    {
        TUTORIAL = NKBDefine.RungameGuidWithTutorialProgres.LINER,                  // 0
        MOVE_TUTORIAL = NKBDefine.RungameGuidWithTutorialProgres.JUMP,              // 1
        ENEMYLINE_TUTORIAL = NKBDefine.RungameGuidWithTutorialProgres.COMBO,        // 2
        BOSSBATTLE_TUTORIAL = NKBDefine.RungameGuidWithTutorialProgres.ATTACK,      // 3 (ボス攻撃)
        MOVE_TUTORIAL_END = NKBDefine.RungameGuidWithTutorialProgres.ENEMY_LINE,    // 4
        MOVE_TUTORIAL_END2 = NKBDefine.RungameGuidWithTutorialProgres.FEVER,        // 5
        SPECIAL_GAUGE_TUTORIAL = NKBDefine.RungameGuidWithTutorialProgres.SPECIAL,  // 10 (必殺ゲージMAX)
    }

    /// <summary>
    /// Set by the first Awake and returned by getInstance. Unity's object check in Setup treats a
    /// destroyed instance as absent.
    /// </summary>
    private static TutorialManager instance;

    /// <summary>
    /// True while a progress save request is in flight.
    /// </summary>
    public bool IsProgressSaveConnect;

    public static TutorialManager getInstance() { return instance; }

    public static void Setup()
    {
        if (!getInstance())
        {
            GameObject obj = Resources.Load<GameObject>("GamePrefabs/UIs/Tutorial/TutorialManager");
            // Awake on the new object registers it as the instance.
            obj = Instantiate<GameObject>(obj);
        }
    }

    private void Awake()
    {
        if (instance)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
        }

    }

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(this);

         
    }

    private void saveTutorialProgress()
    {
        IsProgressSaveConnect = true; 
        // Sends the whole progress value, not only the newly set bit.
        ApiRequestManager.Instance.RequestUser(UserProtocol.set_tutorial_progress, onEndTutorialSave, null, null, UserData.GetInstance().UserParam.tutorial_progress);
    }

    private void onEndTutorialSave(ApiRequestResult result)
    {
        IsProgressSaveConnect = false;

        
        Debug.Log(result);
        
        if (!result.IsSucceed())
        {
            // Locks the controller while the error popup is up; the popup's button returns to the
            // error default scene.
            Controller.getInstance().is_lock = true;
            PopupManager.Instance.SystemErrShow(MasterData.GetInstance().GetMessagText(150), MasterData.GetInstance().GetErrorMessage(result), onClickErrorPopup);
        }
    }
    private void onClickErrorPopup()
    {
        PopupManager.Instance.Hide();

        Controller.getInstance().GetCurrentScene().requestReturnErrorDefaultScene();

    }

    public void saveTutorialProgress(int prg)
    {
        // The OR keeps earlier bits, so saving the same page twice leaves the value unchanged,
        // though a request is still sent.
        UserData.GetInstance().UserParam.tutorial_progress |= prg;
        
        saveTutorialProgress();
    }

    public void ShowTutorialPopUp(NKBDefine.TutorialPageNo pageNo, System.Action callback = null, bool isPopupMask = true)
    {

        int progress;

        // Each page maps to its own bit, from 128 to 2048; any other page returns without saving
        // or showing anything.
        switch (pageNo)
        {
            case NKBDefine.TutorialPageNo.GAME_MAIN:
                progress = 128;
                break;
            case NKBDefine.TutorialPageNo.ORGANIZE:
                progress = 256;
                break;
            case NKBDefine.TutorialPageNo.ACHIEVEMENT:
                progress = 512;
                break;
            case NKBDefine.TutorialPageNo.SUMMON:
                progress = 1024;
                break;
            case NKBDefine.TutorialPageNo.SHOP:
                progress = 2048;
                break;
            default:
                return;
        }

        // Example: with progress 128, the SHOP bit 2048 is unset, so the popup shows and progress
        // becomes 2176; a later SHOP call returns here.
        if ((UserData.GetInstance().UserParam.tutorial_progress & progress) != 0) return;

        // The bit is set locally before the popup appears, so a second call returns early even
        // before the save completes.
        saveTutorialProgress(progress);

        GameMainTutorialPopupParam param = PopupManager.Instance.GetParam<GameMainTutorialPopupParam>();
        param.pageNo = (int)pageNo;
        param.isPopupMask = isPopupMask;
        param.Callback = callback;

        PopupManager.Instance.ShowPut<GameMainTutorialPopup>(param);
    }

}
