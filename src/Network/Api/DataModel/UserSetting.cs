using System;

namespace Network.Api.DataModel
{
    /// <summary>
    /// ユーザー設定.
    /// </summary>
    [Serializable()]
    public class UserSetting
    {
        /// <summary>
        /// 警告有効フラグ(0:無効, 1:有効).
        /// </summary>
        public int is_enabled_notification;
    }
}
