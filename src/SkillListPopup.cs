/*
 * Fills a popup that lists the currently active skills in stacked sections and grows the layout to
 * fit the text. Setup gets skill lists from the UserData singleton and writes one line per
 * qualifying territory into the territory section. It then hands the Neko, partner and equipment
 * lists to SetSkillLabelText in that order. Each added line grows its section's sprite by
 * lineHeight and adds to totalAddHeight, a running total that both methods share. Each later
 * section is pushed down by that total, and at the end the window background grows by it and the
 * list root moves up by half of it.
 */
using System.Collections.Generic;
using Network.Api.DataModel;
using Data;
using UnityEngine;
using System;

public class SkillListPopup : PopupBase
{
    /// <summary>
    /// Height added per text line; it is cast to int when applied to sprite heights and positions.
    /// </summary>
    const float lineHeight = 20f;

    [SerializeField]
    UILabel m_uiTitle = null;

    [SerializeField]
    GameObject rootSkillList;

    [SerializeField]
    GameObject objNekoSkill;

    [SerializeField]
    GameObject objToriSkill;

    [SerializeField]
    GameObject objEquipmentSkill;

    [SerializeField]
    GameObject objPartnerSkill;

    [SerializeField]
    GameObject objTerritorySkill;

    [SerializeField]
    GameObject windowBg;
    /// <summary>
    /// Running sum of the height added across all sections during Setup. SetSkillLabelText reads it
    /// to offset the next section, and Setup reads it to size the window.
    /// </summary>
    float totalAddHeight;

    /// <summary>
    /// 初期化を行います。
    /// </summary>
    protected override void OnStart()
    {
        base.OnStart();
    }

    public override void Setup(PopupParamBase param)
    {
        SkillListPopupParam popupParam = param as SkillListPopupParam;

        if (m_uiTitle != null)
        {
            m_uiTitle.text = SingletonBase<MasterData>.Instance.GetMessagText(335);
        }

        // userData取得
        UserData userData = SingletonBase<UserData>.Instance;
        List<Network.Api.DataModel.Skill> nekoSkillList = userData.GetInvocationNekoSkills();
        List<Network.Api.DataModel.Skill> toriSkillList = userData.GetInvocationToriSkills();
        List<Network.Api.DataModel.Skill> equipmentSkillList = userData.GetInvocationEquipmentSkills();
        List<Network.Api.DataModel.Skill> partnerSkillList = userData.GetInvocationBestPartnerSkills();
        List<Network.Api.DataModel.Skill> limitedSkillList = userData.GetInvocationLimitedSkills();
        // Limited skills go into the Neko list, so they show in the same section after the Neko
        // skills.
        nekoSkillList.AddRange(limitedSkillList);

        int cnt = 0;
        // The territory label is appended to, so it keeps whatever text the prefab already holds.
        UILabel territoryLabel = objTerritorySkill.transform.FindChild("label").GetComponent<UILabel>();
        foreach (var territory in userData.Territory.DataList)
        {
            


            // Only territories that have a main character and status 0 add a line. Message 336 is
            // formatted with the territory name, the skill description, and the character's rarity
            // and level.
            if (territory.main_character != null && territory.status == 0)
            {
                territoryLabel.text += CastSkillDescription(string.Format(SingletonBase<MasterData>.Instance.GetMessagText(336), territory.BaseData.name, DataUtil.GetSkillDescription(territory.BaseData.skill_id, territory.main_character.BaseData.initial_evolve), territory.main_character.BaseData.rarity, territory.main_character.Lv));
                cnt++;


            }
        }

        // For example, 3 qualifying territories add 60 to the sprite and to totalAddHeight. With
        // none, message 338 is shown and one line (20) is still reserved.
        if (cnt > 0)
        {

            objTerritorySkill.GetComponent<UISprite>().height += (int)lineHeight * cnt;
            totalAddHeight += lineHeight * cnt;
        }
        else
        {
            territoryLabel.text = SingletonBase<MasterData>.Instance.GetMessagText(338);
            objTerritorySkill.GetComponent<UISprite>().height += (int)lineHeight;
            totalAddHeight += lineHeight;
        }
        // Moves the Neko section down by the territory growth so it sits below the enlarged
        // territory section.
        objNekoSkill.transform.localPosition = new Vector3(objNekoSkill.transform.localPosition.x, objNekoSkill.transform.localPosition.y - (int)totalAddHeight, objNekoSkill.transform.localPosition.z);

       

        // The order matters. Each call adds its growth to totalAddHeight and then moves the next
        // section by the cumulative total. For example, territory 40 plus Neko 60 moves the
        // partner section down 100.
        SetSkillLabelText(objNekoSkill, objPartnerSkill, nekoSkillList);
        SetSkillLabelText(objPartnerSkill, objEquipmentSkill, partnerSkillList);
        SetSkillLabelText(objEquipmentSkill, null, equipmentSkillList);

        // The int cast and the division by 2 are integer operations. A total of 101 grows the
        // background by 101 and lifts the root by 50, which keeps the enlarged window roughly
        // centred.
        windowBg.GetComponent<UISprite>().height += (int)totalAddHeight;
        rootSkillList.transform.localPosition = new Vector3(rootSkillList.transform.localPosition.x,rootSkillList.transform.localPosition.y + (int)totalAddHeight / 2,rootSkillList.transform.localPosition.z);
    }

    /// <summary>
    /// Appends one line per skill to heightUpObj's "label" child and grows its sprite by lineHeight
    /// per line. It then shifts moveObj, when given, down by the cumulative totalAddHeight rather
    /// than by this section's growth alone.
    /// </summary>
    void SetSkillLabelText(GameObject heightUpObj, GameObject moveObj, List<Network.Api.DataModel.Skill> skillList)
    {
        UILabel label = heightUpObj.transform.FindChild("label").GetComponent<UILabel>();
        if (skillList.Count > 0)
        {
            foreach (var skill in skillList)
            {

                label.text += CastSkillDescription(DataUtil.GetSkillDescription(skill.skill_id, skill.skill_level));
                heightUpObj.GetComponent<UISprite>().height += (int)lineHeight;
                totalAddHeight += lineHeight;
            }
        }
        else
        {
            // With an empty list, placeholder message 338 is written only when the label has no
            // text yet, and that adds one line of height. A label that already holds text gets no
            // growth.
            if (label.text == string.Empty)
            {
                label.text = SingletonBase<MasterData>.Instance.GetMessagText(338);
                heightUpObj.GetComponent<UISprite>().height += (int)lineHeight;
                totalAddHeight += lineHeight;
            }
        }
        if (moveObj != null)
        {
            moveObj.transform.localPosition = new Vector3(moveObj.transform.localPosition.x, moveObj.transform.localPosition.y - (int)totalAddHeight, moveObj.transform.localPosition.z);
        }
    }

    /// <summary>
    /// Removes "&lt;br&gt;" tags and platform newlines so each description stays on one line, then
    /// ends it with a single newline so appended entries stack.
    /// </summary>
    private string CastSkillDescription(string description)
    {
        description = description.Replace("<br>", string.Empty);
        description = description.Replace(System.Environment.NewLine,string.Empty);
        description += System.Environment.NewLine;
        return description;
    }

    public void OnCloseTouch()
    {
        PopupManager.Instance.Hide();
    }
}
