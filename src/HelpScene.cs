/*
 * Help screen: Start sets the game flag and title text, then a coroutine waits one frame, asks the
 * view for the help list, polls IsRequesting every frame and refreshes the view when the request
 * ends. OnTouchBack returns to the saved scene, or to GameMain when none resolves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network;
using Network.Api;
using Network.Api.DataModel;

public class HelpScene : SceneBase {

    [SerializeField]
    private HelpView m_View = null;


	// Use this for initialization
    protected override void Start()
    {
		base.Start();


        controller.game_flg = Controller.GAME_FLG.HELP;

		//サブシーンのタイトル入力
        UILabel title = GameObject.Find("title/title_txt").GetComponent<UILabel>();
        title.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(238);

        StartCoroutine(HelpViewRefresh());
	}

    private IEnumerator HelpViewRefresh()
    {
        yield return null;
        m_View.OnStartGetHelpList();
        // do-while: the view gets at least one frame before IsRequesting is read.
        do
        {
            yield return null;
        } while (m_View.IsRequesting);
        m_View.RefreshView();
    }

	public void OnTouchBack()
	{
		if(controller.is_lock)return;

		// Locked before the scene change, so repeated taps return early at the check above.
		controller.is_lock = true;

		SceneSaveInfoBase saveInfo = SingletonMonoBehaviour<MenuSceneInfo>.Instance.GetCurrentSaveScne<SceneSaveInfoBase>();

		if (saveInfo == null)
		{
			requestChangeScene("GameMain", SCENE_CHANGE_DEFAULT_TIME);
		}
		else
		{
			string sceneName = SingletonMonoBehaviour<MenuSceneInfo>.Instance.GetSceneNameFromGameflg(saveInfo.Scene);
			// An unknown saved flag yields an empty name, which falls back to GameMain.
			if (sceneName == string.Empty)
			{
				sceneName = "GameMain";
			}
			
			requestChangeScene(sceneName, SCENE_CHANGE_DEFAULT_TIME);
		}
	}
}
