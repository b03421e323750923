/*
 * Shows one of the user's currency counts from its parent root on this object's UILabel when the
 * object starts. The inspector chooses the value through the part kind. With no root, no label or
 * a kind of None, the label is left unchanged.
 */
using UnityEngine;

/// <summary>
/// ユーザー情報のパーツ
/// </summary>
public class PartsUserInfo0 : MonoBehaviour
{
    // 自分のパーツID
    public enum Parts
    {
        None,
        Money,              //!< おかね
        Jewel,              //!< ジュエル
        Heart,              //!< ツボ
        Soul,                   //!< 魂
    };

    // インスペクタでの編集項目
    [SerializeField]private PartsRootUserInfo0 m_partsRoot = null;     //!< 親クラス
    [SerializeField]private PartsUserInfo0.Parts m_parts = PartsUserInfo0.Parts.None;     //!< 自分のID

    // 初期化
    void Start()
    {
        MSG_ChildApply();
    }

    // 親クラスの更新
    private void MSG_ChildApply()
    {
        if (m_partsRoot == null)
            return;

        // Every part writes text, so a missing UILabel ends the method before the switch.
        UILabel label = GetComponent<UILabel>();
        if (label == null)
            return;

        switch (m_parts)
        {
            case Parts.Money:
                label.text = m_partsRoot.Money.ToString();
                break;
            case Parts.Jewel:
                label.text = m_partsRoot.Jewel.ToString();
                break;
            case Parts.Heart:
                label.text = m_partsRoot.Heart.ToString();
                break;
            case Parts.Soul:
                label.text = m_partsRoot.Soul.ToString();
                break;
        }
    }
}
