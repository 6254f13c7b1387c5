/*
 * Checks the network reachability and identity of recorder and camera equipment entries on
 * BackgroundWorker threads, and prepares the worker for catalog-fetch runs. The two Get methods
 * read proxy and retry settings, store them in fields, attach a DoWork handler and start the
 * worker. CheckDeviceConnection passes the entry list to a DoWork handler that starts one thread
 * per entry. A semaphore lets at most eight of those threads run their checks at once. Each thread
 * updates its EquipmentSettingDataModel in place and adds its share to a progress total under a
 * lock on the worker. CheckNetworkRecorder retries the GetInfo CGI and can fall back to a VI API
 * query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lorvolin.Bus.Asx.Logic.ASDBRemoteObject;
using Lorvolin.Bus.Asx.FW.Common;
using Lorvolin.Bus.Asx.FW.APLogLib;
using Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel;
using Lorvolin.Bus.Asx.FW.CgiLib;
using Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel;
using System.ComponentModel;
using System.Threading;
using Lorvolin.Bus.Asx.Logic.Equipments.Common;
using Lorvolin.Bus.Asx.FW.Equipments;
using Lorvolin.Bus.Asx.Logic.Equipments;
using System.Diagnostics;
using Lorvolin.Bus.Asx.Logic.DataModel.SettingDataModel;
using Lorvolin.Bus.Asx.Logic.DataModel;
namespace Lorvolin.Bus.Asx.Logic.Setting
{
    public partial class EquipmentCatalogListSetting
    {
        #region Private Members
        private List<EquipmentSettingDataModel> _eqCtSearchParamList;
        private List<EquipmentSettingDataInfo> _eqSettingInfoList;
        private EquipmentCatalogSetting.ResultType _result;
        private bool _useProxy;
        private string _proxyHostName;
        private int _proxyPort;
        private EquipmentCatalogSetting.EditType _editType;
        /// <summary>
        /// Chosen from ConstantManager.Destination by both Get methods: Recorder gives
        /// GetTarget.Recorder and Monitoring gives GetTarget.Camera.
        /// </summary>
        private EquipmentCatalogSetting.GetTarget _defaultGetTarget;
        /// <summary>
        /// Both retry values come from ConstantManager on every Get call, so a change to the
        /// constants applies from the next run.
        /// </summary>
        private int _retryCount;
        private int _retryWaitTime;
        private BackgroundWorker _bw;
        private bool _setBinFileInput;
        private bool _targetOffline;
        private bool _isConnectionCheckOnly;
        /// <summary>
        /// Running progress total for the connection check. It is reset to zero at the start of
        /// each run, and each check thread adds its share while holding the lock on _bw.
        /// </summary>
        private int _totalDeviceDetectionPercentage;
        /// <summary>
        /// Semaphore capacity. No more check threads than this can be past WaitOne at the same
        /// time.
        /// </summary>
        private const int MaxActivateCheckDeviceConnctionThreadCount = 8;
        private bool _isProgressCanceled;
        private DelegateConnectionCompleted _connCompleted;
        private bool _isSave;
        private bool _isCheckRecoder;
        /// <summary>
        /// Reset to zero by the setup entry point before its worker starts.
        /// </summary>
        private int _checkRecoderPersentage;
        private CalServerSettingModel _cal;
        private DelegateConnectionCompletedForCAL _connCompletedForCAL;
        #endregion
        #region Public Properties
        /// <summary>
        /// The lock covers only the read of the field. Callers receive the same list object and use
        /// it outside the lock.
        /// </summary>
        public List<EquipmentSettingDataInfo> EqSettingInfoList { get { lock (_syncRoot) { return _eqSettingInfoList; } } }

        public bool IsProgressCanceled { set { _isProgressCanceled = value; } }

        public EquipmentCatalogSetting.ResultType Result { get { return _result; } }
        #endregion
        #region Private Methods
        /// <summary>
        /// Uses the same Destination mapping as the Get methods but returns the enum as an int,
        /// without storing it in _defaultGetTarget.
        /// </summary>
        public int GetDefaultGetTarget()
        {
            if (ConstantManager.Destination == ConstantManager.DestinationType.Recorder)
            {
                return (int)EquipmentCatalogSetting.GetTarget.Recorder;
            }
            else if (ConstantManager.Destination == ConstantManager.DestinationType.Monitoring)
            {
                return (int)EquipmentCatalogSetting.GetTarget.Camera;
            }
            else
            {
                // Any destination other than Recorder or Monitoring has no target, so the call
                // fails instead of guessing one.
                throw new InvalidOperationException("★仕向け値異常");
            }

        }

        /// <summary>
        /// XMLから取得したデータをもとにBOMコードを補正したデータ
        /// DictionaryのKeyはデータのインデックス
        /// 
        /// </summary>
        public Dictionary<string, RecorderBinModel> RecorderPropertieDic
        {
            get { return _recorderPropertieDic; }
            set { _recorderPropertieDic = value; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Get機種情報設定に必要なパラメータを設定し、DoWorkを開始する
        /// </summary>
        public void GetEquipmentCatalogListSetting(BackgroundWorker bw, List<EquipmentSettingDataModel> eqCtSearchParamList, bool useProxy, EquipmentCatalogSetting.EditType edit, bool setBinFile, DelegateConnectionCompleted connCompleted, bool targetOffline = false)
        {
            SystemSettingModel system = new SystemSettingModel();
            // The proxy address and port are copied from this settings object into fields below.
            // They are used whatever value useProxy has.
            ASDBRemoteObjectManager.Instance.ASDB.GetSystemSetting(ref system);

            if (ConstantManager.Destination == ConstantManager.DestinationType.Recorder)
            {
                _defaultGetTarget = EquipmentCatalogSetting.GetTarget.Recorder;
            }
            else if (ConstantManager.Destination == ConstantManager.DestinationType.Monitoring)
            {
                _defaultGetTarget = EquipmentCatalogSetting.GetTarget.Camera;
            }
            else
            {
                // The throw happens before any field is assigned or the worker is started, so a
                // bad destination leaves the previous run's settings intact.
                throw new InvalidOperationException("★仕向け値異常");
            }

            _eqCtSearchParamList = eqCtSearchParamList;
            _useProxy = useProxy;
            _editType = edit;
            _setBinFileInput = setBinFile;
            _targetOffline = targetOffline;
            _proxyHostName = system.HttpProxyAddress;
            _proxyPort = system.HttpProxyPortNo;
            _connCompleted = connCompleted;
            _retryCount = ConstantManager.Instance.GetAsInt("EquipmentCatalogRetryFrequency");
            _retryWaitTime = ConstantManager.Instance.GetAsInt("EquipmentCatalogRetryWaitintTime");

            _bw = bw;
            // The handler is attached to the caller's worker. RunWorkerAsync then raises DoWork on
            // a thread-pool thread, and BackgroundWorker throws if that worker is already busy.
            _bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            _bw.WorkerReportsProgress = true;
            _bw.WorkerSupportsCancellation = true;
            _bw.RunWorkerAsync();
        }
        /// <summary>
        /// SetUpツールGet機種情報設定に必要なパラメータを設定し、DoWorkを開始する
        /// </summary>
        public void GetEquipmentCatalogListSettingForSetup(BackgroundWorker bw, List<EquipmentSettingDataModel> eqCtSearchParamList, EquipmentCatalogSetting.EditType edit, DelegateConnectionCompleted connCompleted, bool isSave, bool isCheckRecoder)
        {
            SystemSettingModel system = new SystemSettingModel();
            ASDBRemoteObjectManager.Instance.ASDB.GetSystemSetting(ref system);

            if (ConstantManager.Destination == ConstantManager.DestinationType.Recorder)
            {
                _defaultGetTarget = EquipmentCatalogSetting.GetTarget.Recorder;
            }
            else if (ConstantManager.Destination == ConstantManager.DestinationType.Monitoring)
            {
                _defaultGetTarget = EquipmentCatalogSetting.GetTarget.Camera;
            }
            else
            {
                throw new InvalidOperationException("★仕向け値異常");
            }
            _eqCtSearchParamList = eqCtSearchParamList;

            // The setup tool path always runs direct and online with no bin file, whatever the
            // caller's general settings are.
            _useProxy = false;
            _editType = edit;
            _setBinFileInput = false;
            _targetOffline = false;
            _proxyHostName = system.HttpProxyAddress;
            _proxyPort = system.HttpProxyPortNo;
            _connCompleted = connCompleted;
            _retryCount = ConstantManager.Instance.GetAsInt("EquipmentCatalogRetryFrequency");
            _retryWaitTime = ConstantManager.Instance.GetAsInt("EquipmentCatalogRetryWaitintTime");
            _isSave = isSave;
            _isCheckRecoder = isCheckRecoder;
            // Clears the recorder-check progress so that a reused instance starts its percentage
            // from zero.
            _checkRecoderPersentage = 0;
            _bw = bw;
            _bw.DoWork += new DoWorkEventHandler(bw_DoWorkForSetup);
            _bw.WorkerReportsProgress = true;
            _bw.WorkerSupportsCancellation = true;
            _bw.RunWorkerAsync();
        }
        #endregion

        #region -- Check device connection for ASM100 --
        public void CheckDeviceConnection(BackgroundWorker bw, List<EquipmentSettingDataModel> eqCtSearchParamList)
        {
            // With an empty or null list the worker is never started, so the caller gets no
            // DoWork, progress or completion events from this call.
            if (eqCtSearchParamList == null || eqCtSearchParamList.Count <= 0)
            {
                return;
            }
            _bw = bw;
            _bw.DoWork += new DoWorkEventHandler(bw_DoWorkMainCheckDeviceConnection);
            _bw.WorkerReportsProgress = true;
            _bw.WorkerSupportsCancellation = true;
            // The list is handed over as the DoWork argument rather than stored in a field. The
            // same list comes back as e.Result with its entries updated.
            _bw.RunWorkerAsync(eqCtSearchParamList);
        }
        private void bw_DoWorkMainCheckDeviceConnection(object sender, DoWorkEventArgs e)
        {
            if (e.Argument == null)
            {
                return;
            }
            // The entries in this list are mutated in place by the check threads, one entry per
            // thread.
            List<EquipmentSettingDataModel> listEquipmentSettingDataModel = e.Argument as List<EquipmentSettingDataModel>;

            SystemSettingModel systemSetting = new SystemSettingModel();
            ASDBRemoteObjectManager.Instance.ASDB.GetSystemSetting(ref systemSetting);
            string httpProxyAddress = systemSetting.HttpProxyAddress;
            int httpProxyPortNo = systemSetting.HttpProxyPortNo;
            int retryCount = ConstantManager.Instance.GetAsInt("EquipmentCatalogRetryFrequency");
            // Settings are read once here and copied into each thread's parameter, so the threads
            // never touch the shared fields for them.
            int retryWaitTime = ConstantManager.Instance.GetAsInt("EquipmentCatalogRetryWaitintTime");

            ProductType.Instance.Load();
            // Starts with zero free slots, so every thread blocks in WaitOne until all threads
            // have been created and Release below opens eight slots.
            Semaphore semaphoreCheckDeviceConnection = new Semaphore(0, MaxActivateCheckDeviceConnctionThreadCount);

            // Each device's share of progress, truncated to an int. With 3 devices it is 33, so
            // the threads reach 99; with 7 it is 14, reaching 98. With more than 100 devices the
            // share is 0. The final report of 100 covers the remainder.
            int threadAveragePercentage = (int)(100f / listEquipmentSettingDataModel.Count);
            _totalDeviceDetectionPercentage = 0;
            List<Thread> threadList = new List<Thread>();
            foreach (EquipmentSettingDataModel dataModel in listEquipmentSettingDataModel)
            {
                Thread checkDeviceConnectionThread = new Thread(new ParameterizedThreadStart(ThreadWorkerCheckDeviceConnection));
                checkDeviceConnectionThread.Name = String.Format("Thread check device connection:IPAddress:{0}", dataModel.IpAddress);
                threadList.Add(checkDeviceConnectionThread);
                // Every entry gets its own thread; the semaphore, not the thread count, limits
                // concurrency.
                checkDeviceConnectionThread.Start(new ThreadParameterCheckDeviceConnectionInformation(semaphoreCheckDeviceConnection,
                                                                                                      dataModel,
                                                                                                      httpProxyAddress,
                                                                                                      httpProxyPortNo,
                                                                                                      retryCount,
                                                                                                      retryWaitTime,
                                                                                                      threadAveragePercentage));
            }
            // Opens all eight slots at once. Each finishing thread releases its slot, so the next
            // waiting thread starts.
            semaphoreCheckDeviceConnection.Release(MaxActivateCheckDeviceConnctionThreadCount);
            
            // Waits for every device thread before reporting completion, so e.Result only carries
            // fully updated entries.
            foreach (Thread thread in threadList)
            {
                thread.Join();
            }
            e.Result = listEquipmentSettingDataModel;
            // The last progress report forces the bar to 100 whatever the truncated per-device
            // shares added up to. The short sleep follows this report.
            _bw.ReportProgress(100, null);
            System.Threading.Thread.Sleep(100);
        }
        private void ThreadWorkerCheckDeviceConnection(object threadParam)
        {
            if (threadParam == null)
            {
                return;
            }
            ThreadParameterCheckDeviceConnectionInformation checkDeviceInfo = threadParam as ThreadParameterCheckDeviceConnectionInformation;
            Trace.WriteLine(String.Format("Time:{0} Waiting for Start thread: IPAddress:{1} ", DateTime.Now, checkDeviceInfo._dataModel.IpAddress));
            // Blocks until one of the eight semaphore slots is free. The slot is released near the
            // end of this method whatever the outcome.
            checkDeviceInfo._semaphoreCheckDeviceConnection.WaitOne();

            Trace.WriteLine(String.Format("Time:{0} Start thread: IPAddress:{1} ", DateTime.Now, checkDeviceInfo._dataModel.IpAddress));

            GetInfoData getInfoData = null;
            // Initial value handed to GetInfo; on success the variable holds the detected
            // equipment type.
            var type = EquipmentSettingType.VendorRecoder;
            DeviceStatus deviceStatus = GetInfo(checkDeviceInfo, ref getInfoData, ref type);
            if (deviceStatus == DeviceStatus.Success)
            {
                // A type mismatch is tolerated only for offline entries, which adopt the detected
                // type. An online entry with a different type is marked CategoryError and gets no
                // further checks.
                if (checkDeviceInfo._dataModel.EquipmentType != type)
                {
                    if (checkDeviceInfo._dataModel.OffLineFlag)
                    {
                        checkDeviceInfo._dataModel.EquipmentType = type;
                    }
                    else
                    {
                        checkDeviceInfo._dataModel.DeviceStatus = DeviceStatus.CategoryError;
                    }
                }

                // A failed GetInfo skips this whole block, so this method then leaves the model's
                // DeviceStatus as it was.
                if (checkDeviceInfo._dataModel.DeviceStatus != DeviceStatus.CategoryError)
                {
                    if (checkDeviceInfo._dataModel.EquipmentType == EquipmentSettingType.VendorRecoder)
                    {
                        CheckDeviceConnectionRecorder(checkDeviceInfo, getInfoData);
                    }
                    else
                    {
                        CheckDeviceConnectionCamera(checkDeviceInfo, getInfoData);
                    }

                    // An offline entry that passes becomes online. Its recorder EquipmentId is
                    // reset to 0.
                    if (checkDeviceInfo._dataModel.OffLineFlag && checkDeviceInfo._dataModel.DeviceStatus == DeviceStatus.Success)
                    {
                        checkDeviceInfo._dataModel.OffLineFlag = false;
                        checkDeviceInfo._dataModel.RecorderInfo.EquipmentId = 0;
                    }
                }
            }

            // The slot is freed before the progress update so another waiting thread can begin
            // while this one reports.
            checkDeviceInfo._semaphoreCheckDeviceConnection.Release();
            Trace.WriteLine(String.Format("Time:{0} Releae semaphore: IPAddress:{1} ", DateTime.Now, checkDeviceInfo._dataModel.IpAddress));
            // The lock on the worker serializes the read-add-report on the shared total across all
            // check threads.
            lock (_bw)
            {
                _totalDeviceDetectionPercentage += checkDeviceInfo._averagePercentage;
                Trace.WriteLine(String.Format("Time:{0} IPAddress:{1} Model name:{2} current percent:{3}", DateTime.Now, checkDeviceInfo._dataModel.IpAddress, checkDeviceInfo._dataModel.ModelName, _totalDeviceDetectionPercentage));
                _bw.ReportProgress(_totalDeviceDetectionPercentage, null);
            }
        }

        private void CheckDeviceConnectionRecorder(ThreadParameterCheckDeviceConnectionInformation checkDeviceInfo, GetInfoData getInfoData)
        {
            if (checkDeviceInfo == null || checkDeviceInfo._dataModel == null)
            {
                return;
            }
            DeviceStatus status = DeviceStatus.NetworkError;
            EquipmentSettingDataModel dataModel = checkDeviceInfo._dataModel;
            APLog.PrintEx("Setting", APLog.LogLevel.ERR, dataModel.IpAddress + ":" + dataModel.HttpPort);
            // The connection uses the entry's own address, port, credentials, SSL and proxy flags,
            // plus the proxy host and port copied into the thread parameter. The password is
            // passed through SecureStringConverter.Encode.
            HttpConnection httpConnection = new HttpConnection(dataModel.IpAddress,
                                                            dataModel.HttpPort,
                                                            checkDeviceInfo._httpProxyHostName,
                                                            checkDeviceInfo._httpProxyPort,
                                                            dataModel.ProxyFlag,
                                                            dataModel.UserName,
                                                            SecureStringConverter.Encode(dataModel.Password),
                                                            dataModel.SslFlag,
                                                            dataModel.Authentication);

            // The model check runs on the GetInfo data already fetched by the caller. Any
            // non-success is stored on the model and ends the check.
            status = CheckModelRecorder(getInfoData);
            if (status != DeviceStatus.Success)
            {
                dataModel.DeviceStatus = status;
                return;
            }

            // For a catalog name of "VI" the authorization check and the serial-number CGI are
            // both skipped. Such an entry gets no serial number from this method.
            if (getInfoData.Item.CatalogName != "VI")
            {
                status = CheckAuthorizationRecorder(httpConnection, dataModel);
                if (status != DeviceStatus.Success)
                {
                    dataModel.DeviceStatus = status;
                    return;
                }
            }

            if (getInfoData.Item.CatalogName != "VI")
            {
                try
                {
                    // An exception from the serial CGI marks the entry FatalError and returns
                    // before MAC address and version are copied.
                    dataModel.SerialNo = CgiSender.Instance.CallCgi(httpConnection, "Recorder_Serial_Cgi", CgiSender.GetRandomValue) as string;
                }
                catch (Exception ex)
                {
                    APLog.PrintEx("ASM300", APLog.LogLevel.ERR, "Error:" + ex);
                    dataModel.DeviceStatus = DeviceStatus.FatalError;
                    return;
                }
            }
            // MAC address and version are copied only on this success path.
            dataModel.DeviceStatus = DeviceStatus.Success;

            dataModel.MacAddress = getInfoData.Item.MacAddress;
            dataModel.Version = getInfoData.Item.Version;
        }

        /// <summary>
        /// Returns a DeviceStatus and hands the last GetInfo response back through getInfoData.
        /// Only Success leaves usable data there. It returns Cancel as soon as CheckCancel reports
        /// a cancel at any of its check points.
        /// </summary>
        public DeviceStatus CheckNetworkRecorder(HttpConnection httpConnection, int httpRetryCount, int httpRetryWaitTime, EquipmentSettingDataModel dataModel, ref GetInfoData getInfoData)
        {
            DeviceStatus status = DeviceStatus.NetworkError;
            getInfoData = null;

            // エラーコードを確実に取得するため、リトライカウント分リトライ
            status = DeviceStatus.FatalError;
            // The loop runs 1 + httpRetryCount times. A retry count of 2 gives three iterations,
            // and each iteration can send the CGI twice and also try the VI fallback.
            for (int waitCount = 0; waitCount < (1 + httpRetryCount); waitCount++)
            {
                if (CheckCancel() == true)
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.ERR, String.Format("接続確認：キャンセル. IPAddress:{0} Model Name:{1}", dataModel.IpAddress, dataModel.ModelName));
                    return DeviceStatus.Cancel;
                }
                // Success and each listed failure result end the loop with a mapped status. Any
                // other result falls through to a second attempt in the same iteration.
                getInfoData = GetInfoCgiSender.SendGetInfoCgi(httpConnection, EquipmentHardwareType.Recorder);
                if (getInfoData.Result == CatalogInfoCallCgiResult.Success)
                {
                    status = DeviceStatus.Success;
                    break;
                }
                else if (getInfoData.Result == CatalogInfoCallCgiResult.Nonexistent || getInfoData.Result == CatalogInfoCallCgiResult.Missing)
                {
                    status = DeviceStatus.FatalError;
                    break;
                }
                else if (getInfoData.Result == CatalogInfoCallCgiResult.PasswordError)
                {
                    status = DeviceStatus.PasswordError;
                    break;
                }
                else if (getInfoData.Result == CatalogInfoCallCgiResult.UsborMic)
                {
                    status = DeviceStatus.UsborMic;
                    break;
                }
                else if (getInfoData.Result == CatalogInfoCallCgiResult.UpnpLockFatal)
                {
                    status = DeviceStatus.UpnpLockFatal;
                    break;
                }
                else if (getInfoData.Result == CatalogInfoCallCgiResult.Unsupported)
                {
                    status = DeviceStatus.Unsupported;
                    break;
                }
                if (CheckCancel() == true)
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.ERR, String.Format("接続確認：キャンセル. IPAddress:{0} Model Name:{1}", dataModel.IpAddress, dataModel.ModelName));
                    return DeviceStatus.Cancel;
                }
                // Second attempt within one iteration, with the same mapping of results.
                getInfoData = GetInfoCgiSender.SendGetInfoCgi(httpConnection, EquipmentHardwareType.Recorder);
                if (getInfoData.Result == CatalogInfoCallCgiResult.Success)
                {
                    status = DeviceStatus.Success;
                    break;
                }
                else if (getInfoData.Result == CatalogInfoCallCgiResult.Nonexistent || getInfoData.Result == CatalogInfoCallCgiResult.Missing)
                {
                    status = DeviceStatus.FatalError;
                    break;
                }
                else if (getInfoData.Result == CatalogInfoCallCgiResult.PasswordError)
                {
                    status = DeviceStatus.PasswordError;
                    break;
                }
                else if (getInfoData.Result == CatalogInfoCallCgiResult.UsborMic)
                {
                    status = DeviceStatus.UsborMic;
                    break;
                }
                else if (getInfoData.Result == CatalogInfoCallCgiResult.UpnpLockFatal)
                {
                    status = DeviceStatus.UpnpLockFatal;
                    break;
                }
                else if (getInfoData.Result == CatalogInfoCallCgiResult.Unsupported)
                {
                    status = DeviceStatus.Unsupported;
                    break;
                }
                if (CheckCancel() == true)
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.ERR, String.Format("接続確認：キャンセル. IPAddress:{0} Model Name:{1}", dataModel.IpAddress, dataModel.ModelName));
                    return DeviceStatus.Cancel;
                }
                // The VI API fallback is tried only if both CGI attempts gave no mapped result,
                // getInstallLanguage returns a non-empty string and the ViewInsightSetup option is
                // licensed.
                if (getInstallLanguage() != "" && getInfoData.Result != CatalogInfoCallCgiResult.Success && ConstantManager.OptionList.Contains(LicenceKeyManage.OptionFunction.ViewInsightSetup))
                {
                    ASM970.Lib.VIApi.LibVIAPILight libVIAPILight = new ASM970.Lib.VIApi.LibVIAPILight();
                    libVIAPILight.IPAddr = dataModel.IpAddress;
                    libVIAPILight.Port = (UInt16)(dataModel.HttpPort);
                    libVIAPILight.UserName = dataModel.UserName;
                    libVIAPILight.Password = dataModel.Password;
                    // The library is closed and disposed after a successful Open, and disposed
                    // after a failed one.
                    if (libVIAPILight.Open() == Lib_VIAPI.DefCommon.Result.OK)
                    {
                        ASM970.Lib.VIApi.ServerInfo serverInfo = libVIAPILight.GetServerInfo();
                        libVIAPILight.Close();
                        libVIAPILight.Dispose();
                        libVIAPILight = null;

                        if (serverInfo != null)
                        {
                            string version = serverInfo.Version;
                            // The version must have exactly four dot-separated parts to be
                            // compared with the minimum.
                            string[] versionParts = version.Split('.');
                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.ERR, "workProgressDialog_DoWork ：VI Version = " + version);
                            int[] minVer = { 6, 2, 18, 1 };
                            int index = 0;
                            if (versionParts.Length != minVer.Length)
                            {
                                status = DeviceStatus.VersionError;
                                break;
                            }
                            for (index = 0; index < minVer.Length; index++)
                            {
                                int versionNum;
                                if (int.TryParse(versionParts[index], out versionNum))
                                {
                                    if (versionNum > minVer[index] || (index == minVer.Length - 1 && versionNum == minVer[index]))
                                    {
                                        break;
                                    }
                                    if (versionNum < minVer[index])
                                    {
                                        index = minVer.Length;
                                        break;
                                    }
                                }
                            }
                            // Reaching this point with index at the array length means the version
                            // was rejected. The break ends the retry loop, not only the
                            // comparison.
                            if (index >= minVer.Length)
                            {
                                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.ERR, "workProgressDialog_DoWork ★VIサーバーのバージョン不正の為終了");
                                status = DeviceStatus.VersionError;
                                break;
                            }
                            string macAddress = null;
                            try
                            {
                                // Parse rejects a serial that is not a valid physical address, and
                                // Substring throws on one shorter than 12 characters. Both land in
                                // the catch. The format specifiers have no effect on string
                                // arguments, so 001122AABBCC becomes 00-11-22-AA-BB-CC.
                                System.Net.NetworkInformation.PhysicalAddress.Parse(serverInfo.ServerSerial);
                                macAddress = string.Format(@"{0:X2}-{1:X2}-{2:X2}-{3:X2}-{4:X2}-{5:X2}", serverInfo.ServerSerial.Substring(0, 2), serverInfo.ServerSerial.Substring(2, 2), serverInfo.ServerSerial.Substring(4, 2), serverInfo.ServerSerial.Substring(6, 2), serverInfo.ServerSerial.Substring(8, 2), serverInfo.ServerSerial.Substring(10, 2));
                            }
                            catch (Exception)
                            {
                                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.ERR, "workProgressDialog_DoWork ★VIサーバーのMACアドレス不正の為終了 mac=" + serverInfo.ServerSerial);
                                status = DeviceStatus.VersionError;
                                break;
                            }
                            // A successful VI query is turned into a synthetic Success GetInfo
                            // result, so the caller handles it like a CGI response.
                            GetInfoItem getInfoItem = new GetInfoItem(macAddress, "VideoInsight IP Server", "1.00", "1.00");
                            getInfoData = new GetInfoData(CatalogInfoCallCgiResult.Success, getInfoItem);
                        }
                    }
                    else
                    {
                        libVIAPILight.Dispose();
                    }

                    // Maps either the synthetic VI result or the unchanged second CGI result. If
                    // Open failed or returned no server info, the CGI result is evaluated again
                    // here.
                    if (getInfoData.Result == CatalogInfoCallCgiResult.Success)
                    {
                        status = DeviceStatus.Success;
                        break;
                    }
                    else if (getInfoData.Result == CatalogInfoCallCgiResult.Nonexistent || getInfoData.Result == CatalogInfoCallCgiResult.Missing)
                    {
                        status = DeviceStatus.FatalError;
                        break;
                    }
                    else if (getInfoData.Result == CatalogInfoCallCgiResult.PasswordError)
                    {
                        status = DeviceStatus.PasswordError;
                        break;
                    }
                    else if (getInfoData.Result == CatalogInfoCallCgiResult.UsborMic)
                    {
                        status = DeviceStatus.UsborMic;
                        break;
                    }
                    else if (getInfoData.Result == CatalogInfoCallCgiResult.UpnpLockFatal)
                    {
                        status = DeviceStatus.UpnpLockFatal;
                        break;
                    }
                    else if (getInfoData.Result == CatalogInfoCallCgiResult.Unsupported)
                    {
                        status = DeviceStatus.Unsupported;
                        break;
                    }
                    if (CheckCancel() == true)
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.ERR, String.Format("接続確認：キャンセル. IPAddress:{0} Model Name:{1}", dataModel.IpAddress, dataModel.ModelName));
                        return DeviceStatus.Cancel;
                    }
                }

                // The wait also runs after the final iteration when no result ended the loop.
                System.Threading.Thread.Sleep(httpRetryWaitTime);
            }
            // getInfoData stays null only if the loop body never ran, which happens when 1 +
            // httpRetryCount is zero or less.
            if (getInfoData == null)
            {
                status = DeviceStatus.NetworkError;
            }
            else if (CheckResult(getInfoData.Result) == false)
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.ERR, String.Format("GetInfo取得失敗 Status:{0} IPAddress:{1} Model Name:{2}", status, dataModel.IpAddress, dataModel.ModelName));
                if (status == DeviceStatus.Success)
                {
                    status = DeviceStatus.NetworkError;
                }
            }
            return status;
        }

        #endregion

 

    }
}
