/*
 * Shows one of three state objects for a setup type: the sortie object for Shutujin, the lord
 * object for Castellan and the idle object for any other value. Unassigned objects are skipped.
 * Awake applies None, so the idle object starts visible.
 */
using UnityEngine;

/// <summary>
/// 出陣時の各 状態
/// </summary>
public class UiSetupState : MonoBehaviour
{
	// アイドル
	[SerializeField]
	private GameObject m_objIdle;

	// 出陣（攻撃）
	[SerializeField]
	private GameObject m_objSyutsujin;

    // 城主
    [SerializeField]
    private GameObject m_objLord;

	public Data.SetUpType Setup
	{
		set
		{
			if( m_objSyutsujin != null )
			{
				m_objSyutsujin.SetActive( value == Data.SetUpType.Shutujin );
			}
            if (m_objLord != null)
            {
                m_objLord.SetActive(value == Data.SetUpType.Castellan);
            }
            if ( m_objIdle != null )
			{
                // 出陣、城主以外
				m_objIdle.SetActive( value != Data.SetUpType.Castellan && value != Data.SetUpType.Shutujin );					
			}
		}
	}
	
	void Awake()
	{
		Setup = Data.SetUpType.None;
	}
}
