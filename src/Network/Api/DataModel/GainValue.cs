using System;

namespace Network.Api.DataModel
{
    /// <summary>
    /// Pairs a value before an action with the amount added by it, e.g. start 100 and gain 25 means
    /// 125 afterwards.
    /// </summary>
    [Serializable()]
    public class GainValue
    {
        /// <summary>
        /// 開始時の値.
        /// </summary>
        public int start;

        /// <summary>
        /// 獲得した値.
        /// </summary>
        public int gain;
    }
}
