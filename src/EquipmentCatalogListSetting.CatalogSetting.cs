/*
 * Builds an EquipmentCatalogInfo for one device by querying it over CGI and, for some recorders,
 * over separate recorder server APIs. The steps run in a fixed order: map the hardware type to a
 * catalog type, check authorization, fetch the basic catalog info with retries and fallbacks, and
 * classify unsupported cameras from capability data. It then picks the catalog component that
 * matches the catalog name and fetches HDR, summer time, terminal, failover, node and network mic
 * data through it. Every retry loop polls CheckCancel and returns null on cancel. Outcomes are
 * reported through the shared _result field and through DeviceStatus and ErrorColor on the
 * parameter.
 */
namespace Lorvolin.Bus.Asx.Logic.Setting
{
    using Lorvolin.Bus.Asx.FW.APLogLib;
    using Lorvolin.Bus.Asx.FW.CgiLib;
    using Lorvolin.Bus.Asx.FW.Common;
    using Lorvolin.Bus.Asx.FW.Equipments;
    using Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel;
    using Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel;
    using Lorvolin.Bus.Asx.Logic.Equipments;
    using Lorvolin.Bus.Asx.Logic.Equipments.Common;
    using System;
    using System.Collections.ObjectModel;
    using System.Security;
    using System.Threading;

    public partial class EquipmentCatalogListSetting
    {
        /// <summary>
        /// Returns the assembled catalog info, or null when authorization fails, the user cancels,
        /// or a required fetch or check fails. It throws ArgumentException for an unsupported
        /// hardware type and ArgumentNullException if a result object is never assigned. It reads
        /// the shared fields _proxyHostName, _proxyPort, _retryCount, _retryWaitTime, _editType,
        /// _defaultGetTarget and _eqCatalogSetteing, so these must be set before the call, and it
        /// writes _result on several exits.
        /// </summary>
        public EquipmentCatalogInfo GetEquipmentCatalogSetting(EquipmentSettingDataModel param, EquipmentModel dbEquipmentInfo, GetSecureInfoData getSecureInfoData)
        {
            //本メソッドはカタログ情報以外に以下の情報もDeviceEditorDataModelに設定しています。
            //・デバイスステータス
            APLog.Print("EquipmentCatalogListSetting", APLog.LogLevel.Trace, string.Format("GetEquipmentCatalogSetting. IPAddress:{0}", param.IpAddress));

            // Parameter values are copied into locals once. Later steps use these locals but still
            // read param directly for the model name, MAC address, SSL flag, authentication,
            // camera name and status output.
            string ipAddress = param.IpAddress;
            int port = param.HttpPort;
            EquipmentHardwareType equipmentType = param.EquipmentType;
            EquipmentModel dbEquipment = dbEquipmentInfo;
            string userName = param.UserName;
            // The plain password is wrapped here once. The EV and VI fallbacks below decode it
            // back into a plain string, because they set it as a plain property on those API
            // objects.
            SecureString password = SecureStringConverter.Encode(param.Password);
            bool proxyFlag = param.ProxyFlag;

            // targetCatalogType is the key later passed to
            // EquipmentManager.FindEquipmentTypeCollection, so it must match the type names used
            // there. Any hardware type outside these seven cases throws ArgumentException before a
            // connection is built or the device is contacted, and param's status is left
            // unchanged.
            string targetCatalogType = "";
            switch (equipmentType)
            {
                case EquipmentHardwareType.Recorder:
                    targetCatalogType = "Recorder";
                    break;
                case EquipmentHardwareType.Encoder:
                    targetCatalogType = "Encoder";
                    break;
                case EquipmentHardwareType.Camera:
                    targetCatalogType = "Camera";
                    break;
                case EquipmentHardwareType.Decoder:
                    targetCatalogType = "Decoder";
                    break;
                case EquipmentHardwareType.FMServer:
                    targetCatalogType = "FMServer";
                    break;
                case EquipmentHardwareType.NetworkMic:
                    targetCatalogType = "NetworkMic";
                    break;
                case EquipmentHardwareType.POS:
                    targetCatalogType = "POS";
                    break;
                default:
                    throw new ArgumentException("EquipmentHardwareType Error type=" + equipmentType);
            }

            // ProductType is loaded before any device traffic, ahead of the unsupported-catalog
            // branch that reads ProductTypeCollection when a display name lacks a known prefix.
            ProductType.Instance.Load();
            // このHttpConnectionのインスタンスをもとにCGI通信をする
            HttpConnection cc;
            // The connection cc is shared by the authorization check, the catalog CGI, the
            // capability CGI and every later component request, so its host, port, proxy,
            // credential, SSL and authentication settings apply to all of them. Cameras under a
            // recorder get separate connections further down.
            if (getSecureInfoData != null)
            {
                cc = new HttpConnection(ipAddress, port, _proxyHostName,
                                        _proxyPort, proxyFlag, userName,
                                        password, param.SslFlag, param.Authentication);
            }
            else
            {
                cc = new HttpConnection(ipAddress, port, _proxyHostName,
                                        _proxyPort, proxyFlag, userName,
                                        password, param.SslFlag, param.Authentication);
            }

            //機器への認証が完了していないか判定
            DeviceStatus authCheckResult = DeviceStatus.Unregistration;
            // Authorization depends on the kind of equipment. Recorders use
            // CheckAuthorizationRecorder, except for the one model name checked here. That model
            // and any model known to VSeriesLiveImageSourceModeManager are treated as Normal
            // without a request. Everything else goes through CheckAuthorizationCamera with cc.
            if (param.EquipmentType == EquipmentSettingType.Recorder)
            {
                if (param.ModelName != "VideoInsight IP Server")
                {
                    authCheckResult = CheckAuthorizationRecorder(cc, param);
                }
                else
                {
                    // This recorder model skips the request. The VI fallback below builds its OK
                    // result with this same model name.
                    authCheckResult = DeviceStatus.Normal;
                }
            }
            else if (VSeriesLiveImageSourceModeManager.Instance.ContainsVSeries(param.ModelName))
            {
                authCheckResult = DeviceStatus.Normal;
            }
            else
            {
                authCheckResult = CheckAuthorizationCamera(cc);
            }
            // 正しく認証できた場合
            if (authCheckResult == DeviceStatus.Normal)
            {
                // On success the status is written and the error highlight is cleared, then
                // retrieval continues.
                param.DeviceStatus = authCheckResult;
                param.ErrorColor = false;
            }
            // 認証に失敗した場合
            else
            {
                //ビューに表示後、エラーとして処理を返す
                param.DeviceStatus = authCheckResult;
                // On failure the checked status goes to param so the view can show it. Null is
                // returned before _result is assigned, so _result keeps whatever value an earlier
                // call left in it.
                param.ErrorColor = true;
                return null;
            }

            // _result is set to NG before retrieval. Any later null return that does not set a
            // more specific value (BadVersion or NotSupport) therefore reports NG, and only the
            // final successful path sets Ok.
            _result = EquipmentCatalogSetting.ResultType.NG;

            //カタログ情報取得要求とサーバーノード情報、Failover情報取得
            GetInfoData getInfoData = null;
            // ASF900直結ライセンスの場合、カタログ情報のみ取得する
            RegistKeyInfoMain registKeyInfoMainInfo = LicenceKeyManage.Instance.RegistKeyInfoMainRegisted;
            // The licence check picks the branch. With category 3 and no failover option, only the
            // recorder server API is tried. Otherwise the catalog CGI path runs with its
            // fallbacks. registKeyInfoMainInfo is dereferenced here, so a registered key must be
            // present.
            if (registKeyInfoMainInfo.Category == 3 && !ConstantManager.OptionList.Contains(LicenceKeyManage.OptionFunction.FailoverOption))
            {
                // getInfoData starts as NG with no item. If no attempt succeeds, or the language
                // test below never passes, this NG result reaches CheckResult after the loop.
                getInfoData = new GetInfoData(CatalogInfoCallCgiResult.NG, null);
                // Each retry loop in this method runs 1 + _retryCount times. For example,
                // _retryCount = 2 gives three attempts. A failed attempt is followed by
                // Thread.Sleep(_retryWaitTime) even when it is the last one, so a complete failure
                // costs three waits.
                for (int retryCount = 0; retryCount < 1 + _retryCount; retryCount++)
                {
                    // Cancellation is checked at the start of each attempt and again after a
                    // failed one. A cancel request is therefore seen before the next network call
                    // or wait, and each cancel returns null with _result still NG.
                    if (CheckCancel())
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork[ASR500] ★キャンセルの為終了");
                        return null;
                    }

                    //“日本語”以外の場合
                    if (getInstallLanguage() != "")
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork[ASR500]");

                        //レコーダーの場合
                        if (equipmentType == EquipmentHardwareType.Recorder)
                        {
                            //レコーダー情報を取得
                            ASM970.Lib.EvApi.UserEvAPI evAPI = new ASM970.Lib.EvApi.UserEvAPI();
                            // The EV API connects with the same address, port and plain
                            // credentials. The cast to UInt16 keeps only the low 16 bits, so the
                            // port must already lie in 0 to 65535.
                            evAPI.IPAddr = ipAddress;
                            evAPI.Port = (UInt16)port;
                            evAPI.UserName = userName;
                            evAPI.Password = SecureStringConverter.Decode(password);
                            // An Open result of 0 counts as success; the server info is read and
                            // the session closed. Only a non-null ServerInfo produces an OK
                            // result, built from the server serial plus a fixed model name and
                            // fixed 1.00 versions. An open failure or null info leaves getInfoData
                            // as it was, so the loop waits and retries.
                            if (evAPI.Open() == 0)
                            {
                                ASM970.Lib.EvApi.ServerInfo serverInfo = evAPI.GetServerInfo();
                                evAPI.Close();
                                if (serverInfo != null)
                                {
                                    GetInfoItem item = new GetInfoItem(serverInfo.ServerSerial, "WV-ASR500", "1.00", "1.00");
                                    getInfoData = new GetInfoData(CatalogInfoCallCgiResult.OK, item);
                                }
                            }
                            //参考：GetInfo結果と判定
                            if (getInfoData.Result == CatalogInfoCallCgiResult.OK)
                            {
                                // Breaking here skips the wait, and the OK item goes on to the
                                // shared result checks after the branches.
                                break;
                            }
                            // キャンセルを要求されているか判定
                            if (CheckCancel())
                            {
                                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork[ASR500] ★キャンセルの為終了");
                                return null;
                            }
                        }
                    }

                    // 一定時間停止
                    Thread.Sleep(_retryWaitTime);
                }
            }
            else
            {
                // In the CGI path each attempt checks for cancel, then sends the catalog CGI over
                // cc. OK, both 401 variants, AuthFail and VersionFail end the loop, and the last
                // result is then handed to CheckResult. Any other result continues to the recorder
                // and fallback steps of the same attempt.
                for (int retryCount = 0; retryCount < 1 + _retryCount; retryCount++)
                {
                    // キャンセルを要求されているか判定
                    if (CheckCancel())
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★キャンセルの為終了");
                        return null;
                    }

                    // カタログ情報取得
                    getInfoData = GetInfoCgiSender.SendGetInfoCgi(cc, equipmentType);
                    if (getInfoData.Result == CatalogInfoCallCgiResult.OK)
                    {
                        // ASF900直結ライセンスの場合、カタログ名の確認する
                        if (registKeyInfoMainInfo.Category == 3 && ConstantManager.OptionList.Contains(LicenceKeyManage.OptionFunction.FailoverOption))
                        {
                            // With category 3 and the failover option, a successful reply is
                            // accepted only for this one catalog name. Any other name marks the
                            // data Unauthorized and returns null at once, leaving _result at NG
                            // and param's status as set by the authorization step.
                            if (getInfoData.Item.CatalogName != "ASF900")
                            {
                                getInfoData.Result = CatalogInfoCallCgiResult.Unauthorized;
                                return null;
                            }
                        }

                        // 取得完了
                        break;
                    }
                    // 401の場合は認証できていないとみなす
                    else if (getInfoData.Result == CatalogInfoCallCgiResult.Unauthorized || getInfoData.Result == CatalogInfoCallCgiResult.UnauthorizedWithBody) 
                    {
                        // Both 401 variants end the loop without a status change.
                        break;
                    }
                    // 403の場合は認証できていないとみなす
                    else if (getInfoData.Result == CatalogInfoCallCgiResult.AuthFail) 
                    {
                        // For AuthFail, the status becomes FALSIFY only for models known to
                        // VSeriesLiveImageSourceModeManager; other models keep the Normal status
                        // from the authorization step. This value is used only if CheckResult
                        // rejects the result after the loop, where it is copied to param.
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, String.Format("[ERROR] Authorization. MAC Address:{0} Host Name:{1}", param.MacAddress, cc.HostName));
                        if (VSeriesLiveImageSourceModeManager.Instance.ContainsVSeries(param.ModelName))
                        {
                            authCheckResult = DeviceStatus.FALSIFY;
                        }
                        break;
                    }
                    // 認証失敗
                    else if (getInfoData.Result == CatalogInfoCallCgiResult.VersionFail) 
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, String.Format("[ERROR] Authorization. MAC Address:{0} Host Name:{1}", param.MacAddress, cc.HostName));
                        if (VSeriesLiveImageSourceModeManager.Instance.ContainsVSeries(param.ModelName))
                        {
                            // VersionFail follows the same pattern: V-series models get BadVersion
                            // in authCheckResult for the error path after the loop.
                            authCheckResult = DeviceStatus.BadVersion;
                        }
                        break;
                    }
                    // キャンセルを要求されているか判定
                    if (CheckCancel())
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★キャンセルの為終了");
                        return null;
                    }

                    //レコーダーをNVRで取得する対応
                    if (equipmentType == EquipmentHardwareType.Recorder)
                    {
                        // カタログ情報取得
                        getInfoData = GetInfoCgiSender.SendGetInfoCgi(cc, equipmentType);
                        // When the first request ended in a retryable result, a recorder gets a
                        // second catalog CGI request in the same attempt, with no wait in between.
                        // Its result replaces the first. OK, the 401 variants, AuthFail and
                        // VersionFail all end the loop, but here AuthFail and VersionFail do not
                        // change authCheckResult.
                        if (getInfoData.Result == CatalogInfoCallCgiResult.OK ||
                            getInfoData.Result == CatalogInfoCallCgiResult.Unauthorized ||
                            getInfoData.Result == CatalogInfoCallCgiResult.UnauthorizedWithBody)
                        {
                            break;
                        }
                        // 認証失敗
                        else if (getInfoData.Result == CatalogInfoCallCgiResult.AuthFail)
                        {
                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, String.Format("[ERROR] Authorization. MAC Address:{0} Host Name:{1}", param.MacAddress, cc.HostName));
                            break;
                        }
                        else if (getInfoData.Result == CatalogInfoCallCgiResult.VersionFail)
                        {
                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, String.Format("[ERROR] Authorization. MAC Address:{0} Host Name:{1}", param.MacAddress, cc.HostName));
                            break;
                        }
                        // キャンセルを要求されているか判定
                        if (CheckCancel())
                        {
                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★キャンセルの為終了");
                            return null;
                        }
                    }

                    //“日本語”以外の場合
                    if (getInstallLanguage() != "")
                    {
                        // The recorder server API fallbacks run only for recorders whose CGI
                        // requests in this attempt did not return OK. They are tried again on
                        // every attempt, always after the CGI requests.
                        if (getInfoData.Result != CatalogInfoCallCgiResult.OK)
                        {
                            if (equipmentType == EquipmentHardwareType.Recorder)
                            {
                                ASM970.Lib.EvApi.ServerInfo serverInfo;
                                // With the Edge option licensed, the VI API is tried first, and a
                                // result from it can end the loop before the EV API is reached.
                                if (ConstantManager.OptionList.Contains(LicenceKeyManage.OptionFunction.Edge))
                                {
                                    //VI情報を取得
                                    ASM970.Lib.VIApi.LibVIAPILight Rivaapicomponent = new ASM970.Lib.VIApi.LibVIAPILight();
                                    Rivaapicomponent.IPAddr = ipAddress;
                                    Rivaapicomponent.Port = (UInt16)port;
                                    Rivaapicomponent.UserName = userName;
                                    Rivaapicomponent.Password = SecureStringConverter.Decode(password);
                                    // After a successful Open, the server info is read and the
                                    // component is closed, disposed and cleared before the info is
                                    // examined. After a failed Open it is only disposed.
                                    if (Rivaapicomponent.Open() == Lib_VIAPI.DefCommon.Result.OK)
                                    {
                                        ASM970.Lib.VIApi.ServerInfo viInfo = Rivaapicomponent.GetServerInfo();
                                        Rivaapicomponent.Close();
                                        Rivaapicomponent.Dispose();
                                        Rivaapicomponent = null;
                                        if (viInfo != null)
                                        {
                                            string version = viInfo.Version;
                                            // The version is split on dots and must have exactly
                                            // as many parts as minimumVersion. For example, 6.2.18
                                            // has three parts and is rejected with BadVersion at
                                            // once.
                                            string[] versionStrings = version.Split('.');

                                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ：VI Version = " + version);

                                            // minimumVersion is the lowest accepted VI server
                                            // version, compared part by part from the left.
                                            int[] minimumVersion = { 6, 2, 18, 1};
                                            int columnIndex = 0;
                                            if (versionStrings.Length != minimumVersion.Length)
                                            {
                                                _result = EquipmentCatalogSetting.ResultType.BadVersion;
                                                return null;
                                            }
                                            else
                                            {
                                                for (columnIndex = 0; columnIndex < minimumVersion.Length; columnIndex++)
                                                {
                                                    int versionNumberElement;
                                                    if (Int32.TryParse(versionStrings[columnIndex], out versionNumberElement))
                                                    {
                                                        if (versionNumberElement > minimumVersion[columnIndex] || (columnIndex == minimumVersion.Length - 1 && versionNumberElement == minimumVersion[columnIndex]))
                                                        {
                                                            break;
                                                        }
                                                        if (versionNumberElement < minimumVersion[columnIndex])
                                                        {
                                                            // Setting columnIndex to the length both ends the
                                                            // loop and marks the version as rejected for the
                                                            // test below.
                                                            columnIndex = minimumVersion.Length;
                                                            break;
                                                        }
                                                    }
                                                }
                                                // Reaching the end means a lower part was found
                                                // before a higher one, or the last part is no
                                                // number; the minimum itself is accepted.
                                                if (columnIndex >= minimumVersion.Length)
                                                {
                                                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★VIサーバーのバージョン不正の為終了");
                                                    _result = EquipmentCatalogSetting.ResultType.BadVersion;
                                                    return null;
                                                }
                                            }

                                            //MACアドレスを妥当性チェック
                                            string macAddress = null;
                                            try
                                            {
                                                // PhysicalAddress.Parse only validates the serial;
                                                // its result is not kept, and it throws on text that
                                                // is not a MAC address. The six Substring calls then
                                                // take two characters each from positions 0 to 11,
                                                // so a serial shorter than 12 characters also
                                                // throws. Each pair is inserted as it is, so
                                                // 0123456789AB becomes 01-23-45-67-89-AB.
                                                System.Net.NetworkInformation.PhysicalAddress.Parse(viInfo.ServerSerial);

                                                macAddress = string.Format("{0:X2}-{1:X2}-{2:X2}-{3:X2}-{4:X2}-{5:X2}",
                                                    (viInfo.ServerSerial).Substring(0, 2),
                                                    (viInfo.ServerSerial).Substring(2, 2),
                                                    (viInfo.ServerSerial).Substring(4, 2),
                                                    (viInfo.ServerSerial).Substring(6, 2),
                                                    (viInfo.ServerSerial).Substring(8, 2),
                                                    (viInfo.ServerSerial).Substring(10, 2));
                                            }
                                            catch (Exception)
                                            {
                                                // Any exception from parsing or from the substrings
                                                // is handled the same way: _result becomes
                                                // BadVersion and null is returned.
                                                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★VIサーバーのMACアドレス不正の為終了 mac=" + viInfo.ServerSerial);
                                                _result = EquipmentCatalogSetting.ResultType.BadVersion;
                                                return null;
                                            }

                                            // The hyphenated MAC becomes the serial of an OK
                                            // result, paired with a fixed model name and fixed
                                            // 1.00 versions, and replaces the earlier CGI result.
                                            GetInfoItem item = new GetInfoItem(macAddress, "VideoInsight IP Server", "1.00", "1.00");
                                            getInfoData = new GetInfoData(CatalogInfoCallCgiResult.OK, item);
                                        }
                                    }
                                    else
                                    {
                                        Rivaapicomponent.Dispose();
                                    }
                                    // If the VI API produced nothing, getInfoData still holds the
                                    // non-OK CGI result, so the loop does not break and the EV API
                                    // is tried next in the same attempt.
                                    if (getInfoData.Result == CatalogInfoCallCgiResult.OK ||
                                        getInfoData.Result == CatalogInfoCallCgiResult.Unauthorized ||
                                        getInfoData.Result == CatalogInfoCallCgiResult.UnauthorizedWithBody ||
                                        getInfoData.Result == CatalogInfoCallCgiResult.AuthFail ||
                                        getInfoData.Result == CatalogInfoCallCgiResult.VersionFail)
                                    {
                                        break;
                                    }

                                    // キャンセルを要求されているか判定
                                    if (CheckCancel())
                                    {
                                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★キャンセルの為終了");
                                        return null;
                                    }
                                }

                                //EVサーバー情報を取得
                                ASM970.Lib.EvApi.UserEvAPI evAPI = new ASM970.Lib.EvApi.UserEvAPI();
                                // The EV API fallback runs for recorders in every such attempt,
                                // with or without the Edge option, and builds its OK result as in
                                // the category 3 branch.
                                evAPI.IPAddr = ipAddress;
                                evAPI.Port = (UInt16)port;
                                evAPI.UserName = userName;
                                evAPI.Password = SecureStringConverter.Decode(password);
                                if (evAPI.Open() == 0)
                                {
                                    serverInfo = evAPI.GetServerInfo();
                                    evAPI.Close();
                                    if (serverInfo != null)
                                    {
                                        GetInfoItem item = new GetInfoItem(serverInfo.ServerSerial, "WV-ASR500", "1.00", "1.00");
                                        getInfoData = new GetInfoData(CatalogInfoCallCgiResult.OK, item);
                                    }
                                }
                                // A terminal result ends the loop. Otherwise a cancel check and
                                // the wait come before the next attempt.
                                if (getInfoData.Result == CatalogInfoCallCgiResult.OK ||
                                    getInfoData.Result == CatalogInfoCallCgiResult.Unauthorized ||
                                    getInfoData.Result == CatalogInfoCallCgiResult.UnauthorizedWithBody ||
                                    getInfoData.Result == CatalogInfoCallCgiResult.AuthFail ||
                                    getInfoData.Result == CatalogInfoCallCgiResult.VersionFail)
                                {
                                    break;
                                }

                                // キャンセルを要求されているか判定
                                if (CheckCancel())
                                {
                                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★キャンセルの為終了");
                                    return null;
                                }
                            }
                        }
                    }
                    // 一定時間停止
                    Thread.Sleep(_retryWaitTime);
                }
            }

            #region "カタログ情報取得結果をチェック"

            // getInfoData is null only when no loop iteration assigned it, for example when
            // _retryCount is below zero and the CGI loop body never runs. That case throws instead
            // of returning null.
            if (getInfoData == null)
            {
                throw new ArgumentNullException("getInfoData");
            }
            // CheckResult decides whether the last result is usable. If it is not, V-series models
            // get authCheckResult, which may be FALSIFY or BadVersion from the loop, written to
            // param with the error highlight. Other models return null with param as it was after
            // the authorization step.
            if (!CheckResult(getInfoData.Result))
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, string.Format("workProgressDialog_DoWork ★GetInfo取得失敗の為終了. Result:{0}", getInfoData.Result));
                // 誤った（versionが2.0.0.0未満の）機器
                if (VSeriesLiveImageSourceModeManager.Instance.ContainsVSeries(param.ModelName))
                {
                    ////ビューに表示後、エラーとして処理を返す
                    param.DeviceStatus = authCheckResult;
                    param.ErrorColor = true;
                }
                return null;
            }
            // 対応外カタログ（カメラ以外）の場合
            if (!_eqCatalogSetteing.CheckCatalogName(getInfoData.Item))
            {
                // Capability情報取得は対象としない
                if (equipmentType != EquipmentHardwareType.Camera)
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★独立カメラ登録以外の為Capability情報を取得せず終了");
                    return null;
                }

                // 品番が[DG-*,WV-*,BB-*]の場合は処理を継続させる（Capability情報の取得は対象としない) #1326508
                if (!getInfoData.Item.DispCatalogName.StartsWith("DG-")
                 && !getInfoData.Item.DispCatalogName.StartsWith("WV-")
                 && !getInfoData.Item.DispCatalogName.StartsWith("BB-"))
                {
                    bool productTypeFlag = false;
                    // The ProductType prefixes are tried in collection order, and the first match
                    // is enough.
                    foreach (string productType in ProductType.Instance.ProductTypeCollection())
                    { 
                        if (getInfoData.Item.DispCatalogName.StartsWith(productType + "-"))
                        { 
                            productTypeFlag = true;
                            break;
                        }
                    }
                    if (!productTypeFlag)
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★DG,WV品番でない為Capability情報を取得せず終了");
                        return null;
                    }
                }

                // 高速化が目的なので、期間情報の破棄は対象外
                if (CapabilityInfoCommon.ExistCapabilityInfo(getInfoData.Item.DispCatalogName, getInfoData.Item.Version)
                    && !_eqCatalogSetteing.checkRS485Camera(getInfoData.Item.DispCatalogName)
                    && !CapabilityInfoManager.Instance.CheckSpecialDispCatalogName(getInfoData.Item.DispCatalogName))
                {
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
                else if (FishEyeCameraManager.Instance.Is5mFisheyeCamera(getInfoData.Item.DispCatalogName))
                {
                    // 5M fisheye cameras skip the capability checks and go straight to the catalog
                    // name tests below.
                    APLog.PrintEx("※※※", APLog.LogLevel.Trace, "5M全方位カメラ用暫定処理");
                }
                else
                {
                    CapabilityInfoItem capabilityItem;
                    // The live reply must be OK, and its converted data must pass the same three
                    // checks as cached data. Any failure returns null with _result NG.
                    capabilityItem = CapabilityCgiSender.Send(cc);
                    if (capabilityItem.Result != CapabilityCgiResult.OK)
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報取得失敗の為終了");
                        return null;
                    }

                    // Capability情報のDefaultが非カメラの場合
                    if (!CapabilityInfoCommon.CheckCamera(capabilityItem.ConvertedData))
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報がカメラ以外の為終了");
                        return null;
                    }
                    if (!CapabilityInfoCommon.CheckDefaultPanTiltType(capabilityItem.ConvertedData))
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報フォーマット異常(パンチルトタイプ)の為終了");
                        return null;
                    }
                    if (!CapabilityInfoCommon.CheckDefaultCompressType(capabilityItem.ConvertedData))
                    {
                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報フォーマット異常(圧縮方式)の為終了");
                        return null;
                    }

                    // RS485対応カメラで取得した情報ならカメラリストのカタログ名に「(RS485)」付加をする
                    if (_eqCatalogSetteing.checkRS485Camera(getInfoData.Item.DispCatalogName) && capabilityItem.Data.Contains(_eqCatalogSetteing.GetRS485CapabilityCondition))
                    {
                        getInfoData.Item.DispCatalogName += _eqCatalogSetteing.GetRS485CamCatalogNameSub;
                    }
                    // AddTemp stores the raw capability data under the display name and version.
                    CapabilityInfoManager.Instance.AddTemp(getInfoData.Item.DispCatalogName, getInfoData.Item.Version, capabilityItem.Data);
                }

                // 全方位カメラ
                if (CapabilityInfoCommon.CheckFishEyeFunction(getInfoData.Item.DispCatalogName, getInfoData.Item.Version))
                {
                    getInfoData.Item.CatalogName = "IND_FISHEYE_CAMERA";
                }
                // MSカメラ#1325505
                else 
                if (MultiSensorCameraCommon.IsMultiSensorCamera(getInfoData.Item.DispCatalogName))
                {
                    getInfoData.Item.CatalogName = "IND_MULTISENSOR_CAMERA";
                }
                // 4K2Kカメラ #1424024
                else if (CapabilityInfoCommon.Check4K2KCameraFunction(getInfoData.Item.DispCatalogName, getInfoData.Item.Version))
                {
                    getInfoData.Item.CatalogName = "IND_CAMERA_4K2K";
                }
                // H.265カメラ #1522049
                else 
                if (CameraSettingManager.Instance.CheckH265Function(getInfoData.Item.DispCatalogName))
                {
                    getInfoData.Item.CatalogName = "IND_H265_CAMERA";
                }
                else
                {
                    getInfoData.Item.CatalogName = "IND_CAPABILITY_CAMERA";
                }
            }

            #endregion

            // カタログ情報取得
            Collection<EquipmentType> equipmentTypeCollection2 = EquipmentManager.Instance.FindEquipmentTypeCollection(targetCatalogType);
            Logic.Equipments.ICatalogInfo catalogInfoComponent2 = null;
            for (int countForComponent = 0; countForComponent < equipmentTypeCollection2.Count; countForComponent++)
            {
                if (equipmentTypeCollection2[countForComponent].CatalogName == getInfoData.Item.CatalogName
                    && equipmentTypeCollection2[countForComponent].ContainsTypeCommandName("CatalogInfo"))
                {
                    // The created command object is cast to ICatalogInfo, and the cast throws if
                    // it does not implement that interface.
                    catalogInfoComponent2 = (Logic.Equipments.ICatalogInfo)equipmentTypeCollection2[countForComponent].NewTypeCommand("CatalogInfo");
                    break;
                }
            }
            if (catalogInfoComponent2 == null)
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★CatalogInfoComponent生成できない為終了");
                _result = EquipmentCatalogSetting.ResultType.NotSupport;
                return null;
            }

            // HDR情報
            HdrInfoData hdrInfo = null;
            // 点灯カタログ名の機種についてのHDR情報を取得する
            for (int retryCount = 0; retryCount < 1 + _retryCount; retryCount++)
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "HdrInfo ループ:" + retryCount);
                // キャンセルを要求されているか判定
                if (CheckCancel())
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★キャンセルの為終了");
                    return null;
                }
                hdrInfo = catalogInfoComponent2.GetHdrInfo(cc, getInfoData.Item.DispCatalogName, getInfoData.Item.CatalogName, getSecureInfoData, param.CameraName);
                if (hdrInfo.Result == CatalogInfoCallCgiResult.OK ||
                    hdrInfo.Result == CatalogInfoCallCgiResult.NotExist || // #1510163 対応 #1510198 リバート
                    hdrInfo.Result == CatalogInfoCallCgiResult.NotFound ||
                    hdrInfo.Result == CatalogInfoCallCgiResult.NoContent)
                {
                    break;
                }
                // キャンセルを要求されているか判定
                if (CheckCancel())
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★キャンセルの為終了");
                    return null;
                }
                Thread.Sleep(_retryWaitTime);
            }
            // hdrInfo, like the result objects below, stays null only if its loop body never ran,
            // and that throws ArgumentNullException instead of returning null.
            if (hdrInfo == null)
            {
                throw new ArgumentNullException("hdrInfo");
            }
            if (!CheckResult(hdrInfo.Result))
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★HdrInfo取得失敗の為終了");
                return null;
            }

            // サマータイム情報
            SummerInfoData summerInfo = null;
            // 点灯カタログ名の機種についてのサマータイム情報を取得する
            for (int retryCount = 0; retryCount < 1 + _retryCount; retryCount++)
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "SummerInfo ループ:" + retryCount);
                // キャンセルを要求されているか判定
                if (CheckCancel())
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★キャンセルの為終了");
                    return null;
                }
                summerInfo = catalogInfoComponent2.GetSummerInfo(cc);
                if (summerInfo.Result == CatalogInfoCallCgiResult.OK)
                {
                    break;
                }
                // キャンセルを要求されているか判定
                if (CheckCancel())
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★キャンセルの為終了");
                    return null;
                }
                Thread.Sleep(_retryWaitTime);
            }
            if (summerInfo == null)
            {
                throw new ArgumentNullException("summerInfo");
            }
            if (!CheckResult(summerInfo.Result))
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★サマータイム情報取得失敗の為終了");
                return null;
            }

            // 端子(アラーム)情報
            TerminalInfoData terminalInfo = null;
            // 点灯カタログ名の機種についての端子情報を取得する
            for (int retryCount = 0; retryCount < 1 + _retryCount; retryCount++)
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "terminalInfo ループ:" + retryCount);
                // キャンセルを要求されているか判定
                if (CheckCancel())
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★キャンセルの為終了");
                    return null;
                }
                terminalInfo = catalogInfoComponent2.GetTerminalInfo(cc);
                if (terminalInfo.Result == CatalogInfoCallCgiResult.OK)
                {
                    break;
                }
                // キャンセルを要求されているか判定
                if (CheckCancel())
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★キャンセルの為終了");
                    return null;
                }
                Thread.Sleep(_retryWaitTime);
            }
            if (terminalInfo == null)
            {
                throw new ArgumentNullException("terminalInfo");
            }
            if (!CheckResult(terminalInfo.Result))
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★端子アラーム情報取得失敗の為終了");
                return null;
            }

            // Failover情報
            FailOverInfoData failOverInfoData = GetFailOverInfoData(getInfoData, catalogInfoComponent2, cc);

            // サーバー情報
            ServerNodeInfoData svrInfo = null;
            // 点灯カタログ名の機種についてのサーバー情報を取得する
            for (int retryCount = 0; retryCount < 1 + _retryCount; retryCount++)
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "svrInfo ループ:" + retryCount);
                // キャンセルを要求されているか判定
                if (CheckCancel())
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★キャンセルの為終了");
                    return null;
                }
                svrInfo = catalogInfoComponent2.GetNodeInfo(cc);
                if (svrInfo.Result == CatalogInfoCallCgiResult.OK)
                {
                    break;
                }
                // キャンセルを要求されているか判定
                if (CheckCancel())
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★キャンセルの為終了");
                    return null;
                }
                Thread.Sleep(_retryWaitTime);
            }
            if (svrInfo == null)
            {
                throw new ArgumentNullException("svrInfo");
            }

            // NetworkMic情報
            NetworkMicInfoData networkMicInfo = null;
            // Network mic info is likewise retried until OK and then only null-checked. Repeated
            // 401 replies use up every attempt and wait but do not stop the method.
            for (int retryCount = 0; retryCount < 1 + _retryCount; retryCount++)
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "networkMicInfo ループ:" + retryCount);
                // キャンセルを要求されているか判定
                if (CheckCancel())
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★キャンセルの為終了");
                    return null;
                }
                // このCGIは401エラー(だがレスポンスボディ有り)や401エラー(レスポンスボディ無し)が返って来ることが多いため特にログは出力しない
                networkMicInfo = catalogInfoComponent2.GetNetworkMicInfo(cc, getSecureInfoData);
                if (networkMicInfo.Result == CatalogInfoCallCgiResult.OK)
                {
                    break;
                }
                // キャンセルを要求されているか判定
                if (CheckCancel())
                {
                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★キャンセルの為終了");
                    return null;
                }
                Thread.Sleep(_retryWaitTime);
            }
            if (networkMicInfo == null)
            {
                throw new ArgumentNullException("networkMicInfo");
            }

            // This handles the cameras listed under a recorder. Each HDR item whose CatalogName is
            // other and whose display name has a supported prefix is relabelled and, depending on
            // the mode, checked against capability data. In Setting mode every such item is
            // handled; in other modes only when the stored equipment's display name equals the one
            // just read. Each item is also a cancel point.
            if (equipmentType == EquipmentHardwareType.Recorder)
            {
                if (_editType == EquipmentCatalogSetting.EditType.Setting)
                {
                    foreach (Logic.Equipments.HdrInfoItem item in hdrInfo.Items)
                    {
                        if (CheckCancel())
                        {
                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★キャンセルの為終了");
                            return null;
                        }
                        if (item.CatalogName.Equals("other"))
                        {
                            if (item.DispCatalogName.StartsWith("DG-")
                             || item.DispCatalogName.StartsWith("WV-")
                             || item.DispCatalogName.StartsWith("BB-")
                             || item.DispCatalogName.StartsWith("**-")
                             || item.DispCatalogName.StartsWith("i-PRO"))
                            {
                                // Relabelling happens before any capability fetch, so an item
                                // whose fetch is skipped or fails keeps CAPABILITY_CAMERA.
                                item.CatalogName = "CAPABILITY_CAMERA";

                                // Capability情報もあわせて取得する場合
                                if (_defaultGetTarget == EquipmentCatalogSetting.GetTarget.Camera)
                                {
                                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork レコーダー下カメラのCapability情報取得開始");
                                    // With the Camera default target, each relabelled camera gets
                                    // its own connection from the item's address, port,
                                    // credentials, SSL and authentication settings, with no proxy.
                                    HttpConnection cc2 = new HttpConnection(item.IPAddress, item.Port, null,
                                        0, false, item.UserId,
                                        item.Password, item.Ssl, item.Authentication);

                                    // 高速化が目的なので、期間情報の破棄は対象外
                                    if (CapabilityInfoCommon.ExistCapabilityInfo(item.DispCatalogName)
                                        && !_eqCatalogSetteing.checkRS485Camera(item.DispCatalogName)
                                        && !_eqCatalogSetteing.CheckSpecialDispCatalogName(item, cc2))
                                    {
                                        if (!CapabilityInfoCommon.CheckCamera(item.DispCatalogName, item.Version))
                                        {
                                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報がカメラ以外の為終了");
                                            item.CatalogName = "other";
                                        }
                                    }
                                    else if (FishEyeCameraManager.Instance.Is5mFisheyeCamera(item.DispCatalogName))
                                    {
                                        APLog.PrintEx("※※※", APLog.LogLevel.Trace, "5M全方位カメラ用暫定処理");
                                    }
                                    else
                                    {
                                        CapabilityInfoItem capabilityItem;
                                        capabilityItem = CapabilityCgiSender.Send(cc2);
                                        // A failed request leaves the item as CAPABILITY_CAMERA,
                                        // and a non-camera reply resets it to other. A reply that
                                        // fails the pan-tilt or compression check keeps
                                        // CAPABILITY_CAMERA but is not cached. Only a fully valid
                                        // reply, with the RS485 suffix when it applies, is stored
                                        // with AddTemp.
                                        if (capabilityItem.Result == CapabilityCgiResult.OK)
                                        {
                                            if (!CapabilityInfoCommon.CheckCamera(capabilityItem.ConvertedData))
                                            {
                                                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報がカメラ以外の為終了");
                                                item.CatalogName = "other";
                                            }
                                            else
                                            {
                                                if (!CapabilityInfoCommon.CheckDefaultPanTiltType(capabilityItem.ConvertedData)
                                                    || !CapabilityInfoCommon.CheckDefaultCompressType(capabilityItem.ConvertedData))
                                                {
                                                    // Capability情報フォーマット異常(パンチルトタイプ or 圧縮方式)
                                                }
                                                else
                                                {
                                                    // RS485対応カメラで取得した情報ならカメラリストのカタログ名に「(RS485)」付加をする
                                                    if (_eqCatalogSetteing.checkRS485Camera(item.DispCatalogName) && capabilityItem.Data.Contains(_eqCatalogSetteing.GetRS485CapabilityCondition))
                                                    {
                                                        item.DispCatalogName += _eqCatalogSetteing.GetRS485CamCatalogNameSub;
                                                    }
                                                    CapabilityInfoManager.Instance.AddTemp(item.DispCatalogName, item.Version, capabilityItem.Data);
                                                }
                                            }
                                        }
                                    }
                                }
                                // For the recorder catalog names listed here and the Nx series,
                                // items are reclassified from cached capability data. Fisheye,
                                // multi-sensor and 4K2K are tested in that order, and H.265 only
                                // when none of them matched. These names have no IND_ prefix,
                                // unlike the names for independent cameras.
                                if (getInfoData.Item.CatalogName == "ND400" || getInfoData.Item.CatalogName == "NV200" || NxSeriesCommon.IsNxSeries(getInfoData.Item.CatalogName))
                                {
                                    // #4348 カメラのカタログ情報が「FALSIFY」エラーとなり、
                                    // ND400 BB-HNT840にHTTPS通信が行ったが正しく通信されず最後の手段としてHTTPで要求したところ
                                    // BB-HNT840が個体識別できず「IND_CAPABILITY_CAMERA」になってしまって問題となっている
                                    // これは環境依存のためか全ての環境で問題となっている
                                    // #4906 ND400のBB-HNT840対応
                                    // カタログが取れない場合、Capabilityの2.00.00以降はND400のカタログ情報が返ってこないため
                                    // このようなケースが発生する
                                    // 従って、ND400登録時、カタログ情報が取れなかった場合は懐かしの特別対応を強制的に行うよう修正する
                                    // Capability情報でカメラ種別が特定可能か判定し、可能ならIND_CAPABILITY_CAMERA以外への変更を行う
                                    bool checkFlag = false;
                                    if (CapabilityInfoCommon.ExistCapabilityInfo(item.DispCatalogName) && CapabilityInfoCommon.CheckCamera(item.DispCatalogName, item.Version))
                                    {
                                        // カメラ種別判定
                                        if (CapabilityInfoCommon.CheckFishEyeFunction(item.DispCatalogName, item.Version))
                                        {
                                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報が全方位カメラの為終了");
                                            item.CatalogName = "FISHEYE_CAMERA";
                                            checkFlag = true;
                                        }
                                        else if (MultiSensorCameraCommon.IsMultiSensorCamera(item.DispCatalogName))
                                        {
                                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報がマルチセンサーカメラの為終了");
                                            item.CatalogName = "MULTISENSOR_CAMERA";
                                            checkFlag = true;
                                        }
                                        else if (CapabilityInfoCommon.Check4K2KCameraFunction(item.DispCatalogName, item.Version))
                                        {
                                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報が4K2Kカメラの為終了");
                                            item.CatalogName = "CAMERA_4K2K";
                                            checkFlag = true;
                                        }
                                    }
                                    if (!checkFlag && CameraSettingManager.Instance.CheckH265Function(item.DispCatalogName))
                                    {
                                        // H.265カメラ
                                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報がH.265カメラの為終了");
                                        item.CatalogName = "H265_CAMERA";
                                    }                                    
                                }
                            }
                        }
                    }
                }
                else if (dbEquipment.DispCatalogName.Equals(getInfoData.Item.DispCatalogName))
                {
                    foreach (Logic.Equipments.HdrInfoItem item in hdrInfo.Items)
                    {
                        if (CheckCancel())
                        {
                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★キャンセルの為終了");
                            return null;
                        }
                        if (item.CatalogName.Equals("other"))
                        {
                            if (item.DispCatalogName.StartsWith("DG-")
                             || item.DispCatalogName.StartsWith("WV-")
                             || item.DispCatalogName.StartsWith("BB-")
                             || item.DispCatalogName.StartsWith("**-")
                             || item.DispCatalogName.StartsWith("i-PRO"))
                            {
                                item.CatalogName = "CAPABILITY_CAMERA";

                                // チャンネルにもIPアドレスにも登録カメラと一致がある場合Capability情報と取得し登録（変更）する
                                if ((dbEquipment.CameraList.ContainsKey((int)item.Channel)) &&
                                    (dbEquipment.CameraList[(int)item.Channel].IPAddress.Equals(item.IPAddress)) &&
                                    (dbEquipment.CameraList[(int)item.Channel].DispCatalogName.Equals(item.DispCatalogName)))
                                {
                                    if (dbEquipment.CameraList[(int)item.Channel].GetTarget == (int)EquipmentCatalogSetting.GetTarget.Capability)
                                    {
                                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork レコーダー下カメラのCapability情報取得開始");
                                        HttpConnection cc2 = new HttpConnection(item.IPAddress, item.Port, null,
                                            0, false, item.UserId,
                                            item.Password, item.Ssl, item.Authentication);

                                        // 高速化が目的なので、期間情報の破棄は対象外
                                        if (CapabilityInfoCommon.ExistCapabilityInfo(item.DispCatalogName)
                                            && !_eqCatalogSetteing.checkRS485Camera(item.DispCatalogName)
                                            && !_eqCatalogSetteing.CheckSpecialDispCatalogName(item, cc2))
                                        {
                                            if (!CapabilityInfoCommon.CheckCamera(item.DispCatalogName, item.Version))
                                            {
                                                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報がカメラ以外の為終了");
                                                item.CatalogName = "other";
                                            }
                                        }
                                        else if (FishEyeCameraManager.Instance.Is5mFisheyeCamera(item.DispCatalogName))
                                        {
                                            APLog.PrintEx("※※※", APLog.LogLevel.Trace, "5M全方位カメラ用暫定処理");
                                        }
                                        else
                                        {
                                            CapabilityInfoItem capabilityItem;
                                            capabilityItem = CapabilityCgiSender.Send(cc2);
                                            if (capabilityItem.Result == CapabilityCgiResult.OK)
                                            {
                                                if (!CapabilityInfoCommon.CheckCamera(capabilityItem.ConvertedData))
                                                {
                                                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報がカメラ以外の為終了");
                                                    item.CatalogName = "other";
                                                }
                                                else
                                                {
                                                    if (!CapabilityInfoCommon.CheckDefaultPanTiltType(capabilityItem.ConvertedData)
                                                        || !CapabilityInfoCommon.CheckDefaultCompressType(capabilityItem.ConvertedData))
                                                    {
                                                        // Capability情報フォーマット異常(パンチルトタイプ or 圧縮方式)
                                                    }
                                                    else
                                                    {
                                                        // RS485対応カメラで取得した情報ならカメラリストのカタログ名に「(RS485)」付加をする
                                                        if (_eqCatalogSetteing.checkRS485Camera(item.DispCatalogName) && capabilityItem.Data.Contains(_eqCatalogSetteing.GetRS485CapabilityCondition))
                                                        {
                                                            item.DispCatalogName += _eqCatalogSetteing.GetRS485CamCatalogNameSub;
                                                        }
                                                        CapabilityInfoManager.Instance.AddTemp(item.DispCatalogName, item.Version, capabilityItem.Data);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                // ⑥リモートヘルプデスク時カメラ情報が31台以上繋がっている場合、
                                // カメラの個数分、Capability情報取得を行い時間がかかる。
                                // 変更⑥：「Capability情報をあわせて取る」が有効場合、チャンネルの指定がなくてもCapability情報を取るように修正する。
                                else if (_defaultGetTarget == EquipmentCatalogSetting.GetTarget.Camera)
                                {
                                    APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork レコーダー下カメラのCapability情報取得開始");
                                    HttpConnection cc2 = new HttpConnection(item.IPAddress, item.Port, null,
                                        0, false, item.UserId,
                                        item.Password, item.Ssl, item.Authentication);

                                    // 高速化が目的なので、期間情報の破棄は対象外
                                    if (CapabilityInfoCommon.ExistCapabilityInfo(item.DispCatalogName)
                                        && !_eqCatalogSetteing.checkRS485Camera(item.DispCatalogName)
                                        && !_eqCatalogSetteing.CheckSpecialDispCatalogName(item, cc2))
                                    {
                                        if (!CapabilityInfoCommon.CheckCamera(item.DispCatalogName, item.Version))
                                        {
                                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報がカメラ以外の為終了");
                                            item.CatalogName = "other";
                                        }
                                    }
                                    else if (FishEyeCameraManager.Instance.Is5mFisheyeCamera(item.DispCatalogName))
                                    {
                                        APLog.PrintEx("※※※", APLog.LogLevel.Trace, "5M全方位カメラ用暫定処理");
                                    }
                                    else
                                    {
                                        CapabilityInfoItem capabilityItem;
                                        capabilityItem = CapabilityCgiSender.Send(cc2);
                                        if (capabilityItem.Result == CapabilityCgiResult.OK)
                                        {
                                            if (!CapabilityInfoCommon.CheckCamera(capabilityItem.ConvertedData))
                                            {
                                                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報がカメラ以外の為終了");
                                                item.CatalogName = "other";
                                            }
                                            else
                                            {
                                                if (!CapabilityInfoCommon.CheckDefaultPanTiltType(capabilityItem.ConvertedData)
                                                    || !CapabilityInfoCommon.CheckDefaultCompressType(capabilityItem.ConvertedData))
                                                {
                                                    // Capability情報フォーマット異常(パンチルトタイプ or 圧縮方式)
                                                }
                                                else
                                                {
                                                    // RS485対応カメラで取得した情報ならカメラリストのカタログ名に「(RS485)」付加をする
                                                    if (_eqCatalogSetteing.checkRS485Camera(item.DispCatalogName) && capabilityItem.Data.Contains(_eqCatalogSetteing.GetRS485CapabilityCondition))
                                                    {
                                                        item.DispCatalogName += _eqCatalogSetteing.GetRS485CamCatalogNameSub;
                                                    }
                                                    CapabilityInfoManager.Instance.AddTemp(item.DispCatalogName, item.Version, capabilityItem.Data);
                                                }
                                            }
                                        }
                                    }
                                }

                                // The same reclassification as in Setting mode follows for every
                                // relabelled item, whether or not capability data was fetched
                                // above.
                                if (getInfoData.Item.CatalogName == "ND400" || getInfoData.Item.CatalogName == "NV200" || NxSeriesCommon.IsNxSeries(getInfoData.Item.CatalogName))
                                {
                                    // #4348 カメラのカタログ情報が「FALSIFY」エラーとなり、
                                    // ND400 BB-HNT840にHTTPS通信が行ったが正しく通信されず最後の手段としてHTTPで要求したところ
                                    // BB-HNT840が個体識別できず「IND_CAPABILITY_CAMERA」になってしまって問題となっている
                                    // これは環境依存のためか全ての環境で問題となっている
                                    // #4906 ND400のBB-HNT840対応
                                    // カタログが取れない場合、Capabilityの2.00.00以降はND400のカタログ情報が返ってこないため
                                    // このようなケースが発生する
                                    // 従って、ND400登録時、カタログ情報が取れなかった場合は懐かしの特別対応を強制的に行うよう修正する
                                    // Capability情報でカメラ種別が特定可能か判定し、可能ならIND_CAPABILITY_CAMERA以外への変更を行う
                                    bool checkFlag = false;
                                    if (CapabilityInfoCommon.ExistCapabilityInfo(item.DispCatalogName) && CapabilityInfoCommon.CheckCamera(item.DispCatalogName, item.Version))
                                    {
                                        // カメラ種別判定
                                        if (CapabilityInfoCommon.CheckFishEyeFunction(item.DispCatalogName, item.Version))
                                        {
                                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報が全方位カメラの為終了");
                                            item.CatalogName = "FISHEYE_CAMERA";
                                            checkFlag = true;
                                        }
                                        else if (MultiSensorCameraCommon.IsMultiSensorCamera(item.DispCatalogName))
                                        {
                                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報がマルチセンサーカメラの為終了");
                                            item.CatalogName = "MULTISENSOR_CAMERA";
                                            checkFlag = true;
                                        }
                                        else if (CapabilityInfoCommon.Check4K2KCameraFunction(item.DispCatalogName, item.Version))
                                        {
                                            APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報が4K2Kカメラの為終了");
                                            item.CatalogName = "CAMERA_4K2K";
                                            checkFlag = true;
                                        }
                                    }
                                    if (!checkFlag && CameraSettingManager.Instance.CheckH265Function(item.DispCatalogName))
                                    {
                                        // H.265カメラ
                                        APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★Capability情報がH.265カメラの為終了");
                                        item.CatalogName = "H265_CAMERA";
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // キャンセルを要求されているか判定
            if (CheckCancel())
            {
                APLog.Print("EquipmentCatalogSetting", APLog.LogLevel.Trace, "workProgressDialog_DoWork ★キャンセルの為終了");
                return null;
            }
            // カタログ情報、HDR情報、サマータイム情報、端子情報からEquipmentInfoDataの作成
            EquipmentCatalogInfo catalogInfo = new EquipmentCatalogInfo(getInfoData.Item, hdrInfo.Items, summerInfo.Item,
                                                                        terminalInfo.Items, terminalInfo.ItemsOver64,
                                                                        svrInfo, networkMicInfo, failOverInfoData);
            _result = EquipmentCatalogSetting.ResultType.Ok;
            return catalogInfo;
        }
    }
}
