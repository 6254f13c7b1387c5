/*
 * Tests of DatabaseMaintenance covering backup, restore, sync, their cancellation, the timeline
 * database, resetting to defaults, migration of an older database, AsdbCheck and the service
 * calls. Each test seeds rows with Exec, imported from SqlApplyOldDatabaseSettingTests, and
 * integer settings with SetSetting. It then runs one operation and waits by polling
 * RemoteStatus.Instance or maintenance.Progress. Finally it checks the outcome through Query. The
 * tests share BackupFile, the RemoteStatus.Instance singleton and the ServiceController status
 * table, which is static and kept for the whole process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using System.Threading;
using Lorvolin.Bus.Asx.FW.DBConnectionLib;
using Lorvolin.Bus.Asx.FW.Equipments;
using Lorvolin.Bus.Asx.FW.RegistryLib;
using Lorvolin.Bus.Asx.Gui.GuiLib;
using Lorvolin.Bus.Asx.Logic.SMRemoteObject;
using Lorvolin.Bus.Asx.Setup;
using Xunit;
using static Lorvolin.Bus.Asx.Logic.Setting.Tests.SqlApplyOldDatabaseSettingTests;

namespace Lorvolin.Bus.Asx.Logic.Setting.Tests
{
    public class DatabaseMaintenanceTests
    {
        /// <summary>
        /// Both paths are resolved once, by the names "Master" and "User". Live holds equipment,
        /// cameras, logs and layouts, and User holds the T_MUSER2 copy that AsdbCheck compares
        /// against.
        /// </summary>
        private static readonly string Live = DBConnection.GetDatabasePath("Master");
        private static readonly string User = DBConnection.GetDatabasePath("User");
        private static readonly string Folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Lorvolin", "ASM300");
        /// <summary>
        /// Every test that backs up writes this same file, and the next backup overwrites it.
        /// </summary>
        private static readonly string BackupFile = Path.Combine(Folder, "user.bak");

        /// <summary>
        /// xUnit builds a new instance for each test, so Installer.Install runs before every test
        /// and each test starts from the state it sets up.
        /// </summary>
        public DatabaseMaintenanceTests()
        {
            Installer.Install();
        }

        /// <summary>
        /// Save is called after the write so that the value reaches the registry folder, from which
        /// a backup takes it into T_TREGISTRY_SETTING.
        /// </summary>
        private static void SetSetting(string name, int value)
        {
            RegistryKey key = RegistryFolder.Instance.GetKey("ASM300_Setting");
            key.SetIntValue(name, value);
            key.Save();
        }

        private static int Setting(string name)
        {
            return RegistryFolder.Instance.GetKey("ASM300_Setting").GetIntValue(name);
        }

        /// <summary>
        /// Polls every 20 ms. Once a minute passes with done still false, the assertion throws, so
        /// a job that never ends fails the test instead of hanging it.
        /// </summary>
        private static void WaitUntil(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(watch.Elapsed < TimeSpan.FromMinutes(1), "the job did not end");
                Thread.Sleep(20);
            }
        }

        /// <summary>Waits for the last notice of a restore or sync: the one that carries the error list.</summary>
        private static void WaitForLoad()
        {
            // Percent reaching 100 alone is not taken as the end, because only the last notice
            // carries the error list.
            WaitUntil(() => RemoteStatus.Instance.Percent == 100 && RemoteStatus.Instance.ErrorDataList != null);
        }

        /// <summary>The two stages of a backup, as a settings tool runs them without a dialog.</summary>
        private static void Backup(DatabaseMaintenance maintenance)
        {
            // The first stage writes the settings, and the wait for Percent 50 marks its end. Only
            // then is the save path set and the databases written, and FinishProcess gets the
            // Result of that second stage.
            maintenance.SaveDBRegistryData(BackupFile);
            WaitUntil(() => RemoteStatus.Instance.Percent == 50);
            maintenance.SetSaveFilePath(BackupFile);
            maintenance.SaveDBDataLocal();
            WaitUntil(() => maintenance.Progress == 100);
            maintenance.FinishProcess(maintenance.Result);
        }

        /// <summary>Runs a job in the progress dialog and cancels it as soon as the work starts.</summary>
        private static void RunCancelled(Action<WorkProgressDialog> start, Action cancel)
        {
            using (WorkProgressDialog dialog = new WorkProgressDialog())
            {
                // subscribed before the job's handler, so it runs first
                dialog.DoWork += (sender, e) => cancel();
                // start hooks the job onto the dialog, and ShowDialog runs it. Because of the
                // order of subscription, the cancel call reaches the job before any of its work.
                start(dialog);
                dialog.ShowDialog();
            }
        }

        [Fact]
        public void Backup_writes_the_databases_and_the_settings_into_one_file()
        {
            // In the file, the value 7 must come back as the text "7" in TAB_FIXED_SETTING.
            SetSetting("TabFixedSetting", 7);
            Exec(User, "INSERT INTO T_MUSER2 (USER_SEQ, USER_ID) VALUES (1, 'admin')");

            Backup(new DatabaseMaintenance());

            Assert.Equal(0, RemoteStatus.Instance.Result);
            string part1 = Path.Combine(Folder, "part1.db"), part2 = Path.Combine(Folder, "part2.db");
            // The backup is copied to part1 and split into part1 and part2, and whatever SplitFile
            // returns is passed to DeleteFile. Per the assertions, part1 then holds the settings
            // table and part2 the user rows.
            File.Copy(BackupFile, part1, true);
            CapabilityInfoManager.Instance.DeleteFile(CapabilityInfoManager.Instance.SplitFile(part1, part2));
            Assert.Equal("7", Query(part1, "SELECT TAB_FIXED_SETTING FROM T_TREGISTRY_SETTING"));
            Assert.Equal("admin", Query(part2, "SELECT USER_ID FROM T_MUSER2"));
        }

        [Fact]
        public void SaveDBRegistryDataCancel_writes_no_settings_table()
        {
            DatabaseMaintenance maintenance = new DatabaseMaintenance();
            RunCancelled(dialog => maintenance.SaveDBRegistryData(BackupFile, dialog), maintenance.SaveDBRegistryDataCancel);

            // A cancelled settings stage must leave no T_TREGISTRY_SETTING table behind in the
            // live database.
            Assert.Equal("0", Query(Live, "SELECT COUNT(*) FROM sqlite_master WHERE name = 'T_TREGISTRY_SETTING'"));
        }

        [Fact]
        public void LoadDBData_brings_back_rows_changed_after_the_backup()
        {
            Exec(Live, "INSERT INTO T_MEQUIPMENT (EQUIPMENT_ID, EQUIPMENT_NAME) VALUES (1, 'before');" +
                "INSERT INTO T_MLEVEL_CATEGORY VALUES (1, 'play'), (1, 'fileconversion')");
            Exec(User, "INSERT INTO T_MUSER2 (USER_SEQ, USER_ID) VALUES (1, 'admin')");
            SetSetting("TabFixedSetting", 7);
            Backup(new DatabaseMaintenance());
            // Each seeded value is changed after the backup: 'before' becomes 'after', the
            // categories and users are deleted, and 7 becomes 0. The restore has to bring back
            // every one of them.
            Exec(Live, "UPDATE T_MEQUIPMENT SET EQUIPMENT_NAME = 'after'; DELETE FROM T_MLEVEL_CATEGORY");
            Exec(User, "DELETE FROM T_MUSER2");
            SetSetting("TabFixedSetting", 0);

            new DatabaseMaintenance().LoadDBData(BackupFile);
            WaitForLoad();

            Assert.Equal(0, RemoteStatus.Instance.Result);
            Assert.Equal("before", Query(Live, "SELECT EQUIPMENT_NAME FROM T_MEQUIPMENT"));
            Assert.Equal("admin", Query(User, "SELECT USER_ID FROM T_MUSER2"));
            Assert.Equal(7, Setting("TabFixedSetting"));
            // file conversion needs the download permission, which level 1 lacks
            Assert.Equal("play", Query(Live, "SELECT group_concat(CATEGORY) FROM T_MLEVEL_CATEGORY"));
            // the backup's layout table is empty, so the default layouts of lineup 300 are added
            Assert.Equal("5", Query(Live, "SELECT COUNT(*) FROM T_MLAYOUT_SETTING"));
            // The settings table used in the restore must not be left in the live database.
            Assert.Equal("0", Query(Live, "SELECT COUNT(*) FROM sqlite_master WHERE name = 'T_TREGISTRY_SETTING'"));
        }

        [Fact]
        public void LoadDBData_of_a_file_that_is_no_backup_ends_with_1_and_changes_nothing()
        {
            // a database file itself, without the parts that a backup joins to it
            File.Copy(Live, BackupFile, true);
            // The copy was taken before this insert, so it has no equipment row. A count of 1
            // afterwards shows the copy did not replace the live database.
            Exec(Live, "INSERT INTO T_MEQUIPMENT (EQUIPMENT_ID) VALUES (1)");

            new DatabaseMaintenance().LoadDBData(BackupFile);
            WaitForLoad();

            // Result 1 marks the rejected file, while a good restore gives 0.
            Assert.Equal(1, RemoteStatus.Instance.Result);
            Assert.Equal("1", Query(Live, "SELECT COUNT(*) FROM T_MEQUIPMENT"));
        }

        [Fact]
        public void SyncDBData_restores_the_backup_but_keeps_the_local_log()
        {
            Exec(Live, "INSERT INTO T_MEQUIPMENT (EQUIPMENT_ID, EQUIPMENT_NAME) VALUES (1, 'before');" +
                "INSERT INTO T_TLOG_INFO (INC_DATETIME, SEARCH_DATETIME, LOG_STATUS, LOG_INFO) VALUES ('2020-01-01', '2020-01-01', 1, 'backed up')");
            Backup(new DatabaseMaintenance());
            // The log row changes from 'backed up' to 'local'. The expected "before|local" shows
            // that sync takes the equipment from the backup but leaves the log rows as they are.
            Exec(Live, "UPDATE T_MEQUIPMENT SET EQUIPMENT_NAME = 'after'; UPDATE T_TLOG_INFO SET LOG_INFO = 'local'");

            new DatabaseMaintenance().SyncDBData(BackupFile);
            WaitForLoad();

            Assert.Equal(0, RemoteStatus.Instance.Result);
            Assert.Equal("before|local", Query(Live, "SELECT (SELECT EQUIPMENT_NAME FROM T_MEQUIPMENT) || '|' || (SELECT group_concat(LOG_INFO) FROM T_TLOG_INFO)"));
        }

        [Fact]
        public void SyncDBDataCancel_leaves_the_databases_as_they_are()
        {
            Exec(Live, "INSERT INTO T_MEQUIPMENT (EQUIPMENT_ID, EQUIPMENT_NAME) VALUES (1, 'before')");
            Backup(new DatabaseMaintenance());
            Exec(Live, "UPDATE T_MEQUIPMENT SET EQUIPMENT_NAME = 'after'");
            DatabaseMaintenance maintenance = new DatabaseMaintenance();

            RunCancelled(dialog => maintenance.SyncDBData(BackupFile, dialog), maintenance.SyncDBDataCancel);

            // 'after' survives because the cancel reaches the sync before any of its work starts.
            Assert.Equal("after", Query(Live, "SELECT EQUIPMENT_NAME FROM T_MEQUIPMENT"));
        }

        [Fact]
        public void GetSyncDBDt_reads_the_time_that_SetSyncDBDt_stored_before_the_backup()
        {
            DatabaseMaintenance maintenance = new DatabaseMaintenance();
            // The time is stored before the backup, so it travels in the file. It is read back
            // with the separators dropped and three zeros appended: "2024-05-06 07:08:09" becomes
            // "20240506070809000".
            maintenance.SetSyncDBDt("2024-05-06 07:08:09");
            Backup(maintenance);
            string syncDBDt = null;

            maintenance.GetSyncDBDt(BackupFile, ref syncDBDt);

            Assert.Equal("20240506070809000", syncDBDt);
        }

        [Fact]
        public void SaveTLDBData_and_LoadTLDBData_carry_the_timeline_database()
        {
            // The timeline database sits in the same folder as the others and is joined with a
            // backslash.
            string timeLine = DBConnection.DatabaseFolder + "\\astldb.db";
            Exec(timeLine, "INSERT INTO T_MVERSION VALUES ('300', '171')");
            DatabaseMaintenance maintenance = new DatabaseMaintenance();
            maintenance.SaveTLDBData(BackupFile);
            WaitUntil(() => RemoteStatus.Instance.Percent == 100);
            Exec(timeLine, "DELETE FROM T_MVERSION");

            maintenance.LoadTLDBData(BackupFile);
            WaitUntil(() => RemoteStatus.Instance.Percent == 100);

            Assert.Equal(0, RemoteStatus.Instance.Result);
            // Only one row was inserted yet two come back, so the backup also held a row that was
            // already in the table.
            Assert.Equal("2", Query(timeLine, "SELECT COUNT(*) FROM T_MVERSION"));
            // False means the timeline service is not left stopped after the load.
            Assert.False(maintenance.StopCheckTimeLineServerService());
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void InitializeDBData_and_InitDBDataForLite_bring_back_the_defaults(bool lite)
        {
            Exec(Live, "INSERT INTO T_MEQUIPMENT (EQUIPMENT_ID) VALUES (1)");
            Exec(User, "INSERT INTO T_MUSER2 (USER_SEQ, USER_ID) VALUES (1, 'admin')");
            SetSetting("TabFixedSetting", 7);
            DatabaseMaintenance maintenance = new DatabaseMaintenance();

            // The lite reset runs directly, while the full one runs inside the dialog. Both must
            // give Result 0, empty equipment and user tables, and the setting back at 0.
            if (lite)
            {
                maintenance.InitDBDataForLite();
            }
            else
            {
                using (WorkProgressDialog dialog = new WorkProgressDialog())
                {
                    maintenance.InitializeDBData(dialog);
                    dialog.ShowDialog();
                    // A null Error shows that the job in the dialog ended without an exception.
                    Assert.Null(dialog.Error);
                }
            }

            Assert.Equal(0, maintenance.Result);
            Assert.Equal("0|0", Query(Live, "SELECT COUNT(*) FROM T_MEQUIPMENT") + "|" + Query(User, "SELECT COUNT(*) FROM T_MUSER2"));
            Assert.Equal(0, Setting("TabFixedSetting"));
            Assert.False(maintenance.StopCheckTimeLineServerService());
        }

        [Fact]
        public void LoadDBDataForUpdate_migrates_an_asdb_of_an_older_version()
        {
            // The database is set back to version 160 with LOG_ON_AUTHENTICATION_COUNT dropped. It
            // gets 16 operation and 16 live screens, and one recorder with two cameras, both
            // targets.
            Exec(Live, "UPDATE T_MVERSION SET DB_VERSION = '160'; ALTER TABLE T_MSYSTEM_SETTING DROP COLUMN LOG_ON_AUTHENTICATION_COUNT;" +
                "UPDATE T_MSYSTEM_SETTING SET OPE_MONITOR_MAX = 16, LIVE_MONITOR_MAX = 16;" +
                "INSERT INTO T_MEQUIPMENT (EQUIPMENT_ID, DISP_CATALOG_NAME, VERSION_NO) VALUES (1, 'WJ-NX400', '1.00');" +
                "INSERT INTO T_MCAMERA (CAMERA_ID, CHANNEL_ID, EQUIPMENT_ID, DISP_CATALOG_NAME, GET_TARGET) VALUES (2, 1, 1, 'WV-S1131', 1), (3, 2, 1, 'WV-S1536', 1)");
            DatabaseMaintenance maintenance = new DatabaseMaintenance();

            maintenance.LoadDBDataForUpdate();

            Assert.Equal(0, maintenance.Result);
            // The migration raises the version to 170 and adds the column back with the value 3.
            Assert.Equal("170|3", Query(Live, "SELECT (SELECT MAX(DB_VERSION) FROM T_MVERSION) || '|' || LOG_ON_AUTHENTICATION_COUNT FROM T_MSYSTEM_SETTING"));
            // 16 operation screens leave room for 4 live screens
            Assert.Equal("16|4", Query(Live, "SELECT OPE_MONITOR_MAX || '|' || LIVE_MONITOR_MAX FROM T_MSYSTEM_SETTING"));
            // the recorder's firmware does not take the second camera model: it is no longer a target
            Assert.Equal("2:1,3:0", Query(Live, "SELECT group_concat(CAMERA_ID || ':' || GET_TARGET) FROM (SELECT * FROM T_MCAMERA ORDER BY CAMERA_ID)"));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void LoadDBDataForUpdate_and_InitDBDataForLite_start_again_the_services_stopped_before_a_stop_failed(bool lite)
        {
            Exec(Live, "UPDATE T_MVERSION SET DB_VERSION = '160'");
            DatabaseMaintenance maintenance = new DatabaseMaintenance();
            // Stop of this service now throws, and the finally block clears this so later tests in
            // the process are not affected.
            ServiceController.SetFailing("LorvolinAlarmReceiver", true);
            try
            {
                if (lite)
                {
                    maintenance.InitDBDataForLite();
                }
                else
                {
                    maintenance.LoadDBDataForUpdate();
                }
            }
            finally
            {
                ServiceController.SetFailing("LorvolinAlarmReceiver", false);
            }

            // Result 2 marks the failed service stop. AutoDeleter must be Running again, since the
            // services stopped before the failure are started again.
            Assert.Equal(2, maintenance.Result);
            Assert.Equal(ServiceControllerStatus.Running, new ServiceController("AutoDeleter").Status);
        }

        [Fact]
        public void AsdbCheck_brings_back_the_defaults_when_the_users_differ()
        {
            // The admin row exists only in the live database, so the two user tables differ.
            Exec(Live, "INSERT INTO T_MUSER2 (USER_SEQ, USER_ID, ADMIN_FLG) VALUES (1, 'admin', 1); INSERT INTO T_MEQUIPMENT (EQUIPMENT_ID) VALUES (1)");

            Assert.True(new DatabaseMaintenance().AsdbCheck());

            // "0|0|SYS_LOG_DB_ERR" means the users and equipment were cleared and one error log
            // row was written.
            Assert.Equal("0|0|SYS_LOG_DB_ERR", Query(Live,
                "SELECT (SELECT COUNT(*) FROM T_MUSER2) || '|' || (SELECT COUNT(*) FROM T_MEQUIPMENT) || '|' || (SELECT group_concat(LOG_INFO) FROM T_TLOG_INFO)"));
        }

        [Fact]
        public void AsdbCheck_gives_a_user_of_asuserdb_the_level_it_has_in_asdb()
        {
            const string user = "INSERT INTO T_MUSER2 (USER_SEQ, USER_ID, OPERATE_LEVEL, INS_DATETIME, PC_INFO) VALUES (1, 'op', {0}, '2020-01-01 00:00:00', 'PC')";
            // The same user is given level 3 in the live database and level 1 in the user
            // database.
            Exec(Live, string.Format(user, 3));
            Exec(User, string.Format(user, 1));

            Assert.True(new DatabaseMaintenance().AsdbCheck());

            // "3|0" means the user database takes level 3 from the live one and no log row is
            // written, so no reset happened.
            Assert.Equal("3|0", Query(User, "SELECT OPERATE_LEVEL FROM T_MUSER2") + "|" + Query(Live, "SELECT COUNT(*) FROM T_TLOG_INFO"));
        }

        [Fact]
        public void AsdbCheck_fails_when_a_service_does_not_start_again()
        {
            Exec(Live, "INSERT INTO T_MUSER2 (USER_SEQ, USER_ID, ADMIN_FLG) VALUES (1, 'admin', 1)");
            ServiceController timeLine = new ServiceController("ASM300 Time Line Service");
            // The timeline service is stopped first and then made to fail, so AsdbCheck cannot
            // start it again. The finally block clears the failure and starts it, because the
            // status table outlives this test.
            timeLine.Stop();
            ServiceController.SetFailing(timeLine.ServiceName, true);
            try
            {
                Assert.False(new DatabaseMaintenance().AsdbCheck());
            }
            finally
            {
                ServiceController.SetFailing(timeLine.ServiceName, false);
                timeLine.Start();
            }
        }

        [Fact]
        public void Service_calls_stop_and_start_the_services()
        {
            DatabaseMaintenance maintenance = new DatabaseMaintenance();

            // Each call returns 0 on success. StopCheck reports true only while the service is
            // stopped.
            Assert.Equal(0, maintenance.StopTimeLineServerService());
            Assert.True(maintenance.StopCheckTimeLineServerService());
            Assert.Equal(0, maintenance.StartTimeLineServerService());
            Assert.False(maintenance.StopCheckTimeLineServerService());
            Assert.Equal(0, maintenance.RestartTimeLineServerService());
            Assert.Equal(0, maintenance.StopASDBRemoteService());
            Assert.True(maintenance.StopCheckASDBRemoteService());
            Assert.Equal(0, maintenance.StartASDBRemoteService());
            Assert.False(maintenance.StopCheckASDBRemoteService());
            Assert.Equal(0, maintenance.StopASMServiceManagerService());
            // A new ServiceController sees the status set through DatabaseMaintenance, because
            // statuses are kept per service name, not per instance.
            Assert.Equal(ServiceControllerStatus.Stopped, new ServiceController("ASMServiceManager").Status);
            Assert.Equal(0, maintenance.StartASMServiceManagerService());
            Assert.Equal(ServiceControllerStatus.Running, new ServiceController("ASMServiceManager").Status);
        }

        [Fact]
        public void SetExeDistinction_sets_the_lineup_whose_default_rows_a_restore_adds()
        {
            Backup(new DatabaseMaintenance());
            DatabaseMaintenance maintenance = new DatabaseMaintenance();
            // With lineup "290" the restore adds no default layouts, against 5 for lineup 300 in
            // the restore test above.
            maintenance.SetExeDistinction("290");

            maintenance.LoadDBData(BackupFile);
            WaitForLoad();

            Assert.Equal(0, RemoteStatus.Instance.Result);
            // tableScheme.xml adds the default layouts only for lineup 300
            Assert.Equal("0", Query(Live, "SELECT COUNT(*) FROM T_MLAYOUT_SETTING"));
        }
    }
}
