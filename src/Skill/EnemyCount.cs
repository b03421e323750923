/*
 * Counts enemy hits reported by the skill manager down from a threshold and, each time the count
 * reaches zero, grants a skill effect with a charge effect on the player and resets the count.
 * SetSkill must run first, since it builds the counter from the skill values and subscribes to the
 * hit event. Once the activation limit is reached, later hits return early.
 */
using UnityEngine;

namespace Skill
{
	public class EnemyCount : CountBase
	{
		/// <summary>
		/// 敵撃破によるカウントをする前にする確認項目.
		/// </summary>
		private HitData hitData;

		/// <summary>
		/// 初期化を行います.
		/// </summary>
		public override void SetSkill( SkillManager manager, Network.Api.DataModel.Skill data )
		{
			base.SetSkill( manager, data );

			// 通常ショット、ダッシュショット共にスキル系の強化用.
			hitData = new HitData( null, null, data.Skill_value1, data.Skill_value1, 0, data.Skill_value3 );

			// 敵撃破チェック用.
			manager.OnHitEnemy += onHitEnemy;

			// SkillManager のタイプを使用.
			type = ( SkillManager.CheckType )data.SkillData.type;

			// The display starts from Skill_value1, the same value the counter starts from.
			runGame.UI.SetSkillCount( SkillData.Skill_value1 );
			runGame.UI.SetSkillIcon( getSkillIconName( type ), false );
		}

		/// <summary>
		/// 敵撃破によるカウント処理.
		/// </summary>
		private void onHitEnemy( int value, EnemyBase.EnemyType type )
		{
			// 設定された条件による発動回数最大を超えていたら処理を抜ける.
			if ( hitData.ActivateCount >= hitData.ActivateMax ) return;

			// 逆スロー中はカウントしない.
			if ( checkEnebled( this.type ) == true ) return;

			// カウントをマイナスする.
			hitData.CurrentCount--;

			// UIに表示する.
			runGame.UI.SetSkillCount( hitData.CurrentCount );

			// 現在のカウントが０以下になったら発動.
			if ( hitData.CurrentCount <= 0 )
			{
				// 発動回数カウント増.
				hitData.ActivateCount++;

				// カウンタマックス値を再セット.
				hitData.CurrentCount = hitData.CountMax;

				// ダッシュ攻撃強化込.
				decimal attackPlusRatio = 0m;

				// ダッシュショットを使用後にキルで発動するエフェクト.
				if ( this.type == SkillManager.CheckType.Dash ) attackPlusRatio = skillManager.EnemyKillCountDashTimerBonus;

				GameObject go = SingletonMonoBehaviour<EffectManager>.Instance.Create(EffectEnum.ChargeS, Vector3.zero, Quaternion.identity);
				// Passing false keeps the zero position local, so the effect appears at the
				// player's effect transform.
				go.gameObject.transform.SetParent( runGame.Player.EffectTransform, false );

				// スキル系の効果を一時的に付与.
				skillManager.SetDefaultSkill( this.type, SkillData.Skill_value2 + attackPlusRatio );

				// 指定回数に達したらオブジェクトごと非表示にする.
				if ( hitData.ActivateCount >= hitData.ActivateMax )
				{
					// For example, with Skill_value1 = 3 and Skill_value3 = 2, this runs on the
					// sixth counted hit.
					runGame.UI.SetSkillIcon( string.Empty, false );
					this.gameObject.SetActive( false );
				}
				else
				{
					// 規定回数に達するまでカウントをUIに関して表示.
					runGame.UI.SetSkillCount( hitData.CurrentCount );
				}
			}
		}
	}
}
