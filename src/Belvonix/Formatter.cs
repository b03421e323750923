/*
 * Static helpers that turn game integers into display strings for UI labels. Each method is one
 * String.Format or ToString call with no shared state, so they can be called in any order.
 */
using System;


namespace Belvonix 
{
	//================================================
	/// <summary>
	/// 文字列フォーマットクラス
	/// </summary>
	public static class Formatter
	{
		// 班長の表示
		public static string FormatLv(int curLv, int maxLv)
		{
			return String
				.Format("{0}/{1}", curLv, maxLv);
		}
		
		// 攻撃の表示
		public static string FormatAttack(int attack)
		{
			return String
				.Format ("{0}", attack);
		}
		
		// 防御の表示
		public static string FormatDefence(int def)
		{
			return String
				.Format ("{0}", def);
		}
		
		// 武将のHP表示
		public static string FormatLife(int life)
		{
            return string.Format("{0}", life);
        }
		
		// スコアボーナス表示
		public static string FormatScoreBonus(int scoreBonus)
		{
			return String
				.Format ("スコア+{0}%", scoreBonus);
		}
		
		// 所持現金
		public static string FormatMoney(int money)
		{
			// "#,0" adds group separators and always shows at least one digit. For example,
			// 1234567 becomes "1,234,567" under a culture that uses commas, and 0 becomes "0".
			return String
				.Format ("{0:#,0}", money);
		}

        // 所持アイテム数
        public static string FormatItemQuantity(int num, int max)
        {
            return string.Format("{0}/{1}", num, max);
        }

		// アイテムの攻撃/防御
		public static string FormatAttackAndDef(int attack, int defence)
		{
			return String
				.Format ("{0} / {1}", attack, defence);
		}

        // ミッションNo.
        public static string FormatMissionNo(int no)
        {
            // D2 pads to at least two digits: 5 gives "05", 123 gives "123", and -5 gives "-05".
            return string.Format("{0:D2}", no);
        }

        public static string FormatDiff(int value)
        {
            // The three sections cover positive, negative and zero values. So 7 gives "+7", -3
            // gives "-3", and 0 gives "0".
            return value.ToString("+#;-#;0");
        }
    }
}
