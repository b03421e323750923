/*
 * Keeps a header's money, jewel and score labels in step with the shared user data by reading it
 * every frame in Update and formatting each value with thousands separators. Awake scales the
 * header's local position by the UI root's manual height relative to 1136. It also saves the money
 * label's starting colour, so SetMoney can switch between that colour and red for negative
 * amounts.
 */
using UnityEngine;

/// <summary>
/// 共通ヘッダー
/// </summary>
public class CommonHeader : MonoBehaviour
{
	[SerializeField]
	private UILabel m_uiMoeny = null;							// お金
	[SerializeField]
	private UILabel m_uiJewel = null;							// 石
    [SerializeField]
    private UILabel m_uiScore = null;                           // スコア

    public int ValueMoney
    {
        get { return m_valueMoney; }
    }

	void Awake()
	{
		if( m_uiMoeny == null || m_uiJewel == null ) 
		{
			Debug.LogError( "There is not a necessary object." );
		}

		#region 横幅対応
		// Captured before any SetMoney call, so the original colour can be restored once money is
		// zero or above again.
		m_colorMoney = m_uiMoeny.color;

		// 所属するコンテナを取得
		foreach( UIRoot container in UIRoot.list ){
			if( LayerMask.NameToLayer("UI") == container.gameObject.layer ){
				// Example: a UI root with manualHeight 1704 gives rate 1.5, so a header at (0,
				// 500, 0) moves to (0, 750, 0); only the first root on the UI layer is used.
				float rate = container.manualHeight/1136f;
			
				Vector3 pos = (Vector3)new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
				pos *= rate;
				transform.localPosition = new Vector3(pos.x, pos.y, pos.z);
			
				break;
			}
		}
		#endregion
	}

	void Update()
	{
		// UIの値を更新する
		Data.UserData userData = SingletonBase<Data.UserData>.Instance;
		SetMoney( userData.Money );
		SetJewel( userData.Jewel );
        SetScore(userData.AchievementData.MaxScore);

	}

    // 石をセット
	void SetJewel( int value )
	{
		m_uiJewel.text = UIDef.ClampJewel( value ).ToString("#,0");
	}

    // 金をセット
	int m_valueMoney = 0;
	private Color m_colorMoney = Color.white;
	void SetMoney( int value )
	{
		value = UIDef.ClampMoney( value );
		// The colour is written only when it changes: red below zero, and the saved colour at zero
		// or above.
		if( (0 >  value && m_uiMoeny.color != Color.red) ||
            (0 <= value && m_uiMoeny.color !=  m_colorMoney) )
		{
			m_uiMoeny.color = 0 <= value ? m_colorMoney : Color.red;
		}
		m_uiMoeny.text = value.ToString("#,0");
	}

    void SetScore(int value)
    {
        // The score label is optional, unlike money and jewel, so a missing one is skipped without
        // a message.
        if (m_uiScore == null)
        {
            return;
        }

        m_uiScore.text = value.ToString("#,0");
    }
}
