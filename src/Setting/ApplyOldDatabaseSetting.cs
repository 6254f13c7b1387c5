using System;
using System.Collections.Generic;
using System.IO;
using Lorvolin.Bus.Asx.FW.APLogLib;
using Lorvolin.Bus.Asx.FW.DBConnectionLib;

namespace Lorvolin.Bus.Asx.Logic.Setting
{
    /// <summary>
    /// What DatabaseMaintenance calls to bring a backup (or an asdb.db of an older version) into
    /// the live databases: each call runs a job of SqlApplyOldDatabaseSetting in a transaction of
    /// its own on asdb.db. One import per instance; its lists stay readable afterwards.
    /// </summary>
    public class ApplyOldDatabaseSetting
    {
        /// <summary>The name of the working copy of a backup in the work folder.</summary>
        private const string TempDatabaseFile = "asdb_temp.db";

        private readonly SqlApplyOldDatabaseSetting _setting = new SqlApplyOldDatabaseSetting();

        public string EquipmentLoginId { get { return _setting.EquipmentLoginId; } }
        public bool EquipmentLoginIdDisableFlag { get { return _setting.EquipmentLoginIdDisableFlag; } }
        public List<SqlApplyOldDatabaseSetting.RecorderCameraInfo> GetTargetList { get { return _setting.GetTargetList; } }
        public List<SqlApplyOldDatabaseSetting.RecorderCameraInfo> OtherEquipmentList { get { return _setting.OtherEquipmentList; } }
        public List<SqlApplyOldDatabaseSetting.RecorderCameraInfo> OtherEquipmentGroupList { get { return _setting.OtherEquipmentGroupList; } }
        public List<SqlApplyOldDatabaseSetting.RecorderCameraInfo> OtherEquipmentMapList { get { return _setting.OtherEquipmentMapList; } }
        /// <summary>The rows that the import left out.</summary>
        public List<string> ErrorDataList { get { return _setting.ErrorDataList; } }

        /// <summary>The version of the database file (MAX(DB_VERSION) of T_MVERSION).</summary>
        public string GetDatabaseVersion(string dbPath)
        {
            return _setting.GetDatabaseVersion(dbPath);
        }

        /// <summary>
        /// Imports the backup's asdb.db part (backupPath, through a working copy in workDir) into
        /// the live asdb.db, and on success puts its asuserdb.db part (backup2Path) in place of the
        /// live asuserdb.db. Returns the import's result: 7 imported, 8 no scheme entry for the
        /// backup's version (nothing imported), 9 edition refused, 10 too many devices, 1 failure.
        /// </summary>
        public int ApplyOldDatabase(string backupPath, string backup2Path, string workDir, string exeDistinction, string backupDbVersion)
        {
            // Full paths: SQLite opens the ATTACH and VACUUM INTO paths itself.
            _setting.BackupFilePath = Path.GetFullPath(backupPath);
            _setting.DatabaseFilePath = Path.GetFullPath(workDir + "\\" + TempDatabaseFile);
            _setting.BackupDBLineup = exeDistinction;
            _setting.BackupDBVersion = backupDbVersion;
            try
            {
                File.Delete(_setting.DatabaseFilePath);
                _setting.CreateTempDatabase();
                _setting.BackupFilePath = _setting.DatabaseFilePath;
                SQLiteDBConnection.ExecTransCommand(_setting.ApplyOldDatabaseExecTrans, 0, 1000, false);
                if (_setting.Result == 7)
                {
                    SqlMaintenance.CopyDatabase(backup2Path, DBConnection.GetDatabasePath("User"));
                }
                return _setting.Result;
            }
            catch (Exception ex)
            {
                APLog.Print(APLog.TRACE, APLog.LogLevel.Error, "ApplyOldDatabaseSetting.ApplyOldDatabase() " + ex);
                return 1;
            }
            finally
            {
                File.Delete(_setting.DatabaseFilePath);
            }
        }

        /// <summary>Turns the fisheye and 4K2K cameras of asdb.db into their stream cameras; 1 on failure.</summary>
        public int UpdateCapabilityToFishEye()
        {
            return Run(_setting.ChageAsDbForFishEyeCamera);
        }

        /// <summary>Empties the cropping ranges and their resolutions; 1 on failure.</summary>
        public int DeleteCroppingInfoAndResolutionInfo()
        {
            return Run(connection =>
            {
                _setting.DeleteCroppingInfo(connection);
                _setting.DeleteCroppingResolutionInfo(connection);
            });
        }

        /// <summary>Writes the maximum number of live screens; 1 on failure.</summary>
        public int UpdateLiveMonitorMax(int liveMonitorMax)
        {
            _setting.LiveMonitorMax = liveMonitorMax;
            return Run(_setting.UpdateLiveMonitorMax);
        }

        /// <summary>Writes the maximum number of operation screens; 1 on failure.</summary>
        public int UpdateOpeMonitorMax(int opeMonitorMax)
        {
            _setting.OpeMonitorMax = opeMonitorMax;
            return Run(_setting.UpdateOpeMonitorMax);
        }

        private static int Run(SQLiteDBConnection.ExecTransCommandCallback callback)
        {
            try
            {
                SQLiteDBConnection.ExecTransCommand(callback, 0, 1000, false);
                return 0;
            }
            catch (Exception ex)
            {
                APLog.Print(APLog.TRACE, APLog.LogLevel.Error, "ApplyOldDatabaseSetting " + callback.Method.Name + "() " + ex);
                return 1;
            }
        }
    }
}
