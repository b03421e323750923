/*
 * Serializable wrapper types that each hold one array of records, mostly as public fields;
 * RankingList also carries its ranking ID. FriendRequestList exposes its array as an auto-property
 * instead. QuestBosseventList resolves EventQuestData from the Network.Api.Response namespace.
 */
namespace Network.Api.DataModel
{
    [System.SerializableAttribute()]
    public class TerritoryList
    {
        public Territory[] territory;
    }

    [System.SerializableAttribute()]
   public class MissionList
    {
        public Mission[] mission;
    }

    [System.SerializableAttribute()]
    public class RankingList
    {
        /// <summary>
        /// 領域ID.
        /// </summary>
        public int ranking_id;
		
        /// <summary>
        /// ランキング.
        /// </summary>
        public Ranking[] ranking;
    }

    [System.SerializableAttribute()]
    public class FriendRequestList
    {
        public FriendRequest[] user { get; set; }
    }

    [System.SerializableAttribute()]
    public class PresentList
    {
        public Present[] present;
    }

    [System.SerializableAttribute()]
    public class QuestBosseventList
    {
        /// <summary>
        /// クエストボス覇級データ.
        /// </summary>
        public Response.EventQuestData[] event_quest;
    }
}
