/*
 * Exercises RecorderBinFileComponent against a local HTTP device server loaded from recorder.xml.
 * Logging on reserves a recorder UID, the UID allows the settings file to be downloaded, and the
 * file is parsed into a RecorderBinModel. That model's properties are then changed and saved back
 * to the same path. The helpers chain these steps so each test starts from a fresh download, and
 * each test disposes its server when its using block ends.
 */
using System.Collections.Generic;
using System.IO;
using System.Security;
using DeviceStandIn;
using Lorvolin.Bus.Asx.FW.CgiLib;
using Lorvolin.Bus.Asx.FW.Common;
using Lorvolin.Bus.Asx.FW.DateLib;
using Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel;
using Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel;
using Lorvolin.Bus.Asx.Logic.DataModel.SettingDataModel;
using Lorvolin.Bus.Asx.Logic.Equipments.Common;
using Xunit;
using PropRecKind = Lorvolin.Bus.AdminConsole.AcDocument.RecProperties.PropRecKind;

namespace Lorvolin.Bus.Asx.Logic.Setting.Tests
{
    public class RecorderBinFileComponentTests
    {
        /// <summary>
        /// The default password is the one the server accepts; the UID test passes another value to
        /// get a refusal.
        /// </summary>
        private static SecureString Password(string password = "recorder-pass")
        {
            return SecureStringConverter.Encode(password);
        }

        private static HttpConnection Connection(DeviceServer recorder)
        {
            // Each call builds a new connection to the server's port on the loopback address,
            // logging on as admin with basic authentication.
            return new HttpConnection("127.0.0.1", recorder.Port, null, 0, false, "admin", Password(), false, HttpConnection.AuthenticationType.BASIC);
        }

        /// <summary>Logs on to the recorder as the settings tool does and downloads its settings file.</summary>
        private static string Download(DeviceServer recorder, string uid = null)
        {
            // Install runs before the component is used. GetRecorderUid must come first, because
            // its UID, or the uid override, is what GetRecBinFile presents.
            Lorvolin.Bus.Asx.Setup.Installer.Install();
            RecorderBinFileComponent component = new RecorderBinFileComponent();
            string held;
            bool obtained;
            LogOnResult logOn = component.GetRecorderUid(Connection(recorder), "admin", Password(), out held);
            string path = component.GetRecBinFile("127.0.0.1", "admin", Password(), "WV-NX400", logOn, Connection(recorder), uid ?? held, out obtained, 21);
            // obtained and a non-null path must agree both ways, so a refused download returns
            // null.
            Assert.Equal(obtained, path != null);
            return path;
        }

        private static RecorderBinModel Read(string path)
        {
            bool parsed;
            // Model and firmware are fixed, and the helper fails the test unless the file parses.
            RecorderBinModel bin = new RecorderBinFileComponent().ReadBinFile("NX400", "2.10", path, out parsed);
            Assert.True(parsed);
            return bin;
        }

        private static string Value(RecorderBinModel bin, PropRecKind kind, int slot = 0)
        {
            string value = null;
            // Kind and slot select one entry. value stays null when the file has none, which the
            // firmware and unknown-model assertions rely on.
            bin.BinProperties.GetValue((int)kind, slot, ref value);
            return value;
        }

        [Fact]
        public void GetRecorderUid_reserves_the_recorder_and_refuses_wrong_credentials()
        {
            using (DeviceServer recorder = EquipmentCatalogSettingTests.Serve("recorder.xml"))
            {
                RecorderBinFileComponent component = new RecorderBinFileComponent();
                string uid, again;
                Assert.True(component.IsTargetRecorder("WV-NX400"));
                // Trace: the first logon reserves a new UID and returns Success. A second logon by
                // the same client gets Authorization and the same UID, and a wrong password gives
                // AuthenticationNg with an empty UID.
                Assert.Equal(LogOnResult.Success, component.GetRecorderUid(Connection(recorder), "admin", Password(), out uid));
                Assert.NotEmpty(uid);
                Assert.Equal(LogOnResult.Authorization, component.GetRecorderUid(Connection(recorder), "admin", Password(), out again));
                Assert.Equal(uid, again);
                Assert.Equal(LogOnResult.AuthenticationNg, component.GetRecorderUid(Connection(recorder), "admin", Password("wrong"), out again));
                Assert.Equal("", again);
            }
        }

        [Fact]
        public void GetRecorderUid_is_locked_while_another_client_holds_the_recorder()
        {
            using (DeviceServer recorder = EquipmentCatalogSettingTests.Serve("recorder.xml"))
            {
                // Another client reserves the recorder directly through the CGI sender under a
                // different client name; the test later releases the UID it holds.
                KeyValuePair<LogOnResult, string> other = (KeyValuePair<LogOnResult, string>)CgiSender.Instance.CallCgi(Connection(recorder),
                    "Recorder_GetUid_Cgi", CgiSender.GetRandomValue, new Dictionary<string, string> { { "client", "OTHER-PC" } });
                string uid;
                // While that UID is held, the component reports LockedRecorderUid. Once the
                // release answers OK, a logon succeeds again.
                Assert.Equal(LogOnResult.LockedRecorderUid, new RecorderBinFileComponent().GetRecorderUid(Connection(recorder), "admin", Password(), out uid));
                Assert.Equal(LogOnResult.OK, CgiSender.Instance.CallCgi(Connection(recorder), "Recorder_ReleaseUid_Cgi", CgiSender.GetRandomValue,
                    new Dictionary<string, string> { { "uid", other.Value } }));
                Assert.Equal(LogOnResult.Success, new RecorderBinFileComponent().GetRecorderUid(Connection(recorder), "admin", Password(), out uid));
            }
        }

        [Fact]
        public void GetRecBinFile_downloads_the_settings_file_only_with_the_held_uid()
        {
            using (DeviceServer recorder = EquipmentCatalogSettingTests.Serve("recorder.xml"))
            {
                string path = Download(recorder);
                // The downloaded file begins with the [Recorder] header and the camera-type key of
                // slot 0.
                Assert.StartsWith("[Recorder]\nPropCamType[0]=4551\n", File.ReadAllText(path));
                // A UID the recorder did not issue yields no file.
                Assert.Null(Download(recorder, "not-the-uid"));
            }
        }

        [Fact]
        public void ReadBinFile_reads_a_settings_file_and_rejects_another_file()
        {
            using (DeviceServer recorder = EquipmentCatalogSettingTests.Serve("recorder.xml"))
            {
                RecorderBinModel bin = Read(Download(recorder));
                Assert.Equal("Parking", Value(bin, PropRecKind.PropCamTitle, 1));
                string other = Path.GetTempFileName();
                // A file with a key line but no [Recorder] header is not accepted, so parsed comes
                // back false.
                File.WriteAllText(other, "PropCamType[0]=4551\n");
                bool parsed;
                new RecorderBinFileComponent().ReadBinFile("NX400", "2.10", other, out parsed);
                Assert.False(parsed);
                File.Delete(other);
            }
        }

        [Fact]
        public void SetLanguage_setDateFormat_setTimezoneInfo_save_the_settings_file()
        {
            using (DeviceServer recorder = EquipmentCatalogSettingTests.Serve("recorder.xml"))
            {
                RecorderBinFileComponent component = new RecorderBinFileComponent();
                RecorderBinModel bin = Read(Download(recorder));
                // Each setter saves the file at BinFilePath, so reading that path again shows all
                // three changes.
                component.SetLanguage("en", "WV-NX400", bin);
                component.setDateFormat((AsDateFormat)2, 0, "WV-NX400", bin);
                component.setTimezoneInfo(-3.5, "WV-NX400", bin);

                RecorderBinModel saved = Read(bin.BinFilePath);
                Assert.Equal("en", Value(saved, PropRecKind.PropLanguage));
                Assert.Equal("2", Value(saved, PropRecKind.PropDateFormat));
                Assert.Equal("0", Value(saved, PropRecKind.PropTimeFormat));
                // The time zone of -3.5 is stored as -210, which is -3.5 × 60.
                Assert.Equal("-210", Value(saved, PropRecKind.PropTimeZone));
            }
        }

        private static bool Entry(RecorderBinModel bin, int channel, string model, string version)
        {
            // ChannelId picks the slot one below it: channel 2 writes slot 1 and channel 1 writes
            // slot 0.
            CameraModel camera = new CameraModel { ChannelId = channel, DispCatalogName = model, VersionNo = "1.00", IPAddress = "127.0.0.1",
                HttpPortNo = 8081, CameraLogId = "admin", CameraLogPass = "camera-pass", CompressType = 1 };
            // Returns whether the camera was entered; the version argument is the firmware the
            // entry is written for.
            return new RecorderBinFileComponent().EntryCamera_NX4(EquipmentSettingType.Camera, "Gate", 400, camera,
                new EquipmentSettingDataModel { MacAddress = "00-80-45-11-22-42" }, bin, ConstantManager.DestinationType.Recorder,
                0, 10, 3, 1, 2, default(AdvancedSettingViewModel.ImagePatternType), 1, version, false);
        }

        [Fact]
        public void EntryCamera_NX4_writes_a_camera_into_the_settings_file()
        {
            using (DeviceServer recorder = EquipmentCatalogSettingTests.Serve("recorder.xml"))
            {
                RecorderBinModel bin = Read(Download(recorder));
                // A channel-2 camera at firmware 2.00 is accepted into slot 1.
                Assert.True(Entry(bin, 2, "WV-X2251", "2.00"));
                // channel 1 holds the quad variant of the S4551; registering the camera again keeps it
                bin.BinProperties.SetValue((int)PropRecKind.PropCamType, 0, 4552);
                Assert.True(Entry(bin, 1, "WV-S4551", "2.10"));
                // A model the component does not know is refused, and slot 2 stays empty.
                Assert.False(Entry(bin, 3, "WV-Q9999", "2.10"));

                RecorderBinModel saved = Read(bin.BinFilePath);
                // Slot 1 gets the digits of the model name as its type, plus the title, the MAC
                // address and a mic-audio link equal to its channel.
                Assert.Equal("2251", Value(saved, PropRecKind.PropCamType, 1));
                Assert.Equal("Gate", Value(saved, PropRecKind.PropCamTitle, 1));
                Assert.Equal("00-80-45-11-22-42", Value(saved, PropRecKind.PropCamMAC, 1));
                Assert.Equal("2", Value(saved, PropRecKind.PropCamMicAudLinkCamID, 1));
                Assert.Null(Value(saved, PropRecKind.PropCamSmartCoding, 1)); // the field comes with firmware 2.10
                Assert.Equal("4552", Value(saved, PropRecKind.PropCamType, 0));
                // Slot 0 keeps the quad type set before the entry and gets smart coding 1 at
                // firmware 2.10.
                Assert.Equal("1", Value(saved, PropRecKind.PropCamSmartCoding, 0));
                Assert.Null(Value(saved, PropRecKind.PropCamType, 2));
            }
        }
    }
}
