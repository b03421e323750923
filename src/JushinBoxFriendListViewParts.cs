/*
 * Updates one label under the friend list view whenever MSG_Refresh is broadcast, and once in
 * Start. partsId selects whether the label shows the friend count against the limit or the
 * no-requests message.
 */
using UnityEngine;

public class JushinBoxFriendListViewParts : MonoBehaviour
{
    #region enum
    #region 注意
    // Inspector上で設定するenumに関しては、ソースからシリアライズして値を取得する場合に不具合があるようです
    // 値を明示して参照時にシリアライズするとnullになります(enumの値はint型の明示指定も同様)
    // その場合はシリアライズせずになんとか工夫して取得するように調整する必要があります
    public enum eParts
    {
        None,
		FriendNumAndMax, 		// フレンド数 / 最大数
		FriendApplicateNoneMessage, 	// フレンド申請がありませんメッセージ
	}
    #endregion
    #endregion


    #region Inspector members
    [SerializeField]
    JushinBoxFriendListView partsRoot;
    [SerializeField]
    eParts partsId;
    #endregion

    #region Private members
    #endregion

    #region Public methods
    public void MSG_Refresh()
    {
        // Without a root, the label is left as it is.
        if (this.partsRoot == null)
        {
            return;
        }

        var label = this.GetComponent<UILabel>();
        switch (this.partsId)
        {
            case eParts.FriendNumAndMax:
                if (label != null)
                {
                    // Joins the count and the limit with a slash, so 12 friends with a limit of 30
                    // reads 12/30.
                    label.text = this.partsRoot.FriendCount + "/" + this.partsRoot.FriendMaxCount;
                }
                break;
            case eParts.FriendApplicateNoneMessage:
                if (label != null)
                {
                    // The message appears only once the requests have loaded and the list is
                    // empty. A null list, before loading, leaves the label blank.
                    if (this.partsRoot.FriendRequestList != null && this.partsRoot.FriendRequestList.Count <= 0)
                    {
                        label.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(302);
                    }
                    else
                    {
                        label.text = string.Empty;
                    }
                }
                break;
        }
    }
    #endregion

    #region MonoBehaviour
    void Start()
    {
        this.MSG_Refresh();
    }
    #endregion
}
