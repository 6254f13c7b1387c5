using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using Lorvolin.Bus.AdminConsole.AcDocument;
using Lorvolin.Bus.AdminConsole.AcFileIO;
using Lorvolin.Bus.Asx.FW.APLogLib;
using Lorvolin.Bus.Asx.FW.CgiLib;
using Lorvolin.Bus.Asx.FW.DateLib;
using Lorvolin.Bus.Asx.Logic.DataModel.SettingDataModel;
using Lorvolin.Bus.Asx.Logic.DataModel.SettingDataModel.ScheduleInformaiton;
using Lorvolin.Bus.Asx.Logic.Equipments;
using Lorvolin.Bus.Asx.Logic.Equipments.Common;
using PropRecKind = Lorvolin.Bus.AdminConsole.AcDocument.RecProperties.PropRecKind;

namespace Lorvolin.Bus.Asx.Logic.Setting
{
    /// <summary>
    /// The rest of RecorderBinFileComponent: the logon that reserves a recorder for this PC (its UID),
    /// the download of the recorder's settings file with that UID, reading the file, and the
    /// settings written into it, each saved to the file at once.
    /// </summary>
    public partial class RecorderBinFileComponent
    {
        /// <summary>The local name of a downloaded settings file: the recorder's address and port.</summary>
        private const string SetBinFileName = "Recorder_{0}_{1}.setbin";

        /// <summary>True for the recorders whose settings file is reserved by a UID: the NX series.</summary>
        public bool IsTargetRecorder(string modelName)
        {
            return NxSeriesCommon.IsNxSeries(modelName);
        }

        /// <summary>
        /// Logs on to the recorder with the user and password and reserves it for this PC. Success
        /// with the recorder's UID (the same again while this PC holds it); LockedRecorderUid when
        /// another PC holds it; AuthenticationNg for wrong credentials; else the error. uid is
        /// empty unless Success.
        /// </summary>
        public LogOnResult GetRecorderUid(HttpConnection conn, string userName, SecureString password, out string uid)
        {
            KeyValuePair<LogOnResult, string> answer = (KeyValuePair<LogOnResult, string>)CgiSender.Instance.CallCgi(
                WithCredentials(conn, userName, password), "Recorder_GetUid_Cgi", CgiSender.GetRandomValue,
                new Dictionary<string, string> { { "client", Environment.MachineName } });
            uid = answer.Value ?? string.Empty;
            APLog.PrintEx("Setting", APLog.LogLevel.Info, "GetRecorderUid " + conn.HostName + ":" + conn.Port + " : " + answer.Key);
            return answer.Key;
        }

        /// <summary>
        /// Downloads the recorder's settings file with the UID of a successful logon into the
        /// temporary folder and returns its path; obtained is false, and the path
        /// null, when there is no UID or the file could not be had. The FTP port is only logged: the
        /// file comes over the HTTP connection.
        /// </summary>
        public string GetRecBinFile(string ipAddress, string loginId, SecureString password, string modelName, LogOnResult logOnResult,
            HttpConnection conn, string recorderUid, out bool obtained, int ftpPortNo)
        {
            obtained = false;
            APLog.PrintEx("Setting", APLog.LogLevel.Info, "GetRecBinFile " + modelName + " " + ipAddress + " (FTP port " + ftpPortNo + ") : " + logOnResult);
            if (logOnResult != LogOnResult.Success)
            {
                return null;
            }
            string fileText = CgiSender.Instance.CallCgi(WithCredentials(conn, loginId, password), "Recorder_SetBin_Cgi",
                CgiSender.GetRandomValue, new Dictionary<string, string> { { "uid", recorderUid } }) as string;
            if (fileText == null)
            {
                return null;
            }
            string path = Path.Combine(Path.GetTempPath(), string.Format(SetBinFileName, ipAddress.Replace(':', '-'), conn.Port));
            try
            {
                File.WriteAllText(path, fileText, new UTF8Encoding(false));
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                APLog.PrintEx("Setting", APLog.LogLevel.Error, "GetRecBinFile " + path + " : " + ex.Message);
                return null;
            }
            obtained = true;
            return path;
        }

        /// <summary>Reads a settings file; parsed is false when it is no recorder settings file or cannot be read.</summary>
        public RecorderBinModel ReadBinFile(string dispCatalogName, string versionNo, string setBin, out bool parsed)
        {
            RecorderBinModel bin = new RecorderBinModel { BinProperties = new RecProperties(), BinFileReader = new DataFileCtrl(), BinFilePath = setBin };
            parsed = bin.BinFileReader.Load((int)DataFileCtrl.FileType.Recorder, setBin, bin.BinProperties);
            APLog.PrintEx("Setting", APLog.LogLevel.Info, "ReadBinFile " + dispCatalogName + " " + versionNo + " " + setBin + " : " + parsed);
            return bin;
        }

        /// <summary>Writes the language code into the settings file and saves it; the save result.</summary>
        public bool SetLanguage(string lang, string modelName, RecorderBinModel bin)
        {
            int result = bin.BinProperties.SetValue((int)PropRecKind.PropLanguage, 0, lang);
            return SaveBinFile(modelName, PropRecKind.PropLanguage + " = " + lang + " : Result = " + result, bin);
        }

        /// <summary>Writes the date format and the time format into the settings file and saves it; the save result.</summary>
        public bool setDateFormat(AsDateFormat dateFormat, int timeFormat, string modelName, RecorderBinModel bin)
        {
            int result = bin.BinProperties.SetValue((int)PropRecKind.PropDateFormat, 0, (int)dateFormat)
                | bin.BinProperties.SetValue((int)PropRecKind.PropTimeFormat, 0, timeFormat);
            return SaveBinFile(modelName, PropRecKind.PropDateFormat + " = " + (int)dateFormat + ", " + PropRecKind.PropTimeFormat + " = " + timeFormat + " : Result = " + result, bin);
        }

        /// <summary>Writes the offset from UTC, in minutes, into the settings file and saves it; the save result.</summary>
        public bool setTimezoneInfo(double utcOffsetHours, string modelName, RecorderBinModel bin)
        {
            int minutes = (int)Math.Round(utcOffsetHours * 60);
            int result = bin.BinProperties.SetValue((int)PropRecKind.PropTimeZone, 0, minutes);
            return SaveBinFile(modelName, PropRecKind.PropTimeZone + " = " + minutes + " : Result = " + result, bin);
        }

        /// <summary>The connection to the same recorder with the credentials given.</summary>
        private static HttpConnection WithCredentials(HttpConnection conn, string userName, SecureString password)
        {
            return new HttpConnection(conn.HostName, conn.Port, conn.ProxyHostName, conn.ProxyPort, conn.UseProxy,
                userName, password, conn.Ssl, conn.Authentication);
        }

        private static bool SaveBinFile(string modelName, string change, RecorderBinModel bin)
        {
            bool saved = bin.BinFileReader.Save((int)DataFileCtrl.FileType.Recorder, bin.BinFilePath, bin.BinProperties);
            APLog.PrintEx("Setting", APLog.LogLevel.Info, modelName + " : " + change + " : " + DataFileCtrl.FileType.Recorder + " : " + saved);
            return saved;
        }

        /// <summary>
        /// The option that selects the model's variant: the variant already in the slot when the
        /// slot holds one of the model (so that registering the camera again keeps it), else "".
        /// </summary>
        private string GetOptionStr(int setIndex, int recModelID, string convertedDispCatName, string version,
            AdvancedSettingViewModel.ImagePatternType imagePattern, int encChannelId, int currentCamType, RecorderBinModel recProp)
        {
            return ConvAsmToSetbin.GetOption(convertedDispCatName, currentCamType);
        }

        /// <summary>True when the recorder model's file has the linked-camera field at this firmware version.</summary>
        private bool IsMicReader(int recModelID, string version)
        {
            return ConvAsmToSetbin.HasRecorderField(recModelID, version, "micLink");
        }

        /// <summary>True when the recorder model's file has the smart-coding field at this firmware version.</summary>
        private bool IsSmartCodeReader(int recModelID, string version)
        {
            return ConvAsmToSetbin.HasRecorderField(recModelID, version, "smartCoding");
        }

        /// <summary>
        /// The ND4 schedule: the recorder's schedule (the NV3 layout) is written only when a new
        /// camera of the list is registered; the cameras already there keep the schedule they have.
        /// </summary>
        private void SetSchedule_ND4(ScheduleDataModel schData, Dictionary<int, AdvancedSettingViewModel> cameraList,
            Dictionary<int, bool> newCamList, ref RecorderBinModel recorderBinInfo)
        {
            bool isNew;
            if (cameraList.Keys.Any(channel => newCamList.TryGetValue(channel, out isNew) && isNew))
            {
                SetSchedule_NV3(schData, ref recorderBinInfo);
            }
        }
    }
}
