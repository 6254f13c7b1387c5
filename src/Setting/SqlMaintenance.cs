using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Reflection;
using Lorvolin.Bus.Asx.FW.APLogLib;
using Lorvolin.Bus.Asx.FW.DBConnectionLib;
using Lorvolin.Bus.Asx.Logic.AsDB;

namespace Lorvolin.Bus.Asx.Logic.Setting
{
    /// <summary>
    /// The SQL half of DatabaseMaintenance: copies the live databases to and from the working
    /// files of a backup, checks the version of a backup, and keeps the user settings of the
    /// settings store in the table T_TREGISTRY_SETTING. Each call leaves its outcome in Result
    /// (0 = success). The *ExecTrans methods run inside SQLiteDBConnection.ExecTransCommand.
    /// </summary>
    public class SqlMaintenance : Component
    {
        /// <summary>Result when a file holds no readable T_MVERSION: it is no database of this product.</summary>
        public const int VersionUnreadable = 4;

        /// <summary>Result when a file is of a newer database version than DBVersion.</summary>
        public const int VersionNewer = 6;

        /// <summary>The table as SqlApplyOldDatabaseSetting makes it (sqlCreateRegistryTable).</summary>
        private const string RegistryTableDdl =
            "CREATE TABLE T_TREGISTRY_SETTING (LANGUAGE nvarchar(100), DATE_FORMAT int, HOUR_FORMAT int, COLOR_TYPE int, AUDIO_LIVE_PLAY int, " +
            "OPE_MONITOR_MAX int, LIVE_MONITOR_MAX int, HD300_REFRESH_RATE int, OPE_START_MONITOR int, IMAGE_DISPLAY_METHOD int, OUTER_INTERFACE int, " +
            "OUTER_INTERFACE_PORT int, SMOOTH_FAST_PLAY int, FISHEYE_DECODE_MODE int, FISHEYE_DECODE_ENABLED int, FACE_SEARCH_MONITOR_STARTER int, " +
            "SMOOTH_VIEW int, LOGO int, HALFTONE int, FULLRANGE_MODE int, DRAW_MODE int, MICVOLUME int, USE_DISPLAY_SIZE int, PANEL_BAR int, " +
            "HIERARCHY_MODE int, PLAY_CONTINUE int, AUTO_LOGOUT int, CAMERA_SELECT_DISPLAY int, IMAGE_SAVE int, PLAY_STREAM int, TOOLTIP_DISPLAY int, " +
            "IMAGE_INFO_DISPLAY int, IMAGE_INFO_DISPLAY_COLOR int, ALARM_LOG int, EQUIPMENT_ERROR_LOG int, NETWORK_ERROR_LOG int, " +
            "CAMERA_NAME_DISPLAY int, MAP_PREVIEW int, CAMERA_BORDER int, TAB_FIXED_SETTING int)";

        /// <summary>The columns of T_TREGISTRY_SETTING and the properties that carry them.</summary>
        private static readonly string[,] RegistryColumns =
        {
            { "LANGUAGE", "LanguageValue" },
            { "DATE_FORMAT", "DateFormatValue" },
            { "HOUR_FORMAT", "HourFormatValue" },
            { "COLOR_TYPE", "ColorType" },
            { "AUDIO_LIVE_PLAY", "AudioLivePlay" },
            { "HD300_REFRESH_RATE", "HD300RefreshRate" },
            { "OPE_START_MONITOR", "OpeStartMonitor" },
            { "IMAGE_DISPLAY_METHOD", "ImageDisplayMethod" },
            { "OUTER_INTERFACE", "OuterInterface" },
            { "OUTER_INTERFACE_PORT", "OuterInterfacePort" },
            { "SMOOTH_FAST_PLAY", "SmoothFastPlay" },
            { "FISHEYE_DECODE_MODE", "FishEyeDecodeMode" },
            { "FISHEYE_DECODE_ENABLED", "FishEyeDecodeEnabled" },
            { "FACE_SEARCH_MONITOR_STARTER", "FaceSearchMonitorStarter" },
            { "SMOOTH_VIEW", "SmoothView" },
            { "LOGO", "Logo" },
            { "HALFTONE", "Halftone" },
            { "FULLRANGE_MODE", "Fullrange" },
            { "DRAW_MODE", "Drawmode" },
            { "MICVOLUME", "MicVolume" },
            { "USE_DISPLAY_SIZE", "UseDisplaySize" },
            { "PANEL_BAR", "PanelBar" },
            { "HIERARCHY_MODE", "HierarchyMode" },
            { "PLAY_CONTINUE", "PlayContinue" },
            { "AUTO_LOGOUT", "AutoLogout" },
            { "CAMERA_SELECT_DISPLAY", "CameraSelectDisplay" },
            { "IMAGE_SAVE", "ImageSave" },
            { "PLAY_STREAM", "PlayStream" },
            { "TOOLTIP_DISPLAY", "ToolTipDisplay" },
            { "IMAGE_INFO_DISPLAY", "ImageInfoDisplay" },
            { "IMAGE_INFO_DISPLAY_COLOR", "ImageInfoDisplayColor" },
            { "ALARM_LOG", "AlarmLog" },
            { "EQUIPMENT_ERROR_LOG", "EquipmentErrorLog" },
            { "NETWORK_ERROR_LOG", "NetworkErrorLog" },
            { "CAMERA_NAME_DISPLAY", "CameraNameDisplay" },
            { "MAP_PREVIEW", "MapPreview" },
            { "CAMERA_BORDER", "CameraBorder" },
            { "TAB_FIXED_SETTING", "TabFixedSetting" },
        };

        /// <summary>The working file of asdb.db: a backup's first part, or the default to import.</summary>
        public string FilePath { get; set; }
        /// <summary>The working file of asuserdb.db: a backup's second part, or the default to import.</summary>
        public string FilePath2 { get; set; }
        /// <summary>The live asdb.db, or the file a job reads.</summary>
        public string DataFilePath { get; set; }
        /// <summary>The live asuserdb.db.</summary>
        public string DataFile2Path { get; set; }
        /// <summary>The working file of the timeline database.</summary>
        public string TlFilePath { get; set; }
        /// <summary>The database version of FilePath, as the version check read it.</summary>
        public string BackupDBVersion { get; set; }
        /// <summary>The lineup of the product (T_MVERSION.EXE_DISTINCTION).</summary>
        public string ExeDistinction { get; set; }
        /// <summary>The database version this build expects.</summary>
        public string DBVersion { get; set; }
        public int Result { get; set; }

        public string LanguageValue { get; set; }
        public int DateFormatValue { get; set; }
        public int HourFormatValue { get; set; }
        public int ColorType { get; set; }
        public int AudioLivePlay { get; set; }
        public int HD300RefreshRate { get; set; }
        public int OpeStartMonitor { get; set; }
        public int ImageDisplayMethod { get; set; }
        public int OuterInterface { get; set; }
        public int OuterInterfacePort { get; set; }
        public int SmoothFastPlay { get; set; }
        public int FishEyeDecodeMode { get; set; }
        public int FishEyeDecodeEnabled { get; set; }
        public int FaceSearchMonitorStarter { get; set; }
        public int SmoothView { get; set; }
        public int Logo { get; set; }
        public int Halftone { get; set; }
        public int Fullrange { get; set; }
        public int Drawmode { get; set; }
        public int MicVolume { get; set; }
        public int UseDisplaySize { get; set; }
        public int PanelBar { get; set; }
        public int HierarchyMode { get; set; }
        public int PlayContinue { get; set; }
        public int AutoLogout { get; set; }
        public int CameraSelectDisplay { get; set; }
        public int ImageSave { get; set; }
        public int PlayStream { get; set; }
        public int ToolTipDisplay { get; set; }
        public int ImageInfoDisplay { get; set; }
        public int ImageInfoDisplayColor { get; set; }
        public int AlarmLog { get; set; }
        public int EquipmentErrorLog { get; set; }
        public int NetworkErrorLog { get; set; }
        public int CameraNameDisplay { get; set; }
        public int MapPreview { get; set; }
        public int CameraBorder { get; set; }
        public int TabFixedSetting { get; set; }

        /// <summary>Replaces the live asdb.db and asuserdb.db with FilePath and FilePath2.</summary>
        public void ImportDBData()
        {
            CopyDatabases(FilePath, DBConnection.GetDatabasePath("Master"), FilePath2, DBConnection.GetDatabasePath("User"), false);
        }

        /// <summary>Writes the live asdb.db to FilePath and asuserdb.db to FilePath2, as new files.</summary>
        public void ExportDBData()
        {
            CopyDatabases(DBConnection.GetDatabasePath("Master"), FilePath, DBConnection.GetDatabasePath("User"), FilePath2, true);
        }

        /// <summary>Reads the version of FilePath into BackupDBVersion and checks that this build can take it.</summary>
        public void CheckVersionAgreementExecTrans(SQLiteDBConnection connection)
        {
            string version;
            Result = CheckVersion(FilePath, out version);
            BackupDBVersion = version;
        }

        /// <summary>Checks that this build can take the timeline database TlFilePath.</summary>
        public void CheckTLVersionAgreementExecTrans(SQLiteDBConnection connection)
        {
            string version;
            Result = CheckVersion(TlFilePath, out version);
        }

        /// <summary>Reads the row of T_TREGISTRY_SETTING into the setting properties; Result 1 when there is none.</summary>
        public void GetRegistrySettingExecTrans(SQLiteDBConnection connection)
        {
            Result = 1;
            string[] columns = new string[RegistryColumns.GetLength(0)];
            for (int i = 0; i < columns.Length; i++)
            {
                columns[i] = RegistryColumns[i, 0];
            }
            List<object[]> rows = DBCommon.Read(connection, new SQLiteCommand("SELECT " + string.Join(", ", columns) + " FROM T_TREGISTRY_SETTING"), reader =>
            {
                object[] values = new object[reader.FieldCount];
                reader.GetValues(values);
                return values;
            });
            if (rows.Count == 0)
            {
                return;
            }
            for (int i = 0; i < columns.Length; i++)
            {
                PropertyInfo property = RegistryProperty(i);
                property.SetValue(this, Convert.ChangeType(rows[0][i], property.PropertyType, CultureInfo.InvariantCulture));
            }
            Result = 0;
        }

        public void DropRegistryTableExecTrans(SQLiteDBConnection connection)
        {
            Result = 1;
            new SqlApplyOldDatabaseSetting().DropRegistryTable(connection);
            Result = 0;
        }

        /// <summary>Makes T_TREGISTRY_SETTING and writes the setting properties to its one row.</summary>
        public void InsertRegistryTableExecTrans(SQLiteDBConnection connection)
        {
            Result = 1;
            connection.ExecCommand(new SQLiteCommand(RegistryTableDdl), 0, 1000);
            SQLiteCommand insert = new SQLiteCommand();
            string[] columns = new string[RegistryColumns.GetLength(0)];
            for (int i = 0; i < columns.Length; i++)
            {
                columns[i] = RegistryColumns[i, 0];
                insert.Parameters.AddWithValue("@" + columns[i], RegistryProperty(i).GetValue(this));
            }
            insert.CommandText = "INSERT INTO T_TREGISTRY_SETTING (" + string.Join(", ", columns) + ") VALUES (@" + string.Join(", @", columns) + ")";
            connection.ExecCommand(insert, 0, 1000);
            Result = 0;
        }

        private static PropertyInfo RegistryProperty(int index)
        {
            return typeof(SqlMaintenance).GetProperty(RegistryColumns[index, 1]);
        }

        /// <summary>
        /// The version check: 0 when the version of the file (as SqlApplyOldDatabaseSetting reads
        /// it: MAX(DB_VERSION) of its highest EXE_DISTINCTION, dots left out) is not above DBVersion.
        /// </summary>
        private int CheckVersion(string path, out string version)
        {
            version = null;
            try
            {
                version = new SqlApplyOldDatabaseSetting().GetDatabaseVersion(path);
            }
            catch (SQLiteException ex)
            {
                APLog.Print(APLog.TRACE, APLog.LogLevel.Error, "SqlMaintenance.CheckVersion() " + path + ": " + ex.Message);
                return VersionUnreadable;
            }
            int number;
            if (!int.TryParse(version.Replace(".", ""), NumberStyles.None, CultureInfo.InvariantCulture, out number))
            {
                return VersionUnreadable;
            }
            return number > int.Parse(DBVersion, CultureInfo.InvariantCulture) ? VersionNewer : 0;
        }

        /// <summary>
        /// Copies two databases page by page (SQLite's online backup), into new files when newFiles
        /// is set, else into the databases there (whose open handles then see the copy); Result 1 when one fails.
        /// </summary>
        private void CopyDatabases(string source, string destination, string source2, string destination2, bool newFiles)
        {
            try
            {
                if (newFiles)
                {
                    File.Delete(destination);
                    File.Delete(destination2);
                }
                CopyDatabase(source, destination);
                CopyDatabase(source2, destination2);
                Result = 0;
            }
            catch (Exception ex)
            {
                APLog.Print(APLog.TRACE, APLog.LogLevel.Error, "SqlMaintenance.CopyDatabases() " + ex);
                Result = 1;
            }
        }

        /// <summary>Makes the database destination a copy of the database source.</summary>
        internal static void CopyDatabase(string source, string destination)
        {
            using (SQLiteConnection from = new SQLiteConnection(DBConnection.MakeConnectionString(source) + "FailIfMissing=True;"))
            {
                from.Open();
                using (SQLiteConnection to = new SQLiteConnection(DBConnection.MakeConnectionString(destination)))
                {
                    to.Open();
                    from.BackupDatabase(to, "main", "main", -1, null, 0);
                }
            }
        }
    }
}
