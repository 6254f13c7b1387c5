/*
 * Runs a connection check for every device in the search parameter list on a pool of background
 * tasks, and collects catalog settings for the devices that respond. The handler copies the list
 * into a queue, starts a configurable number of tasks that each take devices from the queue until
 * it is empty, and then polls a shared counter until every device has been counted. For each
 * device, a worker may check a recorder first, then fetches secure and catalog settings, converts
 * them into a setting info entry added to the shared result list, and reports the outcome through
 * the completion callback. Progress goes to the background worker only while saving is enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Lorvolin.Bus.Asx.FW.APLogLib;
using Lorvolin.Bus.Asx.FW.CgiLib;
using Lorvolin.Bus.Asx.FW.Common;
using Lorvolin.Bus.Asx.Logic.ASDBRemoteObject;
using Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel;
using Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel;
using Lorvolin.Bus.Asx.Logic.Equipments;
using Lorvolin.Bus.Asx.Logic.RegistryRemoteObject;

namespace Lorvolin.Bus.Asx.Logic.Setting
{
    public partial class EquipmentCatalogListSetting
    {
        #region BusinessProcess

        /// <summary>
        /// DoWork handler that blocks until every queued device has been counted by a worker task,
        /// so the worker's completion only fires after all per-device callbacks have been issued.
        /// </summary>
        private void bw_DoWorkForSetup(object sender, DoWorkEventArgs e)
        {

            // Guards both deviceCount and percentage, which all worker tasks capture and update.
            var deviceCountLock = new Object();
            // Counts devices that have been finished, skipped or cancelled. The wait loop ends
            // only when it reaches the number of search parameters, so every path through a worker
            // must increment it exactly once.
            int deviceCount = 0;
            // Work queue shared by the tasks. It is locked through its ICollection.SyncRoot
            // because Queue<T> is not thread-safe.
            var queue = new Queue<EquipmentSettingDataModel>();

            // Set before any task starts; it is passed to the converter for every device processed
            // in this run.
            _isConnectionCheckOnly = true;
            lock (_syncRoot)
            {
                // Cleared under the same lock that workers use when adding, so readers see no
                // stale results from a previous run. When there are no devices, it stays null.
                _eqSettingInfoList = null;
            }
            // The number of search parameters is the total that the wait loop compares deviceCount
            // against.
            int eCount = _eqCtSearchParamList.Count;

            //B-005①と②の繰り返しを設定している機器数分実行を行う
            if (eCount > 0)
            {
                // Integer division: with 3 devices each step is 33, so 33, 66 and then a forced
                // 100 for the last one. With more than 100 devices each step is 0.
                int averagePercentage = 100 / eCount;
                // Captured by every task and advanced only in the finally block. Offline-skipped
                // and cancelled devices therefore add no progress.
                int percentage = 0;

                //レコーダ情報格納リスト
                _eqSettingInfoList = new List<EquipmentSettingDataInfo>();

                //オンライン機器情報
                var equipmentList = new Collection<EquipmentModel>();
                // Loaded once and shared read-only by all tasks. A device whose online id matches
                // an entry here is treated as an update; otherwise it is an add.
                ASDBRemoteObjectManager.Instance.ASDB.GetEquipmentInfoAllList(ref equipmentList);
                int tcount = 0;
                try
                {
                    // Sets the number of worker tasks. A value of zero or less, or any exception
                    // while reading it, falls back to 8.
                    tcount = ConstantManager.Instance.GetAsInt("ASM300SetupGetDeviceInfo");
                    if (tcount <= 0)
                    {
                        tcount = 8;
                    }
                }
                catch
                {
                    tcount = 8;
                }
                // The whole list is queued before any task starts, so a task that finds the queue
                // empty can safely stop.
                foreach (var item in _eqCtSearchParamList)
                {
                    queue.Enqueue(item);
                }
                // Tasks are started without being awaited. Completion is detected only through
                // deviceCount in the polling loop below.
                for (int j = 0; j < tcount; j++)
                {
                    Task.Run(() =>
                    {
                        while (true)
                        {
                            EquipmentSettingDataModel dt = null;
                            // Dequeueing and the empty check happen under one lock, so two tasks
                            // never take the same device.
                            lock (((ICollection)queue).SyncRoot)
                            {
                                if (queue.Count > 0)
                                {
                                    dt = queue.Dequeue();
                                }
                                else
                                {
                                    // An empty queue ends this task. The other tasks stop the same
                                    // way once they finish their current device.
                                    return;
                                }
                            }
                            if (dt != null)
                            {
                                APLog.PrintEx("ASM300", APLog.LogLevel.TRACE, string.Format("Check device connection: {0}", dt.MacAddress + ":" + dt.IpAddress + ":" + dt.HttpPort));
                                // Defaults to NG. Later branches overwrite it, and
                                // GetEquipmentCatalogSettingForSetup may change it through ref.
                                EquipmentCatalogSetting.ResultType result = EquipmentCatalogSetting.ResultType.NG;

                                // When offline targets are excluded, an offline device is skipped
                                // without any result being reported for it; it is still counted,
                                // so that the wait loop below ends.
                                if (dt.OffLineFlag)
                                {
                                    if (!_targetOffline)
                                    {
                                        lock (deviceCountLock)
                                        {
                                            deviceCount++;
                                        }
                                        continue;
                                    }
                                }

                                // Once cancellation is flagged, each remaining device is only
                                // counted and reported as Cancel, without contacting it and
                                // without any progress report.
                                if (_isProgressCanceled)
                                {
                                    lock (deviceCountLock)
                                    {
                                        deviceCount++;
                                    }
                                    if (_connCompleted != null)
                                    {
                                        _connCompleted(dt, EquipmentCatalogSetting.ResultType.Cancel);
                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        // A field shared by all worker tasks, reset for each
                                        // device and set to 20 once the recorder check has run.
                                        _checkRecoderPersentage = 0;
                                        //機器カタログ情報取得
                                        if (_isCheckRecoder && dt.EquipmentType == EquipmentSettingType.Recorder)
                                        {
                                            GetInfoData infoData = null;
                                            DeviceStatus auth = DeviceStatus.Connection;
                                            bool isReturn = false;
                                            // Only Unsupported and Cancel stop the device here.
                                            // Connection copies the catalog display name into
                                            // SecureModelName, and any other status lets
                                            // processing continue with the model name unchanged.
                                            auth = CheckNetworkRecorderForSetup(dt, ref infoData);
                                            if (auth == DeviceStatus.Connection)
                                            {
                                                dt.SecureModelName = infoData.Item.DispCatalogName;
                                            }
                                            else if (auth == DeviceStatus.Unsupported)
                                            {
                                                result = EquipmentCatalogSetting.ResultType.EquipmentTypeError;
                                                isReturn = true;
                                            }
                                            else if (auth == DeviceStatus.Cancel)
                                            {
                                                result = EquipmentCatalogSetting.ResultType.Cancel;
                                                isReturn = true;
                                            }
                                            //レコーダタイプの場合、完了100％の20％
                                            _checkRecoderPersentage = 20;
                                            // These early exits report their own result and skip
                                            // the final callback. The continue still runs the
                                            // finally block, so the device is counted and progress
                                            // still advances.
                                            if (isReturn)
                                            {
                                                if (_connCompleted != null)
                                                {
                                                    _connCompleted(dt, result);
                                                }
                                                continue;
                                            }
                                        }
                                        // AddType with an empty model is the default; it is
                                        // replaced only when the online id matches a loaded
                                        // equipment entry.
                                        EquipmentCatalogSetting.EditType editType = EquipmentCatalogSetting.EditType.AddType;
                                        EquipmentModel eqModel = new EquipmentModel();

                                        foreach (EquipmentModel eq in equipmentList)
                                        {
                                            if (dt.OnLineEquipmentId == eq.EquipmentId)
                                            {
                                                editType = EquipmentCatalogSetting.EditType.UpdateType;
                                                eqModel = eq;
                                                break;
                                            }
                                        }
                                        GetSecureInfoData getSecureInfoData = null;
                                        string languageDefault = RegistryRemoteObjectManager.Instance.ASDB.GetStringRegistry("ASM300_Setting", "LanguageDefault");
                                        // Secure settings are fetched only for NX series models,
                                        // when the default language is not zh-CN and RecCommMode
                                        // is 0. Otherwise getSecureInfoData stays null and the
                                        // secure and cipher steps below are skipped.
                                        if (NxSeriesCommon.IsNxSeries(dt.SecureModelName) && !languageDefault.Equals("zh-CN") && ConstantManager.Instance.GetAsInt("RecCommMode") == 0)
                                        {
                                            GetSecureSettingForSetup(dt, ref getSecureInfoData);
                                        }
                                        // A null return means the device gave no catalog data. The
                                        // result is then taken from the device status in the else
                                        // branch.
                                        EquipmentCatalogInfo eqCatalogInfo = GetEquipmentCatalogSettingForSetup(dt, eqModel, getSecureInfoData, editType, ref result);
                                        if (eqCatalogInfo != null)
                                        {
                                            int targetKind = 1;
                                            // The target kind passed to the converter is 2 for the
                                            // Camera target and 1 for anything else.
                                            if (_defaultGetTarget == EquipmentCatalogSetting.GetTarget.Camera)
                                            {
                                                targetKind = 2;
                                            }

                                            //引数作成(レコーダー情報)
                                            //設定機器情報クラスを作成し、複数格納していく。
                                            EquipmentSettingDataInfo eqSettingInfo = new EquipmentSettingDataInfo();
                                             eqSettingInfo = _eqDataConvert.eqModelToEqCatalogInfo(dt, eqCatalogInfo, editType, targetKind, eqModel, _isConnectionCheckOnly);
                                            if (NxSeriesCommon.IsNxSeries(eqSettingInfo.RecorderInfo.CatalogName) && getSecureInfoData != null)
                                            {
                                                // Copies the secure connection, HTTPS port, license
                                                // counts and status lists onto the setting info.
                                                var secureInfoData = new global::DataModel.DeviceEditorDataModel.SecureInfoData(getSecureInfoData.Item.SecConnection,
                                                getSecureInfoData.Item.SecHttpsPort,
                                                getSecureInfoData.Item.TotalLicenses,
                                                getSecureInfoData.Item.SettedLicenses,
                                                getSecureInfoData.Item.HttpsStatusList,
                                                getSecureInfoData.Item.EncStatusList);
                                                eqSettingInfo.SecureInfoData = secureInfoData;
                                                foreach (var ch in eqSettingInfo.RecorderInfo.CameraList.Keys)
                                                {
                                                    // Camera keys are 1-based channels while
                                                    // EncStatusList is 0-based, so channel 1 reads index
                                                    // 0.
                                                    eqSettingInfo.RecorderInfo.CameraList[ch].Cipher = getSecureInfoData.Item.EncStatusList[ch - 1];
                                                }

                                            }

                                            // Cipher setup runs only when at least one license
                                            // exists. It needs the recorder UID, which is read
                                            // over a connection built from the device's own
                                            // address and credentials.
                                            if (NxSeriesCommon.IsNxSeries(eqSettingInfo.RecorderInfo.CatalogName) && getSecureInfoData != null && getSecureInfoData.Item.TotalLicenses > 0)
                                            {

                                                var httpConnection1 = new HttpConnection(eqSettingInfo.RecorderInfo.IPAddress,
                                                eqSettingInfo.RecorderInfo.HttpPortNo,
                                                _proxyHostName,
                                                _proxyPort,
                                                eqSettingInfo.RecorderInfo.UseHttpFlag,
                                                dt.UserName,
                                                SecureStringConverter.Encode(dt.Password),
                                                dt.SslFlag, dt.Authentication);
                                                string uID = string.Empty;
                                                RecorderBinFileComponent recbin = new RecorderBinFileComponent();
                                                recbin.GetRecorderUid(httpConnection1, eqSettingInfo.RecorderInfo.EquipmentLoginId, SecureStringConverter.Encode(eqSettingInfo.RecorderInfo.EquipmentLoginPass), out uID);
                                                var sendCgi = new SendCgiForEquipmentSetting();
                                                // The cipher request goes to the secure HTTPS port
                                                // rather than the HTTP port, using the UID obtained
                                                // just above.
                                                var cipherInfo = sendCgi.SendCgiSetCipherRecorder(eqSettingInfo.RecorderInfo.IPAddress,
                                                getSecureInfoData.Item.SecHttpsPort,
                                                _proxyHostName,
                                                _proxyPort,
                                                eqSettingInfo.RecorderInfo.UseHttpFlag, uID, true, eqSettingInfo.RecorderInfo.Authentication);
                                                eqSettingInfo.CipherInfoData = cipherInfo;
                                                foreach (var camera in eqSettingInfo.RecorderInfo.CameraList.Values)
                                                {
                                                    // The same cipher key is given to every camera of
                                                    // the recorder.
                                                    camera.CipherKey = cipherInfo.CipherKey;
                                                }
                                            }

                                            eqSettingInfo.OnLineEquipmentId = dt.OnLineEquipmentId;

                                            // A device that was never registered is accepted as it
                                            // is, and its MAC address and version are taken from
                                            // the catalog reply.
                                            if (!dt.IsRegistered)
                                            {
                                                //一度もオンラインになっていない機器登録のケース
                                                dt.MacAddress = eqCatalogInfo.MacAddress;
                                                dt.Version = eqCatalogInfo.Version;
                                                if (eqSettingInfo != null)
                                                {
                                                    lock (_syncRoot)
                                                    {
                                                        _eqSettingInfoList.Add(eqSettingInfo);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // For a registered device, a different MAC address
                                                // means a different unit now answers at that
                                                // address. A matching MAC address with a different
                                                // type is also rejected. Only a match on both is
                                                // added to the results.
                                                if (eqSettingInfo.RecorderInfo.MacAddress == dt.MacAddress)
                                                {
                                                    //同じ機器
                                                    if ((int)dt.EquipmentType == eqSettingInfo.RecorderInfo.EquipmentType)
                                                    {
                                                        if (eqSettingInfo != null)
                                                        {
                                                            lock (_syncRoot)
                                                            {
                                                                _eqSettingInfoList.Add(eqSettingInfo);
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        //エラー
                                                        if (_connCompleted != null)
                                                        {
                                                            _connCompleted(dt, EquipmentCatalogSetting.ResultType.EquipmentTypeError);
                                                        }
                                                        // Rejected devices report their specific error and
                                                        // skip the final callback; the finally block still
                                                        // counts them.
                                                        continue;
                                                    }
                                                }
                                                else
                                                {
                                                    //違う機器　エラー
                                                    if (_connCompleted != null)
                                                    {
                                                        _connCompleted(dt, EquipmentCatalogSetting.ResultType.DeviceChangeError);
                                                    }
                                                    continue;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Maps the device status left by the failed lookup to
                                            // a result. Statuses other than Unauthorized and
                                            // Authentication_Err become NG.
                                            if (dt.DeviceStatus == DeviceStatus.Unauthorized)
                                            {
                                                result = EquipmentCatalogSetting.ResultType.Unauthorized;
                                            }
                                            else if (dt.DeviceStatus == DeviceStatus.Authentication_Err)
                                            {
                                                result = EquipmentCatalogSetting.ResultType.AuthenticationErr;
                                            }
                                            else
                                            {
                                                result = EquipmentCatalogSetting.ResultType.NG;
                                            }

                                        }
                                    }
                                    catch (Exception ex1)
                                    {
                                        // Any exception while processing one device is logged and
                                        // reported as NG, so the task continues with the next
                                        // queued device.
                                        APLog.PrintEx("ASM300", APLog.LogLevel.TRACE, string.Format("Check device connection: [ERROR]{0}", dt.MacAddress + ":" + dt.IpAddress + ":" + dt.HttpPort) + ", Error = " + ex1);
                                        result = EquipmentCatalogSetting.ResultType.NG;
                                    }
                                    finally
                                    {
                                        // Runs for every device that was not offline-skipped or
                                        // cancelled, including those that leave through continue.
                                        lock (deviceCountLock)
                                        {
                                            percentage = percentage + averagePercentage;
                                            deviceCount++;
                                            if (_isSave)
                                            {
                                                // When the count reaches the total, 100 is sent
                                                // instead of the accumulated sum, so rounding from
                                                // the integer step does not leave progress short.
                                                // For example, 3 devices report 33, 66 and then 100.
                                                if (_eqCtSearchParamList.Count == deviceCount)
                                                {
                                                    _bw.ReportProgress(100, null); //進捗を通知
                                                }
                                                else
                                                {
                                                    _bw.ReportProgress(percentage, null); //進捗を通知
                                                }
                                            }
                                        }
                                    }
                                    // Reports the final result for devices that reached the end of
                                    // processing, after the device has been counted.
                                    if (_connCompleted != null)
                                    {
                                        _connCompleted(dt, result);
                                    }
                                }
                            }
                        }
                    });
                }
                // Polls every 50 ms until all devices are counted. This is the only point where
                // the handler waits for the tasks.
                while (true)
                {
                    if (_eqCtSearchParamList.Count > deviceCount)
                    {
                        Thread.Sleep(50);
                    }
                    else
                    {
                        // One more short sleep after the count is reached, because a device is
                        // counted before its final callback is issued.
                        Thread.Sleep(50);
                        break;
                    }
                }
                // Cancellation is cleared only after all devices have been handled, so a cancel
                // request affects this whole run and not the next one.
                _isProgressCanceled = false;
            }
            else
            {
                // With no devices, 100 is reported regardless of the save flag, and the result
                // list stays null.
                _bw.ReportProgress(100, null); //進捗を通知
            }
        }
        #endregion BusinessProcess
    }
}
