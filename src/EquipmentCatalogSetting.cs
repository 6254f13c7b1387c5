/*
 * Collects a network device's catalog information in the background and reports a ResultType for
 * it. A Begin overload stores the host, credentials, proxy settings and edit mode, then attaches a
 * DoWork handler: either to a progress dialog that the caller starts, or to a BackgroundWorker
 * that the overload starts itself. Both handlers run the same pipeline. They identify the device,
 * check or fetch camera capability data, create the matching ICatalogInfo component, retry each
 * query, adjust recorder camera entries, and publish an EquipmentCatalogInfo. Callers read the
 * EquipmentCatalogInfo and Result properties once the work has finished.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Lorvolin.Bus.Asx.Logic.Equipments;
using Lorvolin.Bus.Asx.Logic.Equipments.Common;
using Lorvolin.Bus.Asx.Logic.Equipments.Interface;
using Lorvolin.Bus.Asx.Gui.GuiLib;
using Lorvolin.Bus.Asx.FW.CgiLib;
using Lorvolin.Bus.Asx.FW.APLogLib;
using System.ComponentModel;
using Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel;
using Lorvolin.Bus.Asx.Logic.ASDBRemoteObject;
using Lorvolin.Bus.Asx.FW.Common;
using Lorvolin.Bus.Asx.Logic.Setting.Common;
using Lorvolin.Bus.Asx.FW.Equipments;
using Lorvolin.Bus.Asx.FW.Equipments.ArgumentData;
using ASM970.Lib.EvApi;
namespace Lorvolin.Bus.Asx.Logic.Setting
{
    /// <summary>
    /// 機器のカタログ情報取得設定ロジック
    /// </summary>
    public class EquipmentCatalogSetting
    {
        //機能追加_IPS拡張PJT-_14 Start

        /// <summary>
        /// RS485接続を行う可能性がある機種名の定義
        /// </summary>
        private const string RS485CamCatalogName = "SPN6";
        /// <summary>
        /// Appended to a camera's DispCatalogName when the camera matches the RS485Camera list and
        /// its fetched capability Data contains RS485CapabilityCondition. For example, a name
        /// "WV-ABC" becomes "WV-ABC(RS485)". From then on, AddTemp and the later feature checks see
        /// the suffixed name, not the original one.
        /// </summary>
        private const string RS485CamCatalogNameSub = "(RS485)";

        /// <summary>
        /// RS485対応カメラかどうかの条件化する条件式
        /// </summary>
        private const string RS485CapabilityCondition = "video_server.cam_ctrl.ptz.supported=yes";

        /// <summary>
        /// RS485接続を行う可能性がある機種名の定義の取得
        /// </summary>
        public string GetRS485CamCatalogName
        {
            get
            {
                // Only exposed to callers of this class. The worker methods here decide RS485
                // support through the RS485Camera list in checkRS485Camera, not through this
                // value.
                return RS485CamCatalogName;
            }
        }

        /// <summary>
        /// RS485接続を行う可能性がある機種名の定義に付与する文字列の取得
        /// </summary>
        public string GetRS485CamCatalogNameSub
        {
            get
            {
                return RS485CamCatalogNameSub;
            }
        }

        /// <summary>
        /// RS485対応カメラかどうかの条件式の取得
        /// </summary>
        public string GetRS485CapabilityCondition
        {
            get
            {
                // Searched for with Contains in the Data returned by CapabilityCgiSender.Send. A
                // match, together with a positive checkRS485Camera, is the only trigger for
                // appending the RS485 suffix to a display name.
                return RS485CapabilityCondition;
            }
        }

        //機能追加_IPS拡張PJT-_14 End

        #region フィールド
        private string _hostName;
        private int _port;
        private bool _useProxy;
        private string _proxyHostName;
        private int _proxyPort;
        private EquipmentCatalogInfo _equipmentCatalogInfo;
        /// <summary>
        /// Starts as NG, and each DoWork run resets it to NG. Only the very end of a complete run
        /// sets Ok. Every early return leaves whatever code CheckResult, CheckCatalogName, the
        /// version checks or the missing-component path stored last.
        /// </summary>
        private ResultType _result = ResultType.NG;
        /// <summary>
        /// Set only by the dialog overload. CheckCancel and ReportProgress dereference it, so those
        /// two helpers can be used only on the dialog path.
        /// </summary>
        private WorkProgressDialog _workProgressDialog;
        /// <summary>
        /// Set only by the BackgroundWorker overload. bw_DoWork reports progress through it, and
        /// CheckCancel2 reads its CancellationPending flag.
        /// </summary>
        private BackgroundWorker _bw;
        private EquipmentHardwareType _equipmentType;
        /// <summary>
        /// Key passed to EquipmentManager.FindEquipmentTypeCollection when the CatalogInfo
        /// component is chosen. It is filled by the type switch in either Begin overload.
        /// </summary>
        private string _equipmentTypeString;
        private EditType _editType;
        /// <summary>
        /// Decides whether cameras found under a recorder get their capability data fetched. Only
        /// GetTarget.Camera triggers the fetch for cameras that are not already stored.
        /// </summary>
        private GetTarget _defaultGetTarget;
        /// <summary>
        /// Stored model of the recorder being edited. In the update path its DispCatalogName and
        /// per-channel CameraList are compared with what the device reports.
        /// </summary>
        private EquipmentModel _datEquipmentInfo;
        private string _equipmentLoginId;
        /// <summary>
        /// Password held as a SecureString produced by SecureStringConverter.Encode. It is decoded
        /// back to plain text only where a recorder API client needs a string password, and it is
        /// handed to HttpConnection in its encoded form.
        /// </summary>
        private System.Security.SecureString _equipmentLoginPass;
        /// <summary>
        /// _ssl and _authentication are assigned only by the dialog overload. The BackgroundWorker
        /// overload leaves their current values, which on a new instance are false and the enum's
        /// zero value, and both handlers pass them to HttpConnection.
        /// </summary>
        private bool _ssl;
        private FW.CgiLib.HttpConnection.AuthenticationType _authentication;
        /// <summary>
        /// Static, so one lock object is shared by every instance. It guards the reset of
        /// _equipmentCatalogInfo at the start of each run and the read in the EquipmentCatalogInfo
        /// property.
        /// </summary>
        private static object _syncRoot = new object();
        #endregion

        /// <summary>
        /// 機器のカタログ情報取得開始
        /// </summary>
        /// <param name="type">機器のタイプ(レコーダorカメラ)</param>
        /// <param name="workProgressDialog">WorkProgressDialogオブジェクト</param>
        /// <param name="hostName">IPアドレス、またはホスト名</param>
        /// <param name="port">ポート番号</param>
        /// <param name="useProxy">プロキシを使用するかどうか</param>
        /// <param name="equipmentInfo">レコーダー情報</param>
        /// <param name="defaultGetTarget">カタログ情報取得後の初期表示情報の取得先</param>
        /// <param name="edit">編集種別(AddType,UpdateType)</param>
        /// <exception cref="Lorvolin.Bus.Asx.FW.Exceptions.IllegalDBDataException">プロキシ情報をASDBから取得できなかった</exception>
        public void BeginGetEquipmentCatalogSetting(EquipmentHardwareType type, WorkProgressDialog workProgressDialog
                                                  , string hostName, int port, bool useProxy, EquipmentModel equipmentInfo, GetTarget defaultGetTarget, EditType edit, string userName, string password, bool ssl = false, FW.CgiLib.HttpConnection.AuthenticationType authenticationType = FW.CgiLib.HttpConnection.AuthenticationType.BASIC)
        {
            // Stores every argument for the later DoWork run; nothing is sent to the device here.
            // The fields are overwritten before the type is validated, so a failing call still
            // replaces the settings from a previous call.
            _hostName = hostName;
            _port = port;
            _useProxy = useProxy;
            _equipmentType = type;
            _datEquipmentInfo = equipmentInfo;
            _defaultGetTarget = defaultGetTarget;
            _editType = edit;
            _equipmentLoginId = userName;
            // The plain password is converted at once, so only the SecureString form is kept in a
            // field.
            _equipmentLoginPass = SecureStringConverter.Encode(password);
            _authentication = authenticationType;
            _ssl = ssl;
            // Maps each supported hardware type to the string key used for the EquipmentManager
            // lookup. Any other enum value throws ArgumentException, and no handler is attached.
            switch (type)
            {
                case EquipmentHardwareType.RECORDER:
                    _equipmentTypeString = "Recorder";
                    break;
                case EquipmentHardwareType.ENCODER:
                    _equipmentTypeString = "Encoder";
                    break;
                case EquipmentHardwareType.CAMERA:
                    _equipmentTypeString = "Camera";
                    break;
                case EquipmentHardwareType.DECODER:
                    _equipmentTypeString = "Decoder";
                    break;
                case EquipmentHardwareType.FMSERVER:
                    _equipmentTypeString = "FMServer";
                    break;
                case EquipmentHardwareType.NETWORKMIC:
                    _equipmentTypeString = "NetworkMic";
                    break;
                case EquipmentHardwareType.POS:
                    _equipmentTypeString = "POS";
                    break;
                default:
                    throw new ArgumentException("EquipmentHardwareType Error type=" + type.ToString());
            }

            SystemSettingModel ss = null;

            // Proxy host and port are read from the ASDB system setting only when useProxy is
            // true. Otherwise _proxyHostName and _proxyPort keep their previous values (null and 0
            // on a new instance), and HttpConnection receives useProxy false.
            if (useProxy)
            {
                // A non-zero return code from GetSystemSetting means the read failed. The failure
                // is logged and turned into IllegalDBDataException before the DoWork handler is
                // attached, so the dialog would run without this class's pipeline.
                if (ASDBRemoteObjectManager.Instance.ASDB.GetSystemSetting(ref ss) != 0)
                {
                    APLog.Print("EquipmentCatalogSetting.GetEquipmentCatalogSetting()", APLog.LogLevel.ERROR, "設定取得失敗");
                    throw new Lorvolin.Bus.Asx.FW.Exceptions.IllegalDBDataException("Cannot get data from system setting. at EquipmentCatalogSetting.BeginGetEquipmentCatalogSetting()");
                }
                _proxyHostName = ss.HttpProxyAddress;
                _proxyPort = ss.HttpProxyPortNo;
            }
            // Only subscribes the handler; the caller must start the dialog's work afterwards.
            // Each call adds one more subscription, so calling this twice with the same dialog
            // runs the pipeline twice per start.
            workProgressDialog.DoWork += new DoWorkEventHandler(this.workProgressDialog_DoWork);
            // CheckCancel and ReportProgress read this field from inside the handler, so it must
            // be set before the caller starts the dialog.
            _workProgressDialog = workProgressDialog;
        }

        //内部での連続処理用
        //40-14 記録モード
        public void BeginGetEquipmentCatalogSetting(EquipmentHardwareType type, BackgroundWorker bw
                                                  , string hostName, int port, bool useProxy, EquipmentModel equipmentInfo, GetTarget defaultGetTarget, EditType edit, string userName, string password)
        {
            // Batch counterpart of the dialog overload, storing the same connection settings. It
            // leaves _ssl and _authentication untouched and starts the worker itself before
            // returning.
            _hostName = hostName;
            _port = port;
            _useProxy = useProxy;
            _equipmentType = type;
            _datEquipmentInfo = equipmentInfo;
            _defaultGetTarget = defaultGetTarget;
            _editType = edit;
            _equipmentLoginId = userName;
            _equipmentLoginPass = SecureStringConverter.Encode(password);

            // Same type-to-key mapping as the dialog overload. An unknown type throws
            // ArgumentException before the worker is touched, so nothing starts.
            switch (type)
            {
                case EquipmentHardwareType.RECORDER:
                    _equipmentTypeString = "Recorder";
                    break;
                case EquipmentHardwareType.ENCODER:
                    _equipmentTypeString = "Encoder";
                    break;
                case EquipmentHardwareType.CAMERA:
                    _equipmentTypeString = "Camera";
                    break;
                case EquipmentHardwareType.DECODER:
                    _equipmentTypeString = "Decoder";
                    break;
                case EquipmentHardwareType.FMSERVER:
                    _equipmentTypeString = "FMServer";
                    break;
                case EquipmentHardwareType.NETWORKMIC:
                    _equipmentTypeString = "NetworkMic";
                    break;
                case EquipmentHardwareType.POS:
                    _equipmentTypeString = "POS";
                    break;
                default:
                    throw new ArgumentException("EquipmentHardwareType Error type=" + type.ToString());
            }

            SystemSettingModel ss = null;

            // Proxy lookup as in the dialog overload. A failed ASDB read throws
            // IllegalDBDataException before the worker is subscribed or started.
            if (useProxy)
            {
                if (ASDBRemoteObjectManager.Instance.ASDB.GetSystemSetting(ref ss) != 0)
                {
                    APLog.Print("EquipmentCatalogSetting.GetEquipmentCatalogSetting()", APLog.LogLevel.ERROR, "設定取得失敗");
                    throw new Lorvolin.Bus.Asx.FW.Exceptions.IllegalDBDataException("Cannot get data from system setting. at EquipmentCatalogSetting.BeginGetEquipmentCatalogSetting()");
                }
                _proxyHostName = ss.HttpProxyAddress;
                _proxyPort = ss.HttpProxyPortNo;
            }
            _bw = bw;
            // A BackgroundWorker keeps earlier subscriptions. If one worker is passed to several
            // calls, each later run also executes the handlers added by earlier calls, each on its
            // own instance.
            _bw.DoWork += new DoWorkEventHandler(this.bw_DoWork);
            // Both flags are set before RunWorkerAsync. bw_DoWork calls _bw.ReportProgress, which
            // throws InvalidOperationException when WorkerReportsProgress is false, and it reads
            // CancellationPending.
            _bw.WorkerReportsProgress = true;
            _bw.WorkerSupportsCancellation = true;
            // RunWorkerAsync throws InvalidOperationException if the worker is already busy, so
            // the caller must pass an idle worker.
            _bw.RunWorkerAsync();
        }

        //内部での連続処理用 ここまで

        /// 40- 記録モード
        public string getInstallLanguage()
        {
            // Returns the LanguageDefault value from a fixed subkey of HKEY_LOCAL_MACHINE, or an
            // empty string when the key or value is absent or reading fails. Both DoWork handlers
            // treat a non-empty result as the condition for trying the recorder APIs. They call
            // this method inside their retry loops, so the registry is read on every attempt.
            string strInsLan = "";
            Microsoft.Win32.RegistryKey rkInsRk = null;
            try
            {
                // OpenSubKey returns null when the subkey does not exist. In that case nothing is
                // read, and the empty string is returned.
                rkInsRk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Lorvolin\ASM300");


                if (rkInsRk != null)
                {
                    // When the value is missing, GetValue returns null and ToString throws
                    // NullReferenceException. The catch below logs it, and the method still
                    // returns an empty string.
                    String languageDefault = rkInsRk.GetValue("LanguageDefault").ToString();
                    if (!String.IsNullOrEmpty(languageDefault))
                    {
                        strInsLan = languageDefault;
                        APLog.Print("TRACE", APLog.LogLevel.TRACE, "ReadRegistryKey() 成功(通常)");
                    }
                    else
                    {
                        APLog.Print("TRACE", APLog.LogLevel.TRACE, "ReadRegistryKey() 値なし(通常)");
                    }
                }

            }
            catch (Exception ex)
            {
                APLog.Print("TRACE", APLog.LogLevel.TRACE, "ReadRegistryKey() 失敗 ex=" + ex.ToString());
            }
            finally
            {
                // The key is closed in finally, so the registry handle is released after a
                // successful read and after any exception.
                if (rkInsRk != null)
                {
                    rkInsRk.Close();
                }
            }
            return strInsLan;
        }

        /// <summary>
        /// V2.15でのカメラRS485対応
        /// 指定された機種がRS485対応かどうか適合
        /// </summary>
        /// <param name="dispCatalogName">チェック対象機種</param>
        /// <returns>判定結果</returns>
        public bool checkRS485Camera(String dispCatalogName)
        {
            //V2.15でのカメラRS485対応
            RS485Camera.Instance.Load();
            // Reloads the RS485Camera list on every call, then returns true as soon as any entry
            // occurs anywhere inside dispCatalogName. The match is a substring match, not a prefix
            // match: an entry "ABC" matches "WV-ABC1". An empty list always gives false. The
            // handlers call this several times per camera, so each call pays for a reload.
            bool isRS485Camera = false;
            //機種名が部分一致かどうか判定する
            foreach (String cameraName in RS485Camera.Instance.RS485CameraCollection())
            {
                // String.Contains is ordinal and case-sensitive. A null dispCatalogName throws
                // NullReferenceException once the list has at least one entry. A name that already
                // carries the RS485 suffix still matches its entry.
                if (dispCatalogName.Contains(cameraName))
                {
                    isRS485Camera = true;
                    break;
                }
            }
            return isRS485Camera;
        }

        /// <summary>
        /// バックグラウンド処理
        /// </summary>
        /// <param name="sender">呼出し元オブジェクト</param>
        /// <param name="e">バックグラウンド処理イベント</param>
        private void workProgressDialog_DoWork(object sender, DoWorkEventArgs e)
        {
            //変更_SystemVersionUP_20120313（L版実装）_ここから
            ProductType.Instance.Load();
            //変更_SystemVersionUP_20120313（L版実装）_ここまで

            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork");
            // Reset at the start so that an earlier run's Ok cannot survive an early return of
            // this run.
            _result = ResultType.NG;
            // Both settings come from ConstantManager. Each stage makes up to 1 + retryFrequency
            // attempts and sleeps waitintTime milliseconds after each failed attempt, including
            // the last one. Example: retryFrequency 3 and waitintTime 1000 give four attempts and
            // up to four seconds of sleeping per stage.
            int retryFrequency = ConstantManager.Instance.GetAsInt("EquipmentCatalogRetryFrequency");
            int waitintTime = ConstantManager.Instance.GetAsInt("EquipmentCatalogRetryWaitintTime");

            // One connection object serves the GetInfo, capability and catalog queries to the
            // device. Cameras under a recorder later get their own connections, which never use
            // the proxy.
            HttpConnection httpConn = new HttpConnection(_hostName, _port
                                                        , _proxyHostName, _proxyPort, _useProxy, _equipmentLoginId, _equipmentLoginPass, _ssl, _authentication);
            // Cleared under the shared lock, so a reader of EquipmentCatalogInfo sees null while
            // this run is in progress and after it ends early.
            lock (_syncRoot)
            {
                _equipmentCatalogInfo = null;
            }
            // 現在から機器のcatalogInfoを取得する
            GetInfoData getInfoData = null;
            //変更_セキュアデバイス対応_20120907(L版実装) ここから
            RegistKeyInfoMain registkeyInfo = LicenceKeyManage.Instance.RegistKeyInfoMainRegisted;
            //セキュアデバイス(カテゴリ3)でオプションキーを登録していない場合
            if (registkeyInfo.Category == 3 &&
                !(ConstantManager.OptionList.Contains(LicenceKeyManage.OptionFunction.AXF900Individual)))
            {
                //進捗報告
                this.ReportProgress(20);
                //セキュアデバイスの場合は全方位以外登録不可
                getInfoData = new GetInfoData(CatalogInfoCallCgiResult.HttpConnectionError, null);
                // A secure device (category 3) without the option key never gets the GetInfo CGI
                // request. getInfoData starts as HttpConnectionError with no Item, and only the
                // recorder event API path below can replace it. For other hardware types, or with
                // an empty install language, every attempt just sleeps, and CheckResult later
                // fails with NG.
                for (int i = 0; i < 1 + retryFrequency; i++)
                {
                    //進捗報告
                    this.ReportProgress((20 / (retryFrequency + 2)) * (i + 1));

                    // The progress value just reported uses integer division. With retryFrequency
                    // 3, the share is 20 / 5 = 4, so the attempts report 4, 8, 12 and 16. With
                    // retryFrequency 19 or more, the share is 0 and every attempt reports 0.
                    if (CheckCancel(ref e))
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork[ASR500] ★キャンセルの為終了");
                        return;
                    }

                    //40- 記録モード
                    //セキュアデバイス対応品用IDの計算を行う為に、デバイスパスワードと
                    //ＭＡＣアドレスを取得する必要がある為、機種名だけは一意で取得する。
                    if (getInstallLanguage() != "")
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork[ASR500]");
                        // Only recorders are queried here, through the UserEvAPI client. For any
                        // other type this iteration does nothing but sleep.
                        if (_equipmentType == EquipmentHardwareType.RECORDER)
                        {
                            // The client takes a plain string password, so the stored SecureString
                            // is decoded here.
                            UserEvAPI api = new UserEvAPI();
                            api.IPAddr = _hostName;
                            api.Port = (ushort)_port;
                            api.UserName = _equipmentLoginId;
                            api.Password = SecureStringConverter.Decode(_equipmentLoginPass);

                            // An Open return value of 0 means success. The server info is read and
                            // the client closed before the reply is examined. After a failed Open,
                            // Close is not called.
                            if (api.Open() == 0)
                            {
                               ASM970.Lib.EvApi.ServerInfo info = api.GetServerInfo();
                               api.Close();

                               if (info != null)
                               {
                                   // A reply builds a GetInfoItem from the server serial and fixed
                                   // strings and marks the attempt Ok. A null reply or a failed
                                   // Open leaves the previous getInfoData unchanged, which is
                                   // HttpConnectionError on the first pass.
                                   GetInfoItem item = new GetInfoItem(info.ServerSerial, "WV-ASR500", "1.00", "1.00");
                                   getInfoData = new GetInfoData(CatalogInfoCallCgiResult.Ok, item);
                               }
                            }

                            // Stops retrying on the first Ok. Any other result falls through to
                            // the sleep and the next attempt.
                            if (getInfoData.Result == CatalogInfoCallCgiResult.Ok)
                            {
                                break;
                            }

                            // Checked again after the slow API call, so a cancel is honoured
                            // before the sleep rather than after it.
                            if (CheckCancel(ref e))
                            {
                                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork[ASR500] ★キャンセルの為終了");
                                return;
                            }
                        }
                    }
                    //40-

                    System.Threading.Thread.Sleep(waitintTime);
                }
            }
            else
            {
                //規定回数分繰り返しGetInfo()で取得行う。
                for (int i = 0; i < 1 + retryFrequency; i++)
                {
                    //進捗報告
                    this.ReportProgress((20 / (retryFrequency + 2)) * (i + 1));

                    if (CheckCancel(ref e))
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★キャンセルの為終了");
                        return;
                    }

                    // Sends the GetInfo CGI for the current hardware type. The result decides
                    // whether retrying stops, whether the recorder fallbacks run, and later what
                    // CheckResult records.
                    getInfoData = GetInfoCgiSender.SendGetInfoCgi(httpConn, _equipmentType);
                    // For a secure device that has the option key, an Ok reply is accepted only
                    // from the one allowed catalog name. Any other model gets Result overwritten
                    // with AccessDeniedError, and the handler returns at once. That leaves _result
                    // at NG, e.Cancel false, and no catalog information.
                    if (getInfoData.Result == CatalogInfoCallCgiResult.Ok)
                    {
                        //セキュアデバイスでオプションキーを登録している場合
                        if ((registkeyInfo.Category == 3) &&
                            ConstantManager.OptionList.Contains(LicenceKeyManage.OptionFunction.AXF900Individual) &&
                            (getInfoData.Item.CatalogName != "ASF900"))
                        {
                            getInfoData.Result = CatalogInfoCallCgiResult.AccessDeniedError;
                            //オプション登録不能の為終了
                            return;
                        }
                        else
                        {
                            break;
                        }
                    }
                    else if (getInfoData.Result == CatalogInfoCallCgiResult.AccessDeniedError ||
                        getInfoData.Result == CatalogInfoCallCgiResult.PreviousModelDLError ||
                        getInfoData.Result == CatalogInfoCallCgiResult.UnauthorizedError ||
                        getInfoData.Result == CatalogInfoCallCgiResult.AuthenticationErr)
                    {
                        // These four results end retrying immediately. Repeating the same request
                        // is not attempted for them, and CheckResult maps each of them after the
                        // loop.
                        break;
                    }

                    if (CheckCancel(ref e))
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★キャンセルの為終了");
                        return;
                    }

                    // Recorders get a second GetInfo request in the same iteration with no wait in
                    // between. It stops on the same four results and also on Ok.
                    if (_equipmentType == EquipmentHardwareType.RECORDER)
                    {
                        getInfoData = GetInfoCgiSender.SendGetInfoCgi(httpConn, _equipmentType);
                        if (getInfoData.Result == CatalogInfoCallCgiResult.Ok ||
                            getInfoData.Result == CatalogInfoCallCgiResult.AccessDeniedError ||
                            getInfoData.Result == CatalogInfoCallCgiResult.PreviousModelDLError ||
                            getInfoData.Result == CatalogInfoCallCgiResult.UnauthorizedError ||
                            getInfoData.Result == CatalogInfoCallCgiResult.AuthenticationErr)
                        {
                            break;
                        }
                        if (CheckCancel(ref e))
                        {
                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★キャンセルの為終了");
                            return;
                        }
                    }
                    //40- 記録モード
                    //セキュアデバイス対応品用IDの計算を行う為に、デバイスパスワードと
                    //ＭＡＣアドレスを取得する必要がある為、機種名だけは一意で取得する。
                    if (getInstallLanguage() != "" && getInfoData.Result != CatalogInfoCallCgiResult.Ok)
                    {
                        // Fallback for a recorder that GetInfo could not identify, used only when
                        // an install language is configured. The LibVIAPILight client is tried
                        // first if the VIConnection option is licensed, and the UserEvAPI client
                        // after it.
                        if (_equipmentType == EquipmentHardwareType.RECORDER)
                        {
                            //識別コード機能_バージョンチェック追加_2014/3/12 ここから
                            if (ConstantManager.OptionList.Contains(LicenceKeyManage.OptionFunction.VIConnection))
                            {
                                //V1.18までは、(Cgiでのアクセスとなる為、近クロ機能も含む)
                                ASM970.Lib.VIApi.LibVIAPILight apiV = new ASM970.Lib.VIApi.LibVIAPILight();
                                // The client is filled from the same host, port and login as the
                                // CGI connection. The port is cast to ushort, so a value above
                                // 65535 wraps around instead of failing.
                                apiV.IPAddr = _hostName;
                                apiV.Port = (ushort)_port;
                                apiV.UserName = _equipmentLoginId;
                                apiV.Password = SecureStringConverter.Decode(_equipmentLoginPass);
                                // apiV is closed and disposed when Open returns 0, else disposed.
                                if (apiV.Open() == 0)
                                {
                                    // The client is closed, disposed and set to null before the
                                    // reply is examined. Nothing after this point depends on the
                                    // connection.
                                    ASM970.Lib.VIApi.ServerInfo info = apiV.GetServerInfo();
                                    apiV.Close();
                                    apiV.Dispose();
                                    apiV = null;
                                    if (info != null)
                                    {
                                        // VIサーバーのバージョンチェック
                                        // Version : 6.2.18.1 （WV-ASM920Vの場合、これ以降のバージョンで動作する）
                                        string version = info.Version;
                                        string[] verNum = version.Split('.');
                                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ：VI Version = " + version);
                                        //WV-ASM920Vの場合
                                        int[] verDef = new int[4] { 6, 2, 18, 1 };

                                        //バージョン不正：文字列長が合わない場合
                                        int pos = 0;
                                        // A version with any other number of parts, such as
                                        // "6.2.18" or "6.2.18.1.0", is rejected here without
                                        // comparing. BadVersion is returned at once and not
                                        // retried.
                                        if (verNum.Length != verDef.Length)
                                        {
                                            _result = ResultType.BadVersion;
                                            return;
                                        }

                                        //バージョンの比較
                                        //Value1.Value2.Value3.Value4の値をチェックして、規定値を超える値があるか判断する
                                        for (pos = 0; pos < verDef.Length; pos++)
                                        {
                                            //バージョン判定
                                            //規定値超過 = 無条件でOK
                                            int val = 0;
                                            if (int.TryParse(verNum[pos], out val))
                                            {
                                                if (val > verDef[pos] || (pos == verDef.Length - 1 && val == verDef[pos]))
                                                {
                                                    break;
                                                }
                                                if (val < verDef[pos])
                                                {
                                                    pos = verDef.Length;
                                                    break;
                                                }
                                            }
                                        }

                                        // pos equals verDef.Length when a part was smaller than its
                                        // reference before any part was greater, or the last part
                                        // is no number; the reference itself is accepted.
                                        if (pos >= verDef.Length)
                                        {
                                            //バージョン不正：前方一致でバージョンが合わない場合
                                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★VIサーバーのバージョン不正の為終了");
                                            _result = ResultType.BadVersion;
                                            return;
                                        }
                                        //MacAddress類似の対応
                                        string wkMac = null;

                                        try
                                        {
                                            // Parse only validates the serial; its result is
                                            // discarded.
                                            System.Net.NetworkInformation.PhysicalAddress.Parse(info.ServerSerial);

                                            // The X2 specifiers have no effect on string
                                            // arguments, so the text is simply six two-character
                                            // slices joined by hyphens: serial "0011AABBCCDD"
                                            // becomes "00-11-AA-BB-CC-DD". A serial shorter than
                                            // twelve characters makes Substring throw, and the
                                            // catch below handles it.
                                            wkMac = String.Format("{0:X2}-{1:X2}-{2:X2}-{3:X2}-{4:X2}-{5:X2}",
                                                info.ServerSerial.Substring(0, 2),
                                                info.ServerSerial.Substring(2, 2),
                                                info.ServerSerial.Substring(4, 2),
                                                info.ServerSerial.Substring(6, 2),
                                                info.ServerSerial.Substring(8, 2),
                                                info.ServerSerial.Substring(10, 2));
                                        }

                                        catch (Exception)
                                        {
                                            //バージョン不正：MacAddress書式が異常
                                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★VIサーバーのMACアドレス不正の為終了 mac=" + info.ServerSerial);
                                            // Any parse or slicing failure ends the run with
                                            // BadVersion, the same code a too-old version gets.
                                            // The caller cannot tell the two cases apart from
                                            // Result.
                                            _result = ResultType.BadVersion;
                                            return;
                                        }


                                        // The formatted serial goes into a GetInfoItem with fixed
                                        // strings, and the attempt counts as Ok, which ends the
                                        // loop a few lines below.
                                        GetInfoItem item = new GetInfoItem(wkMac, "VideoInsight IP Server", "1.00", "1.00");
                                        getInfoData = new GetInfoData(CatalogInfoCallCgiResult.Ok, item);
                                    }
                                }
                                else
                                {
                                    // Open failed, so only Dispose is called and Close is skipped.
                                    // getInfoData keeps the result of the CGI attempts.
                                    apiV.Dispose();
                                }
                                // Same stop conditions as the GetInfo attempts. Otherwise the
                                // UserEvAPI client is tried next in this same iteration.
                                if (getInfoData.Result == CatalogInfoCallCgiResult.Ok ||
                                    getInfoData.Result == CatalogInfoCallCgiResult.AccessDeniedError ||
                                    getInfoData.Result == CatalogInfoCallCgiResult.PreviousModelDLError ||
                                    getInfoData.Result == CatalogInfoCallCgiResult.UnauthorizedError ||
                                    getInfoData.Result == CatalogInfoCallCgiResult.AuthenticationErr)
                                {
                                    break;
                                }

                                if (CheckCancel(ref e))
                                {
                                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★キャンセルの為終了");
                                    return;
                                }
                            }
                            //識別コード機能_バージョンチェック追加_2014/3/12 ここまで

                            UserEvAPI api = new UserEvAPI();
                            api.IPAddr = _hostName;
                            api.Port = (ushort)_port;
                            api.UserName = _equipmentLoginId;
                            api.Password = SecureStringConverter.Decode(_equipmentLoginPass);

                            // The UserEvAPI attempt is reached after a failed LibVIAPILight
                            // attempt, or directly when the VIConnection option is absent. A
                            // successful reply replaces any earlier error result with Ok.
                            if (api.Open() == 0)
                            {
                                ASM970.Lib.EvApi.ServerInfo info = api.GetServerInfo();
                                api.Close();

                                if (info != null)
                                {
                                    GetInfoItem item = new GetInfoItem(info.ServerSerial, "WV-ASR500", "1.00", "1.00");
                                    getInfoData = new GetInfoData(CatalogInfoCallCgiResult.Ok, item);
                                }
                            }

                            // If none of these results is reached, the iteration ends with the
                            // sleep below. The next iteration starts again with the GetInfo CGI
                            // request.
                            if (getInfoData.Result == CatalogInfoCallCgiResult.Ok ||
                                getInfoData.Result == CatalogInfoCallCgiResult.AccessDeniedError ||
                                getInfoData.Result == CatalogInfoCallCgiResult.PreviousModelDLError ||
                                getInfoData.Result == CatalogInfoCallCgiResult.UnauthorizedError ||
                                getInfoData.Result == CatalogInfoCallCgiResult.AuthenticationErr)
                            {
                                break;
                            }

                            if (CheckCancel(ref e))
                            {
                                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★キャンセルの為終了");
                                return;
                            }
                        }
                    }

                    //40-

                    System.Threading.Thread.Sleep(waitintTime);
                }
            }
            //変更_セキュアデバイス対応_20120907(L版実装) ここまで

            // エラーチェック
            if (getInfoData == null)
            {
                // getInfoData can only be null in the non-secure branch, when 1 + retryFrequency
                // is 0 or less and no attempt ran.
                throw new ArgumentNullException("getInfoData");
            }

            // CheckResult stores the matching ResultType and returns false for anything but Ok,
            // which ends the run here.
            if (!CheckResult(getInfoData.Result, ref e))
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★GetInfo取得失敗の為終了");
                return;
            }

            // A catalog name that EquipmentManager does not know, or a null one, is accepted only
            // for a standalone camera, which is then classified from capability data.
            // CheckCatalogName has already lowered _result to BadVersion or NotSupport, and each
            // early return inside this block keeps that code.
            if (!CheckCatalogName(getInfoData.Item))
            {
                //登録時編集問わずに機器基本情報設定ボタン押下後のcapability情報取得処理はカメラ（IND_CAPABILITY_CAMERA）に
                //属しているものに対して行います。
                //一方で履歴追加ボタンによる登録はカメラ以外の機器も対象となることから
                //機器情報取得時のカメラ（IND_CAPABILITY_CAMERA）に属さないカタログ名の判定でのケース分岐で
                //独立カメラを登録しようとした場合はcapabilityの取得処理は行いません。また、DG、WV以外は取得処理は行いません。
                //理由：DG、WVの品番以外に関してはCapability情報を取得しないため。また、現状独立カメラの場合はDG、WVのみの登録が
                //登録が可能。
                if (_equipmentType != EquipmentHardwareType.CAMERA)
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★独立カメラ登録以外の為Capability情報を取得せず終了");
                    return;
                }

                // The display name must start with one of three fixed prefixes, or with a
                // ProductType entry followed by '-'. With an entry "AB", "AB-123" passes and
                // "AB123" does not.
                if (!getInfoData.Item.DispCatalogName.StartsWith("DG-") &&
                    !getInfoData.Item.DispCatalogName.StartsWith("WV-") &&
                    !getInfoData.Item.DispCatalogName.StartsWith("BB-"))
                {
                    bool hasProductTypePrefix = false;

                    foreach (string productType in ProductType.Instance.ProductTypeCollection())
                    {
                        if (getInfoData.Item.DispCatalogName.StartsWith(productType + "-"))
                        {
                            hasProductTypePrefix = true;
                            break;
                        }
                    }
                    if (hasProductTypePrefix == false)
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★DG,WV品番でない為Capability情報を取得せず終了");
                        //変更_SystemVersionUP_20111110 Capability情報取得に関して、WVだけでなくDGも対象とする。
                        return;
                    }
                }

                // The camera is validated in one of three ways. Stored capability data for this
                // name and version is used when the model is neither on the RS485 list nor a
                // special display name. A model that Is5mFisheyeCamera accepts skips validation.
                // Any other model has fresh capability data fetched over httpConn.
                if (CapabilityInfoCommon.ExistCapabilityInfo(getInfoData.Item.DispCatalogName, getInfoData.Item.Version) &&
                    checkRS485Camera(getInfoData.Item.DispCatalogName) == false &&
                    !CapabilityInfoManager.Instance.CheckSpecialDispCatalogName(getInfoData.Item.DispCatalogName))
                {
                    if (!CapabilityInfoCommon.CheckCamera(getInfoData.Item.DispCatalogName, getInfoData.Item.Version))
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★Capability情報がカメラ以外の為終了");
                        return;
                    }
                    if (!CapabilityInfoCommon.CheckDefaultPanTiltType(getInfoData.Item.DispCatalogName, getInfoData.Item.Version))
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★Capability情報フォーマット異常(パンチルトタイプ)の為終了");
                        return;
                    }
                    if (!CapabilityInfoCommon.CheckDefaultCompressType(getInfoData.Item.DispCatalogName, getInfoData.Item.Version))
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★Capability情報フォーマット異常(圧縮方式)の為終了");
                        return;
                    }
                }
                else if (FishEyeCameraManager.Instance.Is5mFisheyeCamera(getInfoData.Item.DispCatalogName)) //下記関数で判定不可の為、ここで判定
                {
                    APLog.PrintEx("※※※", APLog.LogLevel.TRACE, "5M全方位カメラ用暫定処理");
                }
                else
                {
                    // Fetches capability data from the device itself. A failed fetch, or a failed
                    // camera, pan-tilt or compression check, ends the run with the code
                    // CheckCatalogName stored.
                    CapabilityInfoItem item = CapabilityCgiSender.Send(httpConn);
                    if (item.Result != CapabilityCgiResult.Ok)
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★Capability情報取得失敗の為終了");
                        return;
                    }
                    if (!CapabilityInfoCommon.CheckCamera(item.ConvertedData))
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★Capability情報がカメラ以外の為終了");
                        return;
                    }
                    if (!CapabilityInfoCommon.CheckDefaultPanTiltType(item.ConvertedData))
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★Capability情報フォーマット異常(パンチルトタイプ)の為終了");
                        return;
                    }
                    if (!CapabilityInfoCommon.CheckDefaultCompressType(item.ConvertedData))
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★Capability情報フォーマット異常(圧縮方式)の為終了");
                        return;
                    }
                    // The RS485 suffix is appended before AddTemp, so the temporary capability
                    // entry and the feature checks below use the suffixed display name.
                    if (checkRS485Camera(getInfoData.Item.DispCatalogName) == true && item.Data.Contains(GetRS485CapabilityCondition))
                    {
                        getInfoData.Item.DispCatalogName += GetRS485CamCatalogNameSub;
                    }
                    CapabilityInfoManager.Instance.AddTemp(getInfoData.Item.DispCatalogName, getInfoData.Item.Version, item.Data);
                }

                //全方位確認
                if (CapabilityInfoCommon.CheckFishEyeFunction(getInfoData.Item.DispCatalogName, getInfoData.Item.Version))
                {
                    // Catalog names follow a fixed priority: fisheye first, then multisensor, 4K2K
                    // and H.265, and the generic capability camera otherwise. A model with several
                    // features gets the first match. The chosen name must match an EquipmentType
                    // with a CatalogInfo command, or the run ends with NotSupport.
                    getInfoData.Item.CatalogName = "IND_FISHEYE_CAMERA";
                }
                else if (MultiSensorCameraCommon.IsMultiSensorCamera(getInfoData.Item.DispCatalogName)) //マルチセンサーカメラ判定
                {//カタログ名がIND_CAPABILITY_CAMERAの場合、機器タイプが取得不可能な為、
                 //VIで使用しているMultiCameraの新設のカタログ名を再割り当てする
                    getInfoData.Item.CatalogName = "IND_MULTISENSOR_CAMERA";
                }
                else if (CapabilityInfoCommon.Check4K2KCameraFunction(getInfoData.Item.DispCatalogName, getInfoData.Item.Version))
                {
                    getInfoData.Item.CatalogName = "IND_CAMERA_4K2K";
                }
                else if (CameraSettingManager.Instance.CheckH265Function(getInfoData.Item.DispCatalogName))
                {
                    //カタログ名がIND_CAPABILITY_CAMERAの場合、機器タイプが取得不可能な為、
                    //H.265カメラ用に特別にIND_H265_CAMERAを再割り当てする
                    getInfoData.Item.CatalogName = "IND_H265_CAMERA";
                }
                else
                {
                    //該当がない場合は規定通りにIND_CAPABILITY_CAMERAを使用する
                    getInfoData.Item.CatalogName = "IND_CAPABILITY_CAMERA";
                }
                // The model is now a capability camera, so the BadVersion that CheckCatalogName
                // recorded for its unknown catalog name no longer applies to what follows.
                _result = ResultType.NG;
            }

            //進捗報告
            this.ReportProgress(20);

            ICatalogInfo catalogInfo = null;
            // Looks up the equipment types registered for the hardware type key. It creates the
            // CatalogInfo command of the first type whose CatalogName equals the device's catalog
            // name; the comparison is exact and case-sensitive.
            Collection<EquipmentType> equipmentTypes = EquipmentManager.Instance.FindEquipmentTypeCollection(_equipmentTypeString);
            for (int i = 0; i < equipmentTypes.Count; i++)
            {
                if (equipmentTypes[i].CatalogName == getInfoData.Item.CatalogName && equipmentTypes[i].ContainsTypeCommandName("CatalogInfo"))
                {
                    catalogInfo = (ICatalogInfo)equipmentTypes[i].NewTypeCommand("CatalogInfo");
                    break;
                }
            }

            // No matching type, or a match without a CatalogInfo command, ends the run with
            // NotSupport. NotSupport overwrites whatever code was stored before.
            if (catalogInfo == null)
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★CatalogInfoComponent生成できない為終了");
                _result = ResultType.NotSupport;

                return;
            }
            HdrInfoData hdrInfo = null;
            // HdrInfo retry loop. Progress is 20 plus the same integer share as the GetInfo loop,
            // for example 24, 28, 32 and 36 with retryFrequency 3. The three POS terminal errors
            // stop retrying like Ok does, and CheckResult then maps each one to its own
            // ResultType.
            for (int i = 0; i < 1 + retryFrequency; i++)
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, string.Concat("HdrInfo ループ:", i));
                //進捗報告
                this.ReportProgress(20 + ((20 / (retryFrequency + 2)) * (i + 1)));

                if (CheckCancel(ref e))
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★キャンセルの為終了");
                    return;
                }

                // The display and catalog names passed here are the ones possibly rewritten above,
                // including any RS485 suffix and a reassigned IND_ catalog name.
                hdrInfo = catalogInfo.GetHdrInfo(httpConn, getInfoData.Item.DispCatalogName, getInfoData.Item.CatalogName, null, null);

                if (hdrInfo.Result == CatalogInfoCallCgiResult.Ok ||
                    hdrInfo.Result == CatalogInfoCallCgiResult.POSTerminalUnregisteredErr ||
                    hdrInfo.Result == CatalogInfoCallCgiResult.POSTerminalMatchErr ||
                    hdrInfo.Result == CatalogInfoCallCgiResult.POSTerminalInvalidErr)
                {
                    break;
                }

                if (CheckCancel(ref e))
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★キャンセルの為終了");
                    return;
                }

                System.Threading.Thread.Sleep(waitintTime);
            }

            if (hdrInfo == null)
            {
                throw new ArgumentNullException("hdrInfo");
            }

            // A failure here ends the run before any other catalog query is sent, so SummerInfo
            // and the later stages are never requested.
            if (!CheckResult(hdrInfo.Result, ref e))
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★HdrInfo取得失敗の為終了");
                return;
            }

            //進捗報告
            this.ReportProgress(40);

            SummerInfoData summerInfo = null;
            // SummerInfo retry loop. It reports 40 plus 10 / (retryFrequency + 2) per attempt, for
            // example 42, 44, 46 and 48 with retryFrequency 3. Only Ok stops it early, and
            // CheckResult decides after the loop.
            for (int i = 0; i < 1 + retryFrequency; i++)
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, string.Concat("SummerInfo ループ:", i));
                //進捗報告
                this.ReportProgress(40 + ((10 / (retryFrequency + 2)) * (i + 1)));

                if (CheckCancel(ref e))
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★キャンセルの為終了");
                    return;
                }

                summerInfo = catalogInfo.GetSummerInfo(httpConn);

                if (summerInfo.Result == CatalogInfoCallCgiResult.Ok)
                {
                    break;
                }

                if (CheckCancel(ref e))
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★キャンセルの為終了");
                    return;
                }

                System.Threading.Thread.Sleep(waitintTime);
            }

            if (summerInfo == null)
            {
                throw new ArgumentNullException("summerInfo");
            }

            if (!CheckResult(summerInfo.Result, ref e))
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★サマータイム情報取得失敗の為終了");
                return;
            }

            //進捗報告
            this.ReportProgress(50);

            TerminalInfoData terminalInfo = null;
            // TerminalInfo retry loop. It reports between 50 and 60, and a final failure ends the
            // run through CheckResult; for example TerminalErr becomes ResultType.TerminalError.
            for (int i = 0; i < 1 + retryFrequency; i++)
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, string.Concat("terminalInfo ループ:", i));
                //進捗報告
                this.ReportProgress(50 + ((10 / (retryFrequency + 2)) * (i + 1)));

                if (CheckCancel(ref e))
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★キャンセルの為終了");
                    return;
                }

                terminalInfo = catalogInfo.GetTerminalInfo(httpConn);

                if (terminalInfo.Result == CatalogInfoCallCgiResult.Ok)
                {
                    break;
                }

                if (CheckCancel(ref e))
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★キャンセルの為終了");
                    return;
                }

                System.Threading.Thread.Sleep(waitintTime);
            }

            if (terminalInfo == null)
            {
                throw new ArgumentNullException("terminalInfo");
            }

            if (!CheckResult(terminalInfo.Result, ref e))
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★端子アラーム情報取得失敗の為終了");
                return;
            }

            ServerNodeInfoData svrInfo = null;

            // NodeInfo is retried like the other queries but reports no progress. Its final result
            // is never passed to CheckResult, so a failed svrInfo is still stored in the catalog
            // information.
            for (int i = 0; i < 1 + retryFrequency; i++)
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, string.Concat("svrInfo ループ:", i));

                if (CheckCancel(ref e))
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★キャンセルの為終了");
                    return;
                }

                svrInfo = catalogInfo.GetNodeInfo(httpConn);

                if (svrInfo.Result == CatalogInfoCallCgiResult.Ok)
                {
                    break;
                }

                if (CheckCancel(ref e))
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★キャンセルの為終了");
                    return;
                }

                System.Threading.Thread.Sleep(waitintTime);
            }

            if (svrInfo == null)
            {
                throw new ArgumentNullException("svrInfo");
            }

            //取得処理
            NetworkMicInfoData networkMicInfo = null;
            // Network microphone info is handled the same way as NodeInfo: it is retried and
            // null-checked, then passed on whatever its Result is.
            for (int i = 0; i < 1 + retryFrequency; i++)
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, string.Concat("networkMicInfo ループ:", i));

                if (CheckCancel(ref e))
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★キャンセルの為終了");
                    return;
                }

                networkMicInfo = catalogInfo.GetNetworkMicInfo(httpConn, null);

                if (networkMicInfo.Result == CatalogInfoCallCgiResult.Ok)
                {
                    break;
                }

                if (CheckCancel(ref e))
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★キャンセルの為終了");
                    return;
                }

                System.Threading.Thread.Sleep(waitintTime);

            }

            if (networkMicInfo == null)
            {
                throw new ArgumentNullException("networkMicInfo");
            }

            //進捗報告
            this.ReportProgress(60);

            // Camera entries under a recorder are adjusted in place inside hdrInfo.Items. All
            // other hardware types skip this stage and go straight to the final cancel check.
            if (_equipmentType == EquipmentHardwareType.RECORDER)
            {
                // AddType, including its aliases Setting and Setup, processes every camera entry.
                // Any other edit type processes the entries only when the stored display name
                // equals the one the device reported.
                if (_editType == EditType.AddType)
                {
                    //カメラ情報の設定
                    int j = 0;
                    foreach (HdrInfoItem item in hdrInfo.Items)
                    {
                        // Progress is 60 plus 30 / (count + 2) per camera. Four cameras give a
                        // share of 5, so 65, 70, 75 and 80. With 29 or more cameras the share is
                        // 0, and progress stays at 60.
                        if (CheckCancel(ref e))
                        {
                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★キャンセルの為終了");
                            return;
                        }

                        //進捗報告
                        this.ReportProgress(60 + (30 / (hdrInfo.Items.Count + 2)) * (j + 1));

                        j++;

                        // Only entries still marked "other" are touched, and only when the display
                        // name has one of five fixed prefixes. Those entries become
                        // CAPABILITY_CAMERA, and revert to "other" when capability data says they
                        // are not cameras.
                        if (item.CatalogName.Equals("other"))
                        {
                            if (item.DispCatalogName.StartsWith("DG-") ||
                                item.DispCatalogName.StartsWith("WV-") ||
                                item.DispCatalogName.StartsWith("BB-") ||
                                item.DispCatalogName.StartsWith("**-") ||
                                item.DispCatalogName.StartsWith("i-PRO"))
                            //DG,WV等で始まる文字列の場合
                            {
                                item.CatalogName = "CAPABILITY_CAMERA";
                                if (_defaultGetTarget == GetTarget.Camera)
                                {
                                    // Capability data is fetched only when the caller asked for
                                    // camera-based defaults. Otherwise the entry stays
                                    // CAPABILITY_CAMERA without any query to the camera.
                                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork レコーダー下カメラのCapability情報取得開始");
                                    // Opens a direct connection to the camera with the address,
                                    // port, credentials, SSL and authentication reported by the
                                    // recorder. It never goes through the proxy.
                                    HttpConnection httpConnForCapability = new HttpConnection(item.IPAddress, item.Port
                                                        , null, 0, false, item.UserId, item.Password, item.Ssl, item.Authentication);
                                    //findEquipTypes規格外品番でその場限りの物を追加する処理
                                    if (CapabilityInfoCommon.ExistCapabilityInfo(item.DispCatalogName) &&
                                        checkRS485Camera(item.DispCatalogName) == false &&
                                        !CheckSpecialDispCatalogName(item, httpConnForCapability))
                                    {
                                        if (!CapabilityInfoCommon.CheckCamera(item.DispCatalogName, item.Version))
                                        {
                                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★Capability情報がカメラ以外の為終了");
                                            item.CatalogName = "other";
                                        }
                                    }
                                    else if (FishEyeCameraManager.Instance.Is5mFisheyeCamera(item.DispCatalogName)) //下記関数で判定不可の為、ここで判定
                                    {
                                        APLog.PrintEx("※※※", APLog.LogLevel.TRACE, "5M全方位カメラ用暫定処理");
                                    }
                                    else
                                    {
                                        // A fetch that is not Ok leaves the entry as
                                        // CAPABILITY_CAMERA with nothing registered. A camera that
                                        // fails the pan-tilt or compression check is handled the
                                        // same way.
                                        CapabilityInfoItem capabilityInfo = CapabilityCgiSender.Send(httpConnForCapability);
                                        //capabilityInfoがnullの場合は、登録が出来るがカメラ情報の手動登帳ができてしまう為、エラーにすることにした。
                                        if (capabilityInfo.Result == CapabilityCgiResult.Ok)
                                        {
                                            if (!CapabilityInfoCommon.CheckCamera(capabilityInfo.ConvertedData))
                                            {
                                                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★Capability情報がカメラ以外の為終了");
                                                item.CatalogName = "other";
                                            }
                                            else if (CapabilityInfoCommon.CheckDefaultPanTiltType(capabilityInfo.ConvertedData) &&
                                                CapabilityInfoCommon.CheckDefaultCompressType(capabilityInfo.ConvertedData))
                                            {
                                                if (checkRS485Camera(item.DispCatalogName) == true && capabilityInfo.Data.Contains(GetRS485CapabilityCondition))
                                                {
                                                    item.DispCatalogName += GetRS485CamCatalogNameSub;
                                                }
                                                CapabilityInfoManager.Instance.AddTemp(item.DispCatalogName, item.Version, capabilityInfo.Data);
                                            }
                                        }
                                        //findEquipTypes規格外品番でその場限りの物を追加する処理_ここまで
                                    }
                                }
                                //変更_FishEye_ここから
                                //問題切り分け用
                                //レコーダー追加を行う機材がNV200の場合、カメラ種別を再抽出する

                                if (getInfoData.Item.CatalogName == "ND400" ||
                                    getInfoData.Item.CatalogName == "NV200" ||
                                    NxSeriesCommon.IsNxSeries(getInfoData.Item.CatalogName))
                                {
                                    //全天球かどうか判定する
                                    if (CapabilityInfoCommon.ExistCapabilityInfo(item.DispCatalogName) &&
                                        CapabilityInfoCommon.CheckCamera(item.DispCatalogName, item.Version))
                                    {
                                        //変更_FishEye
                                        //全方位かどうかを判定する
                                        if (CapabilityInfoCommon.CheckFishEyeFunction(item.DispCatalogName, item.Version))
                                        {
                                            // This block is reached for recorders whose catalog
                                            // name is one of two fixed names or belongs to the Nx
                                            // series. A camera with stored capability data is
                                            // reclassified here: fisheye first, then multisensor,
                                            // then 4K2K. The reclassification runs whether or not
                                            // a capability fetch happened above.
                                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★Capability情報が全方位カメラの為終了");
                                            item.CatalogName = "FISHEYE_CAMERA";
                                        }
                                        //変更_MultiSensor
                                        else if (MultiSensorCameraCommon.IsMultiSensorCamera(item.DispCatalogName)) //マルチセンサーカメラ判定
                                        {
                                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★Capability情報がマルチセンサーカメラの為終了");
                                            item.CatalogName = "MULTISENSOR_CAMERA";
                                        }
                                        else if (CapabilityInfoCommon.Check4K2KCameraFunction(item.DispCatalogName, item.Version))
                                        {
                                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★Capability情報が4K2Kカメラの為終了");
                                            item.CatalogName = "CAMERA_4K2K";
                                        }
                                    }
                                }
                                //変更_FishEye_ここまで
                            }
                        }
                    }//foreach (HdrInfoItem item in hdrInfo.Items)
                }
                else
                {
                    //カメラ情報の更新
                    if (_datEquipmentInfo.DispCatalogName.Equals(getInfoData.Item.DispCatalogName))
                    {
                        // Update path: the entries are processed only because the stored and
                        // reported display names match. With a mismatch, hdrInfo items keep the
                        // catalog names the device sent.
                        int j = 0;
                        foreach (HdrInfoItem item in hdrInfo.Items)
                        {
                            if (CheckCancel(ref e))
                            {
                                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★キャンセルの為終了");
                                return;
                            }
                            //進捗報告
                            this.ReportProgress(60 + (30 / (hdrInfo.Items.Count + 2)) * (j + 1));

                            j++;
                            //まだ、編集済みでないかどうか判定する
                            if (item.CatalogName.Equals("other"))
                            {
                                if (item.DispCatalogName.StartsWith("DG-") ||
                                    item.DispCatalogName.StartsWith("WV-") ||
                                    item.DispCatalogName.StartsWith("BB-") ||
                                    item.DispCatalogName.StartsWith("**-") ||
                                    item.DispCatalogName.StartsWith("i-PRO"))
                                //DG,WVで始まる文字列か判断する
                                {
                                    item.CatalogName = "CAPABILITY_CAMERA";
                                    // A camera already stored on the same channel with the same IP
                                    // address and display name is refreshed only if its stored
                                    // GetTarget is 2, the value of GetTarget.Capability. A new or
                                    // changed camera is refreshed only when the default target is
                                    // Camera. A stored match with any other GetTarget is not
                                    // fetched, even with a Camera default.
                                    if (_datEquipmentInfo.CameraList.ContainsKey((int)item.Channel) &&
                                       _datEquipmentInfo.CameraList[(int)item.Channel].IPAddress.Equals(item.IPAddress) &&
                                       _datEquipmentInfo.CameraList[(int)item.Channel].DispCatalogName.Equals(item.DispCatalogName))
                                    {
                                        if (_datEquipmentInfo.CameraList[(int)item.Channel].GetTarget == 2)
                                        {
                                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork レコーダー下カメラのCapability情報取得開始");
                                            HttpConnection httpConnForCapability = new HttpConnection(item.IPAddress, item.Port
                                                                , null, 0, false, item.UserId, item.Password, item.Ssl, item.Authentication);
                                            //findEquipTypes規格外品番を追加する処理
                                            if (CapabilityInfoCommon.ExistCapabilityInfo(item.DispCatalogName) &&
                                                checkRS485Camera(item.DispCatalogName) == false &&
                                                !CheckSpecialDispCatalogName(item, httpConnForCapability))
                                            {
                                                if (!CapabilityInfoCommon.CheckCamera(item.DispCatalogName, item.Version))
                                                {
                                                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★Capability情報がカメラ以外の為終了");
                                                    item.CatalogName = "other";
                                                }
                                            }
                                            else if (FishEyeCameraManager.Instance.Is5mFisheyeCamera(item.DispCatalogName)) //下記関数で判定不可の為、ここで判定
                                            {
                                                APLog.PrintEx("※※※", APLog.LogLevel.TRACE, "5M全方位カメラ用暫定処理");
                                            }
                                            else
                                            {
                                                CapabilityInfoItem capabilityInfo = CapabilityCgiSender.Send(httpConnForCapability);
                                                //capabilityInfoがnullの場合は、登録が出来るがカメラ情報の手動登帳ができてしまう為、エラーにすることにした。
                                                if (capabilityInfo.Result == CapabilityCgiResult.Ok)
                                                {
                                                    if (!CapabilityInfoCommon.CheckCamera(capabilityInfo.ConvertedData))
                                                    {
                                                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★Capability情報がカメラ以外の為終了");
                                                        item.CatalogName = "other";
                                                    }
                                                    else if (CapabilityInfoCommon.CheckDefaultPanTiltType(capabilityInfo.ConvertedData) &&
                                                        CapabilityInfoCommon.CheckDefaultCompressType(capabilityInfo.ConvertedData))
                                                    {
                                                        if (checkRS485Camera(item.DispCatalogName) == true && capabilityInfo.Data.Contains(GetRS485CapabilityCondition))
                                                        {
                                                            item.DispCatalogName += GetRS485CamCatalogNameSub;
                                                        }
                                                        CapabilityInfoManager.Instance.AddTemp(item.DispCatalogName, item.Version, capabilityInfo.Data);
                                                    }
                                                }
                                                //findEquipTypes規格外品番を追加する処理。
                                            }
                                        }
                                    }
                                    else if (_defaultGetTarget == GetTarget.Camera)
                                    {
                                        // This branch covers cameras that are new or changed on
                                        // their channel. They follow the same rules as in the
                                        // AddType path.
                                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork レコーダー下カメラのCapability情報取得開始");
                                        HttpConnection httpConnForCapability = new HttpConnection(item.IPAddress, item.Port
                                                            , null, 0, false, item.UserId, item.Password, item.Ssl, item.Authentication);
                                        //findEquipTypes規格外品番を追加する処理。
                                        if (CapabilityInfoCommon.ExistCapabilityInfo(item.DispCatalogName) &&
                                            checkRS485Camera(item.DispCatalogName) == false &&
                                            !CheckSpecialDispCatalogName(item, httpConnForCapability))
                                        {
                                            if (!CapabilityInfoCommon.CheckCamera(item.DispCatalogName, item.Version))
                                            {
                                                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★Capability情報がカメラ以外の為終了");
                                                item.CatalogName = "other";
                                            }
                                        }
                                        else if (FishEyeCameraManager.Instance.Is5mFisheyeCamera(item.DispCatalogName)) //下記関数で判定不可の為、ここで判定
                                        {
                                            APLog.PrintEx("※※※", APLog.LogLevel.TRACE, "5M全方位カメラ用暫定処理");
                                        }
                                        else
                                        {
                                            CapabilityInfoItem capabilityInfo = CapabilityCgiSender.Send(httpConnForCapability);
                                            //capabilityInfoがnullの場合は、登録が出来るがカメラ情報の手動登帳ができてしまう為、エラーにすることにした。
                                            if (capabilityInfo.Result == CapabilityCgiResult.Ok)
                                            {
                                                if (!CapabilityInfoCommon.CheckCamera(capabilityInfo.ConvertedData))
                                                {
                                                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★Capability情報がカメラ以外の為終了");
                                                    item.CatalogName = "other";
                                                }
                                                else if (CapabilityInfoCommon.CheckDefaultPanTiltType(capabilityInfo.ConvertedData) &&
                                                    CapabilityInfoCommon.CheckDefaultCompressType(capabilityInfo.ConvertedData))
                                                {
                                                    if (checkRS485Camera(item.DispCatalogName) == true && capabilityInfo.Data.Contains(GetRS485CapabilityCondition))
                                                    {
                                                        item.DispCatalogName += GetRS485CamCatalogNameSub;
                                                    }
                                                    CapabilityInfoManager.Instance.AddTemp(item.DispCatalogName, item.Version, capabilityInfo.Data);
                                                }
                                            }
                                            //findEquipTypes規格外品番を追加する処理。_ここまで
                                        }
                                    }
                                    //変更_FishEye_ここから

                                    //問題切り分け用
                                    //レコーダー追加を行う機材がNV200の場合、カメラ種別を再抽出する
                                    if (getInfoData.Item.CatalogName == "ND400" ||
                                        getInfoData.Item.CatalogName == "NV200" ||
                                        NxSeriesCommon.IsNxSeries(getInfoData.Item.CatalogName))
                                    {
                                        // Same reclassification as in the AddType path. It is
                                        // applied to every capability camera here, whether or not
                                        // a fetch ran above.
                                        if (CapabilityInfoCommon.ExistCapabilityInfo(item.DispCatalogName) &&
                                            CapabilityInfoCommon.CheckCamera(item.DispCatalogName, item.Version))
                                        {
                                            //全方位かどうかを判定する
                                            if (CapabilityInfoCommon.CheckFishEyeFunction(item.DispCatalogName, item.Version))
                                            {
                                                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★Capability情報が全方位カメラの為終了");
                                                item.CatalogName = "FISHEYE_CAMERA";
                                            }
                                            //変更_MultiSensor
                                            else if (MultiSensorCameraCommon.IsMultiSensorCamera(item.DispCatalogName)) //マルチセンサーカメラ判定
                                            {
                                                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★Capability情報がマルチセンサーカメラの為終了");
                                                item.CatalogName = "MULTISENSOR_CAMERA";
                                            }
                                            else if (CapabilityInfoCommon.Check4K2KCameraFunction(item.DispCatalogName, item.Version))
                                            {
                                                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★Capability情報が4K2Kカメラの為終了");
                                                item.CatalogName = "CAMERA_4K2K";
                                            }
                                        }
                                    }
                                    //変更_FishEye_ここまで
                                }
                            }

                        }
                    }
                }//if (_editType == EditType.AddType)
            }

            // Last cancel check before the result is built, so a cancel during the camera stage
            // leaves no catalog information.
            if (CheckCancel(ref e))
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★キャンセルの為終了");
                return;
            }

            //進捗報告
            this.ReportProgress(90);

            // All stage results are combined, and terminalInfo contributes both of its item lists.
            // Within this handler, this is the only assignment that publishes catalog information.
            _equipmentCatalogInfo = new EquipmentCatalogInfo(getInfoData.Item, hdrInfo.Items, summerInfo.Item, terminalInfo.Items, terminalInfo.ItemsOver64, svrInfo, networkMicInfo, null);

            //進捗報告
            this.ReportProgress(100);

            // Ok is stored only after every checked stage has succeeded and the catalog
            // information has been assigned.
            _result = ResultType.Ok;
        }

        /// <summary>
        /// バックグラウンド処理（機器追加一括登録処理向け）
        /// </summary>
        /// <param name="sender">呼出し元オブジェクト</param>
        /// <param name="e">バックグラウンド処理イベント</param>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            //変更_SystemVersionUP_20120313（L版実装）_ここから
            ProductType.Instance.Load();
            //変更_SystemVersionUP_20120313（L版実装）_ここまで

            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork");
            // bw_DoWork runs the same pipeline as workProgressDialog_DoWork, on the worker started
            // by the BackgroundWorker overload. Progress goes straight to _bw, and cancellation is
            // read through CheckCancel2.
            _result = ResultType.NG;
            int retryFrequency = ConstantManager.Instance.GetAsInt("EquipmentCatalogRetryFrequency");
            int waitintTime = ConstantManager.Instance.GetAsInt("EquipmentCatalogRetryWaitintTime");

            // The connection uses _ssl and _authentication as they stand, because the overload
            // that starts this handler does not assign them.
            HttpConnection httpConn = new HttpConnection(_hostName, _port
                                                        , _proxyHostName, _proxyPort, _useProxy, _equipmentLoginId, _equipmentLoginPass, _ssl, _authentication);
            // Cleared under the shared lock, as in the dialog handler, so a reader sees null until
            // this run completes successfully.
            lock (_syncRoot)
            {
                _equipmentCatalogInfo = null;
            }

            //進捗報告
            int progressPercentage = 0;

            GetInfoData getInfoData = null;
            //変更_セキュアデバイス対応_20120907(L版実装) ここから
            RegistKeyInfoMain registkeyInfo = LicenceKeyManage.Instance.RegistKeyInfoMainRegisted;
            //セキュアデバイス(カテゴリ3)でオプションキーを登録していない場合
            if (registkeyInfo.Category == 3 &&
                !(ConstantManager.OptionList.Contains(LicenceKeyManage.OptionFunction.AXF900Individual)))
            {
                //進捗報告
                progressPercentage = 20;
                this._bw.ReportProgress(progressPercentage);
                //セキュアデバイスの場合は全方位以外登録不可
                getInfoData = new GetInfoData(CatalogInfoCallCgiResult.HttpConnectionError, null);
                // Same restriction as in the dialog handler. Without the option key, a secure
                // device can be identified only through the recorder UserEvAPI client, and only
                // when an install language is set.
                for (int i = 0; i < 1 + retryFrequency; i++)
                {
                    //進捗報告
                    progressPercentage = (20 / (retryFrequency + 2)) * (i + 1);
                    this._bw.ReportProgress(progressPercentage);

                    // CheckCancel2 reads _bw.CancellationPending. On a cancel it sets e.Cancel, so
                    // RunWorkerCompleted reports Cancelled, and _result stays NG.
                    if (CheckCancel2(ref e))
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork[ASR500] ★キャンセルの為終了");
                        return;
                    }

                    //40- 記録モード
                    //セキュアデバイス対応品用IDの計算を行う為に、デバイスパスワードと
                    //ＭＡＣアドレスを取得する必要がある為、機種名だけは一意で取得する。
                    if (getInstallLanguage() != "")
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork[ASR500]");
                            // Non-recorder types leave getInfoData as HttpConnectionError, so this
                            // loop only sleeps for them.
                            if (_equipmentType == EquipmentHardwareType.RECORDER)
                            {
                                UserEvAPI api = new UserEvAPI();
                                api.IPAddr = _hostName;
                                api.Port = (ushort)_port;
                                api.UserName = _equipmentLoginId;
                                api.Password = SecureStringConverter.Decode(_equipmentLoginPass);

                                if (api.Open() == 0)
                                {
                                    ASM970.Lib.EvApi.ServerInfo info = api.GetServerInfo();
                                    api.Close();

                                    if (info != null)
                                    {
                                        GetInfoItem item = new GetInfoItem(info.ServerSerial, "WV-ASR500", "1.00", "1.00");
                                        getInfoData = new GetInfoData(CatalogInfoCallCgiResult.Ok, item);
                                    }
                                }

                                if (getInfoData.Result == CatalogInfoCallCgiResult.Ok)
                                {
                                    break;
                                }

                                if (CheckCancel2(ref e))
                                {
                                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork[ASR500] ★キャンセルの為終了");
                                    return;
                                }
                            }
                    }
                    //40-
                    System.Threading.Thread.Sleep(waitintTime);
                }
            }
            else
            {
                //規定回数分繰り返しGetInfo()で取得行う。
                for (int i = 0; i < 1 + retryFrequency; i++)
                {
                    //進捗報告
                    progressPercentage = (20 / (retryFrequency + 2)) * (i + 1);
                    this._bw.ReportProgress(progressPercentage);

                    if (CheckCancel2(ref e))
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★キャンセルの為終了");
                        return;
                    }

                    getInfoData = GetInfoCgiSender.SendGetInfoCgi(httpConn, _equipmentType);
                    // An Ok reply still goes through the secure-device check below. A model other
                    // than the allowed catalog name is rejected with AccessDeniedError, and the
                    // handler returns without setting e.Cancel.
                    if (getInfoData.Result == CatalogInfoCallCgiResult.Ok)
                    {
                        //セキュアデバイスでオプションキーを登録している場合
                        if ((registkeyInfo.Category == 3) &&
                            ConstantManager.OptionList.Contains(LicenceKeyManage.OptionFunction.AXF900Individual) &&
                            (getInfoData.Item.CatalogName != "ASF900"))
                        {
                            getInfoData.Result = CatalogInfoCallCgiResult.AccessDeniedError;
                            //オプション登録不能の為終了
                            return;
                        }
                        else
                        {
                            break;
                        }
                    }
                    else if (getInfoData.Result == CatalogInfoCallCgiResult.AccessDeniedError ||
                        getInfoData.Result == CatalogInfoCallCgiResult.PreviousModelDLError ||
                        getInfoData.Result == CatalogInfoCallCgiResult.UnauthorizedError ||
                        getInfoData.Result == CatalogInfoCallCgiResult.AuthenticationErr)
                    {
                        break;
                    }

                    if (CheckCancel2(ref e))
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★キャンセルの為終了");
                        return;
                    }

                    // These are the same recorder-only second request and stop conditions as in
                    // the dialog handler.
                    if (_equipmentType == EquipmentHardwareType.RECORDER)
                    {
                        // This is the second request in the same iteration, with no wait.
                        getInfoData = GetInfoCgiSender.SendGetInfoCgi(httpConn, _equipmentType);
                        if (getInfoData.Result == CatalogInfoCallCgiResult.Ok ||
                            getInfoData.Result == CatalogInfoCallCgiResult.AccessDeniedError ||
                            getInfoData.Result == CatalogInfoCallCgiResult.PreviousModelDLError ||
                            getInfoData.Result == CatalogInfoCallCgiResult.UnauthorizedError ||
                            getInfoData.Result == CatalogInfoCallCgiResult.AuthenticationErr)
                        {
                            break;
                        }
                        if (CheckCancel2(ref e))
                        {
                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★キャンセルの為終了");
                            return;
                        }
                    }
                    //40- 記録モード
                    //セキュアデバイス対応品用IDの計算を行う為に、デバイスパスワードと
                    //ＭＡＣアドレスを取得する必要がある為、機種名だけは一意で取得する。
                    if (getInstallLanguage() != "" && getInfoData.Result != CatalogInfoCallCgiResult.Ok)
                    {
                        // Recorder fallback: the LibVIAPILight client is tried first when the
                        // VIConnection option is licensed, and the UserEvAPI client after it. It
                        // runs only with an install language set and a non-Ok result.
                        if (_equipmentType == EquipmentHardwareType.RECORDER)
                        {
                            //識別コード機能_バージョンチェック追加_2014/3/12 ここから
                            if (ConstantManager.OptionList.Contains(LicenceKeyManage.OptionFunction.VIConnection))
                            {
                                //V1.18までは、(Cgiでのアクセスとなる為、近クロ機能も含む)
                                ASM970.Lib.VIApi.LibVIAPILight apiV = new ASM970.Lib.VIApi.LibVIAPILight();
                                apiV.IPAddr = _hostName;
                                apiV.Port = (ushort)_port;
                                apiV.UserName = _equipmentLoginId;
                                apiV.Password = SecureStringConverter.Decode(_equipmentLoginPass);
                                // apiV is closed and disposed after a successful Open, else disposed.
                                if (apiV.Open() == 0)
                                {
                                    ASM970.Lib.VIApi.ServerInfo info = apiV.GetServerInfo();
                                    apiV.Close();
                                    apiV.Dispose();
                                    apiV = null;
                                    if (info != null)
                                    {
                                        // VIサーバーのバージョンチェック
                                        // Version : 6.2.18.1 （WV-ASM920Vの場合、これ以降のバージョンで動作する）
                                        string version = info.Version;
                                        string[] verNum = version.Split('.');
                                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ：VI Version = " + version);
                                        //WV-ASM920Vの場合
                                        int[] verDef = new int[4] { 6, 2, 18, 1 };

                                        //バージョン不正：文字列長が合わない場合
                                        int pos = 0;
                                        // A version with any other number of parts is rejected as
                                        // BadVersion without comparing, and is not retried.
                                        if (verNum.Length != verDef.Length)
                                        {
                                            _result = ResultType.BadVersion;
                                            return;
                                        }

                                        //バージョンの比較
                                        //Value1.Value2.Value3.Value4の値をチェックして、規定値を超える値があるか判断する
                                        for (pos = 0; pos < verDef.Length; pos++)
                                        {
                                            //バージョン判定
                                            //規定値超過 = 無条件でOK
                                            int val = 0;
                                            // Non-numeric parts are skipped, so they neither
                                            // accept nor reject. A non-numeric last part after
                                            // equal parts ends the loop with pos at 4, which
                                            // rejects.
                                            if (int.TryParse(verNum[pos], out val))
                                            {
                                                if (val > verDef[pos] || (pos == verDef.Length - 1 && val == verDef[pos]))
                                                {
                                                    break;
                                                }
                                                if (val < verDef[pos])
                                                {
                                                    pos = verDef.Length;
                                                    break;
                                                }
                                            }
                                        }

                                        if (pos >= verDef.Length)
                                        {
                                            //バージョン不正：前方一致でバージョンが合わない場合
                                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★VIサーバーのバージョン不正の為終了");
                                            _result = ResultType.BadVersion;
                                            return;
                                        }
                                        //MacAddress類似の対応
                                        string wkMac = null;

                                        try
                                        {
                                            // Validation only; an exception here or from the
                                            // Substring calls below returns BadVersion.
                                            System.Net.NetworkInformation.PhysicalAddress.Parse(info.ServerSerial);

                                            // Produces the serial cut into six two-character
                                            // groups joined by '-'. The X2 format has no effect on
                                            // these string slices.
                                            wkMac = String.Format("{0:X2}-{1:X2}-{2:X2}-{3:X2}-{4:X2}-{5:X2}",
                                                info.ServerSerial.Substring(0, 2),
                                                info.ServerSerial.Substring(2, 2),
                                                info.ServerSerial.Substring(4, 2),
                                                info.ServerSerial.Substring(6, 2),
                                                info.ServerSerial.Substring(8, 2),
                                                info.ServerSerial.Substring(10, 2));
                                        }

                                        catch (Exception)
                                        {
                                            //バージョン不正：MacAddress書式が異常
                                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★VIサーバーのMACアドレス不正の為終了 mac=" + info.ServerSerial);
                                            // BadVersion here covers a malformed serial, not only
                                            // an old version.
                                            _result = ResultType.BadVersion;
                                            return;
                                        }


                                        // The formatted serial becomes the item's identifying
                                        // value, and the attempt counts as Ok.
                                        GetInfoItem item = new GetInfoItem(wkMac, "VideoInsight IP Server", "1.00", "1.00");
                                        getInfoData = new GetInfoData(CatalogInfoCallCgiResult.Ok, item);
                                    }
                                }
                                else
                                {
                                    // After a failed Open only Dispose is called; getInfoData
                                    // keeps the CGI result.
                                    apiV.Dispose();
                                }
                                if (getInfoData.Result == CatalogInfoCallCgiResult.Ok ||
                                    getInfoData.Result == CatalogInfoCallCgiResult.AccessDeniedError ||
                                    getInfoData.Result == CatalogInfoCallCgiResult.PreviousModelDLError ||
                                    getInfoData.Result == CatalogInfoCallCgiResult.UnauthorizedError ||
                                    getInfoData.Result == CatalogInfoCallCgiResult.AuthenticationErr)
                                {
                                    break;
                                }

                                if (CheckCancel2(ref e))
                                {
                                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★キャンセルの為終了");
                                    return;
                                }
                            }
                            //識別コード機能_バージョンチェック追加_2014/3/12 ここまで

                            UserEvAPI api = new UserEvAPI();
                            api.IPAddr = _hostName;
                            api.Port = (ushort)_port;
                            api.UserName = _equipmentLoginId;
                            api.Password = SecureStringConverter.Decode(_equipmentLoginPass);
                            // A return value of 0 from Open is success. GetServerInfo then
                            // supplies the serial for the recorder item.
                            if (api.Open() == 0)
                            {
                                ASM970.Lib.EvApi.ServerInfo info = api.GetServerInfo();
                                api.Close();

                                if (info != null)
                                {
                                    GetInfoItem item = new GetInfoItem(info.ServerSerial, "WV-ASR500", "1.00", "1.00");
                                    getInfoData = new GetInfoData(CatalogInfoCallCgiResult.Ok, item);
                                }
                            }

                            // If none of these results is reached, the loop sleeps and retries
                            // from the GetInfo CGI request.
                            if (getInfoData.Result == CatalogInfoCallCgiResult.Ok ||
                                getInfoData.Result == CatalogInfoCallCgiResult.AccessDeniedError ||
                                getInfoData.Result == CatalogInfoCallCgiResult.PreviousModelDLError ||
                                getInfoData.Result == CatalogInfoCallCgiResult.UnauthorizedError ||
                                getInfoData.Result == CatalogInfoCallCgiResult.AuthenticationErr)
                            {
                                break;
                            }

                            if (CheckCancel2(ref e))
                            {
                                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★キャンセルの為終了");
                                return;
                            }
                        }
                    }
                    //40-
                    System.Threading.Thread.Sleep(waitintTime);
                }
            }
            //変更_セキュアデバイス対応_20120907(L版実装) ここまで

            // エラーチェック
            if (getInfoData == null)
            {
                // Thrown only when no GetInfo attempt ran. An exception thrown in DoWork reaches
                // RunWorkerCompleted as e.Error.
                throw new ArgumentNullException("getInfoData");
            }

            // Any non-Ok result ends the run with the code CheckResult stores.
            if (!CheckResult(getInfoData.Result, ref e))
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★GetInfo取得失敗の為終了");
                return;
            }

            // An unknown or null catalog name is accepted only for a standalone camera, which is
            // reclassified from capability data below. The BadVersion or NotSupport code already
            // stored is what every early return in this block reports.
            if (!CheckCatalogName(getInfoData.Item))
            {
                //登録時編集問わずに機器基本情報設定ボタン押下後のcapability情報取得処理はカメラ（IND_CAPABILITY_CAMERA）に
                //属しているものに対して行います。
                //一方で履歴追加ボタンによる登録はカメラ以外の機器も対象となることから
                //機器情報取得時のカメラ（IND_CAPABILITY_CAMERA）に属さないカタログ名の判定でのケース分岐で
                //独立カメラを登録しようとした場合はcapabilityの取得処理は行いません。また、DG、WV以外は取得処理は行いません。
                //理由：DG、WVの品番以外に関してはCapability情報を取得しないため。また、現状独立カメラの場合はDG、WVのみの登録が
                //登録が可能。
                if (_equipmentType != EquipmentHardwareType.CAMERA)
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★独立カメラ登録以外の為Capability情報を取得せず終了");
                    return;
                }

                // The display name must start with one of three fixed prefixes or with a
                // ProductType entry plus '-'; otherwise the run ends without capability data.
                if (!getInfoData.Item.DispCatalogName.StartsWith("DG-") &&
                    !getInfoData.Item.DispCatalogName.StartsWith("WV-") &&
                    !getInfoData.Item.DispCatalogName.StartsWith("BB-"))
                {
                    bool hasProductTypePrefix = false;

                    foreach (string productType in ProductType.Instance.ProductTypeCollection())
                    {
                        if (getInfoData.Item.DispCatalogName.StartsWith(productType + "-"))
                        {
                            hasProductTypePrefix = true;
                            break;
                        }
                    }
                    if (hasProductTypePrefix == false)
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★DG,WV品番でない為Capability情報を取得せず終了");
                        //変更_SystemVersionUP_20111110 Capability情報取得に関して、WVだけでなくDGも対象とする。
                        return;
                    }
                }

                // Stored capability data is used when it exists for this name and version and the
                // model is neither on the RS485 list nor a special display name. A model that
                // Is5mFisheyeCamera accepts skips validation, and any other model is fetched from
                // the device.
                if (CapabilityInfoCommon.ExistCapabilityInfo(getInfoData.Item.DispCatalogName, getInfoData.Item.Version) &&
                    checkRS485Camera(getInfoData.Item.DispCatalogName) == false &&
                    !CapabilityInfoManager.Instance.CheckSpecialDispCatalogName(getInfoData.Item.DispCatalogName))
                {
                    if (!CapabilityInfoCommon.CheckCamera(getInfoData.Item.DispCatalogName, getInfoData.Item.Version))
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★Capability情報がカメラ以外の為終了");
                        return;
                    }
                    if (!CapabilityInfoCommon.CheckDefaultPanTiltType(getInfoData.Item.DispCatalogName, getInfoData.Item.Version))
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★Capability情報フォーマット異常(パンチルトタイプ)の為終了");
                        return;
                    }
                    if (!CapabilityInfoCommon.CheckDefaultCompressType(getInfoData.Item.DispCatalogName, getInfoData.Item.Version))
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★Capability情報フォーマット異常(圧縮方式)の為終了");
                        return;
                    }
                }
                else if (FishEyeCameraManager.Instance.Is5mFisheyeCamera(getInfoData.Item.DispCatalogName)) //下記関数で判定不可の為、ここで判定
                {
                    APLog.PrintEx("※※※", APLog.LogLevel.TRACE, "5M全方位カメラ用暫定処理");
                }
                else
                {
                    // A failed fetch or a failed check ends the run; only a model that passes all
                    // checks is registered with AddTemp.
                    CapabilityInfoItem item = CapabilityCgiSender.Send(httpConn);
                    if (item.Result != CapabilityCgiResult.Ok)
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★Capability情報取得失敗の為終了");
                        return;
                    }
                    if (!CapabilityInfoCommon.CheckCamera(item.ConvertedData))
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★Capability情報がカメラ以外の為終了");
                        return;
                    }
                    if (!CapabilityInfoCommon.CheckDefaultPanTiltType(item.ConvertedData))
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★Capability情報フォーマット異常(パンチルトタイプ)の為終了");
                        return;
                    }
                    if (!CapabilityInfoCommon.CheckDefaultCompressType(item.ConvertedData))
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★Capability情報フォーマット異常(圧縮方式)の為終了");
                        return;
                    }
                    // The suffix is applied before AddTemp and before the feature checks, so both
                    // use the suffixed name.
                    if (checkRS485Camera(getInfoData.Item.DispCatalogName) == true && item.Data.Contains(GetRS485CapabilityCondition))
                    {
                        getInfoData.Item.DispCatalogName += GetRS485CamCatalogNameSub;
                    }
                    CapabilityInfoManager.Instance.AddTemp(getInfoData.Item.DispCatalogName, getInfoData.Item.Version, item.Data);
                }

                //全方位確認
                if (CapabilityInfoCommon.CheckFishEyeFunction(getInfoData.Item.DispCatalogName, getInfoData.Item.Version))
                {
                    // The first matching feature decides the catalog name, in the same order as in
                    // the dialog handler.
                    getInfoData.Item.CatalogName = "IND_FISHEYE_CAMERA";
                }
                else if (MultiSensorCameraCommon.IsMultiSensorCamera(getInfoData.Item.DispCatalogName)) //マルチセンサーカメラ判定
                {//カタログ名がIND_CAPABILITY_CAMERAの場合、機器タイプが取得不可能な為、
                 //VIで使用しているMultiCameraの新設のカタログ名を再割り当てする
                    getInfoData.Item.CatalogName = "IND_MULTISENSOR_CAMERA";
                }
                else if (CapabilityInfoCommon.Check4K2KCameraFunction(getInfoData.Item.DispCatalogName, getInfoData.Item.Version))
                {
                    getInfoData.Item.CatalogName = "IND_CAMERA_4K2K";
                }
                else if (CameraSettingManager.Instance.CheckH265Function(getInfoData.Item.DispCatalogName))
                {
                    // The H.265 check uses CameraSettingManager with the display name only, while
                    // the checks before it also pass the version.
                    getInfoData.Item.CatalogName = "IND_H265_CAMERA";
                }
                else
                {
                    //該当がない場合は規定通りにIND_CAPABILITY_CAMERAを使用する
                    getInfoData.Item.CatalogName = "IND_CAPABILITY_CAMERA";
                }

                // The model is now a capability camera, so the BadVersion that CheckCatalogName
                // recorded for its unknown catalog name no longer applies to what follows.
                _result = ResultType.NG;
            }

            //進捗報告
            progressPercentage = 20;
            this._bw.ReportProgress(progressPercentage);

            ICatalogInfo catalogInfo = null;
            // The first equipment type for the hardware key whose CatalogName matches exactly, and
            // which has a CatalogInfo command, supplies the component.
            Collection<EquipmentType> equipmentTypes = EquipmentManager.Instance.FindEquipmentTypeCollection(_equipmentTypeString);
            for (int i = 0; i < equipmentTypes.Count; i++)
            {
                if (equipmentTypes[i].CatalogName == getInfoData.Item.CatalogName && equipmentTypes[i].ContainsTypeCommandName("CatalogInfo"))
                {
                    catalogInfo = (ICatalogInfo)equipmentTypes[i].NewTypeCommand("CatalogInfo");
                    break;
                }
            }

            // Without a component no catalog query can be sent, so the run ends with NotSupport.
            if (catalogInfo == null)
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★CatalogInfoComponent生成できない為終了");
                _result = ResultType.NotSupport;

                return;
            }

            HdrInfoData hdrInfo = null;
            for (int i = 0; i < 1 + retryFrequency; i++)
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, string.Concat("HdrInfo ループ:", i));
                //進捗報告
                progressPercentage = (20 + (20 / (retryFrequency + 2)) * (i + 1));
                this._bw.ReportProgress(progressPercentage);

                if (CheckCancel2(ref e))
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★キャンセルの為終了");
                    return;
                }

                // Each retry sends a new HdrInfo request over the same connection.
                hdrInfo = catalogInfo.GetHdrInfo(httpConn, getInfoData.Item.DispCatalogName, getInfoData.Item.CatalogName, null, null);

                if (hdrInfo.Result == CatalogInfoCallCgiResult.Ok ||
                    hdrInfo.Result == CatalogInfoCallCgiResult.POSTerminalUnregisteredErr ||
                    hdrInfo.Result == CatalogInfoCallCgiResult.POSTerminalMatchErr ||
                    hdrInfo.Result == CatalogInfoCallCgiResult.POSTerminalInvalidErr)
                {
                    break;
                }

                if (CheckCancel2(ref e))
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★キャンセルの為終了");
                    return;
                }

                System.Threading.Thread.Sleep(waitintTime);
            }

            if (hdrInfo == null)
            {
                throw new ArgumentNullException("hdrInfo");
            }

            if (!CheckResult(hdrInfo.Result, ref e))
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★HdrInfo取得失敗の為終了");
                return;
            }

            //進捗報告
            progressPercentage = 40;
            this._bw.ReportProgress(progressPercentage);

            SummerInfoData summerInfo = null;
            // SummerInfo attempts report 40 plus 10 / (retryFrequency + 2) each. With
            // retryFrequency 8 or more the share is 0, so progress stays at 40.
            for (int i = 0; i < 1 + retryFrequency; i++)
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, string.Concat("SummerInfo ループ:", i));
                //進捗報告
                progressPercentage = (40 + (10 / (retryFrequency + 2)) * (i + 1));
                this._bw.ReportProgress(progressPercentage);

                if (CheckCancel2(ref e))
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★キャンセルの為終了");
                    return;
                }

                summerInfo = catalogInfo.GetSummerInfo(httpConn);

                if (summerInfo.Result == CatalogInfoCallCgiResult.Ok)
                {
                    break;
                }

                if (CheckCancel2(ref e))
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★キャンセルの為終了");
                    return;
                }

                System.Threading.Thread.Sleep(waitintTime);
            }

            if (summerInfo == null)
            {
                throw new ArgumentNullException("summerInfo");
            }

            if (!CheckResult(summerInfo.Result, ref e))
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★サマータイム情報取得失敗の為終了");
                return;
            }

            //進捗報告
            progressPercentage = 50;
            this._bw.ReportProgress(progressPercentage);

            TerminalInfoData terminalInfo = null;
            // TerminalInfo is retried until Ok. A final failure is mapped by CheckResult and ends
            // the run.
            for (int i = 0; i < 1 + retryFrequency; i++)
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, string.Concat("terminalInfo ループ:", i));
                //進捗報告
                progressPercentage = (50 + (10 / (retryFrequency + 2)) * (i + 1));
                this._bw.ReportProgress(progressPercentage);

                if (CheckCancel2(ref e))
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★キャンセルの為終了");
                    return;
                }

                terminalInfo = catalogInfo.GetTerminalInfo(httpConn);

                if (terminalInfo.Result == CatalogInfoCallCgiResult.Ok)
                {
                    break;
                }

                if (CheckCancel2(ref e))
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★キャンセルの為終了");
                    return;
                }

                System.Threading.Thread.Sleep(waitintTime);
            }

            if (terminalInfo == null)
            {
                throw new ArgumentNullException("terminalInfo");
            }

            if (!CheckResult(terminalInfo.Result, ref e))
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★端子アラーム情報取得失敗の為終了");
                return;
            }

            ServerNodeInfoData svrInfo = null;

            // NodeInfo is retried but not passed to CheckResult, so a failed result is kept and
            // handed on to the catalog information.
            for (int i = 0; i < 1 + retryFrequency; i++)
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, string.Concat("svrInfo ループ:", i));

                if (CheckCancel2(ref e))
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★キャンセルの為終了");
                    return;
                }

                svrInfo = catalogInfo.GetNodeInfo(httpConn);

                if (svrInfo.Result == CatalogInfoCallCgiResult.Ok)
                {
                    break;
                }

                if (CheckCancel2(ref e))
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★キャンセルの為終了");
                    return;
                }

                System.Threading.Thread.Sleep(waitintTime);
            }

            if (svrInfo == null)
            {
                throw new ArgumentNullException("svrInfo");
            }

            //取得処理
            NetworkMicInfoData networkMicInfo = null;
            // Same handling as NodeInfo: retried, null-checked, and stored whatever its Result is.
            for (int i = 0; i < 1 + retryFrequency; i++)
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, string.Concat("networkMicInfo ループ:", i));

                if (CheckCancel2(ref e))
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★キャンセルの為終了");
                    return;
                }

                networkMicInfo = catalogInfo.GetNetworkMicInfo(httpConn, null);

                if (networkMicInfo.Result == CatalogInfoCallCgiResult.Ok)
                {
                    break;
                }

                if (CheckCancel2(ref e))
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★キャンセルの為終了");
                    return;
                }

                System.Threading.Thread.Sleep(waitintTime);

            }

            // Null only when no attempt ran, which requires 1 + retryFrequency to be 0 or less.
            if (networkMicInfo == null)
            {
                throw new ArgumentNullException("networkMicInfo");
            }

            //進捗報告
            progressPercentage = 60;
            this._bw.ReportProgress(progressPercentage);

            // Only recorders adjust their camera entries; every other hardware type goes straight
            // to the final cancel check.
            if (_equipmentType == EquipmentHardwareType.RECORDER)
            {
                // AddType covers Setting and Setup too. Any other edit type uses the update path
                // below.
                if (_editType == EditType.AddType)
                {
                    //カメラ情報の設定
                    int j = 0;
                    foreach (HdrInfoItem item in hdrInfo.Items)
                    {
                        // A cancel between cameras stops the run, so entries already adjusted are
                        // not published.
                        if (CheckCancel2(ref e))
                        {
                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★キャンセルの為終了");
                            return;
                        }

                        //進捗報告
                        progressPercentage = (60 + (30 / (hdrInfo.Items.Count + 2)) * (j + 1));
                        this._bw.ReportProgress(progressPercentage);

                        j++;

                        // Entries the recorder already classified keep their catalog names. Only
                        // "other" entries with a fixed prefix become CAPABILITY_CAMERA.
                        if (item.CatalogName.Equals("other"))
                        {
                            if (item.DispCatalogName.StartsWith("DG-") ||
                                item.DispCatalogName.StartsWith("WV-") ||
                                item.DispCatalogName.StartsWith("BB-") ||
                                item.DispCatalogName.StartsWith("**-") ||
                                item.DispCatalogName.StartsWith("i-PRO"))
                            //DG,WV等で始まる文字列の場合
                            {
                                item.CatalogName = "CAPABILITY_CAMERA";
                                if (_defaultGetTarget == GetTarget.Camera)
                                {
                                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork レコーダー下カメラのCapability情報取得開始");
                                    // Direct connection to the camera with the settings reported
                                    // by the recorder, bypassing the proxy.
                                    HttpConnection httpConnForCapability = new HttpConnection(item.IPAddress, item.Port
                                                        , null, 0, false, item.UserId, item.Password, item.Ssl, item.Authentication);
                                    //findEquipTypes規格外品番でその場限りの物を追加する処理
                                    if (CapabilityInfoCommon.ExistCapabilityInfo(item.DispCatalogName) &&
                                        checkRS485Camera(item.DispCatalogName) == false &&
                                        !CheckSpecialDispCatalogName(item, httpConnForCapability))
                                    {
                                        if (!CapabilityInfoCommon.CheckCamera(item.DispCatalogName, item.Version))
                                        {
                                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★Capability情報がカメラ以外の為終了");
                                            item.CatalogName = "other";
                                        }
                                    }
                                    else if (FishEyeCameraManager.Instance.Is5mFisheyeCamera(item.DispCatalogName)) //下記関数で判定不可の為、ここで判定
                                    {
                                        APLog.PrintEx("※※※", APLog.LogLevel.TRACE, "5M全方位カメラ用暫定処理");
                                    }
                                    else
                                    {
                                        // A non-Ok fetch leaves the entry as CAPABILITY_CAMERA
                                        // without registering any data.
                                        CapabilityInfoItem capabilityInfo = CapabilityCgiSender.Send(httpConnForCapability);
                                        //capabilityInfoがnullの場合は、登録が出来るがカメラ情報の手動登帳ができてしまう為、エラーにすることにした。
                                        if (capabilityInfo.Result == CapabilityCgiResult.Ok)
                                        {
                                            if (!CapabilityInfoCommon.CheckCamera(capabilityInfo.ConvertedData))
                                            {
                                                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★Capability情報がカメラ以外の為終了");
                                                item.CatalogName = "other";
                                            }
                                            else if (CapabilityInfoCommon.CheckDefaultPanTiltType(capabilityInfo.ConvertedData) &&
                                                CapabilityInfoCommon.CheckDefaultCompressType(capabilityInfo.ConvertedData))
                                            {
                                                if (checkRS485Camera(item.DispCatalogName) == true && capabilityInfo.Data.Contains(GetRS485CapabilityCondition))
                                                {
                                                    item.DispCatalogName += GetRS485CamCatalogNameSub;
                                                }
                                                CapabilityInfoManager.Instance.AddTemp(item.DispCatalogName, item.Version, capabilityInfo.Data);
                                            }
                                        }
                                        //findEquipTypes規格外品番でその場限りの物を追加する処理_ここまで
                                    }
                                }
                                //変更_FishEye_ここから
                                //問題切り分け用
                                //レコーダー追加を行う機材がNV200の場合、カメラ種別を再抽出する
                                if (getInfoData.Item.CatalogName == "ND400" ||
                                    getInfoData.Item.CatalogName == "NV200" ||
                                    NxSeriesCommon.IsNxSeries(getInfoData.Item.CatalogName))
                                {
                                    //全天球かどうか判定する
                                    if (CapabilityInfoCommon.ExistCapabilityInfo(item.DispCatalogName) &&
                                        CapabilityInfoCommon.CheckCamera(item.DispCatalogName, item.Version))
                                    {
                                        //変更_FishEye
                                        //全方位かどうかを判定する
                                        if (CapabilityInfoCommon.CheckFishEyeFunction(item.DispCatalogName, item.Version))
                                        {
                                            // Reclassification for the two fixed recorder catalog
                                            // names and the Nx series: fisheye first, then
                                            // multisensor, then 4K2K.
                                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★Capability情報が全方位カメラの為終了");
                                            item.CatalogName = "FISHEYE_CAMERA";
                                        }
                                        //変更_MultiSensor
                                        else if (MultiSensorCameraCommon.IsMultiSensorCamera(item.DispCatalogName)) //マルチセンサーカメラ判定
                                        {
                                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★Capability情報がマルチセンサーカメラの為終了");
                                            item.CatalogName = "MULTISENSOR_CAMERA";
                                        }
                                        else if (CapabilityInfoCommon.Check4K2KCameraFunction(item.DispCatalogName, item.Version))
                                        {
                                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★Capability情報が4K2Kカメラの為終了");
                                            item.CatalogName = "CAMERA_4K2K";
                                        }
                                    }
                                }
                                //変更_FishEye_ここまで
                            }
                        }
                    }//foreach (HdrInfoItem item in hdrInfo.Items)
                }
                else
                {
                    //カメラ情報の更新
                    if (_datEquipmentInfo.DispCatalogName.Equals(getInfoData.Item.DispCatalogName))
                    {
                        // Reached only when the stored display name equals the reported one;
                        // otherwise no entry is adjusted.
                        int j = 0;
                        foreach (HdrInfoItem item in hdrInfo.Items)
                        {
                            if (CheckCancel2(ref e))
                            {
                                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★キャンセルの為終了");
                                return;
                            }
                            //進捗報告
                            progressPercentage = (60 + (30 / (hdrInfo.Items.Count + 2)) * (j + 1));
                            this._bw.ReportProgress(progressPercentage);

                            j++;
                            //まだ、編集済みでないかどうか判定する
                            if (item.CatalogName.Equals("other"))
                            {
                                if (item.DispCatalogName.StartsWith("DG-") ||
                                    item.DispCatalogName.StartsWith("WV-") ||
                                    item.DispCatalogName.StartsWith("BB-") ||
                                    item.DispCatalogName.StartsWith("**-") ||
                                    item.DispCatalogName.StartsWith("i-PRO"))
                                //DG,WVで始まる文字列か判断する
                                {
                                    item.CatalogName = "CAPABILITY_CAMERA";
                                    // The stored camera must exist on this channel with the same
                                    // IP address and display name to count as unchanged.
                                    if (_datEquipmentInfo.CameraList.ContainsKey((int)item.Channel) &&
                                       _datEquipmentInfo.CameraList[(int)item.Channel].IPAddress.Equals(item.IPAddress) &&
                                       _datEquipmentInfo.CameraList[(int)item.Channel].DispCatalogName.Equals(item.DispCatalogName))
                                    {
                                        // An unchanged camera is refreshed only when its stored
                                        // GetTarget is 2, regardless of the default target.
                                        if (_datEquipmentInfo.CameraList[(int)item.Channel].GetTarget == 2)
                                        {
                                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork レコーダー下カメラのCapability情報取得開始");
                                            HttpConnection httpConnForCapability = new HttpConnection(item.IPAddress, item.Port
                                                                , null, 0, false, item.UserId, item.Password, item.Ssl, item.Authentication);
                                            //findEquipTypes規格外品番を追加する処理
                                            if (CapabilityInfoCommon.ExistCapabilityInfo(item.DispCatalogName) &&
                                                checkRS485Camera(item.DispCatalogName) == false &&
                                                !CheckSpecialDispCatalogName(item, httpConnForCapability))
                                            {
                                                if (!CapabilityInfoCommon.CheckCamera(item.DispCatalogName, item.Version))
                                                {
                                                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★Capability情報がカメラ以外の為終了");
                                                    item.CatalogName = "other";
                                                }
                                            }
                                            else if (FishEyeCameraManager.Instance.Is5mFisheyeCamera(item.DispCatalogName)) //下記関数で判定不可の為、ここで判定
                                            {
                                                APLog.PrintEx("※※※", APLog.LogLevel.TRACE, "5M全方位カメラ用暫定処理");
                                            }
                                            else
                                            {
                                                CapabilityInfoItem capabilityInfo = CapabilityCgiSender.Send(httpConnForCapability);
                                                //capabilityInfoがnullの場合は、登録が出来るがカメラ情報の手動登帳ができてしまう為、エラーにすることにした。
                                                if (capabilityInfo.Result == CapabilityCgiResult.Ok)
                                                {
                                                    if (!CapabilityInfoCommon.CheckCamera(capabilityInfo.ConvertedData))
                                                    {
                                                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★Capability情報がカメラ以外の為終了");
                                                        item.CatalogName = "other";
                                                    }
                                                    else if (CapabilityInfoCommon.CheckDefaultPanTiltType(capabilityInfo.ConvertedData) &&
                                                        CapabilityInfoCommon.CheckDefaultCompressType(capabilityInfo.ConvertedData))
                                                    {
                                                        if (checkRS485Camera(item.DispCatalogName) == true && capabilityInfo.Data.Contains(GetRS485CapabilityCondition))
                                                        {
                                                            item.DispCatalogName += GetRS485CamCatalogNameSub;
                                                        }
                                                        CapabilityInfoManager.Instance.AddTemp(item.DispCatalogName, item.Version, capabilityInfo.Data);
                                                    }
                                                }
                                                //findEquipTypes規格外品番を追加する処理。
                                            }
                                        }
                                    }
                                    else if (_defaultGetTarget == GetTarget.Camera)
                                    {
                                        // A new or changed camera is refreshed only when the
                                        // caller asked for camera-based defaults.
                                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork レコーダー下カメラのCapability情報取得開始");
                                        HttpConnection httpConnForCapability = new HttpConnection(item.IPAddress, item.Port
                                                            , null, 0, false, item.UserId, item.Password, item.Ssl, item.Authentication);
                                        //findEquipTypes規格外品番を追加する処理。
                                        if (CapabilityInfoCommon.ExistCapabilityInfo(item.DispCatalogName) &&
                                            checkRS485Camera(item.DispCatalogName) == false &&
                                            !CheckSpecialDispCatalogName(item, httpConnForCapability))
                                        {
                                            if (!CapabilityInfoCommon.CheckCamera(item.DispCatalogName, item.Version))
                                            {
                                                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★Capability情報がカメラ以外の為終了");
                                                item.CatalogName = "other";
                                            }
                                        }
                                        else if (FishEyeCameraManager.Instance.Is5mFisheyeCamera(item.DispCatalogName)) //下記関数で判定不可の為、ここで判定
                                        {
                                            APLog.PrintEx("※※※", APLog.LogLevel.TRACE, "5M全方位カメラ用暫定処理");
                                        }
                                        else
                                        {
                                            CapabilityInfoItem capabilityInfo = CapabilityCgiSender.Send(httpConnForCapability);
                                            //capabilityInfoがnullの場合は、登録が出来るがカメラ情報の手動登帳ができてしまう為、エラーにすることにした。
                                            if (capabilityInfo.Result == CapabilityCgiResult.Ok)
                                            {
                                                if (!CapabilityInfoCommon.CheckCamera(capabilityInfo.ConvertedData))
                                                {
                                                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★Capability情報がカメラ以外の為終了");
                                                    item.CatalogName = "other";
                                                }
                                                else if (CapabilityInfoCommon.CheckDefaultPanTiltType(capabilityInfo.ConvertedData) &&
                                                    CapabilityInfoCommon.CheckDefaultCompressType(capabilityInfo.ConvertedData))
                                                {
                                                    if (checkRS485Camera(item.DispCatalogName) == true && capabilityInfo.Data.Contains(GetRS485CapabilityCondition))
                                                    {
                                                        item.DispCatalogName += GetRS485CamCatalogNameSub;
                                                    }
                                                    CapabilityInfoManager.Instance.AddTemp(item.DispCatalogName, item.Version, capabilityInfo.Data);
                                                }
                                            }
                                            //findEquipTypes規格外品番を追加する処理。_ここまで
                                        }
                                    }
                                    //変更_FishEye_ここから

                                    //問題切り分け用
                                    //レコーダー追加を行う機材がNV200の場合、カメラ種別を再抽出する
                                    if (getInfoData.Item.CatalogName == "ND400" ||
                                         getInfoData.Item.CatalogName == "NV200" ||
                                         NxSeriesCommon.IsNxSeries(getInfoData.Item.CatalogName))
                                    {
                                        if (CapabilityInfoCommon.ExistCapabilityInfo(item.DispCatalogName) &&
                                            CapabilityInfoCommon.CheckCamera(item.DispCatalogName,item.Version))
                                        {
                                            //全方位かどうかを判定する
                                            if (CapabilityInfoCommon.CheckFishEyeFunction(item.DispCatalogName, item.Version))
                                            {
                                                // Same fisheye, multisensor, 4K2K order as in the
                                                // AddType path.
                                                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★Capability情報が全方位カメラの為終了");
                                                item.CatalogName = "FISHEYE_CAMERA";
                                            }
                                            //変更_MultiSensor
                                            else if (MultiSensorCameraCommon.IsMultiSensorCamera(item.DispCatalogName)) //マルチセンサーカメラ判定
                                            {
                                                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "workProgressDialog_DoWork ★Capability情報がマルチセンサーカメラの為終了");
                                                item.CatalogName = "MULTISENSOR_CAMERA";
                                            }
                                            else if (CapabilityInfoCommon.Check4K2KCameraFunction(item.DispCatalogName, item.Version))
                                            {
                                                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★Capability情報が4K2Kカメラの為終了");
                                                item.CatalogName = "CAMERA_4K2K";
                                            }
                                        }
                                    }
                                    //変更_FishEye_ここまで
                                }
                            }

                        }
                    }
                }//if (_editType == EditType.AddType)
            }

            // A cancel here discards all results gathered so far.
            if (CheckCancel2(ref e))
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.TRACE, "bw_DoWork ★キャンセルの為終了");
                return;
            }

            //進捗報告
            progressPercentage = 90;
            this._bw.ReportProgress(progressPercentage);

            // The only assignment in this handler that publishes catalog information; it happens
            // after every checked stage has passed.
            _equipmentCatalogInfo = new EquipmentCatalogInfo(getInfoData.Item, hdrInfo.Items, summerInfo.Item, terminalInfo.Items, terminalInfo.ItemsOver64, svrInfo, networkMicInfo, null);

            //進捗報告
            progressPercentage = 100;
            this._bw.ReportProgress(progressPercentage);

            // Ok is stored last, after the catalog information is assigned.
            _result = ResultType.Ok;
        }

        /// <summary>
        /// 機器のカタログ情報取得設定したカタログ情報を取得
        /// </summary>
        public EquipmentCatalogInfo EquipmentCatalogInfo
        {
            get
            {
                // Returns null before a run, while a run is in progress, and after any run that
                // ended early.
                lock (_syncRoot)
                {
                    return _equipmentCatalogInfo;
                }
            }
        }

        /// <summary>
        /// 機器のカタログ情報取得結果を取得
        /// </summary>
        public ResultType Result
        {
            // Read after the work completes. The value is NG until a run finishes, and a run that
            // ended early keeps the code stored so far.
            get { return _result; }
        }
        #region privateメソッド

        /// <summary>
        /// キャンセルの確認
        /// </summary>
        /// <returns>キャンセルがあった場合はtrue</returns>
        private bool CheckCancel(ref DoWorkEventArgs e)
        {
            // Polls the dialog's cancellation flag. On a cancel it sets e.Cancel, so a cancel can
            // be told apart from a failure. It is valid only on the dialog path, where
            // _workProgressDialog is set.
            if (_workProgressDialog.CancellationPending)
            {
                e.Cancel = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// キャンセルの確認
        /// </summary>
        /// <returns>キャンセルがあった場合はtrue</returns>
        private bool CheckCancel2(ref DoWorkEventArgs e)
        {
            // Worker counterpart of CheckCancel; it needs _bw, so it is valid only on the
            // BackgroundWorker path.
            if (_bw.CancellationPending)
            {
                e.Cancel = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 機器情報取得CGI処理結果の確認
        /// </summary>
        /// <param name="result">機器情報取得CGI処理結果</param>
        /// <returns>機器取得可能の場合はtrue</returns>
        private bool CheckResult(CatalogInfoCallCgiResult result, ref DoWorkEventArgs e)
        {
            // Maps a query result to a ResultType and returns true only for Ok. Generic failures
            // only lower _result to NG or NotSupport and keep a smaller code already stored.
            // Authentication, terminal, server and POS errors overwrite it unconditionally.
            // Examples: with _result Unauthorized (4), HttpConnectionError sets NG (3); with
            // BadVersion (1), it stays BadVersion.
            switch (result)
            {
                case CatalogInfoCallCgiResult.Ok:
                    return true;
                case CatalogInfoCallCgiResult.HttpConnectionError:
                    // Only codes above NG are replaced, so BadVersion or NotSupport from an
                    // earlier check survives a connection failure.
                    if (_result > ResultType.NG)
                    {
                        _result = ResultType.NG;
                    }
                    return false;
                case CatalogInfoCallCgiResult.AccessDeniedError:
                    if (_result > ResultType.NG)
                    {
                        _result = ResultType.NG;
                    }
                    return false;
                case CatalogInfoCallCgiResult.PreviousModelError:
                    // This lowers _result to NotSupport (2) only from NG (3) or above. A
                    // lower code already recorded survives.
                    if (_result > ResultType.NotSupport)
                    {
                        _result = ResultType.NotSupport;
                    }
                    return false;
                case CatalogInfoCallCgiResult.PreviousModelDLError:
                    if (_result > ResultType.NotSupport)
                    {
                        _result = ResultType.NotSupport;
                    }
                    return false;
                case CatalogInfoCallCgiResult.NotSupport:
                    if (_result > ResultType.NotSupport)
                    {
                        _result = ResultType.NotSupport;
                    }
                    return false;
                case CatalogInfoCallCgiResult.UnauthorizedError:
                    // Set unconditionally, replacing any earlier code, including BadVersion.
                    _result = ResultType.Unauthorized;
                    return false;
                case CatalogInfoCallCgiResult.AuthenticationErr:
                    _result = ResultType.AuthenticationErr;
                    return false;
                case CatalogInfoCallCgiResult.TerminalErr:
                    // Terminal and server errors replace the stored code unconditionally, like the
                    // authentication errors.
                    _result = ResultType.TerminalError;
                    return false;
                case CatalogInfoCallCgiResult.ServerErr:
                    _result = ResultType.ServerSettingError;
                    return false;
                case CatalogInfoCallCgiResult.POSTerminalMatchErr:
                    _result = ResultType.POSTerminalMatchError;
                    return false;
                case CatalogInfoCallCgiResult.POSTerminalUnregisteredErr:
                    _result = ResultType.POSTerminalUnregisteredError;
                    return false;
                case CatalogInfoCallCgiResult.POSTerminalInvalidErr:
                    _result = ResultType.POSTerminalInvalidError;
                    return false;
                default:
                    // Any value not listed above is treated like HttpConnectionError.
                    if (_result > ResultType.NG)
                    {
                        _result = ResultType.NG;
                    }
                    return false;
            }
        }

        /// <summary>
        /// GetInfoの機器カタログ名の確認
        /// </summary>
        /// <returns>想定するカタログ名の場合はtrue</returns>
        public bool CheckCatalogName(GetInfoItem item)
        {
            // A null catalog name lowers _result to NotSupport, unless BadVersion or Ok is already
            // stored.
            if (item.CatalogName == null)
            {
                if (_result > ResultType.NotSupport)
                {
                    _result = ResultType.NotSupport;
                }
                return false;
            }
            try
            {
                // GetEquipmentType is called only for its ArgumentException on an unknown catalog
                // name and version. Its return value is discarded, and other exception types
                // propagate to the caller.
                EquipmentManager.Instance.GetEquipmentType(item.CatalogName, item.Version);
                return true;
            }
            catch (ArgumentException)
            {
                // BadVersion (1) is the smallest failure code, so it replaces every stored code
                // above 1, while Ok stays.
                if(_result > ResultType.BadVersion)
                {
                    _result = ResultType.BadVersion;
                }
                return false;
            }
        }

        /// <summary>
        /// GetInfoの機器カタログ名の確認
        /// </summary>
        /// <returns>想定するカタログ名の場合はtrue</returns>
        public bool CheckCatalogName(GetInfoItem item, ref ResultType resultType)
        {
            // Same checks as the overload above, but the outcome goes into the caller's
            // resultType, and this instance's _result is left untouched.
            if (item.CatalogName == null)
            {
                if (resultType > ResultType.NotSupport)
                {
                    resultType = ResultType.NotSupport;
                }
                return false;
            }
            try
            {
                EquipmentManager.Instance.GetEquipmentType(item.CatalogName, item.Version);
                return true;
            }
            catch (ArgumentException)
            {
                if(resultType > ResultType.BadVersion)
                {
                    resultType = ResultType.BadVersion;
                }
                return false;
            }
        }

        private void ReportProgress(int percent)
        {
            // Logs each value, then forwards it to the dialog with no user state. It is used only
            // on the dialog path because it reads _workProgressDialog.
            APLog.Print("EquipmentCatalogSetting.ReportProgress()", APLog.LogLevel.TRACE, string.Concat("進捗:", percent));
            _workProgressDialog.ReportProgress(percent, null);
        }
        #endregion privateメソッド

        #region 特定カメラのバージョンアップ時の暫定対応
        //ダイナミックFW非対応学習済みカメラに対しバージョンアップした際の暫定対応
        //SFN480の場合Version認識をGetInfoから取得する
        //SFV481
        public bool CheckSpecialDispCatalogName(HdrInfoItem camera, FW.CgiLib.HttpConnection httpConn)
        {
            // For a camera whose display name contains either of two fixed model strings, asks the
            // camera for its version through GetInfo. If that version is higher than the one in
            // the stored capability XML, camera.Version is updated in place and true is returned.
            // Example: stored 1.10 and reported "1.20" set Version to "1.20" and return true.
            APLog.Print("EquipmentCatalogSetting.CheckSpecialDispCatalogName()", APLog.LogLevel.TRACE, camera.DispCatalogName);
            if (camera.DispCatalogName.Contains("SFN480") || camera.DispCatalogName.Contains("SFV481"))
            {
                //つけ焼刃
                GetInfoData getInfo = GetInfoCgiSender.SendGetInfoCgiForCapability(httpConn);
                // A null reply or a non-Ok result returns false and leaves camera.Version
                // unchanged.
                if (getInfo != null && getInfo.Result == CatalogInfoCallCgiResult.Ok)
                {
                    float fCapVersion = FW.Equipments.CapabilityInfoManager.Instance.GetXmlVersion(camera.DispCatalogName);
                    float fGetInfoVersion;
                    // An unparsable version leaves fGetInfoVersion at 0, which is not higher than
                    // a non-negative stored version, so the method returns false.
                    float.TryParse(getInfo.Item.Version, out fGetInfoVersion);
                    if (fCapVersion < fGetInfoVersion)
                    {                        
                        // The item is changed in place, so the caller's later capability lookups
                        // and fetch use the newer version.
                        camera.Version = getInfo.Item.Version;
                        return true;
                    }                                      
                }
            }
            return false;
        }
        #endregion

        #region 列挙型

        /// <summary>
        /// 編集種別
        /// </summary>
        public enum EditType : int
        {
            /// <summary>
            /// Setting and Setup are aliases with the value 0, so every test against
            /// EditType.AddType treats them the same.
            /// </summary>
            AddType = 0,
            UpdateType = 1,
            Setting = AddType,
            Setup = AddType,
        }

        /// <summary>
        /// カタログ情報取得後の初期表示情報の取得先
        /// </summary>
        public enum GetTarget : int
        {
            Recorder = 0,
            Camera = 1,
            /// <summary>
            /// The value 2 matches the literal 2 compared against a stored camera's GetTarget in
            /// the recorder update path.
            /// </summary>
            Capability = 2,
        }

        /// <summary>
        /// 機器のカタログ情報取得結果
        /// </summary>
        public enum ResultType : int
        {
            /// <summary>
            /// The numeric order matters because CheckResult and CheckCatalogName compare with
            /// &gt;. A smaller failure code is kept over a larger generic one: BadVersion 1 and
            /// NotSupport 2 rank below NG 3, and Ok 0 is never replaced by those comparisons.
            /// </summary>
            Ok = 0,
            BadVersion = 1,
            NotSupport = 2,
            NG = 3,
            Unauthorized = 4,
            TerminalError = 5,
            ServerSettingError = 6,
            POSTerminalMatchError = 7,
            POSTerminalUnregisteredError = 8,
            POSTerminalInvalidError = 9,
            RecorderSetbinFaild = 10,
            Cancel = 11,
            ConnectionError = 12,
            DeviceChangeError = 13,
            ResistMaxError = 14,
            EquipmentTypeError = 15,
            AuthenticationErr = 16,
        }

        #endregion
    }
}
