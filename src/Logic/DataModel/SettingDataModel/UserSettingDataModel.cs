using System;

namespace Lorvolin.Bus.Asx.Logic.DataModel.SettingDataModel
{
    /// <summary>A user (a row of T_MUSER2).</summary>
    public class UserSettingDataModel
    {
        public int UserSeq { get; set; }
        public string UserId { get; set; }
        public int OperateLevel { get; set; }
        /// <summary>1 for the administrator.</summary>
        public int AdminFlag { get; set; }
        public DateTime InsDateTime { get; set; }
        /// <summary>The PC the user was registered on.</summary>
        public string PcInfo { get; set; }
    }
}
