/*
 * Runs device connection checks on a BackgroundWorker and turns each reachable device into an
 * EquipmentSettingDataInfo. bw_DoWork reads every equipment record from the database once, then
 * walks _eqCtSearchParamList. For each entry it picks add or update, may fetch secure data, builds
 * catalog info, reads the serial or licence count over CGI, and for some recorders fetches and
 * parses a setbin file that it keeps in _recorderPropertieDic by MAC address. Results are appended
 * to _eqSettingInfoList under _syncRoot. _result holds the latest outcome, and progress and
 * _connCompleted are reported per entry. The other methods map CGI replies to DeviceStatus values
 * and wrap cancellation of _bw.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Text;
using System.Web;
using Lorvolin.Bus.Asx.Logic;
using Lorvolin.Bus.Asx.Logic.Equipments;
using Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel;
using Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel;
using Lorvolin.Bus.Asx.Logic.DataModel.SettingDataModel;
using Lorvolin.Bus.Asx.FW.APLogLib;
using Lorvolin.Bus.Asx.FW.CgiLib;
using Lorvolin.Bus.Asx.FW.Common;
using Lorvolin.Bus.Asx.FW.DateLib;
using Lorvolin.Bus.Asx.FW.Equipments;
using Lorvolin.Bus.Asx.Logic.ASDBRemoteObject;
using Lorvolin.Bus.Asx.Logic.RegistryRemoteObject;
using Lorvolin.Bus.Asx.Logic.Equipments.Common;
using DataModel.DeviceEditorDataModel;
using System.ComponentModel;

namespace Lorvolin.Bus.Asx.Logic.Setting
{
    /// <summary>
    /// EquipmentCatalogSettingクラス
    /// </summary>
    public partial class EquipmentCatalogListSetting
    {
        /// <summary>
        /// Check Model Camera
        /// </summary>
        /// <param name="httpConnection">HttpConnection</param>
        /// <param name="getInfoData">GetInfoData</param>
        /// <returns>Device Status</returns>
        private DeviceStatus CheckModelCamera(HttpConnection httpConnection, GetInfoData getInfoData)
        {
            // Status starts as NG. It is OK if CheckCatalogName accepts the item. Names without
            // the DG-, WV- or BB- prefix are then matched against the product type list. Names
            // with one of those prefixes go through the capability checks.
            DeviceStatus status = DeviceStatus.NG;
            // This instance is created only to call CheckCatalogName.
            var catalogSet = new EquipmentCatalogSetting();

            // Check if not Camera
            var check = catalogSet.CheckCatalogName(getInfoData.Item);
            if (check)
                status = DeviceStatus.OK;
            else if (!getInfoData.Item.DispCatalogName.StartsWith("DG-") &&
                     !getInfoData.Item.DispCatalogName.StartsWith("WV-") &&
                     !getInfoData.Item.DispCatalogName.StartsWith("BB-"))
            {
                // Each type is matched with a trailing hyphen, so a type "AB" accepts "AB-100" but
                // not "ABC-100". When nothing matches, the device counts as NotCamera.
                var typeList = ProductType.Instance.ProductTypeCollection();
                bool result = false;
                foreach (string model in typeList)
                {
                    if (getInfoData.Item.DispCatalogName.StartsWith(model + "-"))
                    {
                        result = true;
                        break;
                    }
                }
                if (result)
                {
                    status = DeviceStatus.OK;
                }
                else
                {
                    status = DeviceStatus.NotCamera;
                }
            }
            else if (CapabilityInfoCommon.ExistCapabilityInfo(getInfoData.Item.DispCatalogName, getInfoData.Item.Version))
            {
                status = DeviceStatus.OK;
            }
            else
            {
                // This name returns OK at once, so it skips both the capability CGI and the
                // AddTemp call below.
                if (FishEyeCameraManager.Instance.Is5mFisheyeCamera(getInfoData.Item.DispCatalogName))
                {
                    APLog.PrintEx("※※※", APLog.LogLevel.Notice, "5M全方位カメラ用暫定処理");
                    return DeviceStatus.OK;
                }

                // The capability request goes over the caller's connection. Only an AUTH result or
                // a CheckCamera refusal changes the status; any other result that passes
                // CheckCamera leaves it at NG.
                CapabilityInfoItem ret = CapabilityCgiSender.Send(httpConnection);
                // An AUTH result (the capability was read) counts as OK. Without capability data
                // CheckCamera refuses, and the status becomes NotCamera.
                if (ret.Result == CapabilityCgiResult.AUTH)
                {
                    status = DeviceStatus.OK;
                }
                else if (!CapabilityInfoCommon.CheckCamera(ret.ConvertedData))
                {
                    status = DeviceStatus.NotCamera;
                }
                // The raw reply is stored under catalog name and version whatever status was
                // chosen, including NotCamera.
                CapabilityInfoManager.Instance.AddTemp(getInfoData.Item.DispCatalogName, getInfoData.Item.Version, ret.Data);
            }

            return status;
        }

        /// <summary>
        /// Check Authorization
        /// </summary>
        /// <param name="httpConnection">Http Connection</param>
        /// <returns>Device Status</returns>
        private DeviceStatus CheckAuthorizationCamera(HttpConnection httpConnection)
        {
            // Any LogOnResult not listed below leaves the status at NG.
            DeviceStatus status = DeviceStatus.NG;

            try
            {
                // The reply is unboxed to LogOnResult. A null or differently typed reply throws,
                // and the catch handles it like a failed call.
                LogOnResult ret = (LogOnResult)CgiSender.Instance.CallCgi(httpConnection, "Camera_Check_Authorization_Cgi",
                        CgiSender.GetRandomValue);

                // NoPassword maps to Login and NG_SERVERERROR maps to TooManySession. The
                // remaining mappings follow the enum names.
                if (ret == LogOnResult.OK)
                    status = DeviceStatus.OK;
                else if (ret == LogOnResult.NoPassword)
                    status = DeviceStatus.Login;
                else if (ret == LogOnResult.NG_UNAUTHORIZED)
                    status = DeviceStatus.Unauthorized;
                else if (ret == LogOnResult.HTTPSAuthenticationError)
                    status = DeviceStatus.AuthenticationError;
                else if (ret == LogOnResult.NG_SERVERERROR)
                    status = DeviceStatus.TooManySession;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(String.Format("Web Exception: Host Name:{0} Error:{1}",
                    httpConnection.HostName, ex.ToString()));

                // Here any exception, including a failed cast, is reported as Unauthorized.
                // CheckAuthorizationCameraSetup reports the same case as Login.
                status = DeviceStatus.Unauthorized;
            }

            return status;
        }

        /// <summary>
        /// Check Authorization CameraSetup
        /// </summary>
        /// <param name="httpConnection">Http Connection</param>
        /// <returns>Device Status</returns>
        private DeviceStatus CheckAuthorizationCameraSetup(HttpConnection httpConnection)
        {
            // Same CGI and mapping as CheckAuthorizationCamera. Only the status given on an
            // exception differs.
            DeviceStatus status = DeviceStatus.NG;

            try
            {
                LogOnResult ret = (LogOnResult)CgiSender.Instance.CallCgi(httpConnection, "Camera_Check_Authorization_Cgi",
                        CgiSender.GetRandomValue);

                if (ret == LogOnResult.OK)
                    status = DeviceStatus.OK;
                else if (ret == LogOnResult.NoPassword)
                    status = DeviceStatus.Login;
                else if (ret == LogOnResult.NG_UNAUTHORIZED)
                    status = DeviceStatus.Unauthorized;
                else if (ret == LogOnResult.HTTPSAuthenticationError)
                    status = DeviceStatus.AuthenticationError;
                else if (ret == LogOnResult.NG_SERVERERROR)
                    status = DeviceStatus.TooManySession;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(String.Format("Web Exception: Host Name:{0} Error:{1}",
                    httpConnection.HostName, ex.ToString()));

                // Exceptions become Login here, not Unauthorized.
                status = DeviceStatus.Login;
            }

            return status;
        }

        /// <summary>
        /// キャンセル
        /// </summary>
        private void cancel()
        {
            // This does nothing if no worker exists. CancelAsync only raises a request, which
            // bw_DoWork sees through CheckCancel before the next entry.
            if (_bw == null)
                return;

            _bw.CancelAsync();
        }

        /// <summary>
        /// キャンセルフラグ
        /// </summary>
        private bool CheckCancel()
        {
            // With no worker, nothing can be cancelled, so this reports false.
            if (_bw == null)
            {
                return false;
            }
            return _bw.CancellationPending;
        }

        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            int paramCount;

            // The list is set to null under the shared lock, so readers using _syncRoot see no
            // results from an earlier run.
            lock (_syncRoot)
            {
                _eqSettingInfoList = null;
            }

            paramCount = _eqCtSearchParamList.Count;
            if (paramCount > 0)
            {
                // Integer division: 3 entries give a step of 33, so progress ends at 99. More than
                // 100 entries give a step of 0.
                Int32 step = 100 / paramCount;
                Int32 work = 0;

                // A new list is created only when there are entries. With an empty parameter list
                // the field stays null.
                _eqSettingInfoList = new List<EquipmentSettingDataInfo>();

                // DBから機器情報リストを取得
                Collection<EquipmentModel> dbEquipmentModelList = new Collection<EquipmentModel>();
                // The full equipment list is read once and searched for every entry, so it is not
                // re-read per device.
                ASDBRemoteObjectManager.Instance.ASDB.GetEquipmentInfoAllList(ref dbEquipmentModelList);

                foreach (EquipmentSettingDataModel eqCtDataModel in _eqCtSearchParamList)
                {
                    APLog.PrintEx("ASM300", APLog.LogLevel.Info, ("Check device connection: " +
                                eqCtDataModel.MacAddress + ":" + eqCtDataModel.IpAddress + ":" + eqCtDataModel.HttpPort));

                    // Offline entries are processed only when _targetOffline is set. Skipped
                    // entries get no progress report and no _connCompleted call.
                    if ((eqCtDataModel.OffLineFlag == false) || (_targetOffline == true))
                    {
                        // キャンセル要求について
                        if (CheckCancel())
                        {
                            return;
                        }

                        try
                        {
                            // The type is reset to AddType for each entry. If a DB record has the
                            // entry's OnLineEquipmentId it becomes UpdateType and eqModel is that
                            // record; otherwise eqModel stays a new empty model.
                            _editType = EquipmentCatalogSetting.EditType.AddType;

                            // DBから機器情報を取得
                            EquipmentModel eqModel = new EquipmentModel();
                            foreach (EquipmentModel dbEqModel in dbEquipmentModelList)
                            {
                                if (eqCtDataModel.OnLineEquipmentId == dbEqModel.EquipmentId)
                                {
                                    // 更新を行う
                                    _editType = EquipmentCatalogSetting.EditType.UpdateType;
                                    eqModel = dbEqModel;
                                    break;
                                }
                            }

                            GetSecureInfoData getSecureInfo = null;
                            string getLanguage = RegistryRemoteObjectManager.Instance.ASDB.GetStringRegistry("ASM300_Setting", "LanguageDefault");

                            // N対応対象機器の場合はセキュア情報を取得する
                            if (NxSeriesCommon.IsNxSeries(eqCtDataModel.ModelName) && !getLanguage.Equals("zh-CN")
                                && ConstantManager.Instance.GetAsInt("RecCommMode") == 0)
                            {
                                this.GetSecureSetting(eqCtDataModel, ref getSecureInfo);
                            }

                            // A null result leads to the else branch, which records the failure
                            // reason from the entry's DeviceStatus.
                            EquipmentCatalogInfo eqCatalog = this.GetEquipmentCatalogSetting(eqCtDataModel, eqModel, getSecureInfo);
                            if (eqCatalog != null)
                            {
                                // The converter receives 2 when the default target is Camera and 1
                                // for anything else.
                                int defaultGetTarget = 1;
                                if (_defaultGetTarget == EquipmentCatalogSetting.GetTarget.Camera)
                                {
                                    defaultGetTarget = 2;
                                }

                                // This new instance is replaced by the converter's result at once.
                                EquipmentSettingDataInfo eqSettingInfo = new EquipmentSettingDataInfo();
                                eqSettingInfo = this._eqDataConvert.eqModelToEqCatalogInfo(
                                    eqCtDataModel, eqCatalog, _editType, defaultGetTarget, eqModel, this._isConnectionCheckOnly);
                                
                                if((NxSeriesCommon.IsNxSeries(eqSettingInfo.RecorderInfo.CatalogName)) && (getSecureInfo != null))
                                {
                                    SecureInfoData secureInfo = new SecureInfoData(getSecureInfo.Item.SecConnection, getSecureInfo.Item.SecHttpsPort,
                                        getSecureInfo.Item.TotalLicenses, getSecureInfo.Item.SettedLicenses, getSecureInfo.Item.HttpsStatusList, getSecureInfo.Item.EncStatusList);
                                    eqSettingInfo.SecureInfoData = secureInfo;

                                    // Camera keys are treated as 1-based channel numbers: channel
                                    // 1 takes EncStatusList[0], channel 4 takes EncStatusList[3].
                                    foreach(int i in eqSettingInfo.RecorderInfo.CameraList.Keys)
                                    {
                                        eqSettingInfo.RecorderInfo.CameraList[i].Cipher = getSecureInfo.Item.EncStatusList[i - 1];
                                    }
                                }

                                // Address, port and HTTP flag come from the converted recorder
                                // info. User, password, SSL flag and authentication come from the
                                // search entry, with the password passed through
                                // SecureStringConverter.Encode.
                                HttpConnection httpConnection = new HttpConnection(eqSettingInfo.RecorderInfo.IPAddress, eqSettingInfo.RecorderInfo.HttpPortNo,
                                                                                    this._proxyHostName, this._proxyPort, eqSettingInfo.RecorderInfo.UseHttpFlag,
                                                                                    eqCtDataModel.UserName, SecureStringConverter.Encode(eqCtDataModel.Password), eqCtDataModel.SslFlag,
                                                                                    eqCtDataModel.Authentication);

                                switch (eqSettingInfo.EquipmentType)
                                {
                                    // シリアルの変更
                                    case EquipmentSettingType.Recorder:
                                        // A catalog name of "VI" skips both the serial and the
                                        // licence CGI calls.
                                        if (eqSettingInfo.RecorderInfo.CatalogName != "VI")
                                        {
                                            // The serial is read with "as string", so a reply that
                                            // is not a string stores null.
                                            eqCtDataModel.SerialNo = CgiSender.Instance.CallCgi(httpConnection, "Recorder_Serial_Cgi",
                                                              CgiSender.GetRandomValue) as string;

                                            eqCtDataModel.MaxCh = (Int32)CgiSender.Instance.CallCgi(httpConnection, "Recorder_License_Cgi",
                                                              CgiSender.GetRandomValue);

                                            // A licence reply of -1 falls back to the
                                            // MaxCameraConnection value of the equipment type.
                                            // That value is read with int.Parse, so non-numeric
                                            // text throws into the catch below.
                                            if (eqCtDataModel.MaxCh == -1)
                                            {
                                                APLog.PrintEx("ASM300", APLog.LogLevel.Notice, "Recorder do not get max camera channel.");
                                                eqCtDataModel.MaxCh = int.Parse(EquipmentManager.Instance.GetEquipmentType(eqSettingInfo.RecorderInfo.CatalogName,
                                                    eqSettingInfo.RecorderInfo.VersionNo).GetInfo("MaxCameraConnection"));
                                            }
                                        }
                                        break;
                                    case EquipmentSettingType.Camera:
                                        // Cameras and encoders only have their serial refreshed.
                                        // Their channel count is left unchanged.
                                        eqCtDataModel.SerialNo = CgiSender.Instance.CallCgi(httpConnection, "Camera_Serial_Cgi",
                                                CgiSender.GetRandomValue) as string;
                                        break;
                                    case EquipmentSettingType.Encoder:
                                        eqCtDataModel.SerialNo = CgiSender.Instance.CallCgi(httpConnection, "Encoder_Serial_Cgi",
                                                CgiSender.GetRandomValue) as string;
                                        break;
                                }

                                // This stays empty unless GetRecorderUid fills it. It is later
                                // passed to the cipher and setbin calls.
                                string RecorderUid = String.Empty;

                                RecorderBinFileComponent binCtrl = new RecorderBinFileComponent();

                                // setBin情報取得の場合
                                if (binCtrl.IsTargetRecorder(eqCtDataModel.ModelName))
                                {
                                    // The UID is requested for every target model, even in
                                    // connection-check-only mode. Its LogOnResult is handed on to
                                    // GetRecBinFile.
                                    LogOnResult getRecorderUid = binCtrl.GetRecorderUid(httpConnection, eqSettingInfo.RecorderInfo.EquipmentLoginId,
                                        SecureStringConverter.Encode(eqSettingInfo.RecorderInfo.EquipmentLoginPass), out RecorderUid);

                                    // 接続確認のみはしない
                                    if ((_isConnectionCheckOnly == false) && (eqSettingInfo.EquipmentType == EquipmentSettingType.Recorder) && (_setBinFileInput == true))
                                    {
                                        bool succeeded = false;
                                        string setBin;

                                        // Cipher setup needs an Nx-series recorder, secure data
                                        // and at least one licence. The single key returned is
                                        // copied to every camera.
                                        if ((NxSeriesCommon.IsNxSeries(eqSettingInfo.RecorderInfo.CatalogName)) && (getSecureInfo != null) && (getSecureInfo.Item.TotalLicenses > 0))
                                        {
                                            SendCgiForEquipmentSetting send = new SendCgiForEquipmentSetting();
                                            CipherInfoData cipherInfoData = send.SendCgiSetCipherRecorder(eqSettingInfo.RecorderInfo.IPAddress, getSecureInfo.Item.SecHttpsPort,
                                                this._proxyHostName, this._proxyPort, eqSettingInfo.RecorderInfo.UseHttpFlag, RecorderUid, true, eqSettingInfo.RecorderInfo.Authentication);
                                            eqSettingInfo.CipherInfoData = cipherInfoData;

                                            foreach(CameraModel cameraModel in eqSettingInfo.RecorderInfo.CameraList.Values)
                                            {
                                                cameraModel.CipherKey = cipherInfoData.CipherKey;
                                            }
                                        }

                                        // succeeded starts false and is set by GetRecBinFile.
                                        // setBin holds the file content handed to ReadBinFile.
                                        setBin = binCtrl.GetRecBinFile(eqSettingInfo.RecorderInfo.IPAddress, eqSettingInfo.RecorderInfo.EquipmentLoginId,
                                            SecureStringConverter.Encode(eqSettingInfo.RecorderInfo.EquipmentLoginPass), eqCtDataModel.ModelName, getRecorderUid,
                                            httpConnection, RecorderUid, out succeeded, eqSettingInfo.RecorderInfo.FtpPortNo);
                                          
                                        // succeeded first reports whether the file was obtained.
                                        // ReadBinFile then overwrites it to report whether the
                                        // file could be parsed.
                                        if (succeeded)
                                        {
                                            RecorderBinModel recorderBin = binCtrl.ReadBinFile(eqSettingInfo.RecorderInfo.DispCatalogName,
                                                eqSettingInfo.RecorderInfo.VersionNo, setBin, out succeeded);

                                            if (succeeded)
                                            {
                                                // 言語、日付情報の変更
                                                if (!this._recorderPropertieDic.ContainsKey(eqSettingInfo.RecorderInfo.MacAddress))
                                                {
                                                    this._recorderPropertieDic.Add(eqSettingInfo.RecorderInfo.MacAddress, recorderBin);
                                                }
                                                else
                                                {
                                                    this._recorderPropertieDic[eqSettingInfo.RecorderInfo.MacAddress] = recorderBin;
                                                }

                                                // 言語コードの差し替え
                                                string lang = RegistryRemoteObjectManager.Instance.ASDB.GetStringRegistry("ASM300_Setting", "LanguageSetting");
                                                // Language, date and time format and time zone are
                                                // written into the stored model from the registry
                                                // and the local clock.
                                                binCtrl.SetLanguage(lang, eqCtDataModel.ModelName, this._recorderPropertieDic[eqSettingInfo.RecorderInfo.MacAddress]);

                                                AsDateFormat dateFormatLocal = (AsDateFormat)RegistryRemoteObjectManager.Instance.ASDB.GetIntRegistry("ASM300_Setting", "DateFormatSetting");
                                                int timeFormat = RegistryRemoteObjectManager.Instance.ASDB.GetIntRegistry("ASM300_Setting", "TimeFormatSetting");
                                                binCtrl.setDateFormat(dateFormatLocal, timeFormat, eqCtDataModel.ModelName, this._recorderPropertieDic[eqSettingInfo.RecorderInfo.MacAddress]);

                                                // タイムゾーン設定
                                                TimeSpan timezone = TimeZoneInfo.Local.BaseUtcOffset;
                                                // BaseUtcOffset ignores daylight saving. An offset
                                                // of +09:00 is passed as 9.0 and +05:30 as 5.5.
                                                binCtrl.setTimezoneInfo(timezone.TotalHours, eqCtDataModel.ModelName, this._recorderPropertieDic[eqSettingInfo.RecorderInfo.MacAddress]);
                                            }
                                            else
                                            {
                                                APLog.PrintEx("ASM300", APLog.LogLevel.Info, ("Check device connection: [ERROR]" +
                                                            eqCtDataModel.MacAddress + ":" + eqCtDataModel.IpAddress + ":" +
                                                            eqCtDataModel.HttpPort + " this recorder do not read setbin."));
                                                // A setbin failure only sets _result. The setting
                                                // info is still added to the list below.
                                                this._result = EquipmentCatalogSetting.ResultType.RecorderSetbinFaild;
                                            }
                                        }
                                        else
                                        {
                                            APLog.PrintEx("ASM300", APLog.LogLevel.Info, ("Check device connection: [ERROR]" +
                                                       eqCtDataModel.MacAddress + ":" + eqCtDataModel.IpAddress + ":" +
                                                       eqCtDataModel.HttpPort + " this recorder do not get setbin."));
                                            // The file could not be fetched. This is recorded with
                                            // the same result code as a parse failure.
                                            this._result = EquipmentCatalogSetting.ResultType.RecorderSetbinFaild;
                                        }
                                    }
                                }

                                // 機器情報に追加する
                                if (eqSettingInfo != null)
                                {
                                    // Appends happen under the same lock used to clear the list,
                                    // so readers holding _syncRoot see a consistent list.
                                    lock (_syncRoot)
                                    {
                                        _eqSettingInfoList.Add(eqSettingInfo);
                                    }
                                }
                            }
                            else
                            {
                                // Recorder情報を初期化
                                if ((eqCtDataModel.IsRegistered == false) &&
                                    (eqCtDataModel.OffLineFlag == false))
                                {
                                    // RecorderInfo is cleared only for entries that are neither
                                    // registered nor offline.
                                    eqCtDataModel.RecorderInfo = null;
                                }
                                // The entry's DeviceStatus chooses the result. Unauthorized and
                                // AuthenticationError have their own codes, and every other status
                                // gives NG.
                                if (eqCtDataModel.DeviceStatus == DeviceStatus.Unauthorized)
                                    this._result = EquipmentCatalogSetting.ResultType.Unauthorized;
                                else if (eqCtDataModel.DeviceStatus == DeviceStatus.AuthenticationError)
                                    this._result = EquipmentCatalogSetting.ResultType.AuthenticationErr;
                                else
                                    this._result = EquipmentCatalogSetting.ResultType.NG;
                            }
                        }
                        catch (Exception ex)
                        {
                            // The exception is logged with the device address. continue skips the
                            // _connCompleted call, but the finally block still advances progress.
                            APLog.PrintEx("ASM300", APLog.LogLevel.Info, ("Check device connection: [ERROR]" +
                                       eqCtDataModel.MacAddress + ":" + eqCtDataModel.IpAddress + ":" +
                                       eqCtDataModel.HttpPort + ", Error = " + ex));
                            this._result = EquipmentCatalogSetting.ResultType.NG;
                            continue;
                        }
                        finally
                        {
                            // This runs after both success and exception, so every processed entry
                            // moves the bar by one step.
                            work += step;
                            _bw.ReportProgress(work, null);
                        }

                        // The callback gets the entry and _result. _result is not reset per entry,
                        // so it carries the latest value assigned in this run or earlier.
                        if (_connCompleted != null)
                        {
                            _connCompleted(eqCtDataModel, this._result);
                        }
                    }
                }
            }
            else
            {
                // With no entries, progress jumps straight to 100 and _eqSettingInfoList stays
                // null.
                _bw.ReportProgress(100, null);
            }
        }
    }
}
