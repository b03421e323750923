/*
 * Runs the screen that shows notices and event announcements in two tabs, paged by
 * NoticeView.ITEM_LIST_NUM_MAX. Start picks the opening tab from the info the previous scene left.
 * A coroutine then has NoticeView fetch the list, waits frame by frame until IsRequesting clears,
 * derives each tab's page count and shows page 1. Tab and page buttons go through ChangeTab and
 * ChangePage, which toggle the tab and arrow objects and have the view redraw. Back returns to the
 * saved scene or to GameMain.
 */
using UnityEngine;
using System.Collections;

public class NoticeScene : SceneBase
{
	public enum TabType
	{
		Default = Notice,
		Notice = 0,
		Event = 1,
	}

	private TabType m_TabType = TabType.Notice;
	private int m_CurrentPage = 0;
	private int m_NoticePageMax = 0;
	private int m_EventPageMax = 0;

	[SerializeField]
	NoticeView m_View = null;

	[SerializeField]
	GameObject m_NoticeTabObj = null;
	[SerializeField]
	GameObject m_EventTabObj = null;
	[SerializeField]
	GameObject m_PagePrevObj = null;
	[SerializeField]
	GameObject m_PageNextObj = null;

	[SerializeField]
	UILabel m_PageNumText = null;

	protected override void Awake()
	{
		base.Awake();

		if(m_NoticeTabObj == null || m_EventTabObj == null)
		{
			Debug.LogError("There is not a necessary object.");
		}

		m_TabType = TabType.Notice;

		m_PagePrevObj.SetActive(false);
		m_PageNextObj.SetActive(false);
	}

	// Use this for initialization
	protected override void Start ()
	{
		base.Start ();

		controller.game_flg = Controller.GAME_FLG.NOTICE;

		UILabel title = GameObject.Find("title/title_txt").GetComponent<UILabel>();
		title.text = Data.MasterData.Instance.GetMessagText(237);

		//ブリッジ情報取得
		NoticeSaveInfo noticeSaveInfo = MenuSceneInfo.Instance.GetRequestSceneInfo<NoticeSaveInfo>();
		m_TabType = TabType.Notice;
		//ブリッジ情報取得後の遷移処理
		if(noticeSaveInfo != null)
		{
			// Only the Notice and EventInfo modes change the tab; any other mode keeps Notice.
			switch (noticeSaveInfo.Mode)
			{
				case NoticeSaveInfo.eMode.Notice://お知らせ画面
					m_TabType = TabType.Notice;
					break;
				case NoticeSaveInfo.eMode.EventInfo:
					m_TabType = TabType.Event;
					break;
			}
			//この画面に入った時点で選択できないようにする
			controller.is_lock = true;
		}

		ChangeTab(m_TabType);

		StartCoroutine(InfoViewRefresh());
	}

	/// <summary>
	/// View画面更新（初回）
	/// </summary>
	/// <returns>The view refresh.</returns>
	private IEnumerator InfoViewRefresh()
	{
		yield return null;
		m_View.OnStartGetInfoList();
		// Polls once per frame; the view clears IsRequesting in both its success and failure
		// callbacks, so the loop ends either way.
		do
		{
			yield return null;
		} while(true == m_View.IsRequesting);
		if(null != m_View.NoticeInfoList)
		{
			// Rounds up to whole pages: 45 items give 44 / 20 + 1 = 3 pages, 20 give 1, and 0 give
			// -1 / 20 + 1 = 1 because integer division truncates toward zero.
			m_NoticePageMax = (m_View.NoticeInfoList.Count - 1) / NoticeView.ITEM_LIST_NUM_MAX + 1;
			if(m_NoticePageMax < 1)
			{
				m_NoticePageMax = 1;
			}
		}
		if(null != m_View.EventInfoList)
		{
			m_EventPageMax = (m_View.EventInfoList.Count - 1) / NoticeView.ITEM_LIST_NUM_MAX + 1;
			if(m_EventPageMax < 1)
			{
				m_EventPageMax = 1;
			}
		}
		ChangePage(1, m_TabType == TabType.Event ? m_EventPageMax : m_NoticePageMax);
		yield break;
	}

	// Update is called once per frame
	protected override void Update () {
		base.Update();
	}

	/// <summary>
	/// タブ切り替え
	/// </summary>
	/// <param name="type"></param>
	private void ChangeTab(TabType type)
	{
		m_NoticeTabObj.SetActive(type == TabType.Notice);
		m_EventTabObj.SetActive(type == TabType.Event);

		m_TabType = type;
	}

	/// <summary>
	/// ページ切り替え（リストの更新を行う）
	/// </summary>
	/// <param name="page"></param>
	/// <param name="pageMax"></param>
	private void ChangePage(int page, int pageMax)
	{
		if(page <= 1)
		{
			m_PagePrevObj.SetActive(false);
		}
		else
		{
			m_PagePrevObj.SetActive(true);
		}

		// The next arrow hides only on exact equality, so page must never exceed pageMax.
		if(page == pageMax)
		{
			m_PageNextObj.SetActive(false);
		}
		else
		{
			m_PageNextObj.SetActive(true);
		}

		m_CurrentPage = page;

		// The view reads the tab from m_TabType, so ChangeTab has to run before ChangePage when
		// switching tabs.
		m_View.RefreshView(m_TabType, m_CurrentPage);
		m_PageNumText.text = string.Format("{0:D}", m_CurrentPage);
	}

	#region Button Event
	public void OnTouchNoticeTab()
	{
		// While is_lock is set, as it is after arriving with scene info or after a back press, tab
		// touches are ignored; the page arrows have no such check.
		if(controller.is_lock == true)
		{
			return;
		}

		ChangeTab(TabType.Notice);
		ChangePage(1, m_NoticePageMax);
	}

	public void OnTouchEventTab()
	{
		if(controller.is_lock == true)
		{
			return;
		}

		ChangeTab(TabType.Event);
		ChangePage(1, m_EventPageMax);
	}

	public void OnTouchPagePrev()
	{
		if(m_CurrentPage <= 1)
		{
			return;
		}

		int max = 1;

		switch(m_TabType)
		{
			case TabType.Notice:
			{
				max = m_NoticePageMax;
				break;
			}
			case TabType.Event:
			{
				max = m_EventPageMax;
				break;
			}
		}

		ChangePage(m_CurrentPage - 1, max);
	}

	public void OnTouchPageNext()
	{
		int max = 1;

		switch(m_TabType)
		{
			case TabType.Notice:
			{
				max = m_NoticePageMax;
				break;
			}
			case TabType.Event:
			{
				max = m_EventPageMax;
				break;
			}
		}

		if(m_CurrentPage >= max)
		{
			return;
		}

		ChangePage(m_CurrentPage + 1, max);
	}

	public void OnTouchBack()
	{
		if(controller.is_lock == true)
		{
			return;
		}

		// Locking first stops a second back press or a tab touch from acting while the scene
		// change is pending.
		controller.is_lock = true;

		//ブリッジ情報取得
		SceneSaveInfoBase saveInfo = MenuSceneInfo.Instance.GetCurrentSaveScne<SceneSaveInfoBase>();
	
		//ブリッジ情報取得後の遷移処理
		if(saveInfo == null)
		{
			//不正な遷移のためゲームメインに飛ばす
			requestChangeScene("GameMain", SCENE_CHANGE_DEFAULT_TIME);
		}
		else
		{
			// An empty name from the lookup is treated like missing info and sends the player to
			// GameMain.
			string sceneName = MenuSceneInfo.Instance.GetSceneNameFromGameflg(saveInfo.Scene);
			if(sceneName == string.Empty)
			{
				sceneName = "GameMain";
			}
			requestChangeScene(sceneName, SCENE_CHANGE_DEFAULT_TIME);
		}
	}
	#endregion
}
