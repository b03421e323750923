/*
 * Carries the support character data that ToriInfo.Setup reads.
 */
using UnityEngine;

namespace OrganizeTop
{
    public class ToriInfoParam
    {
        /// <summary>
        /// 入力いろいろ
        /// </summary>
        public Network.Api.DataModel.SupportCharacter ToriData { get; set; }
    }

}
