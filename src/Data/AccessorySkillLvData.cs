/*
 * Holds one accessory level's reinforcement cost and success data, with MySQL-format timestamp
 * strings exposed as int Unix seconds computed on each read.
 */
namespace Data
{
    public class AccessorySkillLvData
    {
        public string equipment_id { get; set; }
        public int level { get; set; }
        public int reinforcement_cost { get; set; }
        public int success_rate { get; set; }
        public int reinforcement_cost_without_fail { get; set; }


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
