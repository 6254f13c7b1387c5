/*
 * Tests SqlApplyOldDatabaseSetting, which carries a backup SQLite database into the live Master
 * database. Each import test reinstalls the defaults, copies the default asdb.db to old.db and
 * edits that copy with SQL into the shape of an old backup. It then runs ApplyOldDatabaseExecTrans
 * through SQLiteDBConnection.ExecTransCommand and queries the live database. The other tests run
 * single steps of the class the same way and check the rows left behind. Exec and Query each open
 * a connection of their own per call.
 */
using System;
using System.Data.SQLite;
using System.IO;
using Lorvolin.Bus.Asx.FW.Common;
using Lorvolin.Bus.Asx.FW.DBConnectionLib;
using Lorvolin.Bus.Asx.Logic.AsDB;
using Lorvolin.Bus.Asx.Setup;
using Xunit;

namespace Lorvolin.Bus.Asx.Logic.Setting.Tests
{
    public class SqlApplyOldDatabaseSettingTests
    {
        /// <summary>
        /// Path of the live Master database that every import writes into.
        /// </summary>
        private static readonly string Live = DBConnection.GetDatabasePath("Master");

        // Forward slashes: ATTACH and VACUUM INTO hand the path to SQLite itself.
        private static readonly string Folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Lorvolin", "ASM300");
        /// <summary>
        /// Every MakeBackup overwrites this one file.
        /// </summary>
        private static readonly string Backup = Path.Combine(Folder, "old.db");

        /// <summary>Installs the defaults and makes an old backup: a copy of the default asdb.db, changed by sql.</summary>
        private static string MakeBackup(string sql)
        {
            // Install comes first; the later row counts assume the defaults it leaves.
            Installer.Install();
            // The default asdb.db under the backup path is the base of every backup; passing true
            // overwrites an earlier old.db.
            File.Copy(ConstantManager.GetBackupPath() + "\\asdb.db", Backup, true);
            Exec(Backup, sql);
            return Backup;
        }

        internal static void Exec(string db, string sql)
        {
            using (SQLiteConnection connection = new SQLiteConnection(DBConnection.MakeConnectionString(db)))
            using (SQLiteCommand command = new SQLiteCommand(sql, connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        internal static string Query(string db, string sql)
        {
            using (SQLiteConnection connection = new SQLiteConnection(DBConnection.MakeConnectionString(db)))
            using (SQLiteCommand command = new SQLiteCommand(sql, connection))
            {
                connection.Open();
                // Convert.ToString turns a null or DBNull scalar into an empty string and numbers
                // into text, so the assertions compare strings.
                return Convert.ToString(command.ExecuteScalar());
            }
        }

        private static SqlApplyOldDatabaseSetting Import(string backup)
        {
            // Lineup 300 and version 170 are given as the backup's lineup and version. The import
            // runs through ExecTransCommand with the same arguments as everywhere else in this
            // file.
            SqlApplyOldDatabaseSetting setting = new SqlApplyOldDatabaseSetting { BackupFilePath = backup, BackupDBLineup = "300", BackupDBVersion = "170" };
            SQLiteDBConnection.ExecTransCommand(setting.ApplyOldDatabaseExecTrans, 0, 1000, false);
            return setting;
        }

        [Fact]
        public void ApplyOldDatabaseExecTrans_imports_the_backup_rows()
        {
            // The backup holds text with a quote and with CR LF, changed system flags, and one
            // admin plus one user on part 1. It also holds a known and an unknown alarm type, a
            // blob, 101 sequence rows and a registry table that the defaults lack.
            SqlApplyOldDatabaseSetting setting = Import(MakeBackup(
                "INSERT INTO T_MEQUIPMENT (EQUIPMENT_ID, EQUIPMENT_NAME) VALUES (10, 'rec''s');" +
                "INSERT INTO T_MCAMERA (CAMERA_ID, CAMERA_NAME, CHANNEL_ID, EQUIPMENT_ID) VALUES (11, 'a' || char(13) || char(10) || 'b', 1, 10);" +
                "UPDATE T_MSYSTEM_SETTING SET AUTHENTICATION_FLG = 1, LIVE_MONITOR_MAX = 9;" +
                "INSERT INTO T_MUSER (USER_SEQ, USER_ID, ADMIN_FLG, GROUP_PART_SEQ) VALUES (1, 'admin', 1, NULL), (2, 'guest', 0, 1);" +
                "INSERT INTO T_MALARM_LINKAGE VALUES (1), (99);" +
                "INSERT INTO T_MMAP VALUES (1, x'0102');" +
                "WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 101) INSERT INTO T_MSEQUENCE_GRP (SEQUENCE_SEQ) SELECT i FROM n;" +
                "CREATE TABLE T_TREGISTRY_SETTING (LANGUAGE nvarchar(100), DATE_FORMAT int); INSERT INTO T_TREGISTRY_SETTING VALUES ('en', 2);"));

            // Each of the three successful imports in this file expects Result 7.
            Assert.Equal(7, setting.Result);
            Assert.Equal("rec's", Query(Live, "SELECT EQUIPMENT_NAME FROM T_MEQUIPMENT WHERE EQUIPMENT_ID = 10"));
            Assert.Equal("a\r\nb", Query(Live, "SELECT CAMERA_NAME FROM T_MCAMERA WHERE CAMERA_ID = 11"));
            // (AUTHENTICATION_FLG = 1) yields 1 when the flag was carried over, whatever form the
            // column stores it in.
            Assert.Equal("1|9", Query(Live, "SELECT (AUTHENTICATION_FLG = 1) || '|' || LIVE_MONITOR_MAX FROM T_MSYSTEM_SETTING"));
            // a user whose parts are the default part 1 is dropped and reported
            Assert.Equal("admin", Query(Live, "SELECT group_concat(USER_ID) FROM T_MUSER"));
            Assert.Equal(new[] { "guest" }, setting.ErrorDataList);
            // an alarm type that AlarmLinkage.xml does not know is dropped
            Assert.Equal("1", Query(Live, "SELECT group_concat(ALARM_TYPE) FROM T_MALARM_LINKAGE"));
            Assert.Equal("0102", Query(Live, "SELECT hex(MAP_IMAGE) FROM T_MMAP"));
            // There are 101 rows in the backup and 100 in the live table, so one is not imported.
            Assert.Equal("100", Query(Live, "SELECT COUNT(*) FROM T_MSEQUENCE_GRP"));
            Assert.Equal("en", Query(Live, "SELECT LANGUAGE FROM T_TREGISTRY_SETTING"));
            // the backup's layout table is empty, so the default layouts of tableScheme.xml are added
            Assert.Equal("5", Query(Live, "SELECT COUNT(*) FROM T_MLAYOUT_SETTING"));
        }

        [Fact]
        public void ApplyOldDatabaseExecTrans_converts_an_ASM200_backup()
        {
            // DB_VERSION 90, together with the dropped part and user tables and the dropped buzzer
            // and authentication columns, gives a backup of the older layout. It has two operators
            // on part 1 and one camera placed at X 100.
            SqlApplyOldDatabaseSetting setting = Import(MakeBackup(
                "UPDATE T_MVERSION SET DB_VERSION = '90';" +
                "DROP TABLE T_MUSER2; DROP TABLE T_MGROUP_PART; DROP TABLE T_MSEQUENCE_PART; DROP TABLE T_MMAP_PART;" +
                "ALTER TABLE T_MSYSTEM_SETTING DROP COLUMN AUTHENTICATION_FLG;" +
                "ALTER TABLE T_MSYSTEM_SETTING DROP COLUMN ALARM_BUZZER_COUNT;" +
                "ALTER TABLE T_MSYSTEM_SETTING DROP COLUMN TROUBLE_BUZZER_COUNT;" +
                "UPDATE T_MSYSTEM_SETTING SET OPE_MONITOR_MAX = 9, ALARM_SOUND_OUT_FLG = 0;" +
                "INSERT INTO T_MUSER (USER_SEQ, USER_ID, ADMIN_FLG, GROUP_PART_SEQ, SEQUENCE_PART_SEQ, MAP_PART_SEQ) VALUES (1, 'admin', 1, NULL, NULL, NULL), (2, 'op1', 0, 1, 1, 1), (3, 'op,2', 0, 1, 1, 1);" +
                "INSERT INTO T_MCAMERA_ARRANGE (CAMERA_ARRANGE_SEQ, CAMERA_X_COORDINATES, CAMERA_Y_COORDINATES) VALUES (1, 100, 0);"));

            Assert.Equal(7, setting.Result);
            // each operator gets a part of its own: the default part 1 plus one more per further user
            // (a comma in a user's ID moves no value)
            Assert.Equal("3|3|3", Query(Live, "SELECT GROUP_PART_SEQ || '|' || SEQUENCE_PART_SEQ || '|' || MAP_PART_SEQ FROM T_MUSER WHERE USER_ID = 'op,2'"));
            Assert.Equal("3|3|3", Query(Live, "SELECT (SELECT COUNT(*) FROM T_MGROUP_PART) || '|' || (SELECT COUNT(*) FROM T_MSEQUENCE_PART) || '|' || (SELECT COUNT(*) FROM T_MMAP_PART)"));
            // the users of this PC are made from T_MUSER, with the MAC address of this machine
            Assert.Equal("3", Query(Live, "SELECT COUNT(*) FROM T_MUSER2"));
            Assert.Matches("^([0-9A-F]{2}-){5}[0-9A-F]{2}$", Query(Live, "SELECT DISTINCT PC_INFO FROM T_MUSER2"));
            // The stored X of 100 comes back as 375, and Y 0 stays 0.
            Assert.Equal("375|0", Query(Live, "SELECT CAMERA_X_COORDINATES || '|' || CAMERA_Y_COORDINATES FROM T_MCAMERA_ARRANGE"));
            Assert.Equal("1,201,4,6,9", Query(Live, "SELECT group_concat(SCREEN_COUNT) FROM (SELECT SCREEN_COUNT FROM T_MLAYOUT_SETTING ORDER BY LAYOUT_SEQ)"));
            // the buzzer counts that the backup lacks follow its sound flags
            Assert.Equal("0|1|0", Query(Live, "SELECT ALARM_BUZZER_COUNT || '|' || TROUBLE_BUZZER_COUNT || '|' || AUTHENTICATION_FLG FROM T_MSYSTEM_SETTING"));
        }

        [Fact]
        public void ApplyOldDatabaseExecTrans_imports_all_columns_of_a_table_with_an_inline_primary_key()
        {
            SqlApplyOldDatabaseSetting setting = Import(MakeBackup(
                "DROP TABLE T_MSEQUENCE_GRP; CREATE TABLE T_MSEQUENCE_GRP (SEQUENCE_SEQ int PRIMARY KEY, SEQUENCE_NAME nvarchar(60));" +
                "INSERT INTO T_MSEQUENCE_GRP VALUES (1, 'round')"));

            Assert.Equal(7, setting.Result);
            Assert.Equal("round", Query(Live, "SELECT SEQUENCE_NAME FROM T_MSEQUENCE_GRP"));
        }

        /// <summary>
        /// The first row seeds 65 equipments of type 5 and expects Result 10. The second raises
        /// DB_VERSION to 180 and expects 8. In both cases no equipment reaches the live table.
        /// </summary>
        [Theory]
        [InlineData("WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 65) INSERT INTO T_MEQUIPMENT (EQUIPMENT_ID, EQUIPMENT_TYPE) SELECT i, 5 FROM n", 10)]
        [InlineData("UPDATE T_MVERSION SET DB_VERSION = '180'; INSERT INTO T_MEQUIPMENT (EQUIPMENT_ID) VALUES (1)", 8)]
        public void ApplyOldDatabaseExecTrans_imports_nothing_over_the_licence_or_without_a_scheme(string sql, int expected)
        {
            SqlApplyOldDatabaseSetting setting = Import(MakeBackup(sql));

            Assert.Equal(expected, setting.Result);
            Assert.Equal("0", Query(Live, "SELECT COUNT(*) FROM T_MEQUIPMENT"));
        }

        [Fact]
        public void GetDatabaseVersion_gives_the_highest_version_of_the_highest_lineup()
        {
            // The copy gains lineup 300 at version 160 and lineup 280 at version 190. 190 is
            // passed over because its lineup is lower, and 170 beats 160 within lineup 300.
            string backup = MakeBackup("INSERT INTO T_MVERSION VALUES ('300', '160'), ('280', '190')");

            Assert.Equal("170", new SqlApplyOldDatabaseSetting().GetDatabaseVersion(backup));
        }

        [Fact]
        public void CreateTempDatabase_restores_the_backup_into_the_database_file()
        {
            string temp = Path.Combine(Folder, "temp.db");
            // The temp file is deleted first, so the restore has to create it.
            File.Delete(temp);
            SqlApplyOldDatabaseSetting setting = new SqlApplyOldDatabaseSetting
            {
                BackupFilePath = MakeBackup("INSERT INTO T_MEQUIPMENT (EQUIPMENT_ID) VALUES (7)"),
                DatabaseFilePath = temp,
            };

            // The restore returns OK, and the restored file holds the backup's equipment 7.
            Assert.Equal(RetValue.OK, setting.CreateTempDatabase());
            Assert.Equal("7", Query(temp, "SELECT EQUIPMENT_ID FROM T_MEQUIPMENT"));
        }

        [Fact]
        public void A_missing_backup_fails_and_leaves_no_file()
        {
            Installer.Install();
            string missing = Path.Combine(Folder, "missing.db");
            string temp = Path.Combine(Folder, "temp.db");
            File.Delete(missing);
            File.Delete(temp);
            SqlApplyOldDatabaseSetting setting = new SqlApplyOldDatabaseSetting { BackupFilePath = missing, DatabaseFilePath = temp };

            // Each entry point throws SQLiteException for the missing file, and the restore leaves
            // no temp file behind.
            Assert.Throws<SQLiteException>(() => setting.CreateTempDatabase());
            Assert.False(File.Exists(temp));
            Assert.Throws<SQLiteException>(() => setting.GetDatabaseVersion(missing));
            Assert.Throws<SQLiteException>(() => Import(missing));
            // Opening the missing backup does not create it.
            Assert.False(File.Exists(missing));
        }

        [Fact]
        public void DropRegistryTable_drops_the_registry_table()
        {
            Installer.Install();
            // The table is created first so there is something to drop.
            Exec(Live, "CREATE TABLE T_TREGISTRY_SETTING (LANGUAGE nvarchar(100))");

            SQLiteDBConnection.ExecTransCommand(new SqlApplyOldDatabaseSetting().DropRegistryTable, 0, 1000, false);

            Assert.Equal("0", Query(Live, "SELECT COUNT(*) FROM sqlite_master WHERE name = 'T_TREGISTRY_SETTING'"));
        }

        [Fact]
        public void UpdateLiveMonitorMax_and_UpdateOpeMonitorMax_bring_the_counts_down()
        {
            Installer.Install();
            // The two steps write live max 1 and ope max 9, which read back as 9|1 with Result 0.
            SqlApplyOldDatabaseSetting setting = new SqlApplyOldDatabaseSetting { LiveMonitorMax = 1, OpeMonitorMax = 9 };

            SQLiteDBConnection.ExecTransCommand(setting.UpdateLiveMonitorMax, 0, 1000, false);
            SQLiteDBConnection.ExecTransCommand(setting.UpdateOpeMonitorMax, 0, 1000, false);

            Assert.Equal(0, setting.Result);
            Assert.Equal("9|1", Query(Live, "SELECT OPE_MONITOR_MAX || '|' || LIVE_MONITOR_MAX FROM T_MSYSTEM_SETTING"));
        }

        [Fact]
        public void ChageAsDbForFishEyeCamera_turns_fisheye_and_4K2K_cameras_into_their_stream_cameras()
        {
            Installer.Install();
            // Equipment 1 is of type 1 and equipment 2 of type 0. Camera 1 sits on equipment 1 and
            // cameras 2 and 3 on equipment 2, all with catalog name CAMERA.
            Exec(Live, "INSERT INTO T_MEQUIPMENT (EQUIPMENT_ID, EQUIPMENT_TYPE) VALUES (1, 1), (2, 0);" +
                "INSERT INTO T_MCAMERA (CAMERA_ID, CHANNEL_ID, EQUIPMENT_ID, DISP_CATALOG_NAME, VERSION_NO, CATALOG_NAME, AUTHENTICATION) VALUES " +
                "(1, 1, 1, 'WV-S4551', '1.00', 'CAMERA', 1), (2, 1, 2, 'WV-S1536', '1.00', 'CAMERA', 0), (3, 2, 2, 'WV-S1131', '1.00', 'CAMERA', 0)");
            SqlApplyOldDatabaseSetting setting = new SqlApplyOldDatabaseSetting();

            SQLiteDBConnection.ExecTransCommand(setting.ChageAsDbForFishEyeCamera, 0, 1000, false);

            Assert.Equal(0, setting.Result);
            // the independent fisheye camera is channel 1 of four; channels 2 to 4 get new IDs
            Assert.Equal("1:1:IND_FISHEYE_CAMERA,4:2:IND_FISHEYE_CAMERA,5:3:IND_FISHEYE_CAMERA,6:4:IND_FISHEYE_CAMERA", Query(Live,
                "SELECT group_concat(CAMERA_ID || ':' || FOUR_STREAM_CHANNEL_NAME || ':' || CATALOG_NAME) FROM (SELECT * FROM T_MCAMERA WHERE EQUIPMENT_ID = 1 AND AUTHENTICATION = 1 ORDER BY CHANNEL_ID)"));
            // The equipment takes the fisheye catalog name and four-stream mode 2.
            Assert.Equal("IND_FISHEYE_CAMERA|2", Query(Live, "SELECT CATALOG_NAME || '|' || FOUR_STREAM_MODE FROM T_MEQUIPMENT WHERE EQUIPMENT_ID = 1"));
            // Camera 2 becomes a 4K2K camera with mode 2 and pan-tilt type 20, while camera 3 on
            // the same equipment keeps CAMERA.
            Assert.Equal("CAMERA_4K2K|2|20", Query(Live, "SELECT CATALOG_NAME || '|' || FOUR_STREAM_MODE || '|' || PAN_TILT_TYPE FROM T_MCAMERA WHERE CAMERA_ID = 2"));
            Assert.Equal("CAMERA", Query(Live, "SELECT CATALOG_NAME FROM T_MCAMERA WHERE CAMERA_ID = 3"));

            // a second run finds no camera left to turn
            SQLiteDBConnection.ExecTransCommand(setting.ChageAsDbForFishEyeCamera, 0, 1000, false);
            // The 3 seeded cameras plus the 3 added channels make 6, and the second run leaves
            // that count unchanged.
            Assert.Equal("6", Query(Live, "SELECT COUNT(*) FROM T_MCAMERA"));
        }

        [Fact]
        public void DeleteCroppingInfo_and_DeleteCroppingResolutionInfo_empty_their_tables()
        {
            Installer.Install();
            // One row goes into each table so that emptying them is visible.
            Exec(Live, "INSERT INTO T_MCROPPING_INFO VALUES (1); INSERT INTO T_MCROPPING_RESOLUTION VALUES (1)");
            SqlApplyOldDatabaseSetting setting = new SqlApplyOldDatabaseSetting();

            SQLiteDBConnection.ExecTransCommand(setting.DeleteCroppingInfo, 0, 1000, false);
            SQLiteDBConnection.ExecTransCommand(setting.DeleteCroppingResolutionInfo, 0, 1000, false);

            Assert.Equal("0", Query(Live, "SELECT (SELECT COUNT(*) FROM T_MCROPPING_INFO) + (SELECT COUNT(*) FROM T_MCROPPING_RESOLUTION)"));
        }
    }
}
