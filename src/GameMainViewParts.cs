using UnityEngine;

/// <summary>
/// ゲームメイン画面パーツ
/// </summary>
public class GameMainViewParts : MonoBehaviour
{
	/// <summary>
	/// 表示/非表示に変更する。
	/// </summary>
	public enum eParts
	{
		None,
		/// <summary>
		/// バナーの左右スクロールボタンを
		/// バナーが１つなら非表示にする
		/// </summary>
		BannerScroolBtn,
	}

	/// <summary>
	/// 指定のパーツ
	/// </summary>
	[SerializeField]
	private eParts m_parts;

	/// <summary>
	/// メインのプレハブの親
	/// </summary>
	[SerializeField]
	private BodyGameMain partsRoot;

	/// <summary>
	/// メインクラスから非表示にする信号を受け取る
	/// </summary>
	public void MSG_MainViewPartsApply()
	{
		// Without a root there is no banner count to judge by, so the part keeps whatever
		// visibility it already has.
		if( null == partsRoot )
		{
			return;
		}

		switch( m_parts )
		{
			// バナーの左右スクロールボタンを
			// バナーが１つなら非表示にする
		case eParts.BannerScroolBtn:
			{
				// Scroll buttons show only with two or more banners; one or zero banners hides
				// them.
				if( 1 < partsRoot.bannerCount )
				{
					gameObject.SetActive( true );
				}
				else
				{
					gameObject.SetActive( false );
				}
			}
			break;
		}
	}

	public void Start()
	{
	}
}
