/*
 * Tests the equipment settings logic against the Master SQLite database. Each test reinstalls the
 * defaults, seeds two equipments and their cameras with raw SQL, and then reads, updates or
 * deletes them through EquipmentSetting. It checks the outcome both through the logic and with
 * direct queries. Passwords are seeded in the form DBCommon.StringToTDes gives, so the reads show
 * they come back as plain text. Read is the shared way back in and fails the test unless the list
 * call returns NORMAL.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.Linq;
using Lorvolin.Bus.Asx.FW.DBConnectionLib;
using Lorvolin.Bus.Asx.Logic.ASDBRemoteObject;
using Lorvolin.Bus.Asx.Logic.AsDB;
using Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel;
using Xunit;

namespace Lorvolin.Bus.Asx.Logic.Setting.Tests
{
    public class EquipmentSettingTests
    {
        /// <summary>
        /// Returns the out value of DBCommon.StringToTDes for a plain password, so the seed rows
        /// hold passwords in the form the reads turn back into "rec-pass" and "cam-pass".
        /// </summary>
        private static string Encrypted(string plain)
        {
            string stored;
            DBCommon.StringToTDes(plain, out stored);
            return stored;
        }

        // A recorder (10) with cameras on channels 1-3 and a camera device (20) with one camera,
        // as a registration leaves them; camera 102 keeps a password stored before encryption.
        private static void Register()
        {
            Lorvolin.Bus.Asx.Setup.Installer.Install();
            Exec("INSERT INTO T_MEQUIPMENT (EQUIPMENT_ID, DISP_CATALOG_NAME, EQUIPMENT_LOGIN_PASS) VALUES (10, 'NX400', @pass), (20, 'AC-X100', '')", Encrypted("rec-pass"));
            Exec("INSERT INTO T_MCAMERA (CAMERA_ID, CHANNEL_ID, EQUIPMENT_ID, DISP_CATALOG_NAME, CAMERA_LOG_PASS, GET_TARGET, FOUR_STREAM_CHANNEL_NAME) VALUES " +
                "(101, 1, 10, 'CAM-A', @pass, 1, NULL), (102, 2, 10, 'CAM-B', 'legacy', 1, 'ch2'), (103, 3, 10, 'CAM-C', '', 1, NULL), (201, 1, 20, 'AC-X100', '', 2, NULL)", Encrypted("cam-pass"));
            // Sets the next ID to hand out; the update test relies on it, expecting 300 for the
            // renamed camera and 301 for the added one.
            Exec("UPDATE T_MUNIQUE_ID SET NEXT_ID = 300");
        }

        /// <summary>
        /// Runs one statement on a connection of its own to the Master database and returns the
        /// first column of the first row. SQLite returns COUNT(*) as a long, which is why callers
        /// compare with 2L, 4L or 0L.
        /// </summary>
        private static object Exec(string sql, string pass = null)
        {
            using (SQLiteConnection connection = new SQLiteConnection(DBConnection.MakeConnectionString(DBConnection.GetDatabasePath("Master"))))
            using (SQLiteCommand command = new SQLiteCommand(sql, connection))
            {
                connection.Open();
                command.Parameters.AddWithValue("@pass", pass);
                return command.ExecuteScalar();
            }
        }

        private static EquipmentModel Read(int equipmentId)
        {
            Collection<EquipmentModel> list;
            // SingleOrDefault yields null for an ID that is no longer stored, which the delete
            // test checks.
            Assert.Equal(RetValue.NORMAL, new EquipmentSetting().GetEquipmentInfoAllList(out list));
            return list.SingleOrDefault(equipment => equipment.EquipmentId == equipmentId);
        }

        [Fact]
        public void GetEquipmentInfoAllList_reads_every_equipment_with_its_cameras_and_plain_passwords()
        {
            Register();

            Collection<EquipmentModel> list;
            Assert.Equal(RetValue.NORMAL, new EquipmentSetting().GetEquipmentInfoAllList(out list));

            Assert.Equal(new[] { 10, 20 }, list.Select(equipment => equipment.EquipmentId));
            EquipmentModel recorder = list[0];
            Assert.Equal("rec-pass", recorder.EquipmentLoginPass);
            // Columns the seed leaves unset read back as null.
            Assert.Null(recorder.SummerOnDateTime1);
            Assert.Null(recorder.Terminal1Camera164);
            Assert.Equal(new[] { 1, 2, 3 }, recorder.CameraList.Keys);
            Assert.Equal("cam-pass", recorder.CameraList[1].CameraLogPass);
            Assert.Equal("legacy", recorder.CameraList[2].CameraLogPass);
            // A NULL FOUR_STREAM_CHANNEL_NAME reads back as an empty string.
            Assert.Equal(string.Empty, recorder.CameraList[1].FourStreamChName);
            Assert.Equal(201, list[1].CameraList[1].CameraId);

            Collection<EquipmentModel> viaAsdb = new Collection<EquipmentModel>();
            // The same list read through the ASDB remote object returns 0 and holds both
            // equipments.
            Assert.Equal(0, ASDBRemoteObjectManager.Instance.ASDB.GetEquipmentInfoAllList(ref viaAsdb));
            Assert.Equal(2, viaAsdb.Count);
        }

        [Fact]
        public void UpdateEquipmentInfo_merges_the_camera_list_and_gives_new_cameras_ids()
        {
            Register();
            EquipmentModel recorder = Read(10);
            // Camera 1 changes only its target, camera 2 its display name, camera 3 is removed,
            // and camera 4 is new with no ID. Terminal1Camera164 gets a value beyond 32 bits.
            recorder.CameraList[1].GetTarget = (int)EquipmentModel.Target.None;
            recorder.CameraList[2].DispCatalogName = "CAM-B2";
            recorder.CameraList.Remove(3);
            recorder.CameraList.Add(4, new CameraModel { ChannelId = 4, CameraName = "new", CatalogName = "", DispCatalogName = "CAM-D", VersionNo = "", CameraLogId = "", CameraLogPass = "new-pass", IPAddress = "", CipherKey = "" });
            recorder.Terminal1Camera164 = 1L << 40;

            Assert.Equal(RetValue.NORMAL, new EquipmentSetting().UpdateEquipmentInfo(ref recorder));

            // Trace: camera 1 keeps 101, the renamed camera 2 is written with the next ID 300, and
            // the new camera 4 gets 301. The IDs are also set on the model passed by ref.
            Assert.Equal(101, recorder.CameraList[1].CameraId);
            Assert.Equal(new[] { 300, 301 }, new[] { recorder.CameraList[2].CameraId, recorder.CameraList[4].CameraId });
            EquipmentModel stored = Read(10);
            Assert.Equal(new[] { 1, 2, 4 }, stored.CameraList.Keys);
            Assert.Equal(new[] { 101, 300, 301 }, stored.CameraList.Values.Select(camera => camera.CameraId));
            Assert.Equal((int)EquipmentModel.Target.None, stored.CameraList[1].GetTarget);
            Assert.Equal("CAM-B2", stored.CameraList[2].DispCatalogName);
            Assert.Equal("new-pass", stored.CameraList[4].CameraLogPass);
            Assert.Equal(1L << 40, stored.Terminal1Camera164);
            Assert.Equal("rec-pass", stored.EquipmentLoginPass);
            // No camera row may hold the plain password, and each row needs insert and update
            // times. Comparing with '2000' is a text comparison, so an empty or early time would
            // be counted.
            Assert.Equal(0L, Exec("SELECT COUNT(*) FROM T_MCAMERA WHERE CAMERA_LOG_PASS = 'new-pass' OR INS_DATETIME < '2000' OR UPD_DATETIME < '2000'"));
            // The other equipment's single camera is untouched by the merge.
            Assert.Single(Read(20).CameraList);
        }

        [Fact]
        public void UpdateEquipmentInfo_of_an_unregistered_equipment_writes_nothing()
        {
            Register();
            EquipmentModel unknown = Read(20);
            unknown.EquipmentId = 99;

            // An ID missing from T_MEQUIPMENT gives BadCommonF, and the row counts stay at the
            // seeded 2 and 4.
            Assert.Equal(RetValue.BadCommonF, new EquipmentSetting().UpdateEquipmentInfo(ref unknown));

            Assert.Equal(2L, Exec("SELECT COUNT(*) FROM T_MEQUIPMENT"));
            Assert.Equal(4L, Exec("SELECT COUNT(*) FROM T_MCAMERA"));
        }

        [Fact]
        public void DeleteEquipmentInfo_removes_the_equipment_and_its_cameras()
        {
            Register();

            Assert.Equal(RetValue.NORMAL, new EquipmentSetting().DeleteEquipmentInfo(Read(10)));

            Assert.Null(Read(10));
            Assert.NotNull(Read(20));
            // Only equipment 20's camera 201 remains; GROUP_CONCAT returns it as text.
            Assert.Equal("201", Exec("SELECT GROUP_CONCAT(CAMERA_ID) FROM T_MCAMERA"));
        }
    }
}
