/*
 * Tests EquipmentCatalogListSetting against local DeviceServer instances that serve sample device
 * descriptions, some edited in place, and against ports where nothing listens. Each test starts
 * its servers in using blocks so they close when the test ends. The list and setup reads, the
 * connection check and the licence-server read run on a BackgroundWorker through Run. The
 * single-device, secure-information and retry checks are called directly. The assertions then read
 * what the methods wrote back into the passed device models and into the setting's lists and
 * dictionaries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Threading;
using System.Xml;
using DeviceStandIn;
using Lorvolin.Bus.Asx.FW.CgiLib;
using Lorvolin.Bus.Asx.FW.Common;
using Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel;
using Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel;
using Lorvolin.Bus.Asx.Logic.DataModel.SettingDataModel;
using Lorvolin.Bus.Asx.Logic.Equipments;
using Lorvolin.Bus.Asx.Setup;
using Xunit;
using ResultType = Lorvolin.Bus.Asx.Logic.Setting.EquipmentCatalogSetting.ResultType;

namespace Lorvolin.Bus.Asx.Logic.Setting.Tests
{
    public class EquipmentCatalogListSettingTests
    {
        /// <summary>
        /// Runs once per process before any test. The callback accepts a server certificate only
        /// when its hash string equals StandInCertificate's, so HTTPS requests to the local servers
        /// complete.
        /// </summary>
        static EquipmentCatalogListSettingTests()
        {
            // the client trusts the stand-in's own certificate, as it trusts a device's
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) =>
                certificate.GetCertHashString() == StandInCertificate.Certificate.GetCertHashString();
        }

        public EquipmentCatalogListSettingTests()
        {
            // xUnit creates a new instance for each test, so the installer's setup is redone
            // before every test here.
            Installer.Install();
        }

        /// <summary>The recorder sample as an NX recorder with secure information, reached with Digest.</summary>
        private static DeviceServer ServeSecureRecorder()
        {
            // Edits the recorder sample's root element before it is served. The assertions on the
            // Digest login, the licence counts and the cipher key depend on these attribute
            // values.
            return EquipmentCatalogSettingTests.Serve("recorder.xml", device =>
            {
                // Recorder() asks for Digest, so the server must demand the same scheme.
                device.SetAttribute("auth", "Digest");
                XmlElement secure = device.OwnerDocument.CreateElement("secure");
                secure.SetAttribute("connection", "1");
                secure.SetAttribute("licenses", "2");
                secure.SetAttribute("settedLicenses", "1");
                secure.SetAttribute("cipherKey", "K3Y");
                device.AppendChild(secure);
                ((XmlElement)device.SelectSingleNode("camera")).SetAttribute("enc", "1");
                ((XmlElement)device.SelectSingleNode("camera")).SetAttribute("ssl", "1");
            });
        }

        /// <summary>
        /// Builds a recorder model for a server on the given port. Tests that swap in another
        /// password expect an authentication error, so this password is the one the sample server
        /// accepts.
        /// </summary>
        private static EquipmentSettingDataModel Recorder(int port)
        {
            return new EquipmentSettingDataModel
            {
                IpAddress = "127.0.0.1", HttpPort = port, UserName = "admin", Password = "recorder-pass", ModelName = "WV-NX400",
                EquipmentType = EquipmentHardwareType.Recorder, Authentication = HttpConnection.AuthenticationType.Digest,
            };
        }

        /// <summary>
        /// The camera model uses Basic authentication. Tests that need another kind change
        /// EquipmentType, Password or Authentication on the returned object.
        /// </summary>
        private static EquipmentSettingDataModel Camera(int port)
        {
            return new EquipmentSettingDataModel
            {
                IpAddress = "127.0.0.1", HttpPort = port, UserName = "admin", Password = "camera-pass", ModelName = "WV-X1265",
                EquipmentType = EquipmentHardwareType.Camera, Authentication = HttpConnection.AuthenticationType.BASIC,
            };
        }

        /// <summary>
        /// The connection always logs in as admin and takes the port, password and authentication
        /// scheme from the model. The password is passed through SecureStringConverter.Encode.
        /// </summary>
        private static HttpConnection Connection(EquipmentSettingDataModel device)
        {
            return new HttpConnection("127.0.0.1", device.HttpPort, null, 0, false, "admin", SecureStringConverter.Encode(device.Password), false,
                device.Authentication);
        }

        /// <summary>Starts a job on a new worker and waits for its end; the worker's result.</summary>
        private static object Run(Action<BackgroundWorker> start)
        {
            // One worker per call, so each job gets its own completion handler.
            BackgroundWorker worker = new BackgroundWorker();
            ManualResetEvent done = new ManualResetEvent(false);
            RunWorkerCompletedEventArgs completed = null;
            // completed is assigned before done.Set(), so it is filled in once WaitOne returns
            // true.
            worker.RunWorkerCompleted += (s, e) => { completed = e; done.Set(); };
            // start must launch the worker. If it never does, WaitOne runs out and the assertion
            // fails instead of the test hanging.
            start(worker);
            // Two minutes allows for the retries and waits of unreachable devices.
            Assert.True(done.WaitOne(120000));
            // Failures are expected to show up as result values, not as exceptions from the
            // worker.
            Assert.Null(completed.Error);
            return completed.Result;
        }

        [Fact]
        public void GetEquipmentCatalogListSetting_reads_a_recorder_and_a_camera_and_reports_an_unreachable_device()
        {
            using (DeviceServer recorder = ServeSecureRecorder())
            using (DeviceServer camera = EquipmentCatalogSettingTests.Serve("camera.xml"))
            {
                // FreePort gives a port with no server behind it, so connecting to this device
                // fails.
                EquipmentSettingDataModel unreachable = Camera(DeviceServer.FreePort());
                List<EquipmentSettingDataModel> devices = new List<EquipmentSettingDataModel> { Recorder(recorder.Port), Camera(camera.Port), unreachable };
                // Results are keyed by the model objects themselves, so each device's callback is
                // checked separately.
                Dictionary<EquipmentSettingDataModel, ResultType> results = new Dictionary<EquipmentSettingDataModel, ResultType>();
                EquipmentCatalogListSetting setting = new EquipmentCatalogListSetting();

                Run(worker => setting.GetEquipmentCatalogListSetting(worker, devices, false, EquipmentCatalogSetting.EditType.AddType, true,
                    (device, result) => results.Add(device, result)));

                // The list method reports Ok for both served devices and NG for the one on the
                // empty port.
                Assert.Equal(ResultType.Ok, results[devices[0]]);
                Assert.Equal(ResultType.Ok, results[devices[1]]);
                Assert.Equal(ResultType.NG, results[unreachable]);
                // Only the two devices that answered get an entry in EqSettingInfoList, in list
                // order: the recorder at index 0 and the camera at 1.
                Assert.Equal(2, setting.EqSettingInfoList.Count);
                EquipmentModel nx = setting.EqSettingInfoList[0].RecorderInfo;
                Assert.Equal("NX400", nx.CatalogName);
                Assert.Equal(1, nx.CameraList[1].Cipher);
                Assert.Equal(1, nx.CameraList[1].Ssl);
                Assert.Equal(0, nx.CameraList[2].Ssl);
                // The cipher key from the secure element shows up on the second camera entry.
                Assert.Equal("K3Y", nx.CameraList[2].CipherKey);
                Assert.True(setting.RecorderPropertieDic.ContainsKey("00-80-45-11-22-33"));
                Assert.Equal(1, nx.CameraList[2].GetTarget);
                // TotalLicenses 2 comes from the licenses attribute that ServeSecureRecorder adds.
                Assert.Equal(2, setting.EqSettingInfoList[0].SecureInfoData.TotalLicenses);
                // The serial number and channel count are written back into the passed model, not
                // only into the setting's lists.
                Assert.Equal("NX4000001", devices[0].SerialNo);
                Assert.Equal(64, devices[0].MaxCh);
                Assert.Equal("IND_H265_CAMERA", setting.EqSettingInfoList[1].RecorderInfo.CatalogName);
                Assert.Equal("X12650001", devices[1].SerialNo);
            }
        }

        [Fact]
        public void GetEquipmentCatalogListSettingForSetup_checks_the_devices_and_skips_an_offline_one()
        {
            using (DeviceServer recorder = ServeSecureRecorder())
            {
                EquipmentSettingDataModel offline = Camera(DeviceServer.FreePort());
                // With OffLineFlag set, the setup read is expected to skip this device and make no
                // callback for it.
                offline.OffLineFlag = true;
                List<EquipmentSettingDataModel> devices = new List<EquipmentSettingDataModel> { Recorder(recorder.Port), offline };
                List<ResultType> results = new List<ResultType>();
                EquipmentCatalogListSetting setting = new EquipmentCatalogListSetting();

                Run(worker => setting.GetEquipmentCatalogListSettingForSetup(worker, devices, EquipmentCatalogSetting.EditType.AddType,
                    (device, result) => { lock (results) { results.Add(result); } }, false, true));

                // Assert.Single fails if the skipped device reported anything at all.
                Assert.Equal(ResultType.Ok, Assert.Single(results));
                Assert.Equal(DeviceStatus.Applicable, devices[0].DeviceStatus);
                Assert.Equal("00-80-45-11-22-33", devices[0].MacAddress);
                // The setup read copies the model name into SecureModelName.
                Assert.Equal("WV-NX400", devices[0].SecureModelName);
                Assert.Equal(2, setting.EqSettingInfoList[0].SecureInfoData.TotalLicenses);
            }
        }

        [Fact]
        public void CheckDeviceConnection_finds_the_kind_of_each_device()
        {
            using (DeviceServer recorder = ServeSecureRecorder())
            using (DeviceServer camera = EquipmentCatalogSettingTests.Serve("camera.xml"))
            using (DeviceServer encoder = EquipmentCatalogSettingTests.Serve("encoder.xml"))
            {
                // the camera is registered offline as a recorder: it takes the kind it reports
                EquipmentSettingDataModel cameraAsRecorder = Camera(camera.Port);
                cameraAsRecorder.EquipmentType = EquipmentHardwareType.Recorder;
                cameraAsRecorder.OffLineFlag = true;
                cameraAsRecorder.RecorderInfo = new EquipmentModel { EquipmentId = 7 };
                EquipmentSettingDataModel unreachable = Camera(DeviceServer.FreePort());
                EquipmentSettingDataModel encoderModel = Camera(encoder.Port);
                // The encoder sample expects Digest and its own password, so the camera defaults
                // are overridden here.
                encoderModel.EquipmentType = EquipmentHardwareType.Encoder;
                encoderModel.Password = "encoder-pass";
                encoderModel.Authentication = HttpConnection.AuthenticationType.Digest;
                List<EquipmentSettingDataModel> devices = new List<EquipmentSettingDataModel> { Recorder(recorder.Port), cameraAsRecorder, unreachable, encoderModel };

                // Run returns the worker's result, which must be the very list that was passed in.
                object checkedList = Run(worker => new EquipmentCatalogListSetting().CheckDeviceConnection(worker, devices));

                Assert.Same(devices, checkedList);
                Assert.Equal(DeviceStatus.Success, devices[0].DeviceStatus);
                Assert.Equal("NX4000001", devices[0].SerialNo);
                Assert.Equal("00-80-45-11-22-33", devices[0].MacAddress);
                Assert.Equal(DeviceStatus.Success, cameraAsRecorder.DeviceStatus);
                Assert.Equal(EquipmentHardwareType.Camera, cameraAsRecorder.EquipmentType);
                Assert.False(cameraAsRecorder.OffLineFlag);
                Assert.Equal(0, cameraAsRecorder.RecorderInfo.EquipmentId);
                Assert.Equal("X12650001", cameraAsRecorder.SerialNo);
                // A device on a port with no server ends as FatalError, while the others report
                // Success.
                Assert.Equal(DeviceStatus.FatalError, unreachable.DeviceStatus);
                Assert.Equal(DeviceStatus.Success, encoderModel.DeviceStatus);
                Assert.Equal("GXE5000001", encoderModel.SerialNo);
            }
        }

        [Fact]
        public void CheckNetworkRecorder_identifies_a_recorder_and_waits_between_retries()
        {
            using (DeviceServer recorder = ServeSecureRecorder())
            using (DeviceServer camera = EquipmentCatalogSettingTests.Serve("camera.xml"))
            {
                GetInfoData getInfo = null;
                // With zero retries and zero wait, a recorder answers at once. The GetInfoData
                // passed by ref is filled with the recorder's display catalog name.
                Assert.Equal(DeviceStatus.Success, new EquipmentCatalogListSetting().CheckNetworkRecorder(Connection(Recorder(recorder.Port)),
                    0, 0, Recorder(recorder.Port), ref getInfo));
                Assert.Equal("WV-NX400", getInfo.Item.DispCatalogName);

                // a camera answers as another kind, which is tried again after the wait given
                Stopwatch watch = Stopwatch.StartNew();
                // The camera gives another kind, so the call ends in FatalError after a retry
                // count of 1 and a wait of 1000 ms.
                Assert.Equal(DeviceStatus.FatalError, new EquipmentCatalogListSetting().CheckNetworkRecorder(Connection(Camera(camera.Port)),
                    1, 1000, Camera(camera.Port), ref getInfo));
                // The assertion requires at least 2000 ms, twice the given wait, to have passed
                // during the call.
                Assert.True(watch.ElapsedMilliseconds >= 2000);
            }
        }

        [Fact]
        public void GetEquipmentCatalogSetting_reads_one_device_and_rejects_wrong_credentials()
        {
            using (DeviceServer camera = EquipmentCatalogSettingTests.Serve("camera.xml"))
            {
                EquipmentCatalogListSetting setting = new EquipmentCatalogListSetting();
                EquipmentSettingDataModel device = Camera(camera.Port);

                // Synchronous read of one device. The Result property holds the outcome, and the
                // returned info carries the camera's MAC address.
                EquipmentCatalogInfo info = setting.GetEquipmentCatalogSetting(device, new EquipmentModel(), null);

                Assert.Equal(ResultType.Ok, setting.Result);
                Assert.Equal("00-80-45-11-22-51", info.MacAddress);
                // A successful read leaves the model's status at Normal.
                Assert.Equal(DeviceStatus.Normal, device.DeviceStatus);

                // The same setting and model are reused, so the failure values below replace the
                // success values above.
                device.Password = "wrong";
                // A rejected login returns null instead of throwing. It marks the model with
                // ErrorColor and AuthenticationError.
                Assert.Null(setting.GetEquipmentCatalogSetting(device, new EquipmentModel(), null));
                Assert.True(device.ErrorColor);
                Assert.Equal(DeviceStatus.AuthenticationError, device.DeviceStatus);
            }
        }

        [Fact]
        public void GetSecureSetting_reads_the_secure_information_of_an_NX_recorder()
        {
            using (DeviceServer recorder = ServeSecureRecorder())
            {
                EquipmentCatalogListSetting setting = new EquipmentCatalogListSetting();
                GetSecureInfoData secure = null;
                // secure starts null and is filled through the ref parameter.
                setting.GetSecureSetting(Recorder(recorder.Port), ref secure);

                Assert.Equal(2, secure.Item.TotalLicenses);
                // The secure HTTPS port is expected to equal the port the local server listens on.
                Assert.Equal(recorder.Port, secure.Item.SecHttpsPort);
                Assert.Equal(new List<int> { 1, 0 }, secure.Item.EncStatusList);
                // a UID that the recorder's settings session did not give out reads nothing
                Assert.Null(GetSecureInfoCgiSender.GetSecureInfo(Connection(Recorder(recorder.Port)), "not-given-out"));

                EquipmentSettingDataModel forSetup = Recorder(recorder.Port);
                // The setup variant is given no ModelName, only SecureModelName, and must still
                // find the recorder's secure information.
                forSetup.ModelName = null;
                forSetup.SecureModelName = "WV-NX400";
                GetSecureInfoData setupSecure = null;
                setting.GetSecureSettingForSetup(forSetup, ref setupSecure);
                // SettedLicenses 1 comes from the settedLicenses attribute on the served secure
                // element.
                Assert.Equal(1, setupSecure.Item.SettedLicenses);
            }
        }

        /// <summary>Runs GetCalServerInfo on the server at port; its result and answer.</summary>
        private static ResultType ReadCalServer(int port, string password, out GetInfoData answer)
        {
            // Builds the licence-server settings for the given port and password, with the user
            // always admin.
            CalServerSettingModel cal = new CalServerSettingModel { IpAddress = "127.0.0.1", PortNo = port, UserName = "admin", Password = password };
            GetInfoData read = null;
            // Both captures keep their defaults, null and NG, unless the callback runs.
            ResultType result = ResultType.NG;
            Run(worker => new EquipmentCatalogListSetting().GetCalServerInfo(worker, cal, (getInfo, r) => { read = getInfo; result = r; }));
            answer = read;
            return result;
        }

        [Fact]
        public void GetCalServerInfo_reports_the_refusal_of_the_licence_server_and_a_failed_read()
        {
            // an NX200 2.00 is a licence server, an NX400 2.00 is not
            using (DeviceServer nx200 = EquipmentCatalogSettingTests.Serve("recorder.xml", device =>
            {
                // Turns the recorder sample into the catalog the test expects to act as a licence
                // server. Digest matches the Recorder() credentials.
                device.SetAttribute("catalog", "NX200");
                device.SetAttribute("model", "WV-NX200");
                device.SetAttribute("version", "2.00");
                device.SetAttribute("auth", "Digest");
            }))
            using (DeviceServer noLicenceServer = EquipmentCatalogSettingTests.Serve("recorder.xml", device =>
            {
                // Only the version and the scheme change here, so the catalog name stays the one
                // expected to refuse at version 2.00.
                device.SetAttribute("version", "2.00");
                device.SetAttribute("auth", "Digest");
            }))
            {
                GetInfoData answer;
                // A licence server answers Ok, and the result in its answer tells that it offers
                // the licence.
                Assert.Equal(ResultType.Ok, ReadCalServer(nx200.Port, "recorder-pass", out answer));
                Assert.Equal(CatalogInfoCallCgiResult.CalVaLicense, answer.Result);

                // A wrong password and an unreachable port both leave the answer null, with
                // AuthenticationErr and NG.
                Assert.Equal(ResultType.AuthenticationErr, ReadCalServer(nx200.Port, "wrong", out answer));
                Assert.Null(answer);
                Assert.Equal(ResultType.NG, ReadCalServer(DeviceServer.FreePort(), "recorder-pass", out answer));
                Assert.Null(answer);

                // A device that is not a licence server still reads Ok, but its answer reports the
                // feature as unsupported.
                Assert.Equal(ResultType.Ok, ReadCalServer(noLicenceServer.Port, "recorder-pass", out answer));
                Assert.Equal(CatalogInfoCallCgiResult.CalVaUnsupport, answer.Result);
            }
        }

        [Fact]
        public void IsConcurrentAccessLicenseServer_takes_the_NX_models_from_their_versions()
        {
            // Whether a catalog is a licence server depends on both its name and its version. For
            // the first catalog, 2.10 qualifies and 2.00 does not. The next two qualify at lower
            // versions, and the last one does not even at 9.00.
            EquipmentCatalogListSetting setting = new EquipmentCatalogListSetting();
            Assert.True(setting.IsConcurrentAccessLicenseServer("NX400", "2.10"));
            Assert.False(setting.IsConcurrentAccessLicenseServer("NX400", "2.00"));
            Assert.True(setting.IsConcurrentAccessLicenseServer("NX200", "2.00"));
            Assert.True(setting.IsConcurrentAccessLicenseServer("NX100", "1.00"));
            Assert.False(setting.IsConcurrentAccessLicenseServer("ND400", "9.00"));
        }

        [Fact]
        public void getInstallLanguage_reads_the_install_language()
        {
            // Shares the registry check with EquipmentCatalogSettingTests.
            EquipmentCatalogSettingTests.AssertReadsInstallLanguage(() => new EquipmentCatalogListSetting().getInstallLanguage());
        }

        [Fact]
        public void GetDefaultGetTarget_follows_the_destination()
        {
            // The destination is checked first, so a failure here points to the configuration
            // rather than to GetDefaultGetTarget.
            Assert.Equal(ConstantManager.DestinationType.Recorder, ConstantManager.Destination);
            Assert.Equal((int)EquipmentCatalogSetting.GetTarget.Recorder, new EquipmentCatalogListSetting().GetDefaultGetTarget());
        }
    }
}
