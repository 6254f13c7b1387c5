/*
 * Writes camera registration and recording schedule settings into a recorder's binary settings
 * model, then saves that model back to the recorder file. Camera entry converts the catalog name
 * and reads the camera type already in the channel's slot. It then derives model, display and type
 * codes and sets each camera property of that slot before saving. Schedule writing picks a writer
 * from substrings of the recorder model name. The NV and NX writers fill weekday flags, event and
 * pre-recording times, and three schedule and three event time ranges into differently laid out
 * properties, then save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Lorvolin.Bus.Asx.Logic.DataModel.SettingDataModel;
using Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel;
using Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel;
using Lorvolin.Bus.AdminConsole.AcDocument;
using Lorvolin.Bus.Asx.FW.Common;
using Lorvolin.Bus.Asx.FW.APLogLib;
using Lorvolin.Bus.AdminConsole.AcFileIO;
using Lorvolin.Bus.Asx.Logic.DataModel.SettingDataModel.ScheduleInformaiton;
using Lorvolin.Bus.AdminConsole.AcCommon;
using PropRecKind = Lorvolin.Bus.AdminConsole.AcDocument.RecProperties.PropRecKind;


namespace Lorvolin.Bus.Asx.Logic.Setting
{
    public partial class RecorderBinFileComponent
    {

        /// <summary>
        /// RecorderのバイナリファイルのCamera情報を編集する
        /// </summary>
        public bool EntryCamera_NX4(
                                 EquipmentSettingType equipmentSettingType,
                                 string recCameraTitle, 
                                 int recModelID, 
                                 CameraModel camData, 
                                 EquipmentSettingDataModel eqInfo,
                                 RecorderBinModel recProp,
                                 ConstantManager.DestinationType desitination,
                                 int recResolution,
                                 int recRate,
                                 int recQuality,
                                 int recAudio,
                                 int recLinkedCameraCh,
                                 AdvancedSettingViewModel.ImagePatternType imagePattern,
                                 int smartCoding,
                                 string version,
                                 bool isSending)
        {

            // Channels are numbered from 1 while property slots start at 0, so channel 1 writes
            // slot 0 and channel 4 writes slot 3.
            int    setIndex = camData.ChannelId - 1;
            // These four receive the out values of GetConvertedData and are only read after that
            // call has returned true.
            int    tmpModelCd;
            int    tmpTypeCd;
            string tmpDispModelStr;
            int    tmpCapVer;

            //iPro series
            string convertedDispCatName = ConvAsmToSetbin.AdjustModelNameForRegistCamera(equipmentSettingType, camData.DispCatalogName, imagePattern, camData.EncChannelId, false);
            // The option string, the conversion and the X8570 check below all use this converted
            // name, not camData.DispCatalogName.
            APLog.PrintEx("Setting", APLog.LogLevel.Info, "Converted : " + convertedDispCatName);

            // Holds the camera type already stored in this slot before this method writes a new
            // one.
            int    tmpCompMode  = 0;
            string tmpOptionStr = "";

            // This read must stay ahead of the PropCamType write below, so that GetOptionStr sees
            // the type already in the slot rather than the one this call is about to write.
            recProp.BinProperties.GetValue((int)PropRecKind.PropCamType, setIndex, ref tmpCompMode);

            tmpOptionStr = GetOptionStr(setIndex, recModelID, convertedDispCatName, version, imagePattern, camData.EncChannelId,tmpCompMode, recProp);
            // When the conversion returns false, nothing is written or saved and the method
            // returns false. When it returns true, the codes it produced fill the type, display
            // name and recording method fields.
            if (ConvAsmToSetbin.GetConvertedData(camData.CompressType, recModelID, convertedDispCatName, camData.VersionNo, version, imagePattern, camData.EncChannelId, desitination, recResolution, tmpOptionStr, out tmpCapVer, out tmpModelCd, out tmpDispModelStr, out tmpTypeCd))
            {
                // Each SetValue result is only logged. A failed write neither stops the sequence
                // nor changes the return value, which comes from Save alone.
                int tmpResult = 0;

                // CamType
                tmpResult = recProp.BinProperties.SetValue((int)PropRecKind.PropCamType, setIndex, tmpModelCd);
                APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropCamType + " = " + tmpModelCd + " : " + setIndex + " : Result = " + tmpResult);

                // CamDispType
                tmpResult = recProp.BinProperties.SetValue((int)PropRecKind.PropCamDispType, setIndex, tmpDispModelStr);
                // The display model string comes from the conversion, not from recCameraTitle; the
                // title is written separately in the next step.
                APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropCamDispType + " = " + tmpDispModelStr + " : " + setIndex + " : Result = " + tmpResult);

                // CamTitle
                tmpResult = recProp.BinProperties.SetValue((int)PropRecKind.PropCamTitle, setIndex, recCameraTitle);
                APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropCamTitle + " = " + recCameraTitle + " : " + setIndex + " : Result = " + tmpResult);

                // CameraIP
                tmpResult = recProp.BinProperties.SetValue((int)PropRecKind.PropCamIP, setIndex, camData.IPAddress);
                APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropCamIP + " = " + camData.IPAddress + " : " + setIndex + " : Result = " + tmpResult);

                // MACAddress
                tmpResult = recProp.BinProperties.SetValue((int)PropRecKind.PropCamMAC, setIndex, ConvertMAC.ToByteArry(eqInfo.MacAddress));
                // The MAC is taken from eqInfo rather than camData and is stored as the byte array
                // from ConvertMAC.ToByteArry, while the log shows the original string.
                APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropCamMAC + " = " + eqInfo.MacAddress + " : " + setIndex + " : Result = " + tmpResult);

                // CameraUser
                tmpResult = recProp.BinProperties.SetValue((int)PropRecKind.PropCamUser, setIndex, camData.CameraLogId);
                APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropCamUser + " = " + camData.CameraLogId + " : " + setIndex + " : Result = " + tmpResult);

                // CameraPassword
                tmpResult = recProp.BinProperties.SetValue((int)PropRecKind.PropCamPassword, setIndex, camData.CameraLogPass);
                // The password is written as given, but the log line replaces it with a fixed
                // mask.
                APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropCamPassword + " = ******** : " + setIndex + " : Result = " + tmpResult);

                // HttpPort
                tmpResult = recProp.BinProperties.SetValue((int)PropRecKind.PropCamPort, setIndex, camData.HttpPortNo);
                APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropCamPort + " = " + camData.HttpPortNo + " : " + setIndex + " : Result = " + tmpResult);

                // Method
                tmpResult = recProp.BinProperties.SetValue((int)PropRecKind.PropCamRecMethod, setIndex, tmpTypeCd);
                // The recording method is the converted type code rather than a caller value; the
                // same code is tested against 11 in the PIR branch below.
                APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropCamRecMethod + " = " + tmpTypeCd + " : " + setIndex + " : Result = " + tmpResult);

                // Rate
                tmpResult = recProp.BinProperties.SetValue((int)PropRecKind.PropCamRecRate, setIndex, recRate);
                // Rate, quality and audio are the caller's values, written unchanged into the
                // slot.
                APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropCamRecRate + " = " + recRate + " : " + setIndex + " : Result = " + tmpResult);

                // Quality
                tmpResult = recProp.BinProperties.SetValue((int)PropRecKind.PropCamRecQuality, setIndex, recQuality);
                APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropCamRecQuality + " = " + recQuality + " : " + setIndex + " : Result = " + tmpResult);

                // Audio
                tmpResult = recProp.BinProperties.SetValue((int)PropRecKind.PropCamRecAudio, setIndex, recAudio);
                APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropCamRecAudio + " = " + recAudio + " : " + setIndex + " : Result = " + tmpResult);

                // The linked camera channel is written only when IsMicReader accepts this recorder
                // model and version. Otherwise recLinkedCameraCh is ignored and that property is
                // left as it was.
                if (IsMicReader(recModelID,version))
                {
                    // Linked Camera Ch.
                    tmpResult = recProp.BinProperties.SetValue((int)PropRecKind.PropCamMicAudLinkCamID, setIndex, recLinkedCameraCh);
                    APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropCamMicAudLinkCamID + " = " + recLinkedCameraCh + " : " + setIndex + " : Result = " + tmpResult);
                }
                
                // The same kind of gate applies here: IsSmartCodeReader decides from the model and
                // version whether smartCoding is written at all.
                if (IsSmartCodeReader(recModelID,version))
                {
                    // Smart Coding
                    tmpResult = recProp.BinProperties.SetValue((int)PropRecKind.PropCamSmartCoding, setIndex, smartCoding);
                    APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropCamSmartCoding + " = " + smartCoding + " : " + setIndex + " : Result = " + tmpResult);

                }

                // Master上で*XGA版 X8570にはPIR MODEが存在しない
                if (isSending && convertedDispCatName.Contains("X8570"))
                {
                    // BasicType : 3
                    // CompressType : 11
                    if (camData.CompressType == 3 || tmpTypeCd == 11)
                    {
                        // PIR MODE : 0
                        tmpResult = recProp.BinProperties.SetValue((int)PropRecKind.PropCamPIR, setIndex, 0);
                        // PIR is forced to 0 only when sending, when the converted name contains
                        // X8570, and when either the camera's own CompressType is 3 or the
                        // converted type code is 11. For example, CompressType 5 with type code 11
                        // still qualifies. No other case writes PIR.
                        APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropCamPIR + " =  0 : " + setIndex + " : Result = " + tmpResult);
                    }
                }

                // Camera Setting Save
                Boolean tmpRslt = recProp.BinFileReader.Save((int)DataFileCtrl.FileType.Recorder, recProp.BinFilePath, recProp.BinProperties);
                // Save is handed the full BinProperties for the file at BinFilePath, not just this
                // slot.
                APLog.PrintEx("Setting", APLog.LogLevel.Info, DataFileCtrl.FileType.Recorder + " : " + setIndex + " : " + tmpRslt.ToString());

                // True here means the conversion succeeded and Save reported success.
                return (tmpRslt);
            }

            // Reached only when GetConvertedData returns false.
            return (false);
        }

        /// <summary>
        /// Schedule item edit
        /// </summary>
        private void WriteRecorderScheduleInfo(string modelName, ScheduleDataModel schData, Dictionary<int, AdvancedSettingViewModel> cameraList,Dictionary<int, bool> newCamList, RecorderBinModel recorderBinInfo)
        {
            APLog.PrintEx("Setting", APLog.LogLevel.Info, "ModelName = " + modelName + ", ScheduleData = " + schData);

            // The checks run in order and stop at the first match, so a name containing ND4 goes
            // to the ND4 writer even if it also contains an NV or NX tag. A name that matches none
            // of them writes and saves nothing. String.Contains compares ordinally and is
            // case-sensitive.
            if (modelName.Contains("ND4"))
            {
                // Only this writer receives the camera list and the new-camera map; the other
                // writers take just the schedule and the bin model.
                SetSchedule_ND4(schData, cameraList, newCamList, ref recorderBinInfo);
            }
            else if (modelName.Contains("NV2") || modelName.Contains("NV3"))
            {
                // NV2 and NV3 names share one property layout.
                SetSchedule_NV3(schData, ref recorderBinInfo);
            }
            else if (modelName.Contains("NX4") || modelName.Contains("NX2") || modelName.Contains("NX3") || modelName.Contains("NX1"))
            {
                // Any name containing NX1, NX2, NX3 or NX4 uses the NX4 layout; for example, a
                // model name containing "NX2" lands here.
                SetSchedule_NX4(schData, ref recorderBinInfo);
            }
        }

        /// <summary>
        /// Schedule Write For NV3
        /// </summary>
        private void SetSchedule_NV3(ScheduleDataModel schData,  ref RecorderBinModel recorderBinInfo)
        {
            // スケジュール設定保存用
            RecProperties tmpProp = recorderBinInfo.BinProperties;

            // Maps each loop index to a RecordingDay key: index 0 reads key 1 and index 6 reads
            // key 7, so RecordingDay must hold keys 1 to 7.
            List<int> recDay = new List<int>() { 1, 2, 3, 4, 5, 6, 7 };
            int tmpFlag = 0;
            // tmpResult only carries each SetValue status to the log.
            int tmpResult = 0;

            // スケジュール未記入
            if (!schData.IsScheInput)
            {
                // Without schedule input the method returns before any write, so the file is not
                // saved either.
                return;
            }

            {
                // スケジュール曜日設定
                for (int i = 0; i < 7; i++)
                {
                    if (schData.RecordingDay[recDay[i]])
                    {
                        tmpFlag = 1;
                    }
                    else
                    {
                        tmpFlag = 0;
                    }

                    // Each weekday becomes 1 or 0 at position i of PropScheWeek; for example, if
                    // key 3 is set, position 2 gets 1.
                    tmpResult = tmpProp.SetValue((int)PropRecKind.PropScheWeek, 0, i, tmpFlag);
                    APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropScheWeek + " : " + i + " : Result = " + tmpResult);
                }

                // イベント保存時間
                tmpResult = tmpProp.SetValue((int)PropRecKind.PropScheEvtTime, 0, schData.EventRecordingTime);
                // Event recording time and pre-recording time are single values, passed through
                // unchanged.
                APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropScheSTHour + " : Result = " + tmpResult);

                // プリ記録時間
                tmpResult = tmpProp.SetValue((int)PropRecKind.PropSchePreTime, 0, schData.PreRecordingTime);
                APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropScheSTHour + " : Result = " + tmpResult);


                // スケジュール保存時間
                for (int i = 0; i < 3; i++)
                {
                    // Schedule(Record)：開始時間 hour
                    TimeRangeDataModel tmpTime;

                    // ScheduleRecordRange and EventRecordRange must each have at least three
                    // entries, one for each range index from 0 to 2.
                    tmpTime = schData.ScheduleRecordRange[i];
                    // Each time is split into an hour and a minute through ToIntHour and
                    // ToIntMinute and stored at range index i, after the same leading zero indexes
                    // used for every range property.
                    tmpResult = tmpProp.SetValue((int)PropRecKind.PropScheSTHour, 0, 0, i, TimeRangeDataModel.ToIntHour(tmpTime.StTime.Hour));
                    APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropScheSTHour + " = " + TimeRangeDataModel.ToIntHour(tmpTime.StTime.Hour) + " : " + i + " : Result = " + tmpResult);
                    // Schedule(Record)：開始時間 minute
                    tmpResult = tmpProp.SetValue((int)PropRecKind.PropScheSTMinute, 0, 0, i, TimeRangeDataModel.ToIntMinute(tmpTime.StTime.Minute));
                    APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropScheSTMinute + " = " + TimeRangeDataModel.ToIntMinute(tmpTime.StTime.Minute) + " : " + i + " : Result = " + tmpResult);
                    // Schedule(Record)：終了時間 hour
                    tmpResult = tmpProp.SetValue((int)PropRecKind.PropScheEDHour, 0, 0, i, TimeRangeDataModel.ToIntHour(tmpTime.EdTime.Hour));
                    APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropScheEDHour + " = " + TimeRangeDataModel.ToIntHour(tmpTime.EdTime.Hour) + " : " + i + " : Result = " + tmpResult);
                    // Schedule(Record)：終了時間 minute
                    tmpResult = tmpProp.SetValue((int)PropRecKind.PropScheEDMinute, 0, 0, i, TimeRangeDataModel.ToIntMinute(tmpTime.EdTime.Minute));
                    APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropScheEDMinute + " = " + TimeRangeDataModel.ToIntMinute(tmpTime.EdTime.Minute) + " : " + i + " : Result = " + tmpResult);

                    // Event(Record)：開始時間 hour
                    tmpTime = schData.EventRecordRange[i];
                    // In this layout, event ranges use their own PropScheEvt properties at the
                    // same indexes 0 to 2 as the schedule ranges.
                    tmpResult = tmpProp.SetValue((int)PropRecKind.PropScheEvtSTHour, 0, 0, i, TimeRangeDataModel.ToIntHour(tmpTime.StTime.Hour));
                    APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropScheEvtSTHour + " = " + TimeRangeDataModel.ToIntHour(tmpTime.StTime.Hour) + " : " + i + " : Result = " + tmpResult);
                    // Event(Record)：開始時間 minute
                    tmpResult = tmpProp.SetValue((int)PropRecKind.PropScheEvtSTMinute, 0, 0, i, TimeRangeDataModel.ToIntMinute(tmpTime.StTime.Minute));
                    APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropScheEvtSTMinute + " = " + TimeRangeDataModel.ToIntMinute(tmpTime.StTime.Minute) + " : " + i + " : Result = " + tmpResult);
                    // Event(Record)：終了時間 hour
                    tmpResult = tmpProp.SetValue((int)PropRecKind.PropScheEvtEDHour, 0, 0, i, TimeRangeDataModel.ToIntHour(tmpTime.EdTime.Hour));
                    APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropScheEvtEDHour + " = " + TimeRangeDataModel.ToIntHour(tmpTime.EdTime.Hour) + " : " + i + " : Result = " + tmpResult);
                    // Event(Record)：終了時間 minute
                    tmpResult = tmpProp.SetValue((int)PropRecKind.PropScheEvtEDMinute, 0, 0, i, TimeRangeDataModel.ToIntMinute(tmpTime.EdTime.Minute));
                    APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropScheEvtEDMinute + " = " + TimeRangeDataModel.ToIntMinute(tmpTime.EdTime.Minute) + " : " + i + " : Result = " + tmpResult);
                }

                // Write
                Boolean tmpRslt = recorderBinInfo.BinFileReader.Save((int)DataFileCtrl.FileType.Recorder, recorderBinInfo.BinFilePath, recorderBinInfo.BinProperties);
                // The save result is only logged; the method returns nothing, so callers cannot
                // see a failed write.
                APLog.PrintEx("Setting", APLog.LogLevel.Info, DataFileCtrl.FileType.Recorder + " : " + tmpRslt.ToString());
            }
        }

        /// <summary>
        /// Schedule Write For NX4/NX2/NX3
        /// </summary>
        private void SetSchedule_NX4(ScheduleDataModel schData, ref RecorderBinModel recorderBinInfo)
        {
            // スケジュール設定保存用
            RecProperties tmpProp = recorderBinInfo.BinProperties;

            // Uses the same weekday mapping as the NV3 writer: index 0 reads key 1 and index 6
            // reads key 7.
            List<int> recDay = new List<int>() { 1, 2, 3, 4, 5, 6, 7 };
            int tmpFlag = 0;
            int tmpResult = 0;

            // スケジュール未記入
            if (!schData.IsScheInput)
            {
                return;
            }

            {
                // スケジュール曜日設定
                for (int i = 0; i < 7; i++)
                {
                    if (schData.RecordingDay[recDay[i]])
                    {
                        tmpFlag = 1;
                    }
                    else
                    {
                        tmpFlag = 0;
                    }

                    // The NX layout stores weekday flags under PropScheEnaDay instead of
                    // PropScheWeek, at the same positions 0 to 6.
                    tmpResult = tmpProp.SetValue((int)PropRecKind.PropScheEnaDay, 0, i, tmpFlag);
                    APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropScheEnaDay + " : " + i + " : Result = " + tmpResult);
                }

                // イベント保存時間
                tmpResult = tmpProp.SetValue((int)PropRecKind.PropScheEvtRecTime, 0, schData.EventRecordingTime);
                // These are the same two single values as in the NV3 writer, stored under the
                // PropScheEvtRec names.
                APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropScheEvtHourS + " : Result = " + tmpResult);

                // プリ記録時間
                tmpResult = tmpProp.SetValue((int)PropRecKind.PropScheEvtRecPre, 0, schData.PreRecordingTime);
                APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropScheEvtHourS + " : Result = " + tmpResult);


                // スケジュール保存時間
                for (int i = 0; i < 3; i++)
                {
                    // Schedule(Record)：開始時間 hour
                    TimeRangeDataModel tmpTime;

                    // Schedule ranges 0 to 2 fill positions 0 to 2 of the four PropScheEvt hour
                    // and minute properties.
                    tmpTime = schData.ScheduleRecordRange[i];
                    tmpResult = tmpProp.SetValue((int)PropRecKind.PropScheEvtHourS, 0, 0, i, TimeRangeDataModel.ToIntHour(tmpTime.StTime.Hour));
                    APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropScheEvtHourS + " = " + TimeRangeDataModel.ToIntHour(tmpTime.StTime.Hour) + " : " + i + " : Result = " + tmpResult);
                    // Schedule(Record)：開始時間 minute
                    tmpResult = tmpProp.SetValue((int)PropRecKind.PropScheEvtMinS, 0, 0, i, TimeRangeDataModel.ToIntMinute(tmpTime.StTime.Minute));
                    APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropScheEvtMinS + " = " + TimeRangeDataModel.ToIntMinute(tmpTime.StTime.Minute) + " : " + i + " : Result = " + tmpResult);
                    // Schedule(Record)：終了時間 hour
                    tmpResult = tmpProp.SetValue((int)PropRecKind.PropScheEvtHourE, 0, 0, i, TimeRangeDataModel.ToIntHour(tmpTime.EdTime.Hour));
                    APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropScheEvtHourE + " = " + TimeRangeDataModel.ToIntHour(tmpTime.EdTime.Hour) + " : " + i + " : Result = " + tmpResult);
                    // Schedule(Record)：終了時間 minute
                    tmpResult = tmpProp.SetValue((int)PropRecKind.PropScheEvtMinE, 0, 0, i, TimeRangeDataModel.ToIntMinute(tmpTime.EdTime.Minute));
                    APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropScheEvtMinE + " = " + TimeRangeDataModel.ToIntMinute(tmpTime.EdTime.Minute) + " : " + i + " : Result = " + tmpResult);

                    // Event(Record)：開始時間 hour
                    tmpTime = schData.EventRecordRange[i];
                    // Event ranges share those same four properties, offset by 3: event range 0
                    // goes to position 3 and range 2 to position 5, so six positions hold both
                    // kinds. Changing the offset would overwrite the schedule ranges just written.
                    tmpResult = tmpProp.SetValue((int)PropRecKind.PropScheEvtHourS, 0, 0, i + 3, TimeRangeDataModel.ToIntHour(tmpTime.StTime.Hour));
                    APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropDayevtHourS + " = " + TimeRangeDataModel.ToIntHour(tmpTime.StTime.Hour) + " : " + i + " : Result = " + tmpResult);
                    // Event(Record)：開始時間 minute
                    tmpResult = tmpProp.SetValue((int)PropRecKind.PropScheEvtMinS, 0, 0, i + 3, TimeRangeDataModel.ToIntMinute(tmpTime.StTime.Minute));
                    APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropDayevtMinS + " = " + TimeRangeDataModel.ToIntMinute(tmpTime.StTime.Minute) + " : " + i + " : Result = " + tmpResult);
                    // Event(Record)：終了時間 hour
                    tmpResult = tmpProp.SetValue((int)PropRecKind.PropScheEvtHourE, 0, 0, i + 3, TimeRangeDataModel.ToIntHour(tmpTime.EdTime.Hour));
                    APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropDayevtHourE + " = " + TimeRangeDataModel.ToIntHour(tmpTime.EdTime.Hour) + " : " + i + " : Result = " + tmpResult);
                    // Event(Record)：終了時間 minute
                    tmpResult = tmpProp.SetValue((int)PropRecKind.PropScheEvtMinE, 0, 0, i + 3, TimeRangeDataModel.ToIntMinute(tmpTime.EdTime.Minute));
                    APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropDayevtMinE + " = " + TimeRangeDataModel.ToIntMinute(tmpTime.EdTime.Minute) + " : " + i + " : Result = " + tmpResult);
                }

                // Mode flags are copied for indexes 0 to 5, so ScheduleRecordingFlag and
                // EventRecordingFlag must each have at least six entries. The NV3 writer has no
                // such step.
                for (int i = 0; i < 6; i++)
                {
                    // Schedule(Record)：Mode
                    tmpResult = tmpProp.SetValue((int)PropRecKind.PropScheRecMode4, 0, 0, i, schData.ScheduleRecordingFlag[i]);
                    APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropScheRecMode4 + " = " + schData.ScheduleRecordingFlag[i] + " : " + i + " : Result = " + tmpResult);

                    // Event(Record)：Mode
                    tmpResult = tmpProp.SetValue((int)PropRecKind.PropScheEvtRecMode4, 0, 0, i, schData.EventRecordingFlag[i]);
                    APLog.PrintEx("Setting", APLog.LogLevel.Info, PropRecKind.PropScheEvtRecMode4 + " = " + schData.EventRecordingFlag[i] + " : " + i + " : Result = " + tmpResult);
                }

                // Write
                Boolean tmpRslt = recorderBinInfo.BinFileReader.Save((int)DataFileCtrl.FileType.Recorder, recorderBinInfo.BinFilePath, recorderBinInfo.BinProperties);
                // As in the NV3 writer, the save result is only logged and is not returned.
                APLog.PrintEx("Setting", APLog.LogLevel.Info, DataFileCtrl.FileType.Recorder + " : " + tmpRslt.ToString());
            }
        }
    }
}
