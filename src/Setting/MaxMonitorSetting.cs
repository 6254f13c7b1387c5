/*
 * Reads and writes the five screen-count columns and the MONITOR_USE_FLG column of the one
 * T_MSYSTEM_SETTING row whose MANAGEMENT_SEQ is 1. GetMaxMonitorSetting maps that row through a
 * reader lambda and lets DBCommon.First set the model and the return value. The updates are UPDATE
 * statements on that row, so none of them adds the row when it is absent. Writing the counts
 * leaves the flag alone; UpdateMonitorUseFlg sets it separately, and nothing here clears it.
 */
using System;
using System.Data.SQLite;
using Lorvolin.Bus.Asx.Logic.AsDB;
using Lorvolin.Bus.Asx.Logic.DataModel.SettingDataModel;

namespace Lorvolin.Bus.Asx.Logic.Setting
{
    /// <summary>Reads and writes the maximum numbers of screens (T_MSYSTEM_SETTING of asdb.db).</summary>
    public class MaxMonitorSetting
    {
        /// <summary>BadCommonF (and a new model) when asdb.db holds no settings row.</summary>
        public RetValue GetMaxMonitorSetting(out MaxMonitorSettingModel model)
        {
            // Convert.ToInt32 throws on a NULL column, so each of the five columns must hold a
            // value.
            return DBCommon.First(DBCommon.Query(new SQLiteCommand(
                "SELECT OPE_MONITOR_MAX, LIVE_MONITOR_MAX, LIVE1_MONITOR_MAX, LIVE2_MONITOR_MAX, LIVE3_MONITOR_MAX FROM T_MSYSTEM_SETTING WHERE MANAGEMENT_SEQ = 1"),
                reader => new MaxMonitorSettingModel
                {
                    OpeMonitorMax = Convert.ToInt32(reader["OPE_MONITOR_MAX"]),
                    LiveMonitorMax = Convert.ToInt32(reader["LIVE_MONITOR_MAX"]),
                    Live1MonitorMax = Convert.ToInt32(reader["LIVE1_MONITOR_MAX"]),
                    Live2MonitorMax = Convert.ToInt32(reader["LIVE2_MONITOR_MAX"]),
                    Live3MonitorMax = Convert.ToInt32(reader["LIVE3_MONITOR_MAX"]),
                }, false), out model);
        }

        /// <summary>Writes the five counts.</summary>
        public RetValue UpdateMaxMonitorSetting(MaxMonitorSettingModel model)
        {
            SQLiteCommand command = new SQLiteCommand(
                "UPDATE T_MSYSTEM_SETTING SET OPE_MONITOR_MAX = @ope, LIVE_MONITOR_MAX = @live, LIVE1_MONITOR_MAX = @live1, " +
                "LIVE2_MONITOR_MAX = @live2, LIVE3_MONITOR_MAX = @live3 WHERE MANAGEMENT_SEQ = 1");
            // Each parameter name matches its placeholder in the SET list, and the five properties
            // go to the columns in the same position, OpeMonitorMax to OPE_MONITOR_MAX and so on.
            command.Parameters.AddWithValue("@ope", model.OpeMonitorMax);
            command.Parameters.AddWithValue("@live", model.LiveMonitorMax);
            command.Parameters.AddWithValue("@live1", model.Live1MonitorMax);
            command.Parameters.AddWithValue("@live2", model.Live2MonitorMax);
            command.Parameters.AddWithValue("@live3", model.Live3MonitorMax);
            DBCommon.Execute(false, command);
            return RetValue.NORMAL;
        }

        /// <summary>Marks the counts as set: the monitor setting is in use.</summary>
        public RetValue UpdateMonitorUseFlg()
        {
            SQLiteCommand command = new SQLiteCommand("UPDATE T_MSYSTEM_SETTING SET MONITOR_USE_FLG = @flag WHERE MANAGEMENT_SEQ = 1");
            command.Parameters.AddWithValue("@flag", true);
            DBCommon.Execute(false, command);
            return RetValue.NORMAL;
        }
    }
}
