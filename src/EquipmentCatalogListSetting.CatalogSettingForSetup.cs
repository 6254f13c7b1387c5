/*
 * Probes one device and gathers everything needed to build an EquipmentCatalogInfo for it, for
 * both setup and edit. The method maps the hardware type to a CGI category and checks
 * authorization over a single HttpConnection. It then identifies the model through the GetInfo
 * CGI; for recorders it can fall back to direct EvAPI or VIApi server queries. A camera whose
 * catalog name is not recognised gets its capability data checked and an independent-camera
 * catalog name assigned. The ICatalogInfo command for that name then runs the HdrInfo, SummerInfo,
 * terminal, failover, node and network-mic stages in order, and for recorders the attached cameras
 * marked other are reclassified; progress goes to _bw unless _isSave is set, and the outcome goes
 * to the ref result and param.DeviceStatus.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml.Serialization;

using System.Net.NetworkInformation;
using System.Media;

using Lorvolin.Bus.Asx.FW.APLogLib;
using Lorvolin.Bus.Asx.FW.CgiLib;
using Lorvolin.Bus.Asx.FW.UpdateManager;
using Lorvolin.Bus.Asx.FW.Common;
using Lorvolin.Bus.Asx.FW.Availability;
using Lorvolin.Bus.Asx.FW.ManageData;
using Lorvolin.Bus.Asx.FW.Equipments;
using Lorvolin.Bus.Asx.FW.DivideManager;
using Lorvolin.Bus.Asx.FW.ContactLog;

using Lorvolin.Bus.Asx.FW.CommandLib;

using Lorvolin.Bus.Asx.FW.Common.Resolution;
using Lorvolin.Bus.Asx.FW.Common.Resolution.ResolutionCommon;
using Lorvolin.Bus.Asx.FW.Common.Resolution.RecodeResolutionManager;
using Lorvolin.Bus.Asx.FW.Common.Resolution.LiveResolutionManager;
using Lorvolin.Bus.Asx.FW.Common.Resolution.NetworkMicResolutionManager;


using Lorvolin.Bus.Asx.FW.SystemManager;
using Lorvolin.Bus.Asx.FW.Templates;
using Lorvolin.Bus.Asx.FW.DeviceManager;
using Lorvolin.Bus.Asx.FW.AlarmSettingManager;
using Lorvolin.Bus.Asx.FW.CameraShareSettingManager;
using Lorvolin.Bus.Asx.FW.LocationManager;
using Lorvolin.Bus.Asx.FW.ScheduleManager;
using Lorvolin.Bus.Asx.FW.ViewListManager;
using Lorvolin.Bus.Asx.FW.SecurityManager;
using Lorvolin.Bus.Asx.FW.LevelManager;
using Lorvolin.Bus.Asx.FW.RecorderManager;
using Lorvolin.Bus.Asx.FW.OperationManager;
using Lorvolin.Bus.Asx.FW.RtlManager;
using Lorvolin.Bus.Asx.FW.Kml;

using Lorvolin.Bus.Asx.Logic;
using Lorvolin.Bus.Asx.Logic.Availability;
using Lorvolin.Bus.Asx.Logic.DataModel;
using Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel;
using DeviceEditorDataModel = Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel;
using Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel;
using Lorvolin.Bus.Asx.Logic.Equipments;
using Lorvolin.Bus.Asx.Logic.Equipments.Common;

using Lorvolin.Bus.Asx.Logic.Setting.Master;

using Lorvolin.Bus.Asx.Logic.Setting.Failover;

using AsServerLib;
using AsServerLib.Constants;

using ASM970.Lib.AsApi.XmlModel;
using ASM970.Lib.EvApi;


using Lorvolin.Bus.Asx.FW.Permit;
using Lorvolin.Bus.Asx.Logic.Setting;

namespace Lorvolin.Bus.Asx.Logic.Setting
{
    /// <summary>
    ///【Common設定】カメラ・端子リストクラス
    /// </summary>
    public partial class EquipmentCatalogListSetting
    {
        /// <summary>
        /// Setupパターン
        /// </summary>
        /// <param name="param">登録情報</param>
        /// <param name="dbEquipmentInfo">登録していたデバイス情報</param>
        /// <param name="getSecureInfoData">DB登録済みセキュリティ情報（IPSv）</param>
        /// <param name="editType">処理のタイプ（登録・編集）</param>
        /// <param name="result">処理結果</param>
        /// <returns>カタログ情報</returns>
        public EquipmentCatalogInfo GetEquipmentCatalogSettingForSetup(EquipmentSettingDataModel param, EquipmentModel dbEquipmentInfo, GetSecureInfoData getSecureInfoData, EquipmentCatalogSetting.EditType editType, ref EquipmentCatalogSetting.ResultType result)
        {
            // Returns the assembled catalog info, or null on any failure or cancel; the reason for
            // a null return is always written to result.
            APLog.Print("EquipmentCatalogListSetting", APLog.LogLevel.Trace, string.Format("GetEquipmentCatalogSetting. IPAddress:{0}", param.IpAddress));
            // The inputs come from param. dbEquipmentInfo is read only in the recorder edit path,
            // where the detected recorder is compared with the stored one, so it is not touched
            // during Setup.
            var ipAddress = param.IpAddress;
            var port = param.HttpPort;
            var hardwareType = param.EquipmentType;
            var equipmentInfo = dbEquipmentInfo;

            var name = param.UserName;
            // The password stays encoded while it is held here and is handed encoded to
            // HttpConnection. It is decoded again only where the EvAPI and VIApi clients need it
            // in plain form.
            var password = SecureStringConverter.Encode(param.Password);

            var proxyFlag = param.ProxyFlag;

            // cgiCategory is used later to look up the equipment types that can supply the
            // CatalogInfo command, so each hardware type must map to a category name that
            // EquipmentManager knows. Any other type throws ArgumentException before the device
            // status is changed or any network call is made.
            var cgiCategory = "";
            switch (hardwareType)
            {
                case EquipmentHardwareType.Recorder:
                    cgiCategory = "Recorder";
                    break;
                case EquipmentHardwareType.Encoder:
                    cgiCategory = "Encoder";
                    break;
                case EquipmentHardwareType.Camera:
                    cgiCategory = "Camera";
                    break;
                case EquipmentHardwareType.Decoder:
                    cgiCategory = "Decoder";
                    break;
                case EquipmentHardwareType.FM:
                    cgiCategory = "FMServer";
                    break;
                case EquipmentHardwareType.NetworkMic:
                    cgiCategory = "NetworkMic";
                    break;
                case EquipmentHardwareType.POS:
                    cgiCategory = "POS";
                    break;
                default:
                    throw new ArgumentException("EquipmentHardwareType Error type=" + hardwareType);
            }

            // The status stays Calling while the device is queried. An authorization failure
            // replaces it with that failure's status, and full success sets it to Applicable at
            // the end. A failure in a later stage returns with the status still Calling.
            param.DeviceStatus = DeviceEditorDataModel.DeviceStatus.Calling;

            // ProductType is loaded before any probing. Its ProductTypeCollection is read later,
            // when a camera's display catalog name starts with none of the three fixed prefixes.
            ProductType.Instance.Load();
            // One connection, using the configured proxy host and port, the proxy flag, the
            // credentials, the SSL flag and the authentication type, is shared by the
            // authorization check, the GetInfo CGI, the capability CGI and every catalog-info
            // stage. Cameras under a recorder get their own connections later.
            HttpConnection con;
            if (getSecureInfoData != null)
            {
                con = new HttpConnection(ipAddress, port, _proxyHostName, _proxyPort, proxyFlag, name, password, param.SslFlag, param.Authentication);
            }
            else
            {
                con = new HttpConnection(ipAddress, port, _proxyHostName, _proxyPort, proxyFlag, name, password, param.SslFlag, param.Authentication);
            }

            // 認可を調べる.
            DeviceEditorDataModel.DeviceStatus authResult = DeviceEditorDataModel.DeviceStatus.Calling;

            // Recorders are checked with the recorder authorization call, except the one model
            // named by SecureModelName, which is treated as applicable without a check. Models
            // listed by VSeriesLiveImageSourceModeManager are also accepted without a check, and
            // every other device goes through the camera authorization call.
            if (param.EquipmentType == DeviceEditorDataModel.EquipmentSettingType.Recorder)
            {
                if (param.SecureModelName != "VideoInsight IP Server")
                {
                    authResult = CheckAuthorizationRecorderSetup(con, param);
                }
                else
                {
                    authResult = DeviceEditorDataModel.DeviceStatus.Applicable;
                }
            }
            else if (VSeriesLiveImageSourceModeManager.Instance.ContainsVSeries(param.ModelName))
            {
                authResult = DeviceEditorDataModel.DeviceStatus.Applicable;
            }
            else
            {
                authResult = CheckAuthorizationCameraSetup(con);
            }

            // Only Applicable lets processing go on. Any other status is copied to DeviceStatus
            // and mapped to a result: ErrorEquipment gives ConnectionError, ErrorAuth gives
            // Unauthorized, ErrorAuthentication gives AuthenticationErr, and anything else gives
            // NG. ErrorColor marks the row as failed.
            if (authResult == DeviceEditorDataModel.DeviceStatus.Applicable)
            {
                param.ErrorColor = false;
            }
            else
            {
                param.DeviceStatus = authResult;
                if (param.DeviceStatus == DeviceEditorDataModel.DeviceStatus.ErrorEquipment)
                {
                    // クエリ接続失敗
                    result = EquipmentCatalogSetting.ResultType.ConnectionError;
                }
                else if (param.DeviceStatus == DeviceEditorDataModel.DeviceStatus.ErrorAuth)
                {
                    // 認可失敗
                    result = EquipmentCatalogSetting.ResultType.Unauthorized;
                }
                else if (param.DeviceStatus == DeviceEditorDataModel.DeviceStatus.ErrorAuthentication)
                {
                    // 認証失敗
                    result = EquipmentCatalogSetting.ResultType.AuthenticationErr;
                }
                else
                {
                    result = EquipmentCatalogSetting.ResultType.NG;
                }
                param.ErrorColor = true;

                // リターン値はnullにする。
                return null;
            }

            // Stays null only if a retry loop below runs zero times, which the null check after
            // the loops turns into an exception.
            GetInfoData getInfoData = null;

            //アップデート機器非対応の為、機器から情報を取得しない
            RegistKeyInfoMain keyInfo = LicenceKeyManage.Instance.RegistKeyInfoMainRegisted;
            // A registered key of category 3 without the EXSeriesDevice option skips the GetInfo
            // CGI entirely. getInfoData starts as Error, so unless the direct server query
            // succeeds, the later CheckResult ends the method.
            if (keyInfo.Category == 3 && !ConstantManager.OptionList.Contains(LicenceKeyManage.OptionFunction.EXSeriesDevice))
            {
                getInfoData = new GetInfoData(CatalogInfoCallCgiResult.Error, null);
                // The loop makes 1 + _retryCount attempts. For example, a _retryCount of 2 gives
                // three attempts, each followed by a wait of _retryWaitTime unless it breaks or
                // returns first.
                for (int i = 0; i < 1 + _retryCount; i++)
                {
                    if (CheckCancel() || _isProgressCanceled)
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork[ASR500] ★キャンセルの為終了");
                        result = EquipmentCatalogSetting.ResultType.Cancel;
                        return null;
                    }

                    // Nothing is tried unless getInstallLanguage returns a non-empty value and the
                    // device is a recorder. Otherwise every round only waits, and the loop ends
                    // with the Error result it started with.
                    if (getInstallLanguage() != "")
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork[ASR500]");

                        if (hardwareType == EquipmentHardwareType.Recorder) //レコーダー
                        {
                            //EvAPIから情報埋めてあげる
                            var userEvAPI = new UserEvAPI();

                            // The port is narrowed to ushort. An Open result of 0 counts as
                            // success, and the client is closed right after GetServerInfo. The
                            // serial becomes the item's serial with a fixed catalog name and
                            // "1.00" versions.
                            userEvAPI.IPAddr = ipAddress;
                            userEvAPI.Port = (ushort)port;
                            userEvAPI.UserName = name;
                            userEvAPI.Password = SecureStringConverter.Decode(password);
                            ServerInfo serverInfo = null;
                            if (userEvAPI.Open() == 0)
                            {
                                serverInfo = userEvAPI.GetServerInfo();
                                userEvAPI.Close();
                                if (serverInfo != null)
                                {
                                    GetInfoItem getInfoItem = new GetInfoItem(serverInfo.ServerSerial, "WV-ASR500", "1.00", "1.00");
                                    getInfoData = new GetInfoData(CatalogInfoCallCgiResult.Ok, getInfoItem);
                                }
                            }

                            // A successful query ends the loop. A failed one rechecks for cancel
                            // so that a cancel during the call is seen before the wait.
                            if (getInfoData.Result == CatalogInfoCallCgiResult.Ok)
                            {
                                break;
                            }
                            else
                            {
                                if (CheckCancel() || _isProgressCanceled)
                                {
                                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork[ASR500] ★キャンセルの為終了");
                                    result = EquipmentCatalogSetting.ResultType.Cancel;
                                    return null;
                                }
                            }
                        }
                    }

                    // 少し間を空けて再試行する。
                    Thread.Sleep(_retryWaitTime);
                }
            }
            else
            {
                // The normal path asks the device itself through the GetInfo CGI. It uses the same
                // 1 + _retryCount attempts, with a cancel check before each one.
                for (int i = 0; i < 1 + _retryCount; i++)
                {
                    // エンコーダ、デコーダ未対応対応
                    if (CheckCancel() || _isProgressCanceled)
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★キャンセルの為終了");
                        result = EquipmentCatalogSetting.ResultType.Cancel;
                        return null;
                    }

                    // The CGI result decides the next step. Ok, Unsupported, SessionUnsupported,
                    // ErrorPermission and ErrorLowCryptLv end the loop at once, and CheckResult
                    // judges them afterwards; any other result goes to the retry path below.
                    getInfoData = GetInfoCgiSender.SendGetInfoCgi(con, hardwareType);
                    if (getInfoData.Result == CatalogInfoCallCgiResult.Ok)
                    {
                        // With category 3 and the EXSeriesDevice option registered, an Ok answer
                        // is kept only for one fixed catalog name. Without that combination, any
                        // Ok answer ends the loop.
                        if (keyInfo.Category != 3
                            || !ConstantManager.OptionList.Contains(LicenceKeyManage.OptionFunction.EXSeriesDevice)
                            || getInfoData.Item.CatalogName == "ASF900")
                        {
                            break;
                        }

                        // Any other model returns null here as not supported.
                        getInfoData.Result = CatalogInfoCallCgiResult.Unsupported;
                        result = EquipmentCatalogSetting.ResultType.NotSupport;
                        return null;
                    }
                    else if (getInfoData.Result == CatalogInfoCallCgiResult.Unsupported
                        || getInfoData.Result == CatalogInfoCallCgiResult.SessionUnsupported)
                    {
                        // Unsupported and SessionUnsupported are final answers, so the loop stops
                        // without waiting. CheckResult then decides the returned result.
                        break; //機器が未対応だったら終了
                    }
                    else if (getInfoData.Result == CatalogInfoCallCgiResult.ErrorPermission)
                    {
                        // A permission error is logged with the MAC address and host name and not
                        // retried, since repeating the same credentials would give the same
                        // answer.
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace,
                            string.Format("[ERROR] Authorization. MAC Address:{0} Host Name:{1}", param.MacAddress, con.HostName));
                        break;
                    }
                    else if (getInfoData.Result == CatalogInfoCallCgiResult.ErrorLowCryptLv)
                    {
                        // A low-encryption-level error is also final and is logged the same way as
                        // a permission error.
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace,
                            string.Format("[ERROR] Authorization. MAC Address:{0} Host Name:{1}", param.MacAddress, con.HostName));
                        break;
                    }
                    else
                    {
                        // Every other result, such as a transient connection failure, reaches
                        // here. After a cancel check, recorders get extra attempts within the same
                        // round before the wait.
                        if (CheckCancel() || _isProgressCanceled)
                        {
                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★キャンセルの為終了");
                            result = EquipmentCatalogSetting.ResultType.Cancel;
                            return null;
                        }

                        // A recorder sends the GetInfo CGI a second time at once, without waiting.
                        // The same final results as above end the loop, and anything else falls
                        // through to the direct server queries.
                        if (hardwareType == EquipmentHardwareType.Recorder)
                        {
                            // レコーダー用 ⇒ 404の時はリトライしない
                            getInfoData = GetInfoCgiSender.SendGetInfoCgi(con, hardwareType);
                            if (getInfoData.Result == CatalogInfoCallCgiResult.Ok ||
                                getInfoData.Result == CatalogInfoCallCgiResult.Unsupported ||
                                getInfoData.Result == CatalogInfoCallCgiResult.SessionUnsupported)
                            {
                                // group.cgiで正常終了、機器が未対応だったら終了
                                break;
                            }
                            else if (getInfoData.Result == CatalogInfoCallCgiResult.ErrorPermission)
                            {
                                // 認証失敗の場合は認証失敗をユーザ追加画面上に表示
                                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace,
                                    string.Format("[ERROR] Authorization. MAC Address:{0} Host Name:{1}", param.MacAddress, con.HostName));
                                break;
                            }
                            else if (getInfoData.Result == CatalogInfoCallCgiResult.ErrorLowCryptLv)
                            {
                                // 暗号化レベルによる接続失敗
                                break;
                            }
                            else
                            {
                                if (CheckCancel() || _isProgressCanceled)
                                {
                                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★キャンセルの為終了");
                                    result = EquipmentCatalogSetting.ResultType.Cancel;
                                    return null;
                                }
                            }
                        }

                        // The direct server queries run only for a recorder whose GetInfo CGI
                        // still failed and when getInstallLanguage is non-empty. With the IPSv
                        // option the VIApi client is tried first, then the EvAPI client.
                        if (getInstallLanguage() != ""
                            && getInfoData.Result != CatalogInfoCallCgiResult.Ok
                            && hardwareType == EquipmentHardwareType.Recorder) //レコーダー
                        {
                            //EvAPIから情報埋めてあげる
                            if (ConstantManager.OptionList.Contains(LicenceKeyManage.OptionFunction.IPSv))
                            {
                                // The VIApi client is disposed on both the success and the failure
                                // path of Open. The port is narrowed to ushort as for EvAPI.
                                var userVIAPI = new ASM970.Lib.VIApi.LibVIAPILight();
                                userVIAPI.IPAddr = ipAddress;
                                userVIAPI.Port = (ushort)port;
                                userVIAPI.UserName = name;
                                userVIAPI.Password = SecureStringConverter.Decode(password);

                                // Only an OK result from Open leads to GetServerInfo. A null
                                // serverInfo leaves getInfoData unchanged, so the attempt counts
                                // as failed.
                                if (userVIAPI.Open() == Lib_VIAPI.DefCommon.Result.OK)
                                {
                                    ASM970.Lib.VIApi.ServerInfo serverInfo = userVIAPI.GetServerInfo();
                                    userVIAPI.Close();
                                    userVIAPI.Dispose();
                                    userVIAPI = null;
                                    if (serverInfo != null)
                                    {
                                        // The version string is split on dots and must have
                                        // exactly four parts to be compared with the base version
                                        // below.
                                        string version = serverInfo.Version;
                                        string[] version_split = version.Split('.');
                                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ：VI Version = " + version);

                                        // This is the minimum accepted server version, compared
                                        // part by part from the left.
                                        int[] base_ver = { 6, 2, 18, 1 };
                                        int j = 0;
                                        // A version with a different number of parts, such as
                                        // "6.2.18", is rejected as BadVersion at once and is not
                                        // retried.
                                        if (version_split.Length != base_ver.Length)
                                        {
                                            result = EquipmentCatalogSetting.ResultType.BadVersion;
                                            return null;
                                        }

                                        for (j = 0; j < base_ver.Length; j++)
                                        {
                                            int v;
                                            if (int.TryParse(version_split[j], out v))
                                            {
                                                if (v > base_ver[j] || (j == base_ver.Length - 1 && v == base_ver[j]))
                                                {
                                                    break;
                                                }
                                                if (v < base_ver[j])
                                                {
                                                    j = base_ver.Length;
                                                    break;
                                                }
                                            }
                                        }

                                        // j only reaches the array length when a part was lower
                                        // than its base before any was greater, or the last part
                                        // is no number; the base itself is accepted.
                                        if (j >= base_ver.Length)
                                        {
                                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★VIサーバーのバージョン不正の為終了");
                                            result = EquipmentCatalogSetting.ResultType.BadVersion;
                                            return null;
                                        }

                                        //   MACアドレスの場合には「-」をつけて渡す
                                        string strSerial = null;
                                        try
                                        {
                                            // The call is used only to check the serial. If it is
                                            // not a valid hardware address, or shorter than the
                                            // twelve characters read below, the exception sends
                                            // the method to BadVersion.
                                            PhysicalAddress.Parse(serverInfo.ServerSerial);
                                            // The serial is cut into six two-character pieces
                                            // joined by dashes. The X2 format has no effect on
                                            // string arguments, so each piece is copied as it is;
                                            // for example, "0011223344AA" becomes
                                            // "00-11-22-33-44-AA".
                                            strSerial = String.Format("{0:X2}-{1:X2}-{2:X2}-{3:X2}-{4:X2}-{5:X2}",
                                                serverInfo.ServerSerial.Substring(0, 2),
                                                serverInfo.ServerSerial.Substring(2, 2),
                                                serverInfo.ServerSerial.Substring(4, 2),
                                                serverInfo.ServerSerial.Substring(6, 2),
                                                serverInfo.ServerSerial.Substring(8, 2),
                                                serverInfo.ServerSerial.Substring(10, 2));
                                        }
                                        catch (Exception e)
                                        {
                                            // A serial that cannot be parsed ends the whole method
                                            // with BadVersion and no retry, the same result as a
                                            // rejected version.
                                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★VIサーバーのMACアドレス不正の為終了 mac=" + serverInfo.ServerSerial);
                                            result = EquipmentCatalogSetting.ResultType.BadVersion;
                                            return null;
                                        }

                                        // A valid server is recorded with the dashed serial, the
                                        // fixed model name and "1.00" versions, so it goes on as
                                        // an Ok GetInfo result.
                                        GetInfoItem getInfoItem = new GetInfoItem(strSerial, "VideoInsight IP Server", "1.00", "1.00");
                                        getInfoData = new GetInfoData(CatalogInfoCallCgiResult.Ok, getInfoItem);
                                    }
                                }
                                else
                                {
                                    // Only Dispose is called when Open fails, since no session was
                                    // opened.
                                    userVIAPI.Dispose();
                                }
                                // A successful VIApi query ends the loop here. Otherwise the
                                // cancel is checked, and the EvAPI query below is still tried in
                                // the same round.
                                if (getInfoData.Result == CatalogInfoCallCgiResult.Ok
                                        || getInfoData.Result == CatalogInfoCallCgiResult.Unsupported
                                        || getInfoData.Result == CatalogInfoCallCgiResult.SessionUnsupported
                                        || getInfoData.Result == CatalogInfoCallCgiResult.ErrorPermission
                                        || getInfoData.Result == CatalogInfoCallCgiResult.ErrorLowCryptLv)
                                {
                                    break;
                                }
                                else
                                {
                                    if (CheckCancel() || _isProgressCanceled)
                                    {
                                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★キャンセルの為終了");
                                        result = EquipmentCatalogSetting.ResultType.Cancel;
                                        return null;
                                    }
                                }
                            }

                            {
                                // The EvAPI query runs when the IPSv option is absent or when the
                                // VIApi attempt did not succeed. It fills getInfoData the same way
                                // as the EvAPI attempt in the license-restricted branch.
                                var userEvAPI = new UserEvAPI();

                                userEvAPI.IPAddr = ipAddress;
                                userEvAPI.Port = (ushort)port;
                                userEvAPI.UserName = name;
                                userEvAPI.Password = SecureStringConverter.Decode(password);

                                if (userEvAPI.Open() == 0)
                                {
                                    ServerInfo serverInfo = userEvAPI.GetServerInfo();
                                    userEvAPI.Close();
                                    if (serverInfo != null)
                                    {
                                        GetInfoItem getInfoItem = new GetInfoItem(serverInfo.ServerSerial, "WV-ASR500", "1.00", "1.00");
                                        getInfoData = new GetInfoData(CatalogInfoCallCgiResult.Ok, getInfoItem);
                                    }
                                }
                                // A success ends the loop. Otherwise, after a cancel check, the
                                // round ends with the wait and the next attempt starts again with
                                // the GetInfo CGI.
                                if (getInfoData.Result == CatalogInfoCallCgiResult.Ok
                                        || getInfoData.Result == CatalogInfoCallCgiResult.Unsupported
                                        || getInfoData.Result == CatalogInfoCallCgiResult.SessionUnsupported
                                        || getInfoData.Result == CatalogInfoCallCgiResult.ErrorPermission
                                        || getInfoData.Result == CatalogInfoCallCgiResult.ErrorLowCryptLv)
                                {
                                    break;
                                }
                                else
                                {
                                    if (CheckCancel() || _isProgressCanceled)
                                    {
                                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★キャンセルの為終了");
                                        result = EquipmentCatalogSetting.ResultType.Cancel;
                                        return null;
                                    }
                                }
                            }
                        }

                        // 少し間を空けて再試行する。
                        Thread.Sleep(_retryWaitTime);
                    }
                }
            }

            // Can only happen when the retry loop ran zero times, for example with a negative
            // _retryCount.
            if (getInfoData == null)
            {
                throw new ArgumentNullException("getInfoData");
            }

            // When not saving, progress is reported as the stage value plus
            // _checkRecoderPersentage, so this step reports 10 plus that offset. A cancel set
            // during reporting ends the method.
            if (_isSave == false)
            {
                _bw.ReportProgress(10 + _checkRecoderPersentage); // 進捗(10 + 前段階の処理分)
                if (_isProgressCanceled)
                {
                    result = EquipmentCatalogSetting.ResultType.Cancel;
                    return null;
                }
            }

            // Whatever the GetInfo stage ended with is judged here. When CheckResult returns false
            // the method returns null, and result holds whatever CheckResult set.
            if (!CheckResult(getInfoData.Result, ref result))
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, string.Format("workProgressDialog_DoWork ★GetInfo取得失敗の為終了. Result:{0}", getInfoData.Result));
                return null;
            }

            // 検知したカタログ名に対して、機材関連ツールから該カタログ名の情報を想定していない場合は以下からのCGI実行しない
            if (!_eqCatalogSetteing.CheckCatalogName(getInfoData.Item, ref result))
            {
                // 独立カメラ登録時のみ、使用。
                if (hardwareType != EquipmentHardwareType.Camera)
                {
                    // CheckCatalogName returning false means the detected catalog name is not one
                    // of the expected ones. Only a camera being registered on its own goes on to
                    // the capability checks; any other hardware type returns null with the result
                    // CheckCatalogName set.
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★独立カメラ登録以外の為Capability情報を取得せず終了");
                    return null;
                }

                //品番がDG　or WV　or BBからスタートしていない場合　かつ　予約品番以外の場合はreturn;
                if (!getInfoData.Item.DispCatalogName.StartsWith("DG-") &&
                    !getInfoData.Item.DispCatalogName.StartsWith("WV-") &&
                    !getInfoData.Item.DispCatalogName.StartsWith("BB-"))
                {
                    //品番がDG　or WV　or BB以外っぽい場合
                    bool bIsProductType = false;
                    // A display name without one of the three fixed prefixes is still accepted if
                    // it starts with any loaded product type followed by a dash. Otherwise the
                    // method returns null.
                    foreach (var item in ProductType.Instance.ProductTypeCollection())
                    {
                        if (getInfoData.Item.DispCatalogName.StartsWith(item + "-"))
                        {
                            bIsProductType = true;
                            break;
                        }
                    }

                    if (!bIsProductType)
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★DG,WV品番でない為Capability情報を取得せず終了");
                        return null;
                    }
                }

                // 追加カメラが機材関連ツール設定済みです場合
                if ((CapabilityInfoCommon.ExistCapabilityInfo(getInfoData.Item.DispCatalogName, getInfoData.Item.Version) &&
                    !_eqCatalogSetteing.checkRS485Camera(getInfoData.Item.DispCatalogName)
                    && !CapabilityInfoManager.Instance.CheckSpecialDispCatalogName(getInfoData.Item.DispCatalogName)))
                {
                    // When local capability data exists for the model and version, and the camera
                    // is neither an RS485 camera nor a special display name, that data is checked:
                    // it must describe a camera with valid default pan-tilt and compression types,
                    // or the method returns null.
                    if (!CapabilityInfoCommon.CheckCamera(getInfoData.Item.DispCatalogName, getInfoData.Item.Version))
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報がカメラ以外の為終了");
                        return null;
                    }

                    if (!CapabilityInfoCommon.CheckDefaultPanTiltType(getInfoData.Item.DispCatalogName, getInfoData.Item.Version))
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報フォーマット異常(パンチルトタイプ)の為終了");
                        return null;
                    }

                    if (!CapabilityInfoCommon.CheckDefaultCompressType(getInfoData.Item.DispCatalogName, getInfoData.Item.Version))
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報フォーマット異常(圧縮方式)の為終了");
                        return null;
                    }
                }
                else
                {
                    //5m全方位カメラ用に一時的に抑止処理追加（5m全方位カメラ：DG-WPR653-7D）
                    if (FishEyeCameraManager.Instance.Is5mFisheyeCamera(getInfoData.Item.DispCatalogName))
                    {
                        // For the 5M fisheye model, no capability CGI is sent and the item keeps
                        // the values it already has.
                        APLog.PrintEx("※※※", APLog.LogLevel.Trace, "5M全方位カメラ用暫定処理");
                        //ここまでの処理で必要な情報は全て、getInfoData.Itemに格納されているので次の処理を待つ必要がない。
                    }
                    else
                    {
                        // 対象外カメラ
                        CapabilityInfoItem capability = CapabilityCgiSender.Send(con);
                        // Other cameras are asked for their capability data directly, and the
                        // converted data must pass the same camera, pan-tilt and compression
                        // checks as local data.
                        if (capability.Result != CapabilityCgiResult.Ok)
                        {
                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報取得失敗の為終了");
                            return null; // カタログCGI取得の失敗、カメラ以外だったり、Defaultの情報がない場合の処理
                        }

                        // Default情報がカメラのみ対応の場合は、カメラでなかった。
                        if (!CapabilityInfoCommon.CheckCamera(capability.ConvertedData))
                        {
                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報がカメラ以外の為終了");
                            return null;
                        }
                        if (!CapabilityInfoCommon.CheckDefaultPanTiltType(capability.ConvertedData))
                        {
                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報フォーマット異常(パンチルトタイプ)の為終了");
                            return null;
                        }
                        if (!CapabilityInfoCommon.CheckDefaultCompressType(capability.ConvertedData))
                        {
                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報フォーマット異常(圧縮方式)の為終了");
                            return null;
                        }
                        // RS485対応カメラならば、名称変更する。
                        if (_eqCatalogSetteing.checkRS485Camera(getInfoData.Item.DispCatalogName) &&
                            capability.Data.Contains(_eqCatalogSetteing.GetRS485CapabilityCondition))
                        {
                            // An RS485 camera whose capability data contains the RS485 condition
                            // gets the suffix appended to its display name. The capability data is
                            // then kept as temporary data under the final display name and
                            // version, so later lookups find it.
                            getInfoData.Item.DispCatalogName += _eqCatalogSetteing.GetRS485CamCatalogNameSub;
                        }
                        //追加カメラの場合は、Capabilityの項目を情報を対象将来機器のCapability情報を保存する。 ここから
                        CapabilityInfoManager.Instance.AddTemp(getInfoData.Item.DispCatalogName, getInfoData.Item.Version, capability.Data);
                        //追加の場合は、Capabilityの項目を情報を対象将来機器のCapability情報を保存する。 ここまで
                    }
                }

                // The first match decides the catalog name: fisheye, then multi-sensor, then 4K2K,
                // then H.265, and otherwise the generic capability camera. These names must match
                // an equipment type's CatalogName in the category, or the lookup below fails with
                // NotSupport.
                if (CapabilityInfoCommon.CheckFishEyeFunction(getInfoData.Item.DispCatalogName, getInfoData.Item.Version))
                {
                    getInfoData.Item.CatalogName = "IND_FISHEYE_CAMERA";
                }
                else if (MultiSensorCameraCommon.IsMultiSensorCamera(getInfoData.Item.DispCatalogName))
                {
                    getInfoData.Item.CatalogName = "IND_MULTISENSOR_CAMERA";
                }
                else if (CapabilityInfoCommon.Check4K2KCameraFunction(getInfoData.Item.DispCatalogName, getInfoData.Item.Version))
                {
                    getInfoData.Item.CatalogName = "IND_CAMERA_4K2K";
                }
                else if (CameraSettingManager.Instance.CheckH265Function(getInfoData.Item.DispCatalogName))
                {
                    getInfoData.Item.CatalogName = "IND_H265_CAMERA";
                }
                else
                {
                    getInfoData.Item.CatalogName = "IND_CAPABILITY_CAMERA";
                }

            }

            // Reports stage 20 plus the offset, with the same cancel check as before.
            if (_isSave == false)
            {
                _bw.ReportProgress(20 + _checkRecoderPersentage); // 進捗(20 + 前段階の処理分)
                if (_isProgressCanceled)
                {
                    result = EquipmentCatalogSetting.ResultType.Cancel;
                    return null;
                }
            }

            // Takes the first equipment type in the category whose CatalogName equals the detected
            // one and that offers a CatalogInfo command. That command supplies every remaining
            // stage.
            Collection<EquipmentType> eqList = EquipmentManager.Instance.FindEquipmentTypeCollection(cgiCategory);
            ICatalogInfo ici = null;
            for (int i = 0; i < eqList.Count; i++)
            {
                if (eqList[i].CatalogName == getInfoData.Item.CatalogName
                    && eqList[i].ContainsTypeCommandName("CatalogInfo"))
                {
                    ici = (ICatalogInfo)eqList[i].NewTypeCommand("CatalogInfo");
                    break;
                }
            }

            // With no matching equipment type, the device cannot be read further and the method
            // returns NotSupport.
            if (ici == null)
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★CatalogInfoComponent生成できない為終了");
                result = EquipmentCatalogSetting.ResultType.NotSupport;
                return null;
            }

            // ループで使用する変数
            HdrInfoData hdrInfo = null;
            // Each catalog-info stage follows the same pattern: up to 1 + _retryCount attempts, a
            // cancel check before and after each failed attempt, and a wait before the next one.
            for (int i = 0; i < 1 + _retryCount; i++)
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "HdrInfo ループ:" + i);
                if (CheckCancel() || _isProgressCanceled)
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★キャンセルの為終了");
                    result = EquipmentCatalogSetting.ResultType.Cancel;
                    return null;
                }

                // The HdrInfo stage also receives the display and internal catalog names, the IPSv
                // security data and the camera name from param.
                hdrInfo = ici.GetHdrInfo(con, getInfoData.Item.DispCatalogName, getInfoData.Item.CatalogName, getSecureInfoData, param.CameraName);
                // Ok, NotSupportHdr, ErrorHdrPermission and ErrorIPSv are final, so retrying them
                // would not change the answer. CheckResult decides below which of them allow
                // continuing.
                if (hdrInfo.Result == CatalogInfoCallCgiResult.Ok
                   || hdrInfo.Result == CatalogInfoCallCgiResult.NotSupportHdr
                   || hdrInfo.Result == CatalogInfoCallCgiResult.ErrorHdrPermission
                   || hdrInfo.Result == CatalogInfoCallCgiResult.ErrorIPSv)
                {
                    break;
                }
                else
                {
                    if (CheckCancel() || _isProgressCanceled)
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★キャンセルの為終了");
                        result = EquipmentCatalogSetting.ResultType.Cancel;
                        return null;
                    }
                }

                // 少し間を空けて再試行する。
                Thread.Sleep(_retryWaitTime);
            }

            // Reached only when the loop ran zero times, as with getInfoData.
            if (hdrInfo == null)
            {
                throw new ArgumentNullException("hdrInfo");
            }

            // If CheckResult rejects the HdrInfo result, the method returns null, and result holds
            // what CheckResult set.
            if (!CheckResult(hdrInfo.Result, ref result))
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★HdrInfo取得失敗の為終了");
                return null;
            }

            if (_isSave == false)
            {
                _bw.ReportProgress(40 + _checkRecoderPersentage); // 進捗(40 + 前段階の処理分)
                if (_isProgressCanceled)
                {
                    result = EquipmentCatalogSetting.ResultType.Cancel;
                    return null;
                }
            }

            // SummerInfo is retried until it returns Ok. After the last failed attempt, its result
            // still goes to CheckResult below.
            SummerInfoData summerInfo = null;
            for (int i = 0; i < 1 + _retryCount; i++)
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "SummerInfo ループ:" + i);
                if (CheckCancel() || _isProgressCanceled)
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★キャンセルの為終了");
                    result = EquipmentCatalogSetting.ResultType.Cancel;
                    return null;
                }

                // The summer-time query needs only the shared connection.
                summerInfo = ici.GetSummerInfo(con);
                if (summerInfo.Result == CatalogInfoCallCgiResult.Ok)
                {
                    break;
                }
                else
                {
                    if (CheckCancel() || _isProgressCanceled)
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★キャンセルの為終了");
                        result = EquipmentCatalogSetting.ResultType.Cancel;
                        return null;
                    }
                }


                // 少し間を空けて再試行する。
                Thread.Sleep(_retryWaitTime);
            }

            if (summerInfo == null)
            {
                throw new ArgumentNullException("summerInfo");
            }

            // A SummerInfo result rejected by CheckResult ends the method before the terminal
            // query.
            if (!CheckResult(summerInfo.Result, ref result))
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★サマータイム情報取得失敗の為終了");
                return null;
            }

            if (_isSave == false)
            {
                _bw.ReportProgress(50 + _checkRecoderPersentage); // 進捗(50 + 前段階の処理分)
                if (_isProgressCanceled)
                {
                    result = EquipmentCatalogSetting.ResultType.Cancel;
                    return null;
                }
            }

            // The terminal query is retried only until Ok. Its Items and ItemsOver64 lists both go
            // into the final catalog info.
            TerminalInfoData terminalInfo = null;
            for (int i = 0; i < 1 + _retryCount; i++)
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "terminalInfo ループ:" + i);
                if (CheckCancel() || _isProgressCanceled)
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★キャンセルの為終了");
                    result = EquipmentCatalogSetting.ResultType.Cancel;
                    return null;
                }

                // Uses the shared connection like the other stages.
                terminalInfo = ici.GetTerminalInfo(con);
                if (terminalInfo.Result == CatalogInfoCallCgiResult.Ok)
                {
                    break;
                }
                else
                {
                    if (CheckCancel() || _isProgressCanceled)
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★キャンセルの為終了");
                        result = EquipmentCatalogSetting.ResultType.Cancel;
                        return null;
                    }
                }


                // 少し間を空けて再試行する。
                Thread.Sleep(_retryWaitTime);
            }

            if (terminalInfo == null)
            {
                throw new ArgumentNullException("terminalInfo");
            }

            // A rejected terminal result ends the method. The failover data is then fetched once
            // through GetFailOverInfoData, without a retry loop or a CheckResult.
            if (!CheckResult(terminalInfo.Result, ref result))
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★端子アラーム情報取得失敗の為終了");
                return null;
            }

            //予備端子情報取得
            FailOverInfoData failOverInfo = GetFailOverInfoData(getInfoData, ici, con);

            // Node information is retried until Ok. No CheckResult follows, so svrInfo goes into
            // the catalog info with whatever Result its last attempt gave.
            ServerNodeInfoData svrInfo = null;
            for (int i = 0; i < 1 + _retryCount; i++)
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "svrInfo ループ:" + i);
                if (CheckCancel() || _isProgressCanceled)
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★キャンセルの為終了");
                    result = EquipmentCatalogSetting.ResultType.Cancel;
                    return null;
                }

                svrInfo = ici.GetNodeInfo(con);
                if (svrInfo.Result == CatalogInfoCallCgiResult.Ok)
                {
                    break;
                }
                else
                {
                    if (CheckCancel() || _isProgressCanceled)
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★キャンセルの為終了");
                        result = EquipmentCatalogSetting.ResultType.Cancel;
                        return null;
                    }
                }


                // 少し間を空けて再試行する。
                Thread.Sleep(_retryWaitTime);
            }

            // Reached only when the loop ran zero times.
            if (svrInfo == null)
            {
                throw new ArgumentNullException("svrInfo");
            }

            // Network-mic data is fetched with the IPSv security data. Like node info, it is used
            // afterwards without a CheckResult.
            NetworkMicInfoData networkMicInfo = null;
            for (int i = 0; i < 1 + _retryCount; i++)
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "networkMicInfo ループ:" + i);
                if (CheckCancel() || _isProgressCanceled)
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★キャンセルの為終了");
                    result = EquipmentCatalogSetting.ResultType.Cancel;
                    return null;
                }

                // Ends the loop only on Ok.
                networkMicInfo = ici.GetNetworkMicInfo(con, getSecureInfoData);
                if (networkMicInfo.Result == CatalogInfoCallCgiResult.Ok)
                {
                    break;
                }
                else
                {
                    if (CheckCancel() || _isProgressCanceled)
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★キャンセルの為終了");
                        result = EquipmentCatalogSetting.ResultType.Cancel;
                        return null;
                    }
                }

                // 少し間を空けて再試行する。
                Thread.Sleep(_retryWaitTime);
            }

            // Reached only when the loop ran zero times.
            if (networkMicInfo == null)
            {
                throw new ArgumentNullException("networkMicInfo");
            }

            // Reports stage 60 plus the offset; the next reports are the fixed values 90 and 100.
            if (_isSave == false)
            {
                _bw.ReportProgress(60 + _checkRecoderPersentage); // 進捗(60 + 前段階の処理分)
                if (_isProgressCanceled)
                {
                    result = EquipmentCatalogSetting.ResultType.Cancel;
                    return null;
                }
            }

            // For recorders, the cameras listed in the HdrInfo items are reclassified. In Setup
            // every item is checked, while in Edit they are checked only when the detected
            // recorder model matches the stored one. Items are changed in place, so the catalog
            // info built below holds the new names.
            if (hardwareType == EquipmentHardwareType.Recorder) //レコーダー
            {
                // In Setup, whether a camera is queried directly depends only on
                // _defaultGetTarget.
                if (editType == EquipmentCatalogSetting.EditType.Setup)
                {
                    int num = 0;
                    foreach (HdrInfoItem item in hdrInfo.Items)
                    {
                        if (CheckCancel() || _isProgressCanceled)
                        {
                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★キャンセルの為終了");
                            result = EquipmentCatalogSetting.ResultType.Cancel;
                            return null;
                        }
                        num++;

                        // Only items the recorder reported as other are reclassified. An item
                        // whose display name starts with one of the listed prefixes becomes
                        // CAPABILITY_CAMERA first, and the checks below may set it back to other.
                        if (item.CatalogName.Equals("other"))
                        {
                            if (item.DispCatalogName.StartsWith("DG-") ||
                                item.DispCatalogName.StartsWith("WV-") ||
                                item.DispCatalogName.StartsWith("BB-") ||
                                item.DispCatalogName.StartsWith("**-") ||
                                item.DispCatalogName.StartsWith("i-PRO"))
                            {
                                item.CatalogName = "CAPABILITY_CAMERA";
                                // The camera is queried directly only when the default target is
                                // Camera; the connection uses no proxy and the channel's own
                                // credentials and authentication type.
                                if (_defaultGetTarget == EquipmentCatalogSetting.GetTarget.Camera)
                                {
                                    // カメラならCapaivility描く有無チェック

                                    // レコーダー配下のカメラのCapability情報を取得(独自機能のみCapability情報作成
                                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork レコーダー下カメラのCapability情報取得開始");
                                    // The camera connection uses the channel's address, port,
                                    // user, password, SSL flag and authentication type, and sends
                                    // no proxy.
                                    HttpConnection cCon = new HttpConnection(
                                        item.IPAddress, item.Port, null, 0, false, item.UserId, item.Password, item.Ssl, item.Authentication);
                                    // With local capability data for a camera that is not RS485
                                    // and not special, only the camera check is applied, and a
                                    // non-camera item is set back to other. A 5M fisheye item
                                    // keeps CAPABILITY_CAMERA without any query.
                                    if (CapabilityInfoCommon.ExistCapabilityInfo(item.DispCatalogName) // 機材関連ツールにCapability情報があるか？
                                        && !_eqCatalogSetteing.checkRS485Camera(item.DispCatalogName) // RS485でないか？
                                        && !_eqCatalogSetteing.CheckSpecialDispCatalogName(item, cCon)) // TemplateItemが存在するか？（パラメータ未対応カメラか？）
                                    {
                                        //パラメータ未対応カメラ以外（機材関連ツールにCapability情報がある 且つTemplateItemなしか）
                                        if (!CapabilityInfoCommon.CheckCamera(item.DispCatalogName, item.Version))
                                        {
                                            // 機材関連ツールのCapability情報がカメラでないならば、未対応のまま
                                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報がカメラ以外の為終了");
                                            item.CatalogName = "other";
                                        }
                                    }
                                    else if (FishEyeCameraManager.Instance.Is5mFisheyeCamera(item.DispCatalogName))  // 5M全方位カメラか
                                    {
                                        // 5m全方位カメラ用に一時的に抑止処理追加（5m全方位カメラ：DG-WPR653-7D）
                                        APLog.PrintEx("※※※", APLog.LogLevel.Trace, "5M全方位カメラ用暫定処理");
                                    }
                                    else
                                    {
                                        // そうでないなら対応カメラですか？
                                        CapabilityInfoItem capability = CapabilityCgiSender.Send(cCon);
                                        // If the capability CGI fails, or the pan-tilt or
                                        // compression checks fail, the item still keeps
                                        // CAPABILITY_CAMERA. Only a non-camera answer sets it back
                                        // to other.
                                        if (capability.Result == CapabilityCgiResult.Ok)
                                        {
                                            if (!CapabilityInfoCommon.CheckCamera(capability.ConvertedData))
                                            {
                                                // Default情報がカメラ以外ならば、未対応のまま
                                                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報がカメラ以外の為終了");
                                                item.CatalogName = "other";
                                            }
                                            else if (CapabilityInfoCommon.CheckDefaultPanTiltType(capability.ConvertedData)
                                                && CapabilityInfoCommon.CheckDefaultCompressType(capability.ConvertedData))
                                            {
                                                // RS485対応カメラならば、名称変更する。
                                                if (_eqCatalogSetteing.checkRS485Camera(item.DispCatalogName) &&
                                                    capability.Data.Contains(_eqCatalogSetteing.GetRS485CapabilityCondition))
                                                {
                                                    item.DispCatalogName += _eqCatalogSetteing.GetRS485CamCatalogNameSub;
                                                }
                                                // The capability data is stored as temporary data
                                                // under the possibly suffixed display name, the same
                                                // as for a camera registered on its own.
                                                CapabilityInfoManager.Instance.AddTemp(item.DispCatalogName, item.Version, capability.Data);
                                            }
                                        }
                                    }
                                }

                                // For the recorders named here and the Nx series, a camera item
                                // with local capability data is refined further, first match wins:
                                // fisheye, then multi-sensor, then 4K2K.
                                if (getInfoData.Item.CatalogName == "ND400" || getInfoData.Item.CatalogName == "NV200" || NxSeriesCommon.IsNxSeries(getInfoData.Item.CatalogName))
                                {
                                    bool isProcessed = false;
                                    // This check reads the local capability data by display name
                                    // and version, so data just added by AddTemp can take part.
                                    if (CapabilityInfoCommon.ExistCapabilityInfo(item.DispCatalogName) &&
                                        CapabilityInfoCommon.CheckCamera(item.DispCatalogName,
                                                                        item.Version))
                                    {
                                        // 全方位カメラの定義有無チェック
                                        if (CapabilityInfoCommon.CheckFishEyeFunction(item.DispCatalogName,
                                                                                        item.Version))
                                        {
                                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報が全方位カメラの為終了");
                                            item.CatalogName = "FISHEYE_CAMERA";
                                            isProcessed = true;
                                        }
                                        else if (MultiSensorCameraCommon.IsMultiSensorCamera(item.DispCatalogName))
                                        {
                                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報がマルチセンサーカメラの為終了");
                                            item.CatalogName = "MULTISENSOR_CAMERA";
                                            isProcessed = true;
                                        }
                                        else if (CapabilityInfoCommon.Check4K2KCameraFunction(item.DispCatalogName,
                                                                                        item.Version))
                                        {
                                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報が4K2Kカメラの為終了");
                                            item.CatalogName = "CAMERA_4K2K";
                                            isProcessed = true;
                                        }
                                    }

                                    // The H.265 check runs only when no earlier refinement
                                    // matched. It does not look at the current CatalogName, so it
                                    // also applies to an item set back to other above.
                                    if ((!isProcessed) && (CameraSettingManager.Instance.CheckH265Function(item.DispCatalogName)))
                                    {
                                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報がH.265カメラの為終了");
                                        item.CatalogName = "H265_CAMERA";
                                    }
                                }

                            }
                        }
                    }
                }
                else if (equipmentInfo.DispCatalogName.Equals(getInfoData.Item.DispCatalogName))
                {
                    // In Edit with an unchanged recorder model, the same reclassification runs,
                    // but each channel can reuse the choice stored for it. A changed model leaves
                    // all items as the recorder reported them.
                    int num = 0;
                    foreach (HdrInfoItem item in hdrInfo.Items)
                    {
                        if (CheckCancel() || _isProgressCanceled)
                        {
                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★キャンセルの為終了");
                            result = EquipmentCatalogSetting.ResultType.Cancel;
                            return null;
                        }
                        num++;

                        if (item.CatalogName.Equals("other"))
                        {
                            if (item.DispCatalogName.StartsWith("DG-") ||
                                item.DispCatalogName.StartsWith("WV-") ||
                                item.DispCatalogName.StartsWith("BB-") ||
                                item.DispCatalogName.StartsWith("**-") ||
                                item.DispCatalogName.StartsWith("i-PRO"))
                            {
                                item.CatalogName = "CAPABILITY_CAMERA";
                                // The stored choice is reused only when the channel already
                                // existed and has the same IP address and display catalog name. A
                                // moved or replaced camera falls back to the _defaultGetTarget
                                // rule.
                                if (equipmentInfo.CameraList.ContainsKey((int)item.Channel) &&
                                    // 編集前カメラと同じカメラかどうか
                                    equipmentInfo.CameraList[(int)item.Channel].IPAddress.Equals(item.IPAddress) &&
                                    equipmentInfo.CameraList[(int)item.Channel].DispCatalogName.Equals(item.DispCatalogName)
                                )
                                {
                                    // A stored GetTarget of 2 causes the same direct capability
                                    // query as in Setup. With any other stored value, no query is
                                    // sent and the item keeps CAPABILITY_CAMERA.
                                    if (equipmentInfo.CameraList[(int)item.Channel].GetTarget == 2)
                                    {
                                        // カメラならCapaivility描く有無チェック

                                        // レコーダー配下のカメラのCapability情報を取得(独自機能のみCapability情報作成
                                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork レコーダー下カメラのCapability情報取得開始");
                                        HttpConnection cCon = new HttpConnection(
                                            item.IPAddress, item.Port, null, 0, false, item.UserId, item.Password, item.Ssl, item.Authentication);
                                        if (CapabilityInfoCommon.ExistCapabilityInfo(item.DispCatalogName) // 機材関連ツールにCapability情報があるか？
                                            && !_eqCatalogSetteing.checkRS485Camera(item.DispCatalogName) // RS485でないか？
                                            && !_eqCatalogSetteing.CheckSpecialDispCatalogName(item, cCon)) // TemplateItemが存在するか？（パラメータ未対応カメラか？）
                                        {
                                            //パラメータ未対応カメラ以外（機材関連ツールにCapability情報がある 且つTemplateItemなしか）
                                            if (!CapabilityInfoCommon.CheckCamera(item.DispCatalogName, item.Version))
                                            {
                                                // 機材関連ツールのCapability情報がカメラでないならば、未対応のまま
                                                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報がカメラ以外の為終了");
                                                item.CatalogName = "other";
                                            }
                                        }
                                        //5m全方位カメラ用に一時的に抑止処理追加（5m全方位カメラ：DG-WPR653-7D）
                                        else if (FishEyeCameraManager.Instance.Is5mFisheyeCamera(item.DispCatalogName))
                                        {
                                            APLog.PrintEx("※※※", APLog.LogLevel.Trace, "5M全方位カメラ用暫定処理");
                                        }
                                        else
                                        {
                                            // そうでないなら対応カメラですか？
                                            CapabilityInfoItem capability = CapabilityCgiSender.Send(cCon);
                                            if (capability.Result == CapabilityCgiResult.Ok)
                                            {
                                                if (!CapabilityInfoCommon.CheckCamera(capability.ConvertedData))
                                                {
                                                    // Default情報がカメラ以外ならば、未対応のまま
                                                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報がカメラ以外の為終了");
                                                    item.CatalogName = "other";
                                                }
                                                else if (CapabilityInfoCommon.CheckDefaultPanTiltType(capability.ConvertedData)
                                                    && CapabilityInfoCommon.CheckDefaultCompressType(capability.ConvertedData))
                                                {
                                                    // RS485対応カメラならば、名称変更する。
                                                    if (_eqCatalogSetteing.checkRS485Camera(item.DispCatalogName) &&
                                                        capability.Data.Contains(_eqCatalogSetteing.GetRS485CapabilityCondition))
                                                    {
                                                        item.DispCatalogName += _eqCatalogSetteing.GetRS485CamCatalogNameSub;
                                                    }
                                                    CapabilityInfoManager.Instance.AddTemp(item.DispCatalogName, item.Version, capability.Data);
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (_defaultGetTarget == EquipmentCatalogSetting.GetTarget.Camera)
                                {
                                    // カメラならCapaivility描く有無チェック

                                    // レコーダー配下のカメラのCapability情報を取得(独自機能のみCapability情報作成
                                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork レコーダー下カメラのCapability情報取得開始");
                                    // A new or changed channel is handled exactly like a channel
                                    // in Setup.
                                    HttpConnection cCon = new HttpConnection(
                                        item.IPAddress, item.Port, null, 0, false, item.UserId, item.Password, item.Ssl, item.Authentication);
                                    if (CapabilityInfoCommon.ExistCapabilityInfo(item.DispCatalogName) // 機材関連ツールにCapability情報があるか？
                                        && !_eqCatalogSetteing.checkRS485Camera(item.DispCatalogName) // RS485でないか？
                                        && !_eqCatalogSetteing.CheckSpecialDispCatalogName(item, cCon)) // TemplateItemが存在するか？（パラメータ未対応カメラか？）
                                    {
                                        //パラメータ未対応カメラ以外（機材関連ツールにCapability情報がある 且つTemplateItemなしか）
                                        if (!CapabilityInfoCommon.CheckCamera(item.DispCatalogName, item.Version))
                                        {
                                            // 機材関連ツールのCapability情報がカメラでないならば、未対応のまま
                                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報がカメラ以外の為終了");
                                            item.CatalogName = "other";
                                        }
                                    }
                                    //5m全方位カメラ用に一時的に抑止処理追加（5m全方位カメラ：DG-WPR653-7D）
                                    else if (FishEyeCameraManager.Instance.Is5mFisheyeCamera(item.DispCatalogName))
                                    {
                                        APLog.PrintEx("※※※", APLog.LogLevel.Trace, "5M全方位カメラ用暫定処理");
                                    }
                                    else
                                    {
                                        // そうでないなら対応カメラですか？
                                        CapabilityInfoItem capability = CapabilityCgiSender.Send(cCon);
                                        if (capability.Result == CapabilityCgiResult.Ok)
                                        {
                                            if (!CapabilityInfoCommon.CheckCamera(capability.ConvertedData))
                                            {
                                                // Default情報がカメラ以外ならば、未対応のまま
                                                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報がカメラ以外の為終了");
                                                item.CatalogName = "other";
                                            }
                                            else if (CapabilityInfoCommon.CheckDefaultPanTiltType(capability.ConvertedData)
                                                && CapabilityInfoCommon.CheckDefaultCompressType(capability.ConvertedData))
                                            {
                                                // RS485対応カメラならば、名称変更する。
                                                if (_eqCatalogSetteing.checkRS485Camera(item.DispCatalogName) &&
                                                    capability.Data.Contains(_eqCatalogSetteing.GetRS485CapabilityCondition))
                                                {
                                                    item.DispCatalogName += _eqCatalogSetteing.GetRS485CamCatalogNameSub;
                                                }
                                                CapabilityInfoManager.Instance.AddTemp(item.DispCatalogName, item.Version, capability.Data);
                                            }
                                        }
                                    }
                                }

                                // The same fisheye, multi-sensor, 4K2K and then H.265 refinement
                                // as in Setup, for the same recorder models.
                                if (getInfoData.Item.CatalogName == "ND400" || getInfoData.Item.CatalogName == "NV200" || NxSeriesCommon.IsNxSeries(getInfoData.Item.CatalogName))
                                {
                                    bool isProcessed = false;
                                    if (CapabilityInfoCommon.ExistCapabilityInfo(item.DispCatalogName) &&
                                        CapabilityInfoCommon.CheckCamera(item.DispCatalogName,
                                                                        item.Version))
                                    {
                                        // 全方位カメラの定義有無チェック
                                        if (CapabilityInfoCommon.CheckFishEyeFunction(item.DispCatalogName,
                                                                                        item.Version))
                                        {
                                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報が全方位カメラの為終了");
                                            item.CatalogName = "FISHEYE_CAMERA";
                                            isProcessed = true;
                                        }
                                        else if (MultiSensorCameraCommon.IsMultiSensorCamera(item.DispCatalogName))
                                        {
                                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報がマルチセンサーカメラの為終了");
                                            item.CatalogName = "MULTISENSOR_CAMERA";
                                            isProcessed = true;
                                        }
                                        else if (CapabilityInfoCommon.Check4K2KCameraFunction(item.DispCatalogName,
                                                                                item.Version))
                                        {
                                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報が4K2Kカメラの為終了");
                                            item.CatalogName = "CAMERA_4K2K";
                                            isProcessed = true;
                                        }
                                    }

                                    if ((!isProcessed) && (CameraSettingManager.Instance.CheckH265Function(item.DispCatalogName)))
                                    {
                                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報がH.265カメラの為終了");
                                        item.CatalogName = "H265_CAMERA";
                                    }
                                }

                            }

                        }
                    }
                }
            }

            // A last cancel check after the per-channel work, which can involve one network query
            // per camera.
            if (CheckCancel() || _isProgressCanceled)
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★キャンセルの為終了");
                result = EquipmentCatalogSetting.ResultType.Cancel;
                return null;
            }

            // The final report is the fixed value 90, with no offset added, followed by a last
            // cancel check.
            if (_isSave == false)
            {
                _bw.ReportProgress(90); // 進捗(90)
                if (_isProgressCanceled)
                {
                    result = EquipmentCatalogSetting.ResultType.Cancel;
                    return null;
                }
            }

            // Combines the GetInfo item, the HdrInfo items (reclassified for recorders), the
            // summer-time item, both terminal lists, node, network-mic and failover data into the
            // returned object.
            EquipmentCatalogInfo eqinfo = new EquipmentCatalogInfo(getInfoData.Item, hdrInfo.Items, summerInfo.Item, terminalInfo.Items, terminalInfo.ItemsOver64, svrInfo, networkMicInfo, failOverInfo);

            if (_isSave == false)
            {
                _bw.ReportProgress(100); // 進捗(100つまり100%で終了）
            }

            // Applicable is set only here, once every stage has passed.
            param.DeviceStatus = DeviceEditorDataModel.DeviceStatus.Applicable;

            // Ok is written to result only on this single success path; every return before this
            // leaves result as set by an earlier step.
            result = EquipmentCatalogSetting.ResultType.Ok;

            return eqinfo;
        }
    }
}
