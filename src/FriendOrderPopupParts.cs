/*
 * Marks one piece of the sort-order popup, with its role chosen by the inspector value m_parts. At
 * Start, a Title part writes the linked FriendOrderPopup's Title into its UILabel. A SortButton
 * part does nothing at Start; it only exposes its configured sort type through Sort, which
 * FriendOrderPopup.OnTouchOrder reads when the button is touched.
 */
using UnityEngine;
using Data;
using Network.Api.DataModel;


public class FriendOrderPopupParts : MonoBehaviour
{
	//==========================================================
	// 定数
	//==========================================================
	public enum Parts
	{
		None,
		Title,
		SortButton,
	}

	/// <summary>
	/// Its members have the same names as FriendOrderPopup.SortType. OnTouchOrder maps them to the
	/// numbers 1 to 6.
	/// </summary>
	public enum SortType
	{
		None,
		Entry,
		Level,
		Power,
		Element,
		Rarity,
		Login,
	}


	//==========================================================
	// プロパティ
	//==========================================================

	/// <summary>
	/// UIフレンドポップアップのコンポーネント
	/// </summary>
	[SerializeField]
	FriendOrderPopup m_friendOrderPopup;


	/// <summary>
	/// 内部パーツID
	/// </summary>
	[SerializeField]
	Parts m_parts;


	/// <summary>
	/// ソート
	/// </summary>
	[SerializeField]
	SortType m_sortType;


	/// <summary>
	/// ソートの読み取りプロパティ
	/// </summary>
	public SortType Sort { get { return m_sortType; } }


	//==========================================================
	// 関数（メッセージ定義）
	//==========================================================

	/// <summary>
	/// パーツ適用
	/// </summary>
	void MSG_PartsApply()
	{
		// Without a linked popup, nothing is applied.
		if (null == m_friendOrderPopup) { return; }

		UILabel label = GetComponent<UILabel> ();
		
		switch(m_parts)
		{
		case Parts.Title:
			if (null != label)
			{
				label.text = m_friendOrderPopup.Title;
			}
			break;
		case Parts.SortButton:
			// Sort buttons need no setup here; their sort type is read through Sort at touch time.
			break;
		}
	}


	//==========================================================
	// 関数
	//==========================================================

	/// <summary>
	/// 開始
	/// </summary>
	void Start()
	{
		// The title is applied once at Start and is not refreshed afterwards.
		MSG_PartsApply ();
	}
}
