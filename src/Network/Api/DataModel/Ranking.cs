namespace Network.Api.DataModel
{
    /// <summary>
    /// One territory's leaderboard together with the requesting player's own entry.
    /// </summary>
    [System.SerializableAttribute()]
    public class Ranking
    {
        /// <summary>
        /// 領域ID.
        /// </summary>
        public int territory_id;
		
        /// <summary>
        /// ランキング.
        /// </summary>
        public Ranker[] ranker;
		
        /// <summary>
        /// 自分のランキング.
        /// </summary>
        public Ranker my_rank;
    }
}
