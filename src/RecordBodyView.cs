/*
 * Holds the user's record data for the record page and broadcasts MSG_SetupRecordInfo so each
 * RecordBodyViewParts child redraws. It also builds a bonus text that compares total mileage with
 * a randomly chosen reference distance. A tap on that text calls ApplyParts again, which redraws
 * every part and picks a new reference.
 */
using UnityEngine;
using Data;

public class RecordBodyView : MonoBehaviour {

    public Data.Achievement achievementData;

    /// <summary>
    /// Parallel arrays: the text at index i pairs with the distance in metres at the same index in
    /// okikaeNum.
    /// </summary>
    private readonly string[] okikaeText = {"東京ドームの外周", "沖縄から北海道までの距離", "日本（本土のみ）の外周",
        "地球一周（赤道）の距離", "地球から月までの距離", "地球から太陽までの距離"};
    private readonly long[] okikaeNum = {776, 3000000, 19044180,
        40075000, 370300000, 149600000000};

    /// <summary>
    /// 初期化
    /// </summary>
    public void Setup(Data.Achievement data) 
    {
        achievementData = data;
        ApplyParts();
    }

    /// <summary>
    /// パーツ適用
    /// </summary>
    public void ApplyParts()
    {
        this.transform.BroadcastMessage("MSG_SetupRecordInfo", SendMessageOptions.DontRequireReceiver);
    }

    public string GetOmakeText(long totalMileage) {
        string result = null;

        // Integer Random.Range excludes its upper bound, so the index is 0 to Length - 1.
        int okikaeId = (int)UnityEngine.Random.Range(0, okikaeText.Length);
        // Above the reference, the text shows whole multiples, e.g. 10000 against 776 gives 12
        // (integer division). Otherwise it shows the remaining metres, e.g. 500 gives 276; equal
        // values take this second branch with 0.
        if (okikaeNum[okikaeId] < totalMileage)
            result = string.Format(okikaeText[okikaeId] + "の{0}{1:#,0} 回分！！", System.Environment.NewLine, totalMileage/okikaeNum[okikaeId]);
        else
            result = string.Format(okikaeText[okikaeId] + "まで{0}あと{1:#,0} m！！", System.Environment.NewLine, okikaeNum[okikaeId]-totalMileage);

        return result;
    }

    /// <summary>
    /// オマケテキストをタップした時
    /// </summary>
    public void OnTouchOmake() {
        ApplyParts();
    }
}
