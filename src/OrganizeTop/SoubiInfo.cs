/*
 * Shows one equipped accessory: a thumbnail and a name image loaded through one shared icon
 * loader, a level label, a skill description, and info and power-up buttons. Start disables both
 * buttons. Setup stores the equipment and starts a coroutine that enables the buttons, loads the
 * two images one after the other, fills in the text and finally sets IsSetupEnd. Null equipment
 * skips all of this and only raises IsSetupEnd.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Buff;

namespace OrganizeTop
{
    using Data;
    using Network.Api.DataModel;

    public class SoubiInfo : MonoBehaviour
    {
        [SerializeField]
        private UISprite m_ItemThumb;

        [SerializeField]
        private UISprite m_NoItemThumb;

        [SerializeField]
        private UISprite m_ItemName;

        [SerializeField]
        private UILabel m_Lv;

        [SerializeField]
        private UILabel m_Desc;

        [SerializeField]
        private Icon.Icon m_IconLoader;

        [SerializeField]
        private UIButton m_InfoButton;

        [SerializeField]
        private UISprite m_InfoSprite;

        [SerializeField]
        private UIButton m_PowerupButton;

        /// <summary>
        /// Setup clears it, and the coroutine sets it true when it finishes or finds no equipment;
        /// callers poll it each frame.
        /// </summary>
        public bool IsSetupEnd { get; private set; }

        public void Setup( Equipment soubi, UserData userData )
        {
            IsSetupEnd = false;

            SoubiData = soubi;
            UserData = userData;

            StartCoroutine( SetupRoutine() );
        }

        private IEnumerator SetupRoutine()
        {
             // An empty slot still counts as finished, so a caller waiting on IsSetupEnd does not
             // stall.
             if ( SoubiData == null ) {
                IsSetupEnd = true;
                yield break;
            }

            // ボタンON.
            EnableInfoButton ();
            EnablePowerupButton();

            // 防具アイコン
            IconLoader.Initialize( Icon.Category.Accessory, SoubiData.equipment_id, Icon.Size.L, 0, 0 );
            // The loader is reused for both images, so the thumbnail's atlas and sprite name must
            // be copied out before it is initialised again for the name label.
            while( IconLoader.Loading ) {
                yield return null;
            }
            Thumb.atlas = IconLoader.IconSprite.atlas;
            Thumb.spriteName = IconLoader.IconSprite.spriteName;

            // 防具名
            IconLoader.Initialize( Icon.Category.Accessory, SoubiData.equipment_id, Icon.Size.Label, 0, 0 );
            while( IconLoader.Loading ) {
                yield return null;
            }
            ItemName.atlas = IconLoader.IconSprite.atlas;
            ItemName.spriteName = IconLoader.IconSprite.spriteName;
            // Both sprites are already copied to their own widgets, so the loader object itself is
            // hidden.
            IconLoader.gameObject.SetActive( false );

            // 強化レベル
            ItemLv = Belvonix.Formatter.FormatLv( SoubiData.level, DataUtil.GetSkillMaxLevelByEquipment(SoubiData) );

            // 解説文
            ItemDesc = DataUtil.GetSkillDescription( SoubiData.SkillData.skill_id, SoubiData.level );

            // 強化レベルを表示
            ItemLvUI.enabled = true;

            // 強化ボタン
            EnablePowerupButton();

            // 説明ボタン（?）
            EnableInfoButton();

            // 終了
            IsSetupEnd = true;
        }

        /// <summary>
        /// Enables the info button and shows its sprite; DisableInfoButton does exactly the
        /// reverse.
        /// </summary>
        private void EnableInfoButton ()
        {
            InfoButton.isEnabled = true;
            InfoSprite.gameObject.SetActive( true );
        }

        private void DisableInfoButton ()
        {
            InfoButton.isEnabled = false;
            InfoSprite.gameObject.SetActive( false );
        }

        private void EnablePowerupButton ()
        {
            PowerupButton.isEnabled = true;
        }

        private void DisablePowerupButton ()
        {
            PowerupButton.isEnabled = false;
        }

        /// <summary>
        /// Both buttons start disabled until a setup with equipment turns them on.
        /// </summary>
        private void Start()
        {
            DisableInfoButton();
            DisablePowerupButton();
        }

        //--------------------------------
        // プロパティ
        //--------------------------------

        public Equipment SoubiData { get; private set; }

        private UserData UserData { get; set; }

        private Icon.Icon IconLoader { get { return m_IconLoader; } }
        private UISprite Thumb { get { return m_ItemThumb; } }
        private UISprite NoItemThumb { get { return m_NoItemThumb; } }
        private UISprite ItemName { get { return m_ItemName; } }
        
        private UILabel ItemLvUI { get { return m_Lv; } } 
        private string ItemLv { get { return m_Lv.text; } set { m_Lv.text = value; } }
        
        private string ItemDesc { get { return m_Desc.text; } set { m_Desc.text = value; } }
        
        private UIButton InfoButton { get { return m_InfoButton; } }
        private UISprite InfoSprite { get { return m_InfoSprite; } }

        private UIButton PowerupButton { get { return m_PowerupButton; } }
    }
}
