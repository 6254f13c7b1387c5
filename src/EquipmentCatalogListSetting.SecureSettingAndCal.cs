/*
 * Queries networked equipment over HTTP for secure information and for CAL server details, and
 * maps CGI result codes onto EquipmentCatalogSetting.ResultType. GetSecureSetting and
 * GetSecureSettingForSetup try an SSL connection first and fall back to plain HTTP when nothing
 * usable comes back. For the CAL path, GetCalServerInfo must be called first. It loads proxy,
 * retry and callback state into fields and then starts the BackgroundWorker. The worker's DoWork
 * handler calls GetEquipmentCatalogSettingForCAL and hands the outcome to the stored callback. The
 * two CheckResult overloads turn a failed CGI result into a ResultType: one writes the shared
 * _result field, the other a ref argument.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Net;
using System.Security;
using System.Threading;

using Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel;
using Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel;
using Lorvolin.Bus.Asx.Logic.DataModel.SettingDataModel;
using Lorvolin.Bus.Asx.FW.APLogLib;
using Lorvolin.Bus.Asx.FW.CgiLib;

using Lorvolin.Bus.Asx.Logic.Equipments;
using Lorvolin.Bus.Asx.Logic.Equipments.Common;
using Lorvolin.Bus.Asx.Logic.ASDBRemoteObject;
using Lorvolin.Bus.Asx.Logic.SMRemoteObject;

using Lorvolin.Bus.Asx.FW.Common;
using Lorvolin.Bus.Asx.FW.Equipments;
using System.Globalization;

namespace Lorvolin.Bus.Asx.Logic.Setting
{
    /// <summary>
    /// 機器一覧情報取得処理
    /// </summary>
    public partial class EquipmentCatalogListSetting
    {
        /// <summary>
        /// 機器情報、取得結果　通知要求ディレゲート
        /// </summary>
        /// <param name="device">機器情報</param>
        /// <param name="result">取得結果</param>
        public delegate void DelegateConnectionCompleted(EquipmentSettingDataModel device, EquipmentCatalogSetting.ResultType result);

        /// <summary>
        /// 機器情報、取得結果　通知要求ディレゲート
        /// </summary>
        /// <param name="getInfo">取得情報</param>
        /// <param name="result">取得結果</param>
        public delegate void DelegateConnectionCompletedForCAL(GetInfoData getInfo, EquipmentCatalogSetting.ResultType result);

        /// <summary>
        /// Used by GetEquipmentCatalogSettingForCAL to check the catalog name and version before
        /// the license lock is requested.
        /// </summary>
        private EquipmentCatalogSetting _eqCatalogSetteing = new EquipmentCatalogSetting();
        private EquipmentSettingDataConvert _eqDataConvert = new EquipmentSettingDataConvert();
        private Dictionary<string, RecorderBinModel> _recorderPropertieDic = new Dictionary<string, RecorderBinModel>();

        //共有メモリ対応
        private static object _syncRoot = new Object();

        /// <summary>
        /// セキュア情報を取得する。
        /// </summary>
        /// <param name="param">設定情報</param>
        /// <param name="secureInfoData">セキュア情報</param>
        public void GetSecureSetting(EquipmentSettingDataModel param, ref GetSecureInfoData secureInfoData)
        {
            APLog.Print("EquipmentCatalogListSetting", APLog.LogLevel.TRACE, "GetSecureSetting"); //[Rev3.10 E-4]

            string IpAddress = param.IpAddress;
            int Port = param.HttpPort;
            string EquipmentType = param.EquipmentType.ToString();
            string userName = param.UserName;
            SecureString password = SecureStringConverter.Encode(param.Password); //[Rev3.10 E-4]
            bool isProxy = param.ProxyFlag;

            //Installer
            string uid = string.Empty; //[Rev3.10 E-4]

            LogOnResult logonResult = LogOnResult.UnError;

            ProductType.Instance.Load();

            // The first attempt has the SSL flag set to true and uses Digest authentication
            // through the class's proxy settings.
            HttpConnection conn = new HttpConnection(param.IpAddress, param.HttpPort,
                                           _proxyHostName, _proxyPort, isProxy,
                                           param.UserName, SecureStringConverter.Encode(param.Password), //[Rev3.10 E-4]
                                           true, HttpConnection.AuthenticationType.Digest);

            //NX600な場合のみ、UID取得
            RecorderBinFileComponent recorderBinFileComponent = new RecorderBinFileComponent(); //[Rev3.10 E-4]
            // For models that IsTargetRecorder rejects, logonResult stays UnError. The secure-info
            // request below is then skipped, and secureInfoData keeps whatever the caller passed
            // in.
            if (recorderBinFileComponent.IsTargetRecorder(param.ModelName))
                logonResult = recorderBinFileComponent.GetRecorderUid(conn, param.UserName, SecureStringConverter.Encode(param.Password), out uid); //[Rev3.10 E-4]

            // Only an Authorization logon result leads to the secure-info request, which is sent
            // with the UID obtained above.
            if (logonResult == LogOnResult.Authorization)
                secureInfoData = GetSecureInfoCgiSender.GetSecureInfo(conn, uid);

            //SSL接続 取得できなかったら非SSLを試す
            if (secureInfoData == null || secureInfoData.Item == null)
            {
                // Reached when the SSL attempt returned no data or data without an Item. The same
                // sequence is repeated with SSL off, and its result replaces the earlier one only
                // if the logon succeeds again.
                HttpConnection conn2 = new HttpConnection(param.IpAddress, param.HttpPort,
                               _proxyHostName, _proxyPort, isProxy,
                               param.UserName, SecureStringConverter.Encode(param.Password), //[Rev3.10 E-4]
                               false, HttpConnection.AuthenticationType.Digest);

                //NX600な場合のみ、UID取得
                RecorderBinFileComponent recorderBinFileComponent2 = new RecorderBinFileComponent(); //[Rev3.10 E-4]
                if (recorderBinFileComponent2.IsTargetRecorder(param.ModelName))
                    logonResult = recorderBinFileComponent2.GetRecorderUid(conn2, param.UserName, SecureStringConverter.Encode(param.Password), out uid); //[Rev3.10 E-4]

                if (logonResult == LogOnResult.Authorization)
                    secureInfoData = GetSecureInfoCgiSender.GetSecureInfo(conn2, uid);
            }

            // _result is set to Ok whatever happened above, so callers must judge success from
            // secureInfoData itself.
            _result = EquipmentCatalogSetting.ResultType.Ok;
        }

        /// <summary>
        /// Runs the same SSL-then-plain sequence as GetSecureSetting, but the recorder check uses
        /// param.SecureModelName instead of param.ModelName.
        /// </summary>
        public void GetSecureSettingForSetup(EquipmentSettingDataModel param, ref GetSecureInfoData secureInfoData)
        {
            APLog.Print("EquipmentCatalogListSetting", APLog.LogLevel.TRACE, "GetSecureSetting");

            string IpAddress = param.IpAddress;
            int Port = param.HttpPort;
            string EquipmentType = param.EquipmentType.ToString();
            string userName = param.UserName;
            SecureString password = SecureStringConverter.Encode(param.Password);
            bool isProxy = param.ProxyFlag;

            //Installer
            string uid = string.Empty;

            LogOnResult logonResult = LogOnResult.UnError;

            ProductType.Instance.Load();

            HttpConnection conn = new HttpConnection(param.IpAddress, param.HttpPort,
                                           _proxyHostName, _proxyPort, isProxy,
                                           param.UserName, SecureStringConverter.Encode(param.Password),
                                           true, HttpConnection.AuthenticationType.Digest);

            //NX600な場合のみ、UID取得
            RecorderBinFileComponent recorderBinFileComponent = new RecorderBinFileComponent();
            if (recorderBinFileComponent.IsTargetRecorder(param.SecureModelName))
                logonResult = recorderBinFileComponent.GetRecorderUid(conn, param.UserName, SecureStringConverter.Encode(param.Password), out uid);

            if (logonResult == LogOnResult.Authorization)
                secureInfoData = GetSecureInfoCgiSender.GetSecureInfo(conn, uid);

            //SSL接続 取得できなかったら非SSLを試す
            if (secureInfoData == null || secureInfoData.Item == null)
            {
                HttpConnection conn2 = new HttpConnection(param.IpAddress, param.HttpPort,
                               _proxyHostName, _proxyPort, isProxy,
                               param.UserName, SecureStringConverter.Encode(param.Password),
                               false, HttpConnection.AuthenticationType.Digest);

                //NX600な場合のみ、UID取得
                RecorderBinFileComponent recorderBinFileComponent2 = new RecorderBinFileComponent();
                if (recorderBinFileComponent2.IsTargetRecorder(param.SecureModelName))
                    logonResult = recorderBinFileComponent2.GetRecorderUid(conn2, param.UserName, SecureStringConverter.Encode(param.Password), out uid);

                if (logonResult == LogOnResult.Authorization)
                    secureInfoData = GetSecureInfoCgiSender.GetSecureInfo(conn2, uid);
            }

            _result = EquipmentCatalogSetting.ResultType.Ok;
        }

        /// <summary>
        /// 認証結果をチェックする。
        /// </summary>
        /// <param name="result">処理の結果</param>
        private bool CheckResult(CatalogInfoCallCgiResult result)
        {
            // Only OK returns true. Every other code returns false after recording a ResultType in
            // _result.
            switch (result)
            {
                case CatalogInfoCallCgiResult.OK:
                    return true;

                // WrongData, InfoFileErr and unknown codes change _result to NG only when its
                // integer value is above 3, so a smaller value set earlier is kept. For example, a
                // current value of 5 becomes NG, while a current value of 2 stays as it is.
                case CatalogInfoCallCgiResult.WrongData:
                    if (3 < (int)_result)
                        _result = EquipmentCatalogSetting.ResultType.NG;
                    return false;

                case CatalogInfoCallCgiResult.InfoFileErr:
                    if (3 < (int)_result)
                        _result = EquipmentCatalogSetting.ResultType.NG;
                    return false;

                // The logon-deny codes use a lower threshold: _result becomes NotSupport only if
                // its integer value is above 2.
                case CatalogInfoCallCgiResult.LogonErrDenyUnlocking:
                    if (2 < (int)_result)
                        _result = EquipmentCatalogSetting.ResultType.NotSupport;
                    return false;

                case CatalogInfoCallCgiResult.LogonErrDenyUnknown:
                    if (2 < (int)_result)
                        _result = EquipmentCatalogSetting.ResultType.NotSupport;
                    return false;

                case CatalogInfoCallCgiResult.LogonErrDenyOccupied:
                    if (2 < (int)_result)
                        _result = EquipmentCatalogSetting.ResultType.NotSupport;
                    return false;

                // From here on, each case overwrites _result unconditionally, whatever it held
                // before.
                case CatalogInfoCallCgiResult.Authentification:
                    _result = EquipmentCatalogSetting.ResultType.Unauthorized;
                    return false;

                case CatalogInfoCallCgiResult.LogonErrOtherAuth: //機器予約を行わないと機器情報取得できない
                    _result = EquipmentCatalogSetting.ResultType.AuthenticationErr;
                    return false;

                case CatalogInfoCallCgiResult.TerminalError:
                    _result = EquipmentCatalogSetting.ResultType.TerminalError;
                    return false;

                case CatalogInfoCallCgiResult.ServerSettingError:
                    _result = EquipmentCatalogSetting.ResultType.ServerSettingError;
                    return false;

                case CatalogInfoCallCgiResult.POSTerminalMatchError:
                    _result = EquipmentCatalogSetting.ResultType.POSTerminalMatchError;
                    return false;

                case CatalogInfoCallCgiResult.POSTerminalUnregisteredError:
                    _result = EquipmentCatalogSetting.ResultType.POSTerminalUnregisteredError;
                    return false;

                case CatalogInfoCallCgiResult.POSTerminalInvalidError:
                    _result = EquipmentCatalogSetting.ResultType.POSTerminalInvalidError;
                    return false;

                default:
                    if (3 < (int)_result)
                        _result = EquipmentCatalogSetting.ResultType.NG;
                    return false;

            }
        }

        /// <summary>
        /// 認証結果をチェックする。
        /// </summary>
        /// <param name="result">処理の結果</param>
        private bool CheckResult(CatalogInfoCallCgiResult result, ref EquipmentCatalogSetting.ResultType resultType)
        {
            // Mirrors the single-argument overload but writes the caller's resultType instead of
            // _result. It also maps EquipmentTypeError to its own ResultType, and the same 3 and 2
            // thresholds decide whether an earlier value survives.
            switch (result)
            {
                case CatalogInfoCallCgiResult.OK:
                    return true;

                case CatalogInfoCallCgiResult.WrongData:
                    if (3 < (int)resultType)
                        resultType = EquipmentCatalogSetting.ResultType.NG;
                    return false;

                case CatalogInfoCallCgiResult.InfoFileErr:
                    if (3 < (int)resultType)
                        resultType = EquipmentCatalogSetting.ResultType.NG;
                    return false;

                case CatalogInfoCallCgiResult.LogonErrDenyUnlocking:
                    if (2 < (int)resultType)
                        resultType = EquipmentCatalogSetting.ResultType.NotSupport;
                    return false;

                case CatalogInfoCallCgiResult.LogonErrDenyUnknown:
                    if (2 < (int)resultType)
                        resultType = EquipmentCatalogSetting.ResultType.NotSupport;
                    return false;

                case CatalogInfoCallCgiResult.LogonErrDenyOccupied:
                    if (2 < (int)resultType)
                        resultType = EquipmentCatalogSetting.ResultType.NotSupport;
                    return false;

                case CatalogInfoCallCgiResult.Authentification:
                    resultType = EquipmentCatalogSetting.ResultType.Unauthorized;
                    return false;

                case CatalogInfoCallCgiResult.LogonErrOtherAuth: //機器予約を行わないと機器情報取得できない
                    resultType = EquipmentCatalogSetting.ResultType.AuthenticationErr;
                    return false;

                case CatalogInfoCallCgiResult.TerminalError:
                    resultType = EquipmentCatalogSetting.ResultType.TerminalError;
                    return false;

                case CatalogInfoCallCgiResult.ServerSettingError:
                    resultType = EquipmentCatalogSetting.ResultType.ServerSettingError;
                    return false;

                case CatalogInfoCallCgiResult.POSTerminalMatchError:
                    resultType = EquipmentCatalogSetting.ResultType.POSTerminalMatchError;
                    return false;

                case CatalogInfoCallCgiResult.POSTerminalUnregisteredError:
                    resultType = EquipmentCatalogSetting.ResultType.POSTerminalUnregisteredError;
                    return false;

                case CatalogInfoCallCgiResult.POSTerminalInvalidError:
                    resultType = EquipmentCatalogSetting.ResultType.POSTerminalInvalidError;
                    return false;

                case CatalogInfoCallCgiResult.EquipmentTypeError:
                    resultType = EquipmentCatalogSetting.ResultType.EquipmentTypeError;
                    return false;

                default:
                    if (3 < (int)resultType)
                        resultType = EquipmentCatalogSetting.ResultType.NG;
                    return false;
            }
        }
        /// <summary>
        /// Returns the LanguageDefault value under the product key in HKLM, or an empty string when
        /// the key is absent, the value is empty or reading fails.
        /// </summary>
        public string getInstallLanguage()
        {
            string Language = "";

            Microsoft.Win32.RegistryKey regKey = null;
            try
            {
                regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Lorvolin\\ASM300");
                // GetValue returns null for a missing value, and calling ToString on that throws.
                // The catch below logs the exception, and the method still returns an empty
                // string.
                if (regKey != null)
                {
                    // 入手した値をString型に変換する。
                    string resultKey = regKey.GetValue("LanguageDefault").ToString();
                    // 取得した値が空ではない場合を判定する。 
                    if (!String.IsNullOrEmpty(resultKey))
                    {
                        Language = resultKey;
                        APLog.Print("TRACE", APLog.LogLevel.TRACE, "ReadRegistryKey() 成功(通常)");
                    }
                    else
                    {
                        APLog.Print("TRACE", APLog.LogLevel.TRACE, "ReadRegistryKey() 値なし(通常)");
                    }
                }
            }
            catch (Exception _e)
            {
                APLog.Print("TRACE", APLog.LogLevel.TRACE, "ReadRegistryKey() 失敗 ex=" + _e.ToString());
            }
            finally
            {
                // The key is closed on every path, including after an exception.
                if (regKey != null)
                {
                    regKey.Close();
                }
            }
            return Language;
        }

        /// <summary>
        /// フェールオーバー情報を取得する
        /// </summary>
        /// <param name="getInfoData"></param>
        /// <param name="catalogInfo"></param>
        /// <param name="conn"></param>
        private FailOverInfoData GetFailOverInfoData(GetInfoData getInfoData, ICatalogInfo catalogInfo, HttpConnection conn)
        {
            // Stays null, and is returned as null, when the display catalog name does not contain
            // NX400 (compared case-insensitively through ToUpper). The same applies when the
            // version is unparseable or below RecVersion.Ver2_0_0.
            FailOverInfoData failOverInfoData = null;

            //フェールオーバー機能追加 [Rev5.00 NX400対応(フェールオーバー対応)]
            if (getInfoData.Item.DispCatalogName.ToUpper().Contains("NX400"))
            {
                double version = 0;

                // The version is parsed with InvariantCulture, so a dot decimal separator is read
                // the same way whatever the machine's locale.
                if (double.TryParse(getInfoData.Item.Version, NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out version)
                    && version >= DeviceEditorDefine.RecVersionToDouble(DeviceEditorDefine.RecVersion.Ver2_0_0))
                {
                    // Makes _retryCount + 1 attempts in all, e.g. 3 when _retryCount is 2. It
                    // sleeps _retryWaitTime after each unsuccessful attempt, including the last
                    // one.
                    for (int retry = 0; retry < _retryCount + 1; retry++)
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE,
                                    "FailOverInfo ループ:" + retry);
                        // Cancellation is checked before each request and before each wait, and
                        // returns null rather than partial data.
                        if (CheckCancel())
                        {
                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★キャンセルの為終了");
                            return null;
                        }

                        failOverInfoData = catalogInfo.GetFailOverInfo(conn);

                        // EquipmentTypeError counts as final, like OK, and is returned at once
                        // without further retries or a CheckResult call.
                        if (failOverInfoData.Result == CatalogInfoCallCgiResult.OK || failOverInfoData.Result == CatalogInfoCallCgiResult.EquipmentTypeError)
                            return failOverInfoData;

                        if (CheckCancel())
                        {
                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★キャンセルの為終了");
                            return null;
                        }
                        Thread.Sleep(_retryWaitTime);
                    }

                    if (failOverInfoData == null)
                        throw new ArgumentNullException("failOverInfoData");

                    // Once every attempt has failed, CheckResult records the failure in _result.
                    // The last response is returned either way, so callers must inspect its
                    // Result.
                    if (!(this.CheckResult(failOverInfoData.Result)))
                    {
                        //万が一、問題が発生していたら、終了とします。
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE,
                                    "workProgressDialog_DoWork ★ FailOverInfo情報取得失敗の為終了");
                        return failOverInfoData;
                    }
                }
            }

            return failOverInfoData;
        }

        /// <summary>
        /// CALサーバー情報取得
        /// </summary>
        /// <param name="bw">バックグラウンドワーカー</param>
        /// <param name="serverInfo">サーバー情報</param>
        /// <param name="connCompleted">コールバックメソッド</param>
        public void GetCalServerInfo(BackgroundWorker bw, CalServerSettingModel serverInfo, DelegateConnectionCompletedForCAL connCompleted)
        {
            // Proxy address and port come from the system settings in ASDB, and every
            // HttpConnection built in this class uses them.
            SystemSettingModel systemInfo = new SystemSettingModel();
            ASDBRemoteObjectManager.Instance.ASDB.GetSystemSetting(ref systemInfo);

            // Destinations other than Europe and Global throw before any field is set or the
            // worker is started.
            if (ConstantManager.Destination == ConstantManager.DestinationType.Europe)
            {
                _defaultGetTarget = EquipmentCatalogSetting.GetTarget.Recorder;
            }
            else if (ConstantManager.Destination == ConstantManager.DestinationType.Global)
            {
                _defaultGetTarget = EquipmentCatalogSetting.GetTarget.Camera;
            }
            else
            {
                throw new System.InvalidOperationException("★仕向け値異常");
            }

            // These fields hand data to bw_DoWorkForCAL, which runs on the worker thread and reads
            // _cal, the proxy values and _connCompletedForCAL there.
            _cal = serverInfo;
            _proxyHostName = systemInfo.HttpProxyAddress;
            _proxyPort = systemInfo.HttpProxyPortNo;
            _connCompletedForCAL = connCompleted;

            _retryCount = ConstantManager.Instance.GetAsInt("EquipmentCatalogRetryFrequency");
            _retryWaitTime = ConstantManager.Instance.GetAsInt("EquipmentCatalogRetryWaitintTime");

            // The progress offset starts at 0, so the CAL path reports 33, then 66, then 100.
            _checkRecoderPersentage = 0;
            _bw = bw;
            // The handler and both flags must be set before RunWorkerAsync, because ReportProgress
            // throws when WorkerReportsProgress is false.
            _bw.DoWork += new DoWorkEventHandler(bw_DoWorkForCAL);
            _bw.WorkerReportsProgress = true;
            _bw.WorkerSupportsCancellation = true;

            _bw.RunWorkerAsync();
        }

        /// <summary>
        /// サーバー接続完了時に、リクエストされる処理
        /// </summary>
        /// <param name="sender">送信元のオブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void bw_DoWorkForCAL(object sender, DoWorkEventArgs e)
        {
            // If the query throws, the catch below sets result back to NG. Otherwise the value the
            // query writes through its out parameter stands.
            EquipmentCatalogSetting.ResultType result = EquipmentCatalogSetting.ResultType.NG;
            GetInfoData getInfoData = null;

            try
            {
                getInfoData = this.GetEquipmentCatalogSettingForCAL(_cal.IpAddress, _cal.PortNo, _cal.IsProxy,
                                                        _cal.UserName, SecureStringConverter.Encode(_cal.Password), out result, HttpConnection.AuthenticationType.Digest);
            }
            catch (Exception ex)
            {
                APLog.PrintEx("ASM300", APLog.LogLevel.ERROR,
                            "Check device connection: [ERROR] Error = " + ex);
                result = EquipmentCatalogSetting.ResultType.NG;
            }
            finally
            {
                // Progress 100 is reported in finally, so the progress display completes even when
                // the query throws.
                _bw.ReportProgress(100, null);
            }

            //機器情報取得要求が存在する時
            if (_connCompletedForCAL != null)
            {
                //提携している処理を実行　http://msdn.microsoft.com/ja-jp/library/bb383977.aspx
                _connCompletedForCAL(getInfoData, result);
            }

            // Clearing the cancel flag after the callback lets the next run start uncancelled.
            _isProgressCanceled = false;
        }

        /// <summary>
        /// 指定したホスト名から機器情報を取得する。
        /// </summary>
        /// <param name="hostName">対象ホスト名</param>
        /// <param name="port">対象ポート番号</param>
        /// <param name="isProxy">プロキシ使用有無</param>
        /// <param name="userName">ユーザー名</param>
        /// <param name="password">認証用パスワード</param>
        /// <param name="result">処理の結果</param>
        /// <param name="authentication">認証種別</param>
        public GetInfoData GetEquipmentCatalogSettingForCAL(string hostName, int port, bool isProxy,
                                                    string userName, SecureString password,
                                                    out EquipmentCatalogSetting.ResultType result, HttpConnection.AuthenticationType authentication)
        {
            APLog.Print("EquipmentCatalogListSetting", APLog.LogLevel.TRACE, string.Format("GetEquipmentCatalogSetting. Host Name:{0}", hostName));

            // ConnectionError is the value the caller sees whenever no later step assigns another
            // one, for example on the license rejection below.
            result = EquipmentCatalogSetting.ResultType.ConnectionError;

            //[Rev3.20 安全対策]
            ProductType.Instance.Load();

            // Only an SSL connection is tried here; unlike GetSecureSetting, there is no
            // plain-HTTP fallback.
            HttpConnection conn = new HttpConnection(hostName, port,
                                                        _proxyHostName, _proxyPort, isProxy,
                                                        userName, password,
                                                        true, authentication);

            //機器情報取得
            GetInfoData getInfoData = null;

            // Read once before the loop; it is used for the license category check on a successful
            // response.
            RegistKeyInfoMain registedKeyInfoMain = LicenceKeyManage.Instance.RegistKeyInfoMainRegisted;

            // Sends up to _retryCount + 1 requests. The loop stops early on OK and on the four
            // codes below that a retry cannot change, and otherwise waits _retryWaitTime between
            // tries.
            for (int retry = 0; retry < _retryCount + 1; retry++)
            {
                // Either CheckCancel or the _isProgressCanceled flag counts as cancellation,
                // giving Cancel and a null return.
                if (CheckCancel() || _isProgressCanceled)
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE,
                                "workProgressDialog_DoWork ★キャンセルの為終了");
                    result = EquipmentCatalogSetting.ResultType.Cancel;
                    return null;
                }
                getInfoData = GetInfoCgiSender.GetCalServerInfo(conn);

                if (getInfoData.Result == CatalogInfoCallCgiResult.OK)
                {
                    // With license category 3 and the CAL_VA option present, a server whose
                    // catalog name is not ASF900 is rejected. Result is set on the local object,
                    // which is then dropped, so the caller gets null while result is still
                    // ConnectionError.
                    if (registedKeyInfoMain.Category == 3 && ConstantManager.OptionList.Contains(LicenceKeyManage.OptionFunction.CAL_VA) && getInfoData.Item.CatalogName != "ASF900")
                    {
                        getInfoData.Result = CatalogInfoCallCgiResult.LicenseErrDenyConnectMax;
                        return null;
                    }
                    else
                        break;
                }

                //仕様確認、機器情報取得不可能な時は再度取得試みを実施しない
                //  再度接続を試みる例：ネットワーク経由で繋がらない等の一時的な不正状態
                if (getInfoData.Result == CatalogInfoCallCgiResult.InfoFileErr || getInfoData.Result == CatalogInfoCallCgiResult.LogonErrDenyUnknown)
                    break;

                if (getInfoData.Result == CatalogInfoCallCgiResult.Authentification)
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE,
                                string.Format("[ERROR] Authorization. Host Name:{0}", conn.HostName));

                    break;
                }

                if (getInfoData.Result == CatalogInfoCallCgiResult.LogonErrOtherAuth) //[Rev3.10 E-6] //機器予約を行わないと機器情報取得できない
                {
                    break;
                }

                if (CheckCancel() || _isProgressCanceled)
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE,
                                "workProgressDialog_DoWork ★キャンセルの為終了");
                    result = EquipmentCatalogSetting.ResultType.Cancel;
                    return null;
                }
                Thread.Sleep(_retryWaitTime);
            }

            if (getInfoData == null)
                throw new ArgumentNullException("getInfoData");

            // The ref overload translates the failure starting from ConnectionError, so its 3 and
            // 2 thresholds are compared against that value.
            if (!(this.CheckResult(getInfoData.Result, ref result)))
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE,
                            string.Format("workProgressDialog_DoWork ★GetInfo取得失敗の為終了. Result:{0}", getInfoData.Result));
                return null;
            }

            //共有メモリ対応
            //	共有メモリ制御対象でない場合は、共有メモリ使用有無チェックを行わずに成功とする。
            if (!IsConcurrentAccessLicenseServer(getInfoData.Item.CatalogName, getInfoData.Item.Version)) //[Rev3.20] //[Rev3.10 E-6a]
            {
                // Servers outside shared-memory control count as success. CalVaUnsupport in Result
                // tells the caller that no lock was requested.
                result = EquipmentCatalogSetting.ResultType.Ok;
                getInfoData.Result = CatalogInfoCallCgiResult.CalVaUnsupport;
                return getInfoData;
            }

            //[Rev3.10 E-6a]
            _bw.ReportProgress(33 + _checkRecoderPersentage);

            if (_isProgressCanceled)
            {
                result = EquipmentCatalogSetting.ResultType.Cancel;
                return null;
            }

            //[Rev3.20 安全対策]
            if (CheckAuthorizationRecorder(conn, new EquipmentSettingDataModel() { UserName = userName, Password = SecureStringConverter.Decode(password), }) != DeviceStatus.Added)
            {
                // Any recorder authorization status other than Added is still reported as Ok
                // overall, with Authentification placed in Result. For this check the password is
                // decoded back to a plain string.
                result = EquipmentCatalogSetting.ResultType.Ok;
                getInfoData.Result = CatalogInfoCallCgiResult.Authentification;
                return getInfoData;
            }

            //カタログ名、バージョンチェックを実施
            if (_eqCatalogSetteing.CheckCatalogName(getInfoData.Item, ref result))
            {
                //レコーダーロック取得処理
                bool? ret = null;
                // The second argument is fixed at 1. Because of <=, the loop runs RetryCount + 1
                // times (e.g. 3 for RetryCount 2) with no wait between attempts, and stops at the
                // first non-null answer.
                for (int lockRetryCnt = 0; lockRetryCnt <= ConcurrentAccessLicenseManager.Instance.GetValue("RetryCount"); lockRetryCnt++)
                {
                    ret = ConcurrentAccessLicenseCgiSender.SendLicenseCheck(conn, 1, true); // 通知パワー 1 固定

                    if (_isProgressCanceled)
                    {
                        result = EquipmentCatalogSetting.ResultType.Cancel;
                        return null;
                    }

                    if (ret != null)
                    {
                        break;
                    }
                }

                // null means no answer (ConnectionError with Error), false means the lock was
                // refused (Ok with CalVaLicense), and true means the lock was granted (Ok with
                // OK).
                if (ret == null)
                {
                    //取得エラー
                    result = EquipmentCatalogSetting.ResultType.ConnectionError;
                    getInfoData.Result = CatalogInfoCallCgiResult.Error;
                }
                else if (false == ret)
                {
                    //エラーではなく、ロックエラー
                    result = EquipmentCatalogSetting.ResultType.Ok;
                    getInfoData.Result = CatalogInfoCallCgiResult.CalVaLicense;
                }
                else
                {
                    result = EquipmentCatalogSetting.ResultType.Ok;
                    getInfoData.Result = CatalogInfoCallCgiResult.OK;
                }
            }

            //[Rev3.10 E-6a]
            _bw.ReportProgress(66 + _checkRecoderPersentage);

            if (_isProgressCanceled)
            {
                result = EquipmentCatalogSetting.ResultType.Cancel;
                return null;
            }

            // When CheckCatalogName fails, result holds whatever that check set, and getInfoData
            // still carries OK from the first request.
            return getInfoData;
        }

        //[Rev5.00 A-42]
        /// <summary>
        ///     共有メモリ機能の対象機器 OR 未対象機器の切り分け処理
        ///     [共有メモリ機能の対象機器]
        ///         ・NX100 ： フルモデルチェンジ後の機種の場合
        ///         ・NX200 ： フルモデルチェンジ後の機種の場合
        ///         ・NX300 ： フルモデルチェンジ後の機種の場合
        ///         ・NX400 ： フルモデルチェンジ後の機種の場合
        /// </summary>
        /// <param name="catalogName">カタログ名</param>
        /// <param name="version">バージョン</param>
        /// <returns>対象機器(true) OR 未対象機器(false)</returns>
        public bool IsConcurrentAccessLicenseServer(string catalogName, string version)
        {
            APLog.PrintEx("Setting", APLog.LogLevel.TRACE, string.Format("CatalogName:{0}, Version:{1}", catalogName, version));

            // Catalog names not listed below, and versions that do not parse, leave isTarget
            // false.
            bool isTarget = false;

            double recVersion = 0;

            // Names are matched exactly and case-sensitively. Each model has its own minimum
            // version: NX100 from Ver1_0_0, NX200 and NX300 from Ver2_0_0, and NX400 from
            // Ver2_1_0.
            switch (catalogName) //[Rev5.20 共有メモリバグ対応]
            {
                case "NX100":
                    if (double.TryParse(version, NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out recVersion)
                        && recVersion >= DeviceEditorDefine.RecVersionToDouble(DeviceEditorDefine.RecVersion.Ver1_0_0))
                    {
                        isTarget = true;
                    }
                    break;

                case "NX200":
                case "NX300":
                    if (double.TryParse(version, NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out recVersion)
                        && recVersion >= DeviceEditorDefine.RecVersionToDouble(DeviceEditorDefine.RecVersion.Ver2_0_0))
                    {
                        isTarget = true;
                    }
                    break;

                case "NX400":
                    if (double.TryParse(version, NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out recVersion)
                        && recVersion >= DeviceEditorDefine.RecVersionToDouble(DeviceEditorDefine.RecVersion.Ver2_1_0))
                    {
                        isTarget = true;
                    }
                    break;
            }

            return isTarget;
        }

    }
}
