using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Data;
using Network.Api.DataModel;

namespace OrganizeTop
{
	/// <summary>
	/// 猫情報ポップアップ用パラメータ.
	/// </summary>
	public class NekoInfoParam
	{
		/// <summary>
		/// 現在のにゃんこ情報.
		/// </summary>
		/// <value>にゃんこ情報.</value>
		public MainCharacter NekoData { get; set; }
	}

	/// <summary>
	/// 猫情報ポップアップ.
	/// </summary>
	public class NekoInfo : MonoBehaviour
	{
		/// <summary>
		/// 進化可能な星の数最大値.
		/// </summary>
		private const int EVOLVE_MAX = 6;

		/// <summary>
		/// アイコン.
		/// </summary>
		[SerializeField]
		private Icon.Icon m_IconLoader;

		/// <summary>
		/// にゃんこの属性.
		/// </summary>
		[SerializeField]
		private UISprite m_Element;

		/// <summary>
		/// にゃんこの名前テクスチャ.
		/// </summary>
		[SerializeField]
		private Icon.Icon m_NameLoader;

		/// <summary>
		/// にゃんこの名前背景.
		/// </summary>
		[SerializeField]
		private UISprite m_NekoName;

		/// <summary>
		/// にゃんこのレベル表示.
		/// </summary>
		[SerializeField]
		private UILabel m_NekoLv;
		
		/// <summary>
		/// にゃんこの特技名表示.
		/// </summary>
		[SerializeField]
		private UILabel m_TokugiName;
		
		/// <summary>
		/// にゃんこの特技レベル表示.
		/// </summary>
		[SerializeField]
		private UILabel m_TokugiLv;

		/// <summary>
		/// にゃんこの特技説明.
		/// </summary>
		[SerializeField]
		private UILabel m_TokugiDesc;

		/// <summary>
		/// にゃんこの運.
		/// </summary>
		[SerializeField]
		private UILabel m_Luck;
		
		/// <summary>
		/// レアリティ.
		/// </summary>
		[SerializeField]
		private List<UISprite> m_Stars;

		/// <summary>
		/// 初期化.
		/// </summary>
		/// <param name="param">初期化パラメータ.</param>
		public void Setup( NekoInfoParam param )
		{
			// Consumers must wait for IsSetupEnd before reading the labels.
			Param = param;

			IsSetupEnd = false;


			StartCoroutine( SetupRoutine() );
		}

		/// <summary>
		/// 初期化終了フラグ
		/// </summary>
		/// <value>true:終了、false:未終了.</value>
		public bool IsSetupEnd { get; private set; }

		//--------------------------------
		// 非公開メソッド
		//--------------------------------
		
		/// <summary>
		/// 初期化ルーチン.
		/// </summary>
		/// <returns>遅延オブジェクト</returns>
		private IEnumerator SetupRoutine()
		{
			// 属性
			UIUtil.SetElement( ref m_Element, Param.NekoData.BaseData.element );
			
			// レベル
			NekoLv = Belvonix.Formatter.FormatLv( Param.NekoData.Lv, Param.NekoData.max_level );
			
			// 特技名
			TokugiName = Param.NekoData.SkillData.SkillData.name;
			
			// 特技レベル
			TokugiLv = Belvonix.Formatter.FormatLv( Param.NekoData.SkillLv, DataUtil.GetSkillMaxLevelByMainCharacter( Param.NekoData ) );
			
			// 運
			NekoLuck = Param.NekoData.luck.ToString();

			// 特技説明
			TokugiDesc = DataUtil.GetSkillDescription( Param.NekoData.SkillData.skill_id, Param.NekoData.SkillLv );

			// アイコン読み込み
			IconLoader.Initialize( Icon.Category.Character, NekoData.SeriesId, Icon.Size.S, 25, 0 );

			// 名前テクスチャ読み込み
			NameLoader.Initialize( Icon.Category.Character, Param.NekoData.main_character_id, Icon.Size.Label, 25, 0 );


			// レアリティ
			SetRarityStar( NekoData.BaseData.initial_evolve, NekoData.BaseData.max_evolve, NekoData.BaseData.element );

			
			// 初期化終了
			IsSetupEnd = true;

			// All the work above runs at once when the coroutine starts; this yield only ends the
			// routine one frame later.
			yield return null;
		}

		/// <summary>
		/// にゃんこ情報.
		/// </summary>
		/// <value>情報.</value>
		public MainCharacter NekoData {
			get { return Param.NekoData; }
		}

		/// <summary>
		/// にゃんこID.
		/// </summary>
		/// <value>ID.</value>
		public int NekoId {
			get { return Param.NekoData.main_character_id; }
		}

		//--------------------------------
		// 非公開プロパティ
		//--------------------------------

		/// <summary>
		/// 初期化パラメータ.
		/// </summary>
		/// <value>初期化パラメータ.</value>
		private NekoInfoParam Param { get; set; }

		/// <summary>
		/// アイコン表示.
		/// </summary>
		/// <value>アイコン表示.</value>
		private Icon.Icon IconLoader { get { return m_IconLoader; } }

		/// <summary>
		/// 属性.
		/// </summary>
		/// <value>属性.</value>
		private UISprite Element { get { return m_Element; } }

		/// <summary>
		/// にゃんこの名前表示.
		/// </summary>
		/// <value>にゃんこの名前表示.</value>
		private Icon.Icon NameLoader { get { return m_NameLoader; } }

		/// <summary>
		/// 猫名背景.
		/// </summary>
		/// <value>The neko name.</value>
		private UISprite NekoName { get { return m_NekoName; } }

		/// <summary>
		/// にゃんこのレベル表示.
		/// </summary>
		/// <value>にゃんこのレベル表示.</value>
		private string NekoLv { get { return m_NekoLv.text; } set { m_NekoLv.text = value; } }

		/// <summary>
		/// にゃんこの特技名表示.
		/// </summary>
		/// <value>にゃんこの特技名表示.</value>
		private string TokugiName { get { return m_TokugiName.text; } set { m_TokugiName.text = value; } }
		
		/// <summary>
		/// にゃんこの特技レベル表示.
		/// </summary>
		/// <value>にゃんこの特技レベル表示.</value>
		private string TokugiLv { get { return m_TokugiLv.text; } set { m_TokugiLv.text = value; } }

		/// <summary>
		/// にゃんこの特技説明表示.
		/// </summary>
		/// <value>にゃんこの特技説明表示.</value>
		private string TokugiDesc { get { return m_TokugiDesc.text; } set { m_TokugiDesc.text = value; } }

		/// <summary>
		/// にゃんこの運.
		/// </summary>
		/// <value>にゃんこの運.</value>
		private string NekoLuck { get { return m_Luck.text; } set { m_Luck.text = value; } }

		/// <summary>
		/// レアリティ.
		/// </summary>
		/// <value>レアリティ.</value>
		private List<UISprite> Stars { get { return m_Stars; } }
		
		//--------------------------------
		// 非公開メソッド
		//--------------------------------

		/// <summary>
		/// レアリティ表示.
		/// </summary>
		/// <param name="curLv">進化現在レベル.</param>
		/// <param name="maxLv">進化最大レベル.</param>
		/// <param name="element">属性.</param>
		private void SetRarityStar( int curLv, int maxLv, int element )
		{
			// Stars must hold at least EVOLVE_MAX sprites, or indexing throws.
			for ( int cnt=0; cnt < EVOLVE_MAX; cnt++ )
			{
				UISprite star = Stars[cnt];
				star.enabled = true;

				// 現在可能な進化数より小さい
				if ( cnt < curLv )
				{
					UIUtil.SetRarityStar( ref star, element, true, 1 );
				}
				// 最大可能な進化数より小さい
				else if ( cnt < maxLv )
				{
					UIUtil.SetRarityStar( ref star, element, false, 1 );
				}
				// それ以外
				else
				{
					star.enabled = false;
				}
			}
		}
	}
}
