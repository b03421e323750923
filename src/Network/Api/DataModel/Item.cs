using System;

namespace Network.Api.DataModel
{
    /// <summary>
    /// アイテム.
    /// </summary>
    [Serializable()]
    public class Item
    {
        /// <summary>
        /// アイテムID.
        /// </summary>
        public int item_id;

        /// <summary>
        /// 所持数.
        /// </summary>
        public int quantity;

        /// <summary>
        /// 回復年活用限度時間.
        /// </summary>
        public int free_item_exhausted_time;
    }
}
