/*
 * Holds one territory's score, ranking and status from the server, and resolves its master record
 * by territory_id on each BaseData read.
 */
using Data;
using System;

namespace Network.Api.DataModel
{
    [Serializable]
    public class Territory
    {
        /// <summary>
        /// Unnumbered members take the values 0 to 3 in order, so a status of 2 casts to Loss.
        /// </summary>
        public enum eStatus : int
        {
            /// <summary>
            /// ドミネーション
            /// </summary>
            Domination,
            /// <summary>
            /// クリアなし
            /// </summary>
            None,
            /// <summary>
            /// 奪われた
            /// </summary>
            Loss,
            /// <summary>
            /// 未挑戦
            /// </summary>
            Standby
        }

        public int territory_id;
        public int high_score;
        public int ranking;
        public int clear_status;
        public int popularity;  
        int testStatus;
        /// <summary>
        /// Stored in the private testStatus field; the accessor adds no checks.
        /// </summary>
        public int status 
        { 
            get{ return testStatus; } 
            set{ testStatus = value; }
        }
        public int conquerable_score;
        public MainCharacter main_character;

        public TerritoriesData BaseData
        {
            get
            {
                return MasterData.Instance.GetTerritoriesData(territory_id);
            }
        }
    }
}
