/*
 * Reads and writes LOG_ON_AUTHENTICATION_FLG and LOG_ON_AUTHENTICATION_COUNT of the
 * T_MSYSTEM_SETTING row whose MANAGEMENT_SEQ is 1, as MaxMonitorSetting does for the screen
 * counts. Reads go through DBCommon.First, and each write is one UPDATE through DBCommon.Execute.
 */
using System;
using System.ComponentModel;
using System.Data.SQLite;
using Lorvolin.Bus.Asx.Logic.AsDB;
using Lorvolin.Bus.Asx.Logic.DataModel.SettingDataModel;

namespace Lorvolin.Bus.Asx.Logic.Setting
{
    /// <summary>Reads and writes the log-on settings of the system (T_MSYSTEM_SETTING of asdb.db).</summary>
    public class SettingSystemSetting : Component
    {
        /// <summary>BadCommonF (and a new model) when asdb.db holds no settings row.</summary>
        public RetValue GetSystemInfo(out BasicSettingModel model)
        {
            return DBCommon.First(DBCommon.Query(new SQLiteCommand(
                "SELECT LOG_ON_AUTHENTICATION_FLG, LOG_ON_AUTHENTICATION_COUNT FROM T_MSYSTEM_SETTING WHERE MANAGEMENT_SEQ = 1"),
                reader => new BasicSettingModel
                {
                    LogOnAuthenticationFlag = Convert.ToBoolean(reader["LOG_ON_AUTHENTICATION_FLG"]),
                    LogOnAuthenticationCount = Convert.ToInt32(reader["LOG_ON_AUTHENTICATION_COUNT"]),
                }, false), out model);
        }

        public RetValue UpdateSystemInfo(BasicSettingModel model)
        {
            SQLiteCommand command = new SQLiteCommand(
                "UPDATE T_MSYSTEM_SETTING SET LOG_ON_AUTHENTICATION_FLG = @flag, LOG_ON_AUTHENTICATION_COUNT = @count WHERE MANAGEMENT_SEQ = 1");
            // Both columns are written together, so a caller changing only one must pass the
            // other's current value, as read by GetSystemInfo.
            command.Parameters.AddWithValue("@flag", model.LogOnAuthenticationFlag);
            command.Parameters.AddWithValue("@count", model.LogOnAuthenticationCount);
            DBCommon.Execute(false, command);
            return RetValue.NORMAL;
        }
    }
}
