using System;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using Lorvolin.Bus.Asx.FW.APLogLib;
using Lorvolin.Bus.Asx.FW.DBConnectionLib;
using Lorvolin.Bus.Asx.Logic.AsDB;
using Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel;
using Lorvolin.Bus.Asx.Logic.Setting;

namespace Lorvolin.Bus.Asx.Logic.ASDBRemoteObject
{
    /// <summary>The ASDB object: reads and writes asdb.db for the other parts of the product.</summary>
    public class ASDBService
    {
        /// <summary>LOG_STATUS of a system error row in T_TLOG_INFO.</summary>
        public const int LogStatusSystemError = 2;

        /// <summary>Reads the system settings; 0 on success, 1 when asdb.db holds no settings row.</summary>
        public int GetSystemSetting(ref SystemSettingModel systemSetting)
        {
            SystemSettingModel read;
            if (new SystemSetting().GetSystemSetting(out read, null) != RetValue.NORMAL)
            {
                return 1;
            }
            systemSetting = read;
            return 0;
        }

        /// <summary>Reads every registered equipment with its cameras; 0 on success, 1 when asdb.db cannot be read.</summary>
        public int GetEquipmentInfoAllList(ref Collection<EquipmentModel> equipmentList)
        {
            Collection<EquipmentModel> read;
            if (new EquipmentSetting().GetEquipmentInfoAllList(out read) != RetValue.NORMAL)
            {
                return 1;
            }
            equipmentList = read;
            return 0;
        }

        /// <summary>Writes a system error row to T_TLOG_INFO; messageKey names the message.</summary>
        public void AddSystemErrorLog(string messageKey, int equipmentId, int cameraId, int userSeq)
        {
            APLog.Print(APLog.TRACE, APLog.LogLevel.Error, "ASDB.AddSystemErrorLog() " + messageKey);
            SQLiteDBConnection.ExecTransCommand(connection =>
            {
                SQLiteCommand command = new SQLiteCommand(
                    "INSERT INTO T_TLOG_INFO (INC_DATETIME, SEARCH_DATETIME, LOG_STATUS, LOG_INFO, USER_SEQ, EQUIPMENT_ID, CAMERA_ID) " +
                    "VALUES (@now, @now, @status, @info, @userSeq, @equipmentId, @cameraId)");
                command.Parameters.AddWithValue("@now", DateTime.Now);
                command.Parameters.AddWithValue("@status", LogStatusSystemError);
                command.Parameters.AddWithValue("@info", messageKey);
                command.Parameters.AddWithValue("@userSeq", userSeq);
                command.Parameters.AddWithValue("@equipmentId", equipmentId);
                command.Parameters.AddWithValue("@cameraId", cameraId);
                connection.ExecCommand(command, 0, 1000);
            }, 0, 1000, false);
        }
    }
}
