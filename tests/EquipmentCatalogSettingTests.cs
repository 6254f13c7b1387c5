/*
 * Tests EquipmentCatalogSetting's single-device reads against local DeviceServer instances built
 * from sample XML descriptions. Serve loads a sample, applies an optional edit to its root
 * element, writes it to a temporary file and starts a server from it. Serve and the
 * install-language check are shared with EquipmentCatalogListSettingTests. Most reads run through
 * Read, which starts BeginGetEquipmentCatalogSetting on a BackgroundWorker and waits. Other tests
 * call the name, version and model checks directly.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Xml;
using DeviceStandIn;
using Lorvolin.Bus.Asx.FW.CgiLib;
using Lorvolin.Bus.Asx.FW.Common;
using Lorvolin.Bus.Asx.FW.Equipments;
using Lorvolin.Bus.Asx.Gui.GuiLib;
using Lorvolin.Bus.Asx.Logic.Equipments;
using Microsoft.Win32;
using Xunit;
using ResultType = Lorvolin.Bus.Asx.Logic.Setting.EquipmentCatalogSetting.ResultType;

namespace Lorvolin.Bus.Asx.Logic.Setting.Tests
{
    public class EquipmentCatalogSettingTests
    {
        /// <summary>Serves a sample description of the device stand-in, changed by change when it is given.</summary>
        internal static DeviceServer Serve(string sample, Action<XmlElement> change = null)
        {
            XmlDocument document = new XmlDocument();
            // Samples are looked up in a samples folder under the test's base directory.
            document.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "samples", sample));
            // change receives the root element, so edits act on device-wide attributes or append
            // child elements.
            change?.Invoke(document.DocumentElement);
            string file = Path.GetTempFileName();
            document.Save(file);
            // Tests read the listening port back from the returned server's Port property.
            return DeviceServer.Start(file, 0);
        }

        /// <summary>Runs the BackgroundWorker overload to its end.</summary>
        private static EquipmentCatalogSetting Read(EquipmentHardwareType type, int port, string password,
            EquipmentCatalogSetting.GetTarget target = EquipmentCatalogSetting.GetTarget.Recorder)
        {
            EquipmentCatalogSetting setting = new EquipmentCatalogSetting();
            BackgroundWorker worker = new BackgroundWorker();
            ManualResetEvent done = new ManualResetEvent(false);
            Exception error = null;
            // Only Error is captured. The outcome of the read itself is read from the setting
            // afterwards.
            worker.RunWorkerCompleted += (s, e) => { error = e.Error; done.Set(); };
            setting.BeginGetEquipmentCatalogSetting(type, worker, "127.0.0.1", port, false, null, target,
                EquipmentCatalogSetting.EditType.AddType, "admin", password);
            Assert.True(done.WaitOne(60000));
            // Even a rejected login or a closed port is expected to finish without an exception,
            // with the failure in Result.
            Assert.Null(error);
            return setting;
        }

        [Fact]
        public void BeginGetEquipmentCatalogSetting_reads_a_recorder_with_its_cameras()
        {
            using (DeviceServer recorder = Serve("recorder.xml"))
            {
                // GetTarget.Camera makes the read include the recorder's cameras, here two HDR
                // entries.
                EquipmentCatalogSetting setting = Read(EquipmentHardwareType.RECORDER, recorder.Port, "recorder-pass", EquipmentCatalogSetting.GetTarget.Camera);

                Assert.Equal(ResultType.Ok, setting.Result);
                EquipmentCatalogInfo info = setting.EquipmentCatalogInfo;
                Assert.Equal("00-80-45-11-22-33", info.MacAddress);
                Assert.Equal("NX400", info.GetInfoItem.CatalogName);
                Assert.Equal(2, info.HdrInfoItems.Count);
                Assert.Equal("FISHEYE_CAMERA", info.HdrInfoItems[0].CatalogName);
                // the second camera's capability came from the camera itself (Digest)
                Assert.Equal("CAMERA_4K2K", info.HdrInfoItems[1].CatalogName);
                // Reading the second camera directly registers its model and version in the shared
                // CapabilityInfoManager singleton.
                Assert.True(CapabilityInfoManager.Instance.ExistCapabilityInfo("WV-X2251", "1.00"));
                // The first daylight-saving switch time and the first terminal value come from the
                // recorder sample.
                Assert.Equal(new DateTime(2025, 3, 30, 2, 0, 0), info.SummerInfoItem.OnDateTime[0]);
                Assert.Equal(3L, info.TerminalItems[0]);
            }
        }

        [Fact]
        public void BeginGetEquipmentCatalogSetting_registers_an_unknown_H265_camera_by_its_capability()
        {
            using (DeviceServer camera = Serve("camera.xml"))
            {
                EquipmentCatalogSetting setting = Read(EquipmentHardwareType.CAMERA, camera.Port, "camera-pass");

                Assert.Equal(ResultType.Ok, setting.Result);
                // The unknown camera model is filed under a generic H.265 catalog name, while the
                // display name keeps the model.
                Assert.Equal("IND_H265_CAMERA", setting.EquipmentCatalogInfo.GetInfoItem.CatalogName);
                Assert.Equal("WV-X1265", setting.EquipmentCatalogInfo.HdrInfoItems[0].DispCatalogName);
            }
        }

        [Fact]
        public void BeginGetEquipmentCatalogSetting_runs_in_the_progress_dialog()
        {
            using (DeviceServer encoder = Serve("encoder.xml"))
            using (WorkProgressDialog dialog = new WorkProgressDialog())
            {
                EquipmentCatalogSetting setting = new EquipmentCatalogSetting();
                // This overload takes the progress dialog in place of a worker, with Digest for
                // the encoder. The assertions run only after ShowDialog returns.
                setting.BeginGetEquipmentCatalogSetting(EquipmentHardwareType.ENCODER, dialog, "127.0.0.1", encoder.Port, false, null,
                    EquipmentCatalogSetting.GetTarget.Recorder, EquipmentCatalogSetting.EditType.AddType, "admin", "encoder-pass",
                    false, HttpConnection.AuthenticationType.Digest);
                dialog.ShowDialog();

                Assert.Null(dialog.Error);
                Assert.Equal(ResultType.Ok, setting.Result);
                // The encoder sample gives four HDR entries, and the second terminal value is 14.
                Assert.Equal(4, setting.EquipmentCatalogInfo.HdrInfoItems.Count);
                Assert.Equal(14L, setting.EquipmentCatalogInfo.TerminalItems[1]);
            }
        }

        [Fact]
        public void BeginGetEquipmentCatalogSetting_reports_rejected_credentials_and_a_closed_port()
        {
            using (DeviceServer recorder = Serve("recorder.xml"))
            {
                // The server is disposed at the end of this block. The closed-port case below uses
                // FreePort instead.
                Assert.Equal(ResultType.AuthenticationErr, Read(EquipmentHardwareType.RECORDER, recorder.Port, "wrong").Result);
            }
            Assert.Equal(ResultType.NG, Read(EquipmentHardwareType.CAMERA, DeviceServer.FreePort(), "camera-pass").Result);
        }

        [Fact]
        public void BeginGetEquipmentCatalogSetting_reports_a_later_failure_of_a_capability_camera()
        {
            // the unknown model first records BadVersion; the missing HDR CGI must still show
            using (DeviceServer camera = Serve("camera.xml", device =>
            {
                // The unsupported element names a CGI path that the server will not serve, so the
                // HDR read fails.
                XmlElement unsupported = device.OwnerDocument.CreateElement("unsupported");
                unsupported.SetAttribute("path", "/cgi-bin/hdrinfo");
                device.AppendChild(unsupported);
            }))
            {
                Assert.Equal(ResultType.NotSupport, Read(EquipmentHardwareType.CAMERA, camera.Port, "camera-pass").Result);
            }
        }

        [Fact]
        public void CheckCatalogName_accepts_a_known_model_and_version_only()
        {
            // A known model at a supported version passes.
            Assert.True(new EquipmentCatalogSetting().CheckCatalogName(new GetInfoItem("", "WV-NX400", "2.10", "1.00")));

            // Each case gets a fresh instance so that a Result set by one check does not carry
            // over.
            EquipmentCatalogSetting oldVersion = new EquipmentCatalogSetting();
            Assert.False(oldVersion.CheckCatalogName(new GetInfoItem("", "WV-NX400", "0.50", "1.00")));
            Assert.Equal(ResultType.BadVersion, oldVersion.Result);

            EquipmentCatalogSetting noName = new EquipmentCatalogSetting();
            ResultType result = ResultType.NG;
            // The ref overload reports into the given variable. A null catalog name yields
            // NotSupport.
            Assert.False(noName.CheckCatalogName(new GetInfoItem("", "WV-NX400", "2.10", "1.00") { CatalogName = null }, ref result));
            Assert.Equal(ResultType.NotSupport, result);
        }

        [Fact]
        public void CheckSpecialDispCatalogName_takes_the_newer_version_of_a_special_camera()
        {
            using (DeviceServer camera = Serve("camera.xml", device =>
            {
                // The served device reports a newer version of a special model than the item
                // holds.
                device.SetAttribute("model", "WV-SFV481");
                device.SetAttribute("version", "2.00");
            }))
            {
                HttpConnection connection = new HttpConnection("127.0.0.1", camera.Port, null, 0, false, "admin",
                    SecureStringConverter.Encode("camera-pass"), false, HttpConnection.AuthenticationType.BASIC);
                HdrInfoItem special = new HdrInfoItem { DispCatalogName = "WV-SFV481", Version = "1.00" };
                HdrInfoItem other = new HdrInfoItem { DispCatalogName = "WV-S1131", Version = "1.00" };
                EquipmentCatalogSetting setting = new EquipmentCatalogSetting();

                // For a special model, the item's version is replaced by the device's: 1.00
                // becomes 2.00. Another model returns false.
                Assert.True(setting.CheckSpecialDispCatalogName(special, connection));
                Assert.Equal("2.00", special.Version);
                Assert.False(setting.CheckSpecialDispCatalogName(other, connection));
            }
        }

        [Fact]
        public void checkRS485Camera_matches_the_listed_models()
        {
            EquipmentCatalogSetting setting = new EquipmentCatalogSetting();
            // Only listed model names count as RS-485 cameras.
            Assert.True(setting.checkRS485Camera("WV-SPN631"));
            Assert.False(setting.checkRS485Camera("WV-S1131"));
        }

        [Fact]
        public void getInstallLanguage_reads_the_install_language()
        {
            AssertReadsInstallLanguage(() => new EquipmentCatalogSetting().getInstallLanguage());
        }

        /// <summary>read gives the language that the setup installs, "" when the machine's registry has none.</summary>
        internal static void AssertReadsInstallLanguage(Func<string> read)
        {
            // Installing writes the default language into the registry, and the reader is expected
            // to return it.
            Lorvolin.Bus.Asx.Setup.Installer.Install();
            Assert.Equal("en", read());
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Lorvolin\ASM300", true))
            {
                // Deleting the value needs write access to the machine's registry. With the value
                // gone the reader must return an empty string.
                key.DeleteValue("LanguageDefault");
                try
                {
                    Assert.Equal("", read());
                }
                finally
                {
                    // Reinstalling in finally restores the value even when the assertion fails, so
                    // later tests still find it.
                    Lorvolin.Bus.Asx.Setup.Installer.Install();
                }
            }
        }
    }
}
