/*
 * Shows a popup for each mission in turn, waits for each one to close and finish its transition,
 * then pauses ShowDelay seconds before the next. The mission list is copied in the constructor.
 * The coroutines run on the supplied MonoBehaviour, so disabling or destroying that object stops
 * the sequence with IsShowEnd still false. An empty list sets IsShowEnd at once without starting a
 * coroutine.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Network.Api.DataModel;

public class MissionPopupExecuter
{
    /// <summary>
    /// のこり要素あったら次のポップアップ表示までのインターバル
    /// </summary>
    private float m_ShowDelay = 0.5f;

    public MissionPopupExecuter( List<Mission> missions, MonoBehaviour coroutineExecuter )
    {
        // The list is copied, so later changes to the caller's list do not affect a run in
        // progress.
        Missions = new List<Mission>( missions );
        CoroutineExecuter = coroutineExecuter;
    }

    /// <summary>
    /// のこり要素あったら次のポップアップ表示までのインターバル
    /// </summary>
    public float ShowDelay { get { return m_ShowDelay; } }

    /// <summary>
    /// 表示
    /// </summary>
    public void ShowPopup()
    {
        IsShowEnd = false;

        if( 0 < Missions.Count ) CoroutineExecuter.StartCoroutine( ShowPopupRoutine() );
        else IsShowEnd = true;
    }

    /// <summary>
    /// 表示終わった
    /// </summary>
    public bool IsShowEnd { get; private set; }

    private IEnumerator ShowPopupRoutine()
    {
        foreach( Mission mission in Missions )
        {
            yield return CoroutineExecuter.StartCoroutine( ShowMissionPopup( mission ) );
        
            // The delay also follows the last mission, so IsShowEnd turns true ShowDelay seconds
            // after the final popup closes.
            yield return new WaitForSeconds( ShowDelay );
        }

        // ここまで来たら終了フラグをオンにする
        IsShowEnd = true;
    }

    
    private IEnumerator ShowMissionPopup( Mission mission )
    {
        // ミッションをポップアップ表示する
        PopupManager popupMgr = PopupManager.Instance;
        MissionCommonPopupParam param = popupMgr.GetParam<MissionCommonPopupParam>();
        // The mission's type value is cast straight to the popup type, so the two must keep
        // matching numeric values.
        param.MakeParam(mission, (MissionCommonPopup.Type)mission.BaseData.MissionType);
        
		param.CallbackOKButton = () => {
			popupMgr.Hide();
		};

		popupMgr.Show<MissionCommonPopup>(param, true);
		

		// The coroutine first waits for the popup to close, then for the popup manager's
		// transition to end, so the next popup does not start mid-transition.
		while( popupMgr.IsShowing() )
		{
			yield return null;
		}
		while( popupMgr.IsTranslating() )
		{
			yield return null;
		}
    }
    
    private List<Mission> Missions { get; set; }

    private MonoBehaviour CoroutineExecuter { get; set; }
}
