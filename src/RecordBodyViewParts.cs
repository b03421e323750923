/*
 * Fills one record field with the user's data when RecordBodyView broadcasts MSG_SetupRecordInfo.
 * The inspector-set paramId chooses the field. The label shows the value with group separators,
 * and the value turns red, with the sprite shown, only when it equals the fixed number checked for
 * that field. Omake instead asks the view for its random bonus text.
 */
using Data;
using Network;
using UnityEngine;

public class RecordBodyViewParts : MonoBehaviour
{
    #region 定義

    /// <summary>
    /// Selected per object in the inspector. None leaves the object untouched.
    /// </summary>
    private enum ePatsId
    {
        None,
        MaxMileage,     // 最大飛距離
        MaxScore,       // 最大スコア
        MaxCombo,       // 最大コンボ数
        CompleteRate,   // 完成度
        TotalMileage,   // 通算飛距離
        TotalScore,     // 通算スコア
        TotalMoney,     // 通過獲得銭
        Omake,          // オマケ
    }

    #endregion

    #region 変数

    // ルート
    [SerializeField] private RecordBodyView objRecordView;

    // パーツID
    [SerializeField] private ePatsId paramId = ePatsId.None;
    #endregion

    #region public method

    /// <summary>
    /// 乗せる情報を適用いたします
    /// </summary>
    public void MSG_SetupRecordInfo()
    {
        // Does nothing until a RecordBodyView is assigned.
        if (objRecordView == null) 
        {
            return;
        }

        // Label and sprite are both optional; each is updated only if the object has it.
        UILabel label = this.GetComponent<UILabel>();
        UISprite sprite = this.GetComponent<UISprite>();
        // Default label colour, RGB 69, 30, 30. Red replaces it only on the exact-match case of
        // each field.
        Color Colori = new Color(69f / 255f, 30f / 255f, 30f / 255f, 1.0f);

        switch (paramId)
        {
        case ePatsId.MaxMileage:
            if (label != null) {
                // "#,0" adds group separators and drops decimals, e.g. 1234567 shows as "1,234,567
                // m".
                label.text = string.Format("{0:#,0} m", objRecordView.achievementData.MaxMileage);
                label.color = objRecordView.achievementData.MaxMileage != 999999999 ? Colori : Color.red;
            }
            if (sprite != null) {
                // The sprite is visible only when the value equals the number compared on the line
                // above.
                sprite.enabled = objRecordView.achievementData.MaxMileage == 999999999;
            }
            break;
        case ePatsId.MaxScore:
            if (label != null) {
                label.text = string.Format("{0:#,0}", objRecordView.achievementData.MaxScore);
                label.color = objRecordView.achievementData.MaxScore != 999999999 ? Colori : Color.red;
            }
            if (sprite != null) {
                sprite.enabled = objRecordView.achievementData.MaxScore == 999999999;
            }
            break;
        case ePatsId.MaxCombo:
            if (label != null) {
                label.text = string.Format("{0:#,0} コンボ", objRecordView.achievementData.MaxCombo);
                label.color = objRecordView.achievementData.MaxCombo != 999 ? Colori : Color.red;
            }
            if (sprite != null) {
                sprite.enabled = objRecordView.achievementData.MaxCombo == 999;
            }
            break;
        case ePatsId.CompleteRate:
            if (label != null) {
                // Completion is owned entries divided by master entries, e.g. 45 of 60 gives
                // "75.0%". It turns red and shows the sprite only when the ratio is exactly 1.
                int NyankoDamaNum = SingletonBase<MasterData>.Instance.NyankoDamaBaseDatas.Count;
                label.text = ((double)SingletonBase<UserData>.Instance.NyankoList.Count/NyankoDamaNum).ToString("0.0%");
                label.color = (double)SingletonBase<UserData>.Instance.NyankoList.Count/SingletonBase<MasterData>.Instance.NyankoDamaBaseDatas.Count != 1 ? Colori : Color.red;
            }
            if (sprite != null) {
            sprite.enabled = (double)SingletonBase<UserData>.Instance.NyankoList.Count/SingletonBase<MasterData>.Instance.NyankoDamaBaseDatas.Count == 1;
            }
            break;
        case ePatsId.TotalMileage:
            if (label != null) {
                label.text = string.Format("{0:#,0} m", objRecordView.achievementData.TotalMileage);
                label.color = objRecordView.achievementData.TotalMileage != 999999999999 ? Colori : Color.red;
            }
            if (sprite != null) {
                sprite.enabled = objRecordView.achievementData.TotalMileage == 999999999999;
            }
            break;
        case ePatsId.TotalScore:
            if (label != null) {
                label.text = string.Format("{0:#,0}", objRecordView.achievementData.TotalScore);
                label.color = objRecordView.achievementData.TotalScore != 999999999999 ? Colori : Color.red;
            }
            if (sprite != null) {
                sprite.enabled = objRecordView.achievementData.TotalScore == 999999999999;
            }
            break;
        case ePatsId.TotalMoney:
            if (label != null) {
                label.text = string.Format("{0:#,0} 銭", objRecordView.achievementData.TotalMoney);
                label.color = objRecordView.achievementData.TotalMoney != 999999999 ? Colori : Color.red;
            }
            if (sprite != null) {
                sprite.enabled = objRecordView.achievementData.TotalMoney == 999999999;
            }
            break;
        case ePatsId.Omake:
            if (label != null) {              
                // The text is chosen at random inside GetOmakeText, so each redraw can show a
                // different comparison.
                label.text = objRecordView.GetOmakeText(objRecordView.achievementData.TotalMileage);
            }
            break;
        default:
            break;
        }
    }
    #endregion
}
