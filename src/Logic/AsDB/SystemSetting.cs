using System;
using System.Data.SQLite;
using Lorvolin.Bus.Asx.FW.DBConnectionLib;
using Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel;

namespace Lorvolin.Bus.Asx.Logic.AsDB
{
    /// <summary>Reads the system settings row of asdb.db (T_MSYSTEM_SETTING).</summary>
    public class SystemSetting
    {
        /// <summary>
        /// Reads the settings on the connection, or in a transaction of its own when it is null.
        /// BadCommonF (and a new model) when asdb.db holds no settings row.
        /// </summary>
        public RetValue GetSystemSetting(out SystemSettingModel systemSetting, SQLiteDBConnection connection)
        {
            SQLiteCommand command = new SQLiteCommand(
                "SELECT HTTP_PROXY_ADDRESS, HTTP_PROXY_PORT_NO, MONITOR_USE_FLG, OPE_MONITOR_MAX, LIVE_MONITOR_MAX FROM T_MSYSTEM_SETTING WHERE MANAGEMENT_SEQ = 1");
            Func<SQLiteDataReader, SystemSettingModel> map = reader => new SystemSettingModel
            {
                HttpProxyAddress = Convert.ToString(reader["HTTP_PROXY_ADDRESS"]),
                HttpProxyPortNo = Convert.ToInt32(reader["HTTP_PROXY_PORT_NO"]),
                MonitorUseFlag = Convert.ToBoolean(reader["MONITOR_USE_FLG"]),
                OpeMonitorMax = Convert.ToInt32(reader["OPE_MONITOR_MAX"]),
                LiveMonitorMax = Convert.ToInt32(reader["LIVE_MONITOR_MAX"]),
            };
            return DBCommon.First(connection == null ? DBCommon.Query(command, map, false) : DBCommon.Read(connection, command, map), out systemSetting);
        }
    }
}
