/*
 * Converts between int and territory Id, accepting only 1 to 19. FromInt throws for 0 or below and
 * for 20 or above, while ToInt casts without checking.
 */
using System;

namespace TerritoryId
{
    public static class Convert
    {
        /// <summary>
        /// 整数値から城IDを取得する
        /// </summary>
        public static Id FromInt(int value)
        {
            // IDは1はじまり
            if ( value <= 0 ) { throw new Exception("城IDに0以下の値は存在しない"); }
            if (value >= 20) { throw new Exception(string.Format("城IDの最大値は{0}", 19)); }

            return (Id)value;
        }

        /// <summary>
        /// 城IDを整数値へ変換する
        /// </summary>
        public static int ToInt(Id id)
        {
            return (int)id;
        }
    }
}
