/*
 * Plays an effect over a character icon and holds back the OK button until the effect's animation
 * ends. Setup copies the param into the Param made in OnStart, sets the title and builds the icon.
 * It also creates the effect inactive and disables the button collider. OnFinishedTranslateAppear
 * activates the effect once the popup has appeared, and OnUpdate re-enables the collider when the
 * Animation stops playing. Setup ends by broadcasting an immediate-update message so child
 * components such as NekoShinkaSPopupParameter reread NyankoData.
 */
using UnityEngine;

public class NekoShinkaSPopupParam : PopupParamBase
{
	public Network.Api.DataModel.MainCharacter NyankoData{ get; set; }
	public System.Action CallbackOKBtn{ get; set; }

	public override void Clear()
	{
		base.Clear();
		NyankoData = null;
		CallbackOKBtn = null;
	}
}

/*
 * 進化演出用ポップアップ
 */
public class NekoShinkaSPopup : PopupBase 
{
	[SerializeField]UILabel 				m_uiTitle;					// タイトル
	[SerializeField]GameObject 				prefabNyankoIcon;			// にゃんこのアイコン
	[SerializeField]GameObject 				objNyankoNode;				// にゃんこのアイコンノード
	[SerializeField]GameObject				m_prefSuccessDirect;		// 成功演出エフェクト
	[SerializeField]BoxCollider				m_button_coll;				// ボタンコリジョン
	
	/// <summary>
	/// Effect instance; it stays null until Setup finds m_prefSuccessDirect assigned.
	/// </summary>
	GameObject								m_objDirect;
	
	// パラメータ参照
	public NekoShinkaSPopupParam Param{ get; set; }

	// にゃんこデータ取得
	public Network.Api.DataModel.MainCharacter NyankoData 
	{
		get
		{
			// Null until OnStart has created Param.
			if(Param != null)
			{
				return Param.NyankoData;
			}
			return null;
		}
	}

	protected override void OnStart()
	{
		Initialize();

		// パラメータ作成
		Param = new NekoShinkaSPopupParam();
	}
	
	protected override void OnFinishedTranslateAppear()
	{
		// 進化エフェクト起動
		if(m_objDirect != null)
		{
			m_objDirect.SetActive(true);
		}
	}

	protected override void OnUpdate() 
	{
		// 進化エフェクトがが再生中か？
		if (m_objDirect != null&&m_objDirect.activeInHierarchy) {
			var	animComponent = m_objDirect.GetComponent<Animation>();
			// The effect object must carry an Animation component. Checking the collider's state
			// makes the re-enable happen once rather than every frame.
			if (animComponent.isPlaying == false&&m_button_coll.enabled==false) {
				m_button_coll.enabled=true;
			}
		}
	}
	
	public override void Setup( PopupParamBase param )
	{
		// param must be a NekoShinkaSPopupParam; any other type makes popupParam null and the next
		// line throws.
		NekoShinkaSPopupParam popupParam = param as NekoShinkaSPopupParam;
		
		Param.NyankoData = popupParam.NyankoData;
		Param.CallbackOKBtn = popupParam.CallbackOKBtn;

		// 画面反映
		if(m_uiTitle != null)
		{
			m_uiTitle.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(22);
		}
		
		// にゃんこアイコン生成
		if(objNyankoNode != null)
		{
			GameObject nyankoIconObj = GameObject.Instantiate(prefabNyankoIcon) as GameObject;
			PartsRootNyankoIcon0 nyankoIconISC = nyankoIconObj.GetComponent<PartsRootNyankoIcon0>();
			if(nyankoIconISC != null)
			{
				nyankoIconObj.transform.parent = objNyankoNode.transform;
				nyankoIconObj.transform.localScale = new Vector3(1f, 1f, 1f);
				nyankoIconObj.transform.localPosition = new Vector3(0, 0, 0);
				nyankoIconISC.NyankoData = Param.NyankoData;
				nyankoIconISC.Mode = PartsRootNyankoIcon0.eMode.IconOnly;
			} 
			else 
			{
				// A prefab without PartsRootNyankoIcon0 is discarded rather than left unparented
				// in the scene.
				Destroy (nyankoIconObj);
			}
		}
		
		
		// 進化エフェクトオブジェクト生成
		if(m_prefSuccessDirect != null)
		{
			m_objDirect = NGUITools.AddChild( gameObject, m_prefSuccessDirect );
			// Puts the effect and its children on the popup's own layer.
			UIUtil.SetLayer(gameObject.layer,m_objDirect.transform);
			
			// 停止しておく
			m_objDirect.SetActive(false);
			
			// ボタンを押せないようにする
			m_button_coll.enabled=false;
		}
		
		// 演出開始音
		SingletonMonoBehaviour<SoundManager>.Instance.Play( 304, SoundManager.Port.Effect, 0, 100 );
		
		// パーツ更新
		this.gameObject.transform.BroadcastMessage( MSGCMD.IMMEDIATEUPDATE, SendMessageOptions.DontRequireReceiver );
	}

	public void OnTouchOK()
	{
		if(Param.CallbackOKBtn != null)
		{
			Param.CallbackOKBtn();
		}
	}

}
