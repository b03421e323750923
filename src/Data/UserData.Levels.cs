/*
 * Plain data holders for two kinds of rows: a user's level state and one level-up reward. Every
 * field is a public-get int. Most setters are private, so outside code can read them but not
 * assign them; only created_at and updated_at can be set from anywhere. A reward row carries up to
 * three item slots, and each slot is a category id, an item id and a count.
 */
using UnityEngine;
using Network;
using Network.Api;
using Network.Api.DataModel;
using Utility;
using IAP;

namespace Data
{
    /// <summary>
    /// ユーザーレベルデータ
    /// </summary>
    public class UserLevelData
    {
        public int level { get; private set; }                            // レベル
        public int exp { get; private set; }                              // 経験値
        public int score_bonus { get; private set; }                       // スコアボーナス
        public int friends { get; private set; }                          // フレンド上限
        /// <summary>
        /// Unlike the fields above, both timestamps have a public setter.
        /// </summary>
        public int created_at { get; set; }                               // 作成日時
        public int updated_at { get; set; }                               // 更新日時
    }

    /// <summary>
    /// ユーザーレベルアップ報酬データ
    /// </summary>
    public class UserLevelupRewardData
    {
        public int id { get; private set; }                           // ID
        public int level { get; private set; }                        // 到達レベル
        /// <summary>
        /// The three slots repeat the same category, id and count pattern with suffixes _1 to _3.
        /// </summary>
        public int item_category_id_1 { get; private set; }           // アイテムカテゴリ1
        public int item_id_1 { get; private set; }                    // アイテムID1
        public int num_item_1 { get; private set; }                   // アイテム数1
        public int item_category_id_2 { get; private set; }           // アイテムカテゴリ2
        public int item_id_2 { get; private set; }                    // アイテムID2
        public int num_item_2 { get; private set; }                   // アイテム数2
        public int item_category_id_3 { get; private set; }           // アイテムカテゴリ3
        public int item_id_3 { get; private set; }                    // アイテムID3
        public int num_item_3 { get; private set; }                   // アイテム数3
    }
}
