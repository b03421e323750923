/*
 * A label under the friend list view that shows either the current and maximum friend counts or
 * the empty-list message, depending on partsId. It updates on Start and each time the view
 * broadcasts MSG_Refresh.
 */
using UnityEngine;
using System.Net.NetworkInformation;
using Data;
using Network.Api.DataModel;

/// <summary>
/// フレンド一覧から情報を取り出して表示.
/// </summary>
public class FriendListViewParts : MonoBehaviour
{
	public enum eParts
	{
		None = 0,
		FriendNumAndMax, // フレンド現在数/フレンドの最大数
		FriendNone,      // フレンドいない文言表示
	};

	/// <summary>
	/// 一覧を持っているパーツプレハブ
	/// </summary>
	[SerializeField] private FriendListView partsRoot;

	/// <summary>
	/// パーツ識別.
	/// </summary>
	[SerializeField] private eParts partsId;

	public void MSG_Refresh()
	{
		if (partsRoot == null)
		{
			return;
		}

		UILabel label = GetComponent<UILabel>();
		switch (partsId)
		{
			// 現在数/最大数
			case eParts.FriendNumAndMax:
			{
				if (label != null)
				{
					// Shows the current count over the maximum, for example "12/30".
					label.text = partsRoot.FriendCount + "/" +  partsRoot.FriendMaxCount;
				}
			}
			break;

			// フレンドいないよ文言の表示非表示
			case eParts.FriendNone:
			{
				if (label != null)
				{
					// The message appears only after a fetched list turns out empty. Before any
					// fetch, when the list is null, the label stays blank.
					if (partsRoot.FriendList == null || partsRoot.FriendCount > 0)
					{
						label.text = "";
					}
					else
					{
						label.text = SingletonBase<MasterData>.Instance.GetMessagText(303);
					}
				}
			}
			break;
		}
	}


	private void Start()
	{
		MSG_Refresh();
	}
}
