/*
 * Holds a system settings record as plain properties: the HTTP proxy address and port, a monitor
 * flag, and two screen maximums.
 */
namespace Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel
{
    /// <summary>The system settings (the row of T_MSYSTEM_SETTING).</summary>
    public class SystemSettingModel
    {
        public string HttpProxyAddress { get; set; }
        public int HttpProxyPortNo { get; set; }
        public bool MonitorUseFlag { get; set; }
        public int OpeMonitorMax { get; set; }
        public int LiveMonitorMax { get; set; }
    }
}
