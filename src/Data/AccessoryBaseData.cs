/*
 * Holds one accessory master record, whose timestamps arrive as MySQL-format strings and are
 * converted to Unix seconds each time the int properties are read.
 */
namespace Data
{
    public class AccessoryBaseData
    {
        public string id { get; set; }
        public int rarity { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public int skill_id { get; set; }
        public int max_level { get; set; }
        public int price { get; set; }


        public string effective_period_from { get; private set; }   //有効期間開始日時
        /// <summary>
        /// Converted on every read and truncated to int seconds.
        /// </summary>
        public int EffectivePeriodFrom
        {
            get {
                return (int)Network.Utils.MysqlDateTime2UnixTime(this.effective_period_from);
            }
        }

        public string created_at { get; private set; }
        public int CreatedAt
        {
            get {
                return (int)Network.Utils.MysqlDateTime2UnixTime(this.created_at);
            }
        }

        public string updated_at { get; private set; }
        public int UpdatedAt
        {
            get {
                return (int)Network.Utils.MysqlDateTime2UnixTime(this.updated_at);
            }
        }
    }
}
