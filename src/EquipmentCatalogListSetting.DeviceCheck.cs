/*
 * Checks, before an added or edited device is saved, whether a network recorder or camera answers
 * and is accepted, and produces a DeviceEditorDataModel.DeviceStatus for the device editor. The
 * recorder and camera checks send the getinfo CGI through GetInfoCgiSender in a retry loop. Each
 * CGI result is mapped to a status, and the loop stops early on cancellation. The recorder loop
 * also reports progress on the shared _bw worker in the 0 to 20 range, and it can fall back to
 * querying a VideoInsight server. CheckModelRecorder turns a GetInfoData item into a catalog
 * support status. CheckDeviceConnectionCamera runs the model, authorization and serial checks for
 * one camera or encoder and writes the outcome into that device's data model.
 */
using Lorvolin.Bus.Asx.Cgi.DataModel;
using Lorvolin.Bus.Asx.FW.Common;
using Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel;
using Lorvolin.Bus.Asx.FW.CgiLib;
using Lorvolin.Bus.Asx.Logic.ASDBRemoteObject;
using Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel;
using Lorvolin.Bus.Asx.Logic.Equipments;
using Lorvolin.Bus.Asx.Logic.Equipments.Common;
using System;
using Lorvolin.Bus.Asx.FW.APLogLib;
using Lorvolin.Bus.Asx.Logic.Equipments.ASD300.Adapter;
using System.ComponentModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using ASM970.Lib.VIApi;
using DeviceEditorDataModel = Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel;


namespace Lorvolin.Bus.Asx.Logic.Setting
{
    /// <summary>機器カタログ設定クラス(一覧)</summary>
    public partial class EquipmentCatalogListSetting
    {
        /// <summary>編集する装置のネットワーク録画サーバー情報をデバイスエディターに入力するための確認を行います。</summary>
        /// <remarks>
        /// 機器追加と機器編集の両方に使用されます。
        /// </remarks>
        /// <param name="dataModel">[IN] 装置設定データモデルのインスタンス<br /></param>
        /// <param name="getInfoData">[OUT] getInfoCGIで取得した機器情報が格納されるデータ構造へのポインタ</param>
        /// <returns>処理ステータスを表す列挙型の値</returns>
        /// <remarks>
        /// 渡されたEquipmentSettingDataModelの引数からネットワーク録画サーバーの情報を取得します。
        /// </remarks>
        private DeviceEditorDataModel.DeviceStatus CheckNetworkRecorderForSetup(
            EquipmentSettingDataModel dataModel, ref GetInfoData getInfoData)
        {
            // Proxy host and port come from the system-wide setting read from the database, not
            // from the device, so every device checked here is given the same proxy values while
            // its own ProxyFlag is passed alongside.
            var generalSetting = new SystemSettingModel();
            ASDBRemoteObjectManager.Instance.ASDB.GetSystemSetting(ref generalSetting);

            var httpProxyAddress = generalSetting.HttpProxyAddress;
            var httpProxyPortNo = generalSetting.HttpProxyPortNo;

            // Number of retries after the first attempt: the loop below runs retryCount + 1
            // passes, and each pass can send the getinfo CGI twice.
            var retryCount = ConstantManager.Instance.GetAsInt("EquipmentCatalogRetryFrequency");
            var retryWaitTime = ConstantManager.Instance.GetAsInt("EquipmentCatalogRetryWaitintTime");

            // The recorder check owns the first 20 points of the worker progress, and integer
            // division splits them per attempt. For example, retryCount 3 gives 5 per attempt, and
            // attempt 1 reports 5, 6, 7 and 8 at its 0/25/50/75% points. With retryCount 20 or
            // more this becomes 0, and only the final report of 20 moves the bar.
            var addProgressValue = 20 / (retryCount + 1);   // 処理状況更新差分値

            // One connection object is reused for every getinfo request in the loop; the
            // VideoInsight fallback does not use it and reads address, port and credentials from
            // dataModel directly.
            var httpConnection = new HttpConnection(dataModel.IpAddress, dataModel.HttpPort,
                httpProxyAddress, httpProxyPortNo, dataModel.ProxyFlag,
                dataModel.UserName, SecureStringConverter.Encode(dataModel.Password),
                dataModel.SslFlag,
                dataModel.Authentication);

            // 戻り値の検討
            var retStatus = DeviceEditorDataModel.DeviceStatus.ConnectNo;
            // getInfoData is cleared so that, if the loop sends nothing because retryCount + 1 is
            // not positive, the null check after the loop reports ConnectNo instead of leaving the
            // caller's previous value.
            getInfoData = null;
            // Status kept when every attempt ends in a result that none of the checks below
            // handles and the retries run out: the device is reported as not reachable on its HTTP
            // port.
            retStatus = DeviceEditorDataModel.DeviceStatus.ConnectNgHttpPortNo;

            // Each pass runs a cancel and progress check, a getinfo request, an immediate resend
            // on an unhandled result, an optional VideoInsight probe, and then a sleep. Any
            // handled result breaks out with its status. Cancellation returns RegCancel at once,
            // skipping the post-loop checks and the final progress report.
            for (var i = 0; i < retryCount + 1; i++)
            {
                // ***** 処理抜ける場所一：getinfocgi送信前1 *****
                if (CheckCancel())
                {
                    // Cancellation is logged with the device's address and model name so an
                    // aborted check can be traced; the same message is used at every cancel point
                    // in this method.
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Info, (string.Format("接続確認：キャンセル. IPAddress:{0} Model Name:{1}",
                        dataModel.IpAddress, dataModel.ModelName)));
                    return DeviceEditorDataModel.DeviceStatus.RegCancel;
                }

                // During a save the check runs without touching the progress worker, so neither
                // ReportProgress nor _isProgressCanceled is consulted.
                if (!this._isSave)
                {
                    this._bw.ReportProgress(i * addProgressValue);      // Check 0%

                    // The dialog's own cancel flag is read right after each report, giving a
                    // second way to abort besides CheckCancel.
                    if (this._isProgressCanceled)
                    {
                        return DeviceEditorDataModel.DeviceStatus.RegCancel;
                    }
                }

                getInfoData = GetInfoCgiSender.SendGetInfoCgi(
                    httpConnection, EquipmentHardwareType.Recorder);

                if (getInfoData.Result == CatalogInfoCallCgiResult.Success)
                {
                    // The loop stops at once on Success, and the reply stays in getInfoData, which
                    // reaches the caller through the ref parameter.
                    retStatus = DeviceEditorDataModel.DeviceStatus.Success;
                    break;
                }

                // A wrong port and a timeout share the status ConnectNgHttpPortNo, so the caller
                // cannot tell them apart from the status alone.
                if (getInfoData.Result == CatalogInfoCallCgiResult.HttpPortInvalid ||
                    getInfoData.Result == CatalogInfoCallCgiResult.Timeout)
                {
                    retStatus = DeviceEditorDataModel.DeviceStatus.ConnectNgHttpPortNo;
                    break;
                }
                if (getInfoData.Result == CatalogInfoCallCgiResult.Authentication)
                {
                    retStatus = DeviceEditorDataModel.DeviceStatus.AuthenticationNg;
                    break;
                }

                // Lock and busy results reported by the device end this check with their own
                // statuses and are not retried here.
                if (getInfoData.Result == CatalogInfoCallCgiResult.RecorderSettingRealtimeLock)
                {
                    retStatus = DeviceEditorDataModel.DeviceStatus.LockRealtimeErrorFromXml;
                    break;
                }
                if (getInfoData.Result == CatalogInfoCallCgiResult.HttpBusy)
                {
                    retStatus = DeviceEditorDataModel.DeviceStatus.HttpBusyFromXml;
                    break;
                }

                // シスログレコーダー対応
                // シスログレコーダーCGI -2
                if (getInfoData.Result == CatalogInfoCallCgiResult.SyslogRecorderBusy)
                {
                    retStatus = DeviceEditorDataModel.DeviceStatus.SyslogRecorderBusy;
                    break;
                }

                // ***** 処理抜ける場所二：getcgiの通信失敗時　*****
                // ***** 処理抜ける場所三：応答時間超過　*****
                if (CheckCancel())
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Info, (string.Format("接続確認：キャンセル. IPAddress:{0} Model Name:{1}",
                        dataModel.IpAddress, dataModel.ModelName)));
                    return DeviceEditorDataModel.DeviceStatus.RegCancel;
                }

                if (!this._isSave)
                {
                    // Second progress point of the attempt, reached only after the first request
                    // ended without a handled result.
                    this._bw.ReportProgress(i * addProgressValue + addProgressValue / 4);      // Check 25%

                    if (this._isProgressCanceled)
                    {
                        return DeviceEditorDataModel.DeviceStatus.RegCancel;
                    }
                }

                // HTTPエラー再送信
                getInfoData = GetInfoCgiSender.SendGetInfoCgi(
                    httpConnection, EquipmentHardwareType.Recorder);

                // The resend's result goes through the same mapping as the first request, so one
                // pass can make two getinfo requests before any wait; with retryCount 2, up to six
                // requests are sent.
                if (getInfoData.Result == CatalogInfoCallCgiResult.Success)
                {
                    retStatus = DeviceEditorDataModel.DeviceStatus.Success;
                    break;
                }

                if (getInfoData.Result == CatalogInfoCallCgiResult.HttpPortInvalid ||
                    getInfoData.Result == CatalogInfoCallCgiResult.Timeout)
                {
                    retStatus = DeviceEditorDataModel.DeviceStatus.ConnectNgHttpPortNo;
                    break;
                }
                if (getInfoData.Result == CatalogInfoCallCgiResult.Authentication)
                {
                    retStatus = DeviceEditorDataModel.DeviceStatus.AuthenticationNg;
                    break;
                }

                if (getInfoData.Result == CatalogInfoCallCgiResult.RecorderSettingRealtimeLock)
                {
                    retStatus = DeviceEditorDataModel.DeviceStatus.LockRealtimeErrorFromXml;
                    break;
                }
                if (getInfoData.Result == CatalogInfoCallCgiResult.HttpBusy)
                {
                    retStatus = DeviceEditorDataModel.DeviceStatus.HttpBusyFromXml;
                    break;
                }

                // シスログレコーダー対応
                // シスログレコーダーCGI -2
                if (getInfoData.Result == CatalogInfoCallCgiResult.SyslogRecorderBusy)
                {
                    retStatus = DeviceEditorDataModel.DeviceStatus.SyslogRecorderBusy;
                    break;
                }

                // ***** 処理抜ける場所四：getcgiの通信失敗時　*****
                // ***** 処理抜ける場所五：応答時間超過　*****

                // ***** VideoInsight対応　ここから ↓↓↓↓↓↓↓↓↓	*****
                if (CheckCancel())
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Info, (string.Format("接続確認：キャンセル. IPAddress:{0} Model Name:{1}",
                        dataModel.IpAddress, dataModel.ModelName)));
                    return DeviceEditorDataModel.DeviceStatus.RegCancel;
                }

                if (!this._isSave)
                {
                    // Third progress point of the attempt; it is reported whether or not the
                    // VideoInsight probe below will run.
                    this._bw.ReportProgress(i * addProgressValue + 2 * addProgressValue / 4); // Check 50%

                    if (this._isProgressCanceled)
                    {
                        return DeviceEditorDataModel.DeviceStatus.RegCancel;
                    }
                }

                // The VideoInsight probe runs only when getInstallLanguage returns a non-empty
                // string, the getinfo result is still not Success, and the license option list
                // contains ASDVI; otherwise the pass goes straight to the retry sleep.
                if (this.getInstallLanguage() != "" && getInfoData.Result != CatalogInfoCallCgiResult.Success && ConstantManager.OptionList.Contains(LicenceKeyManage.OptionFunction.ASDVI))
                {
                    // 応答が返ってこなかったら、VIサーバーかチェックする。
                    LibVIAPILight vi = new LibVIAPILight();
                    // The VI client takes the device's address, HTTP port and credentials from
                    // dataModel; the port is narrowed to ushort, so it is expected to fit in 0 to
                    // 65535.
                    vi.IPAddr = dataModel.IpAddress;
                    vi.Port = (ushort)dataModel.HttpPort;
                    vi.UserName = dataModel.UserName;
                    vi.Password = dataModel.Password;
                    // Only a successful Open leads to a server-info query. The client is closed
                    // and disposed before the reply is examined. On a failed Open it is only
                    // disposed, and getInfoData keeps the failed CGI result.
                    if (vi.Open() == Lib_VIAPI.DefCommon.Result.OK)
                    {
                        ServerInfo info = vi.GetServerInfo();
                        vi.Close();
                        vi.Dispose();
                        vi = null;

                        // With no server info, getInfoData stays the failed CGI result, so the
                        // mappings below do not break and the pass continues to the 75% point and
                        // the retry sleep.
                        if (info != null)
                        {
                            String version = info.Version;
                            // The version string must have exactly as many dot-separated parts as
                            // checkVersion; any other count ends the whole retry loop with
                            // BadVersion.
                            string[] versionParts = version.Split('.');
                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Info, ("workProgressDialog_DoWork ：VI Version = " + version));
                            // Minimum accepted server version, compared part by part from the
                            // left.
                            int[] checkVersion = { 6, 2, 18, 1 };
                            int index = 0;
                            if (versionParts.Length != checkVersion.Length)
                            {
                                retStatus = DeviceEditorDataModel.DeviceStatus.BadVersion;
                                break;
                            }
                            for (index = 0; index < checkVersion.Length; ++index)
                            {
                                int versionNum;
                                if (int.TryParse(versionParts[index], out versionNum) && (versionNum > checkVersion[index] || (index == checkVersion.Length - 1 && versionNum == checkVersion[index])))
                                {
                                    break;
                                }
                                if (int.TryParse(versionParts[index], out versionNum) && (versionNum < checkVersion[index]))
                                {
                                    index = checkVersion.Length;
                                    break;
                                }
                            }
                            // VIServer対応　String151s START
                            if (index >= checkVersion.Length)
                            {
                                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Info, "workProgressDialog_DoWork ★VIサーバーのバージョン不正の為終了");
                                retStatus = DeviceEditorDataModel.DeviceStatus.BadVersion;
                                break;
                            }
                            // VIServer対応　String151s END
                            String macAddress = null;
                            try
                            {
                                // PhysicalAddress.Parse is called only to validate ServerSerial,
                                // and its value is discarded. Any exception from it, or from the
                                // Substring calls below (for a serial shorter than twelve
                                // characters), ends the retry loop with BadVersion.
                                PhysicalAddress.Parse(info.ServerSerial);
                                // The arguments are strings, so the X2 format is ignored and the
                                // first twelve characters are joined in pairs with hyphens; for
                                // example, 001122AABBCC becomes 00-11-22-AA-BB-CC.
                                macAddress = string.Format("{0:X2}-{1:X2}-{2:X2}-{3:X2}-{4:X2}-{5:X2}",
                                    info.ServerSerial.Substring(0, 2), info.ServerSerial.Substring(2, 2),
                                    info.ServerSerial.Substring(4, 2), info.ServerSerial.Substring(6, 2),
                                    info.ServerSerial.Substring(8, 2), info.ServerSerial.Substring(10, 2));
                            }
                            catch (Exception ex)
                            {
                                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Info, "workProgressDialog_DoWork ★VIサーバーのMACアドレス不正の為終了 " + "mac=" + info.ServerSerial);
                                retStatus = DeviceEditorDataModel.DeviceStatus.BadVersion;
                                break;
                            }
                            // A Success result is built from the server's MAC address with fixed
                            // name and version strings, and this built item is what the caller
                            // receives through getInfoData.
                            var item = new GetInfoItem(macAddress, "VideoInsight IP Server", "1.00", "1.00");
                            getInfoData = new GetInfoData(CatalogInfoCallCgiResult.Success, item);
                        }
                    }
                    else
                    {
                        vi.Dispose();
                    }

                    // getInfoData is now either the built Success result, which ends the loop with
                    // Success, or the failed CGI result from the resend.
                    if (getInfoData.Result == CatalogInfoCallCgiResult.Success)
                    {
                        retStatus = DeviceEditorDataModel.DeviceStatus.Success;
                        break;
                    }

                    if (getInfoData.Result == CatalogInfoCallCgiResult.HttpPortInvalid ||
                        getInfoData.Result == CatalogInfoCallCgiResult.Timeout)
                    {
                        retStatus = DeviceEditorDataModel.DeviceStatus.ConnectNgHttpPortNo;
                        break;
                    }
                    if (getInfoData.Result == CatalogInfoCallCgiResult.Authentication)
                    {
                        retStatus = DeviceEditorDataModel.DeviceStatus.AuthenticationNg;
                        break;
                    }

                    if (getInfoData.Result == CatalogInfoCallCgiResult.RecorderSettingRealtimeLock)
                    {
                        retStatus = DeviceEditorDataModel.DeviceStatus.LockRealtimeErrorFromXml;
                        break;
                    }
                    if (getInfoData.Result == CatalogInfoCallCgiResult.HttpBusy)
                    {
                        retStatus = DeviceEditorDataModel.DeviceStatus.HttpBusyFromXml;
                        break;
                    }
                    if (getInfoData.Result == CatalogInfoCallCgiResult.SyslogRecorderBusy)
                    {
                        retStatus = DeviceEditorDataModel.DeviceStatus.SyslogRecorderBusy;
                        break;
                    }

                    // ***** 処理抜ける場所二：getcgiの通信失敗時　*****
                    // ***** 処理抜ける場所三：応答時間超過　*****
                    if (CheckCancel())
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Info, (string.Format("接続確認：キャンセル. IPAddress:{0} Model Name:{1}",
                            dataModel.IpAddress, dataModel.ModelName)));
                        return DeviceEditorDataModel.DeviceStatus.RegCancel;
                    }

                    // Last progress point of the attempt, reached only inside the VideoInsight
                    // branch; without that branch the attempt goes from 50% straight to the sleep.
                    if (!this._isSave)
                    {
                        this._bw.ReportProgress(i * addProgressValue + 3 * addProgressValue / 4);      // Check 75%

                        if (this._isProgressCanceled)
                        {
                            return DeviceEditorDataModel.DeviceStatus.RegCancel;
                        }
                    }
                }
                // ***** VideoInsight対応　ここまで ↑↑↑↑↑↑↑↑↑	*****

                // リトライ時のスリープ
                Thread.Sleep(this._retryWaitTime);
            }

            // The retry sleep also follows the last failed attempt, so exhausting the retries adds
            // one more wait before this point. getInfoData is null here only if no request was
            // sent, which gives ConnectNo.
            if (getInfoData == null)
            {
                retStatus = DeviceEditorDataModel.DeviceStatus.ConnectNo;
            }
            else if (!this.CheckResult(getInfoData.Result))
            {
                // When CheckResult rejects the final result, the mapped status is logged. A
                // Success status is then downgraded to ConnectNo, while a failure status such as
                // AuthenticationNg reaches the caller unchanged.
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Info, (string.Format("GetInfo取得失敗 Status:{0} IPAddress:{1} Model Name:{2}",
                    retStatus, dataModel.IpAddress, dataModel.ModelName)));

                if (retStatus == DeviceEditorDataModel.DeviceStatus.Success)
                {
                    retStatus = DeviceEditorDataModel.DeviceStatus.ConnectNo;
                }
            }

            if (!this._isSave)
            {
                // Every exit not cut short by cancellation sets progress to 20, whatever the
                // status.
                this._bw.ReportProgress(20);           // Check 100%
            }

            return retStatus;
        }

        /// <summary>型確認</summary>
        /// <param name="getInfoData">[IN] 機器情報または機器可能キャビネット情報</param>
        /// <returns>デバイスエディターの装置状態</returns>
        private DeviceEditorDataModel.DeviceStatus CheckModelRecorder(
            GetInfoData getInfoData)
        {
            var retStatus = DeviceEditorDataModel.DeviceStatus.ConnectNo;
            // A fresh EquipmentCatalogSetting is used per call, and its Result after
            // CheckCatalogName selects the failure status. getInfoData must not be null because
            // its Item is read directly.
            var ecs = new EquipmentCatalogSetting();
            var getStatus = ecs.CheckCatalogName(getInfoData.Item);

            // True maps to Success without looking at ecs.Result. On false, NotSupport and
            // BadVersion get their own statuses, and any other Result becomes DbError.
            if (getStatus == true)
            {
                retStatus = DeviceEditorDataModel.DeviceStatus.Success;
            }
            else if (ecs.Result == EquipmentCatalogSetting.ResultType.NotSupport)
            {
                retStatus = DeviceEditorDataModel.DeviceStatus.NotSupportRecorder;
            }
            else if (ecs.Result == EquipmentCatalogSetting.ResultType.BadVersion)
            {
                retStatus = DeviceEditorDataModel.DeviceStatus.BadVersion;
            }
            else
            {
                retStatus = DeviceEditorDataModel.DeviceStatus.DbError;
            }
            return retStatus;
        }

        /// <summary>権限確認</summary>
        /// <remarks>
        /// 機器追加と機器編集の両方に使用されます。
        /// </remarks>
        /// <param name="httpConnection">[IN] HttpConnectionのインスタンスへの参照</param>
        /// <param name="dataModel">[IN] 装置設定データモデルのインスタンス<br /></param>
        /// <returns>処理ステータスを表す列挙型の値</returns>
        /// <remarks>
        /// RecorderBinFileComponentで権限確認が通るかの確認をしています。
        /// 渡されたEquipmentSettingDataModelからユーザー名とパスワードを取得しています。
        /// </remarks>
        private DeviceEditorDataModel.DeviceStatus CheckAuthorizationRecorder(
            HttpConnection httpConnection,
            EquipmentSettingDataModel dataModel)
        {
            // ConnectNo is only a starting value; both branches below overwrite it.
            var retStatus = DeviceEditorDataModel.DeviceStatus.ConnectNo;

            RecorderBinFileComponent recorderBinFileComponent = new RecorderBinFileComponent();
            String recorderUid = String.Empty;

            // A successful logon yields a recorder UID that is used only to prove the credentials.
            // Every other LogOnResult, including a locked UID, is reported as AuthenticationNg.
            if (recorderBinFileComponent.GetRecorderUid(httpConnection, dataModel.UserName,
                    SecureStringConverter.Encode(dataModel.Password), out recorderUid) == LogOnResult.Success)
            {
                SendCgiForEquipmentSetting sendCgiForEquipmentSetting =
                    new SendCgiForEquipmentSetting(dataModel.UserName,
                        dataModel.Password, dataModel.Password); //本当は(dataModel.UserName, dataModel.Password)の組でいいが、バイナリファイルをやり取りする際にパスワードが必要なため、回避策
                // The UID is handed back on the same connection before Success is set, so this
                // check does not leave the recorder holding it.
                sendCgiForEquipmentSetting.ReleaseRecorderUId(httpConnection, recorderUid);

                retStatus = DeviceEditorDataModel.DeviceStatus.Success;
            }
            else
            {
                retStatus = DeviceEditorDataModel.DeviceStatus.AuthenticationNg;
            }

            return retStatus;
        }

        /// <summary>権限確認</summary>
        /// <remarks>
        /// 機器追加と機器編集の両方に使用されます。
        /// </remarks>
        /// <param name="httpConnection">[IN] HttpConnectionのインスタンスへの参照</param>
        /// <param name="dataModel">[IN] 装置設定データモデルのインスタンス<br /></param>
        /// <returns>処理ステータスを表す列挙型の値</returns>
        /// <remarks>
        /// RecorderBinFileComponentで権限確認の応答内容の確認をしています。
        /// 渡されたEquipmentSettingDataModelからユーザー名とパスワードを取得しています。
        /// </remarks>
        private DeviceEditorDataModel.DeviceStatus CheckAuthorizationRecorderSetup(
            HttpConnection httpConnection,
            EquipmentSettingDataModel dataModel)
        {
            var retStatus = DeviceEditorDataModel.DeviceStatus.ConnectNo;

            var recorderBinFileComponent = new RecorderBinFileComponent();
            string recorderUid = String.Empty;

            // Unlike CheckAuthorizationRecorder, the logon result is mapped case by case. Only
            // AuthenticationNg is reported as an authentication failure, while a locked UID and
            // any other result become ConnectNgHttpPortNo.
            LogOnResult logOnResult = recorderBinFileComponent.GetRecorderUid(httpConnection,
                dataModel.UserName, SecureStringConverter.Encode(dataModel.Password), out recorderUid);
            if (logOnResult == LogOnResult.Success)
            {
                SendCgiForEquipmentSetting sendCgiForEquipmentSetting =
                    new SendCgiForEquipmentSetting(dataModel.UserName,
                        dataModel.Password, dataModel.Password); //本当は(dataModel.UserName, dataModel.Password)の組でいいが、バイナリファイルをやり取りする際にパスワードが必要なため、回避策
                sendCgiForEquipmentSetting.ReleaseRecorderUId(httpConnection, recorderUid);

                retStatus = DeviceEditorDataModel.DeviceStatus.Success;
            }
            else if (logOnResult == LogOnResult.LockedRecorderUid)
            {
                // LockedRecorderUid is reported with the same status as a connection failure, not
                // as AuthenticationNg.
                retStatus = DeviceEditorDataModel.DeviceStatus.ConnectNgHttpPortNo;
            }
            else if (logOnResult == LogOnResult.AuthenticationNg)
            {
                retStatus = DeviceEditorDataModel.DeviceStatus.AuthenticationNg;
            }
            else
            {
                retStatus = DeviceEditorDataModel.DeviceStatus.ConnectNgHttpPortNo;
            }

            return retStatus;
        }

        /// <summary>機器カタログ確認スレッドで機器のカタログ名を確認します。</summary>
        /// <param name="checkDeviceInfo">[IN] 機器カタログ確認スレッドで利用する処理情報のインスタンスへの参照</param>
        /// <param name="getInfoData">[IN] 機器情報または機器可能キャビネット情報</param>
        private void CheckDeviceConnectionCamera(
            ThreadParameterCheckDeviceConnectionInformation checkDeviceInfo,
            GetInfoData getInfoData)
        {
            // Without a thread parameter or data model there is nowhere to store a status, so the
            // method returns without setting one.
            if (checkDeviceInfo == null || checkDeviceInfo._dataModel == null)
            {
                return;
            }

            var retStatus = DeviceEditorDataModel.DeviceStatus.ConnectNo;

            // Results are written into this data model's DeviceStatus rather than returned. Each
            // failure stores its status and returns, so a later check runs only after the earlier
            // ones succeeded.
            EquipmentSettingDataModel checkDataModel = checkDeviceInfo._dataModel;

            APLog.PrintEx(nameof(Setting), APLog.LogLevel.Info, $"{checkDataModel.IpAddress}:{checkDataModel.HttpPort}");

            // The proxy host and port come from the thread parameter, while address, credentials,
            // SSL and authentication come from the device's data model.
            var httpConnection = new HttpConnection(checkDataModel.IpAddress, checkDataModel.HttpPort, checkDeviceInfo._httpProxyHostName, checkDeviceInfo._httpProxyPort, checkDataModel.ProxyFlag,
                checkDataModel.UserName, SecureStringConverter.Encode(checkDataModel.Password), checkDataModel.SslFlag, checkDataModel.Authentication);
            retStatus = CheckModelCamera(httpConnection, getInfoData);

            if (retStatus != DeviceEditorDataModel.DeviceStatus.Success)
            {
                checkDataModel.DeviceStatus = retStatus;
                return;
            }

            // getInfoData.Item is read after the model check, so the caller must pass a result
            // that carries an item; the split model name decides whether authorization is checked.
            var ModelName = DeviceSettingCommon.SplitCameraModelName(getInfoData.Item.DispCatalogName);

            // Models that VSeriesLiveImageSourceModeManager contains skip CheckAuthorizationCamera
            // and go straight to the serial number step.
            if (!VSeriesLiveImageSourceModeManager.Instance.ContainsVSeries(ModelName))
            {
                retStatus = CheckAuthorizationCamera(httpConnection);

                if (retStatus != DeviceEditorDataModel.DeviceStatus.Success)
                {
                    checkDataModel.DeviceStatus = retStatus;
                    return;
                }
            }
            // Only cameras and encoders fetch a serial number, each through its own CGI key; other
            // equipment types keep their SerialNo and are marked Success.
            switch (checkDataModel.EquipmentType)
            {
                case EquipmentSettingType.Camera:

                    try
                    {
                        // The as cast leaves SerialNo null if the CGI returns something other than
                        // a string. Only an exception counts as a failure, stored as
                        // ConnectNgHttpPortNo.
                        checkDataModel.SerialNo = CgiSender.Instance.CallCgi(httpConnection, "Camera_Serial_Cgi", CgiSender.GetRandomValue) as String;
                    }
                    catch (Exception e)
                    {
                        APLog.PrintEx("ASM300", APLog.LogLevel.Info, "Error:" + e);
                        checkDataModel.DeviceStatus = DeviceEditorDataModel.DeviceStatus.ConnectNgHttpPortNo;
                        return;
                    }

                    break;

                case EquipmentSettingType.Encoder:

                    try
                    {
                        checkDataModel.SerialNo = CgiSender.Instance.CallCgi(httpConnection, "Encoder_Serial_Cgi", CgiSender.GetRandomValue) as String;
                    }
                    catch (Exception e)
                    {
                        APLog.PrintEx("ASM300", APLog.LogLevel.Info, "Error:" + e);
                        checkDataModel.DeviceStatus = DeviceEditorDataModel.DeviceStatus.ConnectNgHttpPortNo;
                        return;
                    }

                    break;

                default:
                    break;
            }

            // Reached only after every check that applies to this equipment type passed.
            checkDataModel.DeviceStatus = DeviceEditorDataModel.DeviceStatus.Success;

            return;
        }

        /// <summary>指定した装置のネットワーク映像情報を取得し、対応確認を行います。</summary>
        /// <remarks>
        /// 機器追加と機器編集の両方に使用されます。
        ///
        /// 保存処理の前に装置の接続確認を行い、装置の対応確認や取得したネットワーク録画サーバーの
        /// 情報から装置の情報をセットします。
        /// </remarks>
        /// <param name="httpConnection">[IN] HttpConnectionのインスタンスへの参照</param>
        /// <param name="httpRetryCount">[IN] HTTP通信エラー時のリトライ回数</param>
        /// <param name="httpRetryWaitTime">[IN] HTTP通信エラー時の再試行を行うまでの待ち時間間隔</param>
        /// <param name="dataModel">[IN] 装置設定データモデルのインスタンス<br /></param>
        /// <param name="getInfoData">[OUT] getInfoCGIで取得した機器情報が格納されるデータ構造へのポインタ</param>
        /// <returns>処理ステータスを表す列挙型の値</returns>
        private DeviceEditorDataModel.DeviceStatus CheckNetworkCamera(
            HttpConnection httpConnection, int httpRetryCount,
            int httpRetryWaitTime, EquipmentSettingDataModel dataModel, ref Lorvolin.Bus.Asx.Logic.Equipments.GetInfoData getInfoData)
        {
            Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel.DeviceStatus retStatus = Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel.DeviceStatus.ConnectNo;	// ネットワーク映像装置状態

            // As in the recorder check, getInfoData is cleared so that a loop which sends nothing
            // leads to ConnectNo, and ConnectNgHttpPortNo is the status when the retries run out.
            getInfoData = null;
            retStatus = DeviceEditorDataModel.DeviceStatus.ConnectNgHttpPortNo;

            // Each attempt sends one getinfo request, over 1 + httpRetryCount attempts with
            // httpRetryWaitTime between them. There is no resend, VideoInsight probe or progress
            // reporting here, so httpRetryCount 2 sends at most three requests.
            for (int i = 0; i < 1 + httpRetryCount; i++)
            {

                // ***** 処理抜ける場所：getinfocgi送信前1 *****
                if (CheckCancel())
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Info, (string.Format("接続確認：キャンセル. IPAddress:{0} Model Name:{1}",
                        dataModel.IpAddress, dataModel.ModelName)));
                    return DeviceEditorDataModel.DeviceStatus.RegCancel;
                }
                // ***** 処理抜ける場所：getinfocgi送信前1 *****

                RegistKeyInfoMain registInfo = LicenceKeyManage.Instance.RegistKeyInfoMainRegisted;

                // The license registration is read on every attempt but is consulted only after a
                // successful reply.
                getInfoData = GetInfoCgiSender.SendGetInfoCgi(
                    httpConnection, EquipmentHardwareType.Camera);

                if (getInfoData.Result == CatalogInfoCallCgiResult.Success)
                {
                    // MAC address and version are copied into dataModel as soon as the reply
                    // succeeds and before the license rule below, so they stay set even when that
                    // rule rejects the device.
                    dataModel.MacAddress = getInfoData.Item.MacAddress;
                    dataModel.Version = getInfoData.Item.Version;
                    retStatus = DeviceEditorDataModel.DeviceStatus.Success;

                    // 要求判定　要求型→一般型
                    if (registInfo.Category == 3 &&
                        ConstantManager.OptionList.Contains(LicenceKeyManage.OptionFunction.HDVoffice) &&
                         getInfoData.Item.CatalogName != "ASF900")
                    {
                        // With license category 3 and the HDVoffice option, a camera whose
                        // CatalogName is not ASF900 is rejected. The result is rewritten to
                        // HttpPortInvalid so it shows as a port failure, and the break still ends
                        // the retry loop.
                        getInfoData.Result = CatalogInfoCallCgiResult.HttpPortInvalid;
                        retStatus = DeviceEditorDataModel.DeviceStatus.ConnectNgHttpPortNo;
                    }
                    break;
                }

                if (getInfoData.Result == CatalogInfoCallCgiResult.HttpPortInvalid ||
                    getInfoData.Result == CatalogInfoCallCgiResult.Timeout)
                {
                    retStatus = DeviceEditorDataModel.DeviceStatus.ConnectNgHttpPortNo;
                    break;
                }
                if (getInfoData.Result == CatalogInfoCallCgiResult.Authentication)
                {
                    retStatus = DeviceEditorDataModel.DeviceStatus.AuthenticationNg;
                    break;
                }

                if (getInfoData.Result == CatalogInfoCallCgiResult.RecorderSettingRealtimeLock)
                {
                    retStatus = DeviceEditorDataModel.DeviceStatus.LockRealtimeErrorFromXml;
                    break;
                }
                if (getInfoData.Result == CatalogInfoCallCgiResult.HttpBusy)
                {
                    retStatus = DeviceEditorDataModel.DeviceStatus.HttpBusyFromXml;
                    break;
                }
                // シスログレコーダー対応
                // シスログレコーダーCGI -2
                if (getInfoData.Result == CatalogInfoCallCgiResult.SyslogRecorderBusy)
                {
                    retStatus = DeviceEditorDataModel.DeviceStatus.SyslogRecorderBusy;
                    break;
                }

                // ***** 処理抜ける場所：getcgiの通信失敗時　*****
                // ***** 処理抜ける場所：応答時間超過　*****
                if (CheckCancel())
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Info, (string.Format("接続確認：キャンセル. IPAddress:{0} Model Name:{1}",
                        dataModel.IpAddress, dataModel.ModelName)));
                    // Here cancellation sets RegCancel and breaks instead of returning, so the
                    // post-loop checks still run; RegCancel is not Success, so it is never
                    // downgraded there.
                    retStatus = DeviceEditorDataModel.DeviceStatus.RegCancel;
                    break;
                }
                // ***** 処理抜ける場所：応答時間超過　*****

                // リトライ時のスリープ
                Thread.Sleep(httpRetryWaitTime);
                // リトライ回数で抜ける可能性がある
            }
            if (getInfoData == null)
            {
                retStatus = DeviceEditorDataModel.DeviceStatus.ConnectNo;
            }
            else if (!this.CheckResult(getInfoData.Result))
            {
                // A Success status whose result CheckResult rejects becomes ConnectNo; a result
                // rewritten to HttpPortInvalid by the license rule is passed to CheckResult like
                // any other.
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Info, (string.Format("GetInfo取得失敗 Status:{0} IPAddress:{1} Model Name:{2}",
                    retStatus, dataModel.IpAddress, dataModel.ModelName)));

                if (retStatus == DeviceEditorDataModel.DeviceStatus.Success)
                {
                    retStatus = DeviceEditorDataModel.DeviceStatus.ConnectNo;
                }
            }

            // Unlike the recorder check, no final progress value is reported on return.
            return retStatus;
        }
    }
}
