namespace Lorvolin.Bus.Asx.Logic.DataModel.SettingDataModel
{
    /// <summary>The maximum numbers of screens (T_MSYSTEM_SETTING).</summary>
    public class MaxMonitorSettingModel
    {
        public int OpeMonitorMax { get; set; }
        public int LiveMonitorMax { get; set; }
        /// <summary>Live screens of IP cameras.</summary>
        public int Live1MonitorMax { get; set; }
        /// <summary>Live screens of CVBS inputs.</summary>
        public int Live2MonitorMax { get; set; }
        /// <summary>Live screens of SDI inputs.</summary>
        public int Live3MonitorMax { get; set; }
    }
}
