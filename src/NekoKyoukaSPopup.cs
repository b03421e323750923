/*
 * Shows the result of strengthening a character from one level to another. The param carries the
 * character id, both levels and a close callback, and Setup copies them into the popup's own param
 * object created in OnStart. Setup then builds display data for both levels from the owned
 * character, places an icon for the pre-level data, adds an inactive success direct and plays a
 * sound. The direct is activated once the appear transition finishes. OnTouchOk hides the popup
 * before running the close callback.
 */
using UnityEngine;

/// <summary>
/// ネコ強化楽S画面パラメータ
/// </summary>
public class NekoKyoukaSPopupParam : PopupParamBase
{
	public int NekoID { get; set; }
	public int PreLevel { get; set; }
	public int NextLevel { get; set; }

	public System.Action CallbackClose { get; set; }

	public override void Clear()
	{
		base.Clear();

		// Clear leaves int.MinValue as the id, so Setup must receive a param with a real id set.
		NekoID = int.MinValue;
		PreLevel = 0;
		NextLevel = 0;

		CallbackClose = null;
	}
}

/// <summary>
/// ネコ強化楽S画面
/// </summary>
public class NekoKyoukaSPopup : PopupBase
{
	[SerializeField]
	private UILabel m_uiTitle;

	[SerializeField]
	private GameObject prefabNyankoIcon;
	[SerializeField]
	private GameObject objNyankoNode;

	[SerializeField]
	private GameObject m_prefSuccessDirect;
	private GameObject m_objDirect;

	private NekoKyoukaSPopupParam Param { get; set; }
	/// <summary>
	/// Both properties are built by Setup and stay null until it runs.
	/// </summary>
	public Network.Api.DataModel.MainCharacter PreNyankoData { get; private set; }
	public Network.Api.DataModel.MainCharacter NextNyankoData { get; private set; }

	protected override void OnStart()
	{
		Initialize();
		Param = new NekoKyoukaSPopupParam();
	}
	
	protected override void OnFinishedTranslateAppear()
	{
		// The direct exists only if m_prefSuccessDirect was set; otherwise this does nothing.
		if (m_objDirect != null)
		{
			m_objDirect.SetActive( true );
		}
	}
	
	public override void Setup(PopupParamBase param)
	{
		NekoKyoukaSPopupParam wk = ((param as NekoKyoukaSPopupParam));
		Param.NekoID         = wk.NekoID;
		Param.PreLevel       = wk.PreLevel;
		Param.NextLevel      = wk.NextLevel;
		Param.CallbackClose  = wk.CallbackClose;
		
		if (m_uiTitle != null)
		{
			m_uiTitle.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(18);
		}

		//表示させる値はキャラが持ってるレベル以下しか表示できないので辻褄をあわせるためのパラメータデータ
		Network.Api.DataModel.MainCharacter mainChara = DataUtil.GetOwnMainCharaByID( Param.NekoID );

		// Mainキャラクター生成
		PreNyankoData = DataUtil.CreateMainCharaData(
			Param.NekoID, Param.PreLevel, mainChara.luck, mainChara.exp, mainChara.skill_level, 0, mainChara.position, mainChara.created_at);

		// Mainキャラクター生成
		NextNyankoData = DataUtil.CreateMainCharaData(
			Param.NekoID, Param.NextLevel, mainChara.luck, mainChara.exp, mainChara.skill_level, 0, mainChara.position, mainChara.created_at);

		//ネコアイコン(Lvアップ前のパラメータ)
		if (objNyankoNode != null)
		{
			// The icon shows the pre-level data. Both data sets copy luck, exp, skill level,
			// position and creation time from the owned character, so only the level differs.
			GameObject obj = MonoBehaviour.Instantiate(prefabNyankoIcon) as GameObject;
			PartsRootNyankoIcon0 icon = obj.GetComponent<PartsRootNyankoIcon0>();
			if (icon != null)
			{
				obj.transform.parent = objNyankoNode.transform;
				obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				obj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				icon.NyankoData = PreNyankoData;
				icon.Mode = PartsRootNyankoIcon0.eMode.IconOnly;
			}
			else
			{
				Destroy(obj);
			}
		}

		if (m_prefSuccessDirect != null)
		{
			m_objDirect = NGUITools.AddChild(gameObject, m_prefSuccessDirect);
			UIUtil.SetLayer(gameObject.layer, m_objDirect.transform);
			m_objDirect.SetActive(false);
		}

		// The sound plays during Setup, not when the direct appears.
		SoundManager.Instance.Play( 304, SoundManager.Port.Effect, 0, 100 );
	}

	public void OnTouchOk()
	{
		PopupManager.Instance.Hide();

		if (Param.CallbackClose != null)
		{
			Param.CallbackClose();
		}
	}
}
