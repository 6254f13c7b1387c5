/*
 * Backs up, restores, synchronises, resets and migrates the SQLite databases kept in the db folder
 * under CommonApplicationData, together with the display and behaviour settings stored in
 * RegistryFolder keys. Each public entry point first sets file paths on the shared SqlMaintenance
 * object. The work then runs in one of two ways: as a DoWork handler raised by a
 * WorkProgressDialog, which reports through ReportProgress, or on a plain thread or the static
 * BackgroundWorker, which reports through RemoteStatus. Every flow that replaces database files
 * stops the dependent Windows services in a fixed order and starts them again in a finally block.
 * It leaves a numeric code in Result. The settings pass through one cache field each, between the
 * registry keys, SqlMaintenance and the database.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using Lorvolin.Bus.Asx.FW.APLogLib;
using Lorvolin.Bus.Asx.FW.Common;
using Lorvolin.Bus.Asx.FW.DBConnectionLib;
using Lorvolin.Bus.Asx.FW.Equipments;
using Lorvolin.Bus.Asx.FW.RegistryLib;
using Lorvolin.Bus.Asx.Gui.GuiLib;
using Lorvolin.Bus.Asx.Logic.ASDBRemoteObject;
using Lorvolin.Bus.Asx.Logic.AsDB;
using Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel;
using Lorvolin.Bus.Asx.Logic.DataModel.SettingDataModel;
using Lorvolin.Bus.Asx.Logic.SMRemoteObject;

namespace Lorvolin.Bus.Asx.Logic.Setting
{
    /// <summary>
    /// データベースメンテナンスクラス
    /// </summary>
    /// <remarks>データベースの保存や復旧を行う.
    /// </remarks>
    public class DatabaseMaintenance : IDisposable
    {
        /// <summary>
        /// Service names handed to ServiceController. Each flow that swaps database files stops the
        /// AutoDeleter, alarm receiver, timeline and ASDB services, in that order, before touching
        /// the files. It starts them again afterwards with ASDB first. SQL_SERVICE_NAME is used
        /// only by RestartSqlServerService. ASM_SERVICE_MANAGER_SERVICE_NAME is used only by the
        /// public ServiceManager stop and start methods.
        /// </summary>
        private const string SQL_SERVICE_NAME = "MSSQL$ASM200";
        private const string AUTO_DELETE_SERVICE_NAME = "AutoDeleter";
        private const string ALARM_RECEIVER_SERVICE_NAME = "LorvolinAlarmReceiver";
        private const string TIMELINE_SERVER_SERVICE_NAME = "ASM300 Time Line Service";
        private const string ASDB_REMOTE_SERVICE_NAME = "ASDB";
        private const string ASM_SERVICE_MANAGER_SERVICE_NAME = "ASMServiceManager";
        /// <summary>
        /// Settings come in pairs. A *_KEY_NAME value sits under the XML_SYSTEM_KEY_NAME registry
        /// key, and the matching *_CONST_KEY_NAME under XML_SYSTEM_CONST_KEY_NAME holds its
        /// default. GeRegValue and SetRegValue pick one member of each pair by the key name they
        /// receive. A new setting therefore needs both constants, a cache field, a line in each
        /// branch of both switches, and the copy in workProgressDialog_SaveRegistryDoWork,
        /// SetSettingRegValue and IntializeRegistryValue.
        /// </summary>
        private const string LANGUAGE_KEY_NAME = "LanguageSetting";
        private const string DATETIME_FORMAT_KEY_NAME = "DateFormatSetting";
        private const string HOUR_FORMAT_KEY_NAME = "TimeFormatSetting";
        private const string LANGUAGE_CONST_KEY_NAME = "LanguageDefault";
        private const string DATETIME_FORMAT_CONST_KEY_NAME = "DateFormatDefault";
        private const string HOUR_FORMAT_CONST_KEY_NAME = "TimeFormatDefault";
        /// <summary>
        /// Value name read from the XML_DATA_KEY_NAME key by GetDataFilePath. It gives the
        /// DataFilePath used by the load and sync entry points.
        /// </summary>
        private const string DATA_FILE_KEY_NAME = "SQLPath";
        private const string LOG_TABLE_FORMAT = "tlogInfo.xml";
        private const string XML_SYSTEM_KEY_NAME = "ASM300_Setting";
        private const string XML_SYSTEM_CONST_KEY_NAME = "ASM300_Constant";
        private const string XML_DATA_KEY_NAME = "SQLServer";
        /// <summary>
        /// Appended to the CommonApplicationData folder when a missing db folder is created.
        /// Several methods spell the same folder inline, so a change here must be repeated in those
        /// strings.
        /// </summary>
        private const string ASDBPATH = @"\Lorvolin\ASM300\db\";
        /// <summary>
        /// File names of the main database, the user database and the timeline database inside the
        /// db folder. Files with the same names under ConstantManager.GetBackupPath() are the
        /// default copies used for initialisation.
        /// </summary>
        private const string DB_FILE_ASM300 = "asdb.db";
        private const string DB_USER_FILE_ASM300 = "asuserdb.db";
        private const string DB_FILE_ASM300TL = "astldb.db";
        private const string INITIALIZE_DB_FILE_ASM20 = "default20.bak";
        /// <summary>
        /// Temporary file names. Each one is joined to a folder by its own Get...Path method: TEMP
        /// when it exists, otherwise the backup folder.
        /// </summary>
        private const string TEMP_DB_FILE = "temp.bak";
        private const string TEMP2_DB_FILE = "temp2.bak";
        private const string TEMP_MASTERDB_FILE = "tempmaster.bak";
        private const string TEMP2_MASTERDB_FILE = "tempmaster2.bak";
        private const string TEMP_ASDB_FILE = "temp.db";
        private const string TEMP_TL_DB_FILE = "tlTemp.tba";
        private const int CMDSHELL_ON = 1;
        private const int CMDSHELL_OFF = 0;
        private const string COLOR_TYPE_KEY_NAME = "ColorTypeSetting";
        private const string COLOR_TYPE_CONST_KEY_NAME = "ColorTypeDefault";
        private const string AUDIO_LIVE_PLAY_KEY_NAME = "AudioLivePlay";
        private const string AUDIO_LIVE_PLAY_CONST_KEY_NAME = "AudioLivePlayDefault";
        private const string HD300_REFRESH_RATE_KEY_NAME = "HD300RefreshRate";
        private const string HD300_REFRESH_RATE_CONST_KEY_NAME = "HD300RefreshRateDefault";
        private const string OPE_START_MONITOR_KEY_NAME = "OpeStartMonitor";
        private const string OPE_START_MONITOR_CONST_KEY_NAME = "OpeStartMonitorDefault";
        private const string IMAGE_DISPLAY_METHOD_KEY_NAME = "ImageDisplayMethodSetting";
        private const string IMAGE_DISPLAY_METHOD_CONST_KEY_NAME = "ImageDisplayMethodDefault";
        private const string OUTER_INTERFACE_KEY_NAME = "OuterInterface";
        private const string OUTER_INTERFACE_CONST_KEY_NAME = "OuterInterfaceDefault";
        private const string OUTER_INTERFACE_PORT_KEY_NAME = "OuterInterfacePort";
        private const string OUTER_INTERFACE_PORT_CONST_KEY_NAME = "OuterInterfacePortDefault";
        private const string SMOOTH_FAST_PLAY_KEY_NAME = "SmoothFastPlay";
        private const string SMOOTH_FAST_PLAY_CONST_KEY_NAME = "SmoothFastPlayDefault";
        private const string FISHEYE_DECODE_MODE_KEY_NAME = "FishEyeDecodeMode";
        private const string FISHEYE_DECODE_MODE_CONST_KEY_NAME = "FishEyeDecodeModeDefault";
        private const string FISHEYE_DECODE_MODE_ENABLED_KEY_NAME = "FishEyeDecodeEnabled";
        private const string FISHEYE_DECODE_MODE_ENABLED_CONST_KEY_NAME = "FishEyeDecodeEnabledDefault";
        private const string FACE_SEARCH_MONITOR_STARTER_KEY_NAME = "FaceSearchMonitorStarter";
        private const string FACE_SEARCH_MONITOR_STARTER_CONST_KEY_NAME = "FaceSearchMonitorStarterDefault";
        private const string SMOOTH_VIEW_MODE_KEY_NAME = "SmoothView";
        private const string SMOOTH_VIEW_MODE_CONST_KEY_NAME = "SmoothViewDefault";
        private const string LOGO_MODE_KEY_NAME = "Logo";
        private const string LOGO_MODE_CONST_KEY_NAME = "LogoDefault";
        private const string HALFTONE_MODE_KEY_NAME = "Halftone";
        private const string HALFTONE_MODE_CONST_KEY_NAME = "HalftoneDefault";
        private const string FULLRANGE_MODE_KEY_NAME = "Fullrange";
        private const string FULLRANGE_MODE_CONST_KEY_NAME = "FullrangeDefault";
        private const string DRAW_MODE_KEY_NAME = "Drawmode";
        private const string DRAW_MODE_CONST_KEY_NAME = "DrawmodeDefault";
        private const string MICVOLUME_MODE_KEY_NAME = "MicVolume";
        private const string MICVOLUME_MODE_CONST_KEY_NAME = "MicVolumeDefault";
        private const string USE_DISPLAY_SIZE_KEY_NAME = "UseDisplaySize";
        private const string USE_DISPLAY_SIZE_CONST_KEY_NAME = "UseDisplaySizeDefault";
        private const string PANEL_BAR_KEY_NAME = "PanelBar";
        private const string PANEL_BAR_CONST_KEY_NAME = "PanelBarDefault";
        private const string HIERARCHY_MODE_KEY_NAME = "HierarchyMode";
        private const string HIERARCHY_MODE_CONST_KEY_NAME = "HierarchyModeDefault";
        private const string PLAY_CONTINUE_KEY_NAME = "PlayContinue";
        private const string PLAY_CONTINUE_CONST_KEY_NAME = "PlayContinueDefault";
        private const string AUTO_LOGOUT_KEY_NAME = "AutoLogout";
        private const string AUTO_LOGOUT_CONST_KEY_NAME = "AutoLogoutDefault";
        private const string CAMERA_SELECT_DISPLAY_KEY_NAME = "CameraSelectDisplay";
        private const string CAMERA_SELECT_DISPLAY_CONST_KEY_NAME = "CameraSelectDisplayDefault";
        private const string IMAGE_SAVE_KEY_NAME = "ImageSave";
        private const string IMAGE_SAVE_CONST_KEY_NAME = "ImageSaveDefault";
        private const string PLAY_STREAM_KEY_NAME = "PlayStreamMode";
        private const string PLAY_STREAM_CONST_KEY_NAME = "PlayStreamDefault";
        private const string TOOLTIP_MODE_KEY_NAME = "ToolTipDisplay";
        private const string TOOLTIP_MODE_CONST_KEY_NAME = "ToolTipDisplayDefault";
        private const string IMAGE_INFO_DISPLAY_KEY_NAME = "ImageInfoDisplay";
        private const string IMAGE_INFO_DISPLAY_CONST_KEY_NAME = "ImageInfoDisplayDefault";
        private const string IMAGE_INFO_DISPLAY_COLOR_KEY_NAME = "ImageInfoDisplayColor";
        private const string IMAGE_INFO_DISPLAY_COLOR_CONST_KEY_NAME = "ImageInfoDisplayColorDefault";
        private const string ALARM_LOG_KEY_NAME = "AlarmLog";
        private const string ALARM_LOG_CONST_KEY_NAME = "AlarmLogDefault";
        private const string EQUIPMENT_ERROR_LOG_KEY_NAME = "EquipmentErrorLog";
        private const string EQUIPMENT_ERROR_LOG_CONST_KEY_NAME = "EquipmentErrorLogDefault";
        private const string NETWORK_ERROR_LOG_KEY_NAME = "NetworkErrorLog";
        private const string NETWORK_ERROR_LOG_CONST_KEY_NAME = "NetworkErrorLogDefault";
        private const string CAMERA_NAME_DISPLAY_KEY_NAME = "CameraNameDisplay";
        private const string CAMERA_NAME_DISPLAY_CONST_KEY_NAME = "CameraNameDisplayDefault";
        private const string MAP_PREVIEW_KEY_NAME = "MapPreview";
        private const string MAP_PREVIEW_CONST_KEY_NAME = "MapPreviewDefault";
        private const string CAMERA_BORDER_KEY_NAME = "CameraBorder";
        private const string CAMERA_BORDER_CONST_KEY_NAME = "CameraBorderDefault";
        private const string TAB_FIXED_SETTING_KEY_NAME = "TabFixedSetting";
        private const string TAB_FIXED_SETTING_CONST_KEY_NAME = "TabFixedSettingDefault";
        /// <summary>
        /// Compared as a plain string with the version read from the live main database in
        /// LoadDBDataForUpdate. GetExeVersionInfo also hands it to SqlMaintenance as DBVersion.
        /// </summary>
        public const string DB_VERSION = "170";

        /// <summary>
        /// Shared by every flow. Each public entry point sets FilePath, FilePath2, DataFilePath,
        /// DataFile2Path or TlFilePath before work starts, and the handlers read these paths and
        /// SqlMaintenance.Result. The paths stay as they are until another entry point overwrites
        /// them, so a handler always works on the paths of the last entry point called.
        /// </summary>
        private SqlMaintenance _sqlMaintenance = new SqlMaintenance();
        /// <summary>
        /// Reused by StopWindowsService, StartWindowsService and the two stop checks. It is
        /// disposed and replaced whenever another service name is asked for, so it always refers to
        /// the last service touched.
        /// </summary>
        private ServiceController _serviceController = null;
        /// <summary>
        /// Holds the registry key last fetched by GeRegValue, SetRegValue or GetDataFilePath. No
        /// method relies on it surviving between calls.
        /// </summary>
        private RegistryKey _key = null;
        /// <summary>
        /// From here down, each field caches one setting. GeRegValue fills them from either the
        /// live key or the default key. workProgressDialog_SaveRegistryDoWork then copies them onto
        /// SqlMaintenance, and IntializeRegistryValue writes them back under the live names.
        /// </summary>
        private string _languageValue = null;
        private int _datetimeFormatValue;
        private int _hourFormatValue;
        /// <summary>
        /// Set only when a dialog is passed to an entry point. ReportProgress and the cancel
        /// methods use it, and it stays set for later calls on the same instance.
        /// </summary>
        private WorkProgressDialog _workProgressDialog = null;
        /// <summary>
        /// Outcome of the last flow, where 0 means success. Codes set in this class are 1 for file,
        /// copy or database failures, 2 when a service did not stop, 3 when one did not start, 5
        /// for a registry write failure, 11 from CheckSqlServerVersionAgreement, and 12 from the
        /// log restore and from the registration deletion in the finally blocks. Codes from
        /// ApplyOldDatabase and SqlMaintenance are passed through as they come.
        /// </summary>
        private int _result;
        /// <summary>
        /// Path of the user's backup file. It is the destination in the save flows and the source
        /// in the load flows. The timeline flows derive their .tba name from it.
        /// </summary>
        private string _saveFilePath = null;
        private int _colorType;
        private int _audioLivePlay;
        private int _HD300RefreshRate;
        private int _opeStartMonitor;
        private int _imageDisplayMethod;
        private int _outerInterface;
        private int _outerInterfacePort;
        private int _smoothFastPlay;
        private int _fishEyeDecodeMode;
        private int _fishEyeDecodeEnabled;
        private int _faceSearchMonitorStarter;
        private int _smoothView;
        private int _logo;
        private int _halftone;
        private int _fullrange;
        private int _drawmode;
        private int _micVolume;
        private int _useDisplaySize;
        private int _panelBar;
        private int _hierarchyMode;
        private int _playContinue;
        private int _autoLogout;
        private int _cameraSelectDisplay;
        private int _imageSave;
        private int _playStream;
        private int _toolTipDisplay;
        private int _imageInfoDisplay;
        private int _imageInfoDisplayColor;
        private int _alarmLog;
        private int _equipmentErrorLog;
        private int _networkErrorLog;
        private int _cameraNameDisplay;
        /// <summary>
        /// These six fields are taken from ApplyOldDatabaseSetting after a migration that returns
        /// any code other than 1, 8, 9 or 10. Before that, they keep the initial empty string,
        /// false and empty lists.
        /// </summary>
        private string _equipmentLoginId = string.Empty;
        private List<SqlApplyOldDatabaseSetting.RecorderCameraInfo> _getTargetList = new List<SqlApplyOldDatabaseSetting.RecorderCameraInfo>();
        private List<SqlApplyOldDatabaseSetting.RecorderCameraInfo> _otherEquipmentList = new List<SqlApplyOldDatabaseSetting.RecorderCameraInfo>();
        private List<SqlApplyOldDatabaseSetting.RecorderCameraInfo> _otherEquipmentGroupList = new List<SqlApplyOldDatabaseSetting.RecorderCameraInfo>();
        private List<SqlApplyOldDatabaseSetting.RecorderCameraInfo> _otherEquipmentMapList = new List<SqlApplyOldDatabaseSetting.RecorderCameraInfo>();
        /// <summary>
        /// Receives the full equipment list in the finally blocks that delete registrations for one
        /// system type. Its earlier content is replaced there.
        /// </summary>
        private Collection<EquipmentModel> _equipments = new Collection<EquipmentModel>();
        /// <summary>
        /// Public fields filled exactly like the private cache fields above, by GeRegValue.
        /// </summary>
        public int _mapPreview;
        public int _cameraBorder;
        public int _tabFixedSetting;
        private bool _equipmentLoginIdDisableFlag = false;
        /// <summary>
        /// 0 is set by LoadDBData and 1 by SyncDBData. In workProgressDialog_LoadDoWork, the value
        /// 1 saves the live log table before the import and restores it afterwards.
        /// SyncDBDataCancel also sets 1.
        /// </summary>
        private int dbLoadType;
        /// <summary>
        /// Static, so all instances share it. The worker started last is the one that the cancel
        /// methods reach when no dialog was given.
        /// </summary>
        private static BackgroundWorker bgWorker;
        #region プロパティ定義
        /// <summary>
        /// Limits for the monitor-count correction: 16 operation screens, 20 for operation plus
        /// live screens without the option, and 68 for the sum of all five counts with it.
        /// MAX_SCREEN_MINI is also passed as the 20 percent progress value.
        /// </summary>
        private const int MAX_SCREEN_MINI = 20;
        private const int MAX_SCREEN = 68;
        private const int MAX_OPE_SCREEN = 16;
        /// <summary>
        /// Result値をセットするプロパティ(Initializerで処理した際にセットするので追加)
        /// </summary>
        /// <param name="value">Result値</param>
        public int Result
        {
            get { return this._result; }
            set { this._result = value; }
        }
        /// <summary>
        /// EquipmentLoginId値をセットするプロパティ
        /// </summary>
        public string EquipmentLoginId
        {
            get { return this._equipmentLoginId; }
        }
        /// <summary>
        /// EquipmentLoginIdDisableFlag値をセットするプロパティ
        /// </summary>
        public bool EquipmentLoginIdDisableFlag
        {
            get { return this._equipmentLoginIdDisableFlag; }
        }
        /// <summary>
        /// 取込み対象機器リストをセットするプロパティ
        /// </summary>
        public List<SqlApplyOldDatabaseSetting.RecorderCameraInfo> GetTargetList
        {
            // Returns the list object itself. A later migration assigns a new list to the field,
            // so a caller keeping the old reference does not see the new content.
            get { return this._getTargetList; }
        }
        /// <summary>
        /// 記録されていないカメラの一覧リストをセットするプロパティ
        /// </summary>
        public List<SqlApplyOldDatabaseSetting.RecorderCameraInfo> OtherEquipmentList
        {
            get { return this._otherEquipmentList; }
        }
        /// <summary>
        /// 記録されていない機器グループの一覧リストをセットするプロパティ
        /// </summary>
        public List<SqlApplyOldDatabaseSetting.RecorderCameraInfo> OtherEquipmentGroupList
        {
            get { return this._otherEquipmentGroupList; }
        }
        /// <summary>
        /// 記録されていない地図情報の一覧リストをセットするプロパティ
        /// </summary>
        public List<SqlApplyOldDatabaseSetting.RecorderCameraInfo> OtherEquipmentMapList
        {
            get { return this._otherEquipmentMapList; }
        }
        /// <summary>
        /// Set only by the local backup path: 50 in SetSaveFilePath, 80 after the export, and 100
        /// when workProgressDialog_SaveLocalDoWork ends, on success or failure.
        /// </summary>
        public int Progress { get; set; }
        #endregion

        #region constructor

        /// <summary>
        /// コンストラクタ
        /// クラス初期処理を行う.
        /// </summary>
        public DatabaseMaintenance()
        {
            // GetExeVersionInfo stores the lineup and DB_VERSION on SqlMaintenance. If it fails,
            // it throws ArgumentException, so construction fails.
            GetExeVersionInfo();
        }

        #endregion

        #region dispose
        /// <summary>
        /// リソースを解放します
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Dispose(bool disposeing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, the method has been called by the
        // runtime from inside the finalizer and you should not reference
        // other objects. Only unmanaged resources can be disposed.
        protected virtual void Dispose(bool disposing)
        {
            // Only this branch releases anything. Both members are set to null after disposal, so
            // a second Dispose call skips them.
            if (disposing)
            {
                // Dispose managed resources.
                if (this._sqlMaintenance != null)
                {
                    this._sqlMaintenance.Dispose();
                    this._sqlMaintenance = null;
                }
                if (this._serviceController != null)
                {
                    this._serviceController.Dispose();
                    this._serviceController = null;
                }
            }
        }
        #endregion

        #region パブリック メソッド
        /// <summary>
        /// データベースのデータをバックアップファイルに保存します
        /// </summary>
        /// <param name="saveFilePath">保存先ファイルのパス</param>
        /// <param name="workProgressDialog">進捗ダイアログ<code>null</code>指定で進捗ダイアログを使わない（ローカルバックアップ用）</param>
        /// <exception cref="ArgumentException">パラメータ<paramref name="saveFilePath">saveFilePath</paramref>が不正</exception>
        public void SaveDBRegistryData(string saveFilePath, WorkProgressDialog workProgressDialog = null)
        {
            APLog.Print(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.SaveDbData()");
            // A null or empty path throws before any field or path changes.
            if (string.IsNullOrEmpty(saveFilePath))
            {
                throw new ArgumentException("パラメータsaveFilePathに設定された値が無効です。");
            }
            this._sqlMaintenance.FilePath = GetTempDbPath();
            this._sqlMaintenance.FilePath2 = GetTemp2DbPath();
            this._saveFilePath = saveFilePath;
            // With a dialog, the handler is only attached; the caller runs the dialog, which
            // raises DoWork. Without one, the status is reset to 0 and the registry folder is
            // reloaded so the handler reads current values. The static worker then runs the
            // handler at once and passes itself as sender, which lets the handler check for
            // cancellation.
            if (workProgressDialog != null)
            {
                workProgressDialog.DoWork += new DoWorkEventHandler(this.workProgressDialog_SaveRegistryDoWork);
                this._workProgressDialog = workProgressDialog;
            }
            else
            {
                RemoteStatus.Instance.NoticeStatusChange(0, 0, null);
                ReloadRegValue();
                bgWorker = new BackgroundWorker();
                bgWorker.WorkerSupportsCancellation = true;
                // DoWork イベントハンドラを追加する
                bgWorker.DoWork +=
                    new DoWorkEventHandler(workProgressDialog_SaveRegistryDoWork);
                bgWorker.RunWorkerAsync();

            }
        }

        /// <summary>
        /// データベースのデータのバックアップファイルへの保存をキャンセルします
        /// </summary>
        public void SaveDBRegistryDataCancel()
        {
            APLog.Print(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.SaveDbData()");
            // Cancellation is cooperative. The registry handler checks CancellationPending only at
            // its two checkpoints, before and after the values are copied. A request that arrives
            // once the database writes have begun changes nothing.
            if (this._workProgressDialog != null)
            {
                this._workProgressDialog.cancel();
            }
            else
            {
                bgWorker.CancelAsync();
            }
        }
        /// <summary>
        /// 保存先ファイルのパスを設定します
        /// </summary>
        /// <param name="saveFilePath">保存先ファイルのパス</param>
        public void SetSaveFilePath(string saveFilePath)
        {
            // First step of the local backup. It sets Progress to 50 and the temp paths that
            // workProgressDialog_SaveLocalDoWork exports to. SaveDBDataLocal must follow, because
            // the handler copies the joined file to the _saveFilePath stored here.
            Progress = 50;
            this._sqlMaintenance.FilePath = GetTempDbPath();
            this._sqlMaintenance.FilePath2 = GetTemp2DbPath();
            this._saveFilePath = saveFilePath;
        }

        /// <summary>
        /// ローカルバックアップ用
        /// </summary>
        public void SaveDBDataLocal()
        {
            APLog.Print(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.SaveDbData()");
            // Runs on a plain thread and returns at once. The end is visible only through Progress
            // reaching 100 and through Result.
            System.Threading.Thread th = new System.Threading.Thread(() => workProgressDialog_SaveLocalDoWork(this, null));
            th.Start();
        }

        /// <summary>
        /// 処理の完了を通知します ローカルバックアップ用
        /// </summary>
        public void FinishProcess(int Result)
        {
            // Sends the 100 percent status with the code the caller passes, not with this.Result.
            RemoteStatus.Instance.NoticeStatusChange(100, Result, null);
        }

        /// <summary>
        /// 旧バージョンDB更新での初期化時に、ASDBファイルとASUSERDBファイルが存在していなければ、初期化用のファイルをコピーする
        /// </summary>
        public void LoadDBDataForUpdate()
        {
            string tempAsdbPath;

            // Points SqlMaintenance at the live main and user databases and at the temp backup
            // paths. The migration below reads all four.
            this._sqlMaintenance.DataFilePath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Lorvolin\ASM300\db\" + DB_FILE_ASM300;
            this._sqlMaintenance.DataFile2Path = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Lorvolin\ASM300\db\" + DB_USER_FILE_ASM300;
            this._sqlMaintenance.FilePath = GetTempDbPath();
            this._sqlMaintenance.FilePath2 = GetTemp2DbPath();

            // A missing main database is replaced by the default copy from the backup folder. The
            // method ends there, with no version check, no migration and Result unchanged.
            if (!File.Exists(this._sqlMaintenance.DataFilePath))
            {
                string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + ASDBPATH;
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                File.Copy(GetInitializeDbPath(), this._sqlMaintenance.DataFilePath);
                return;
            }
            // A missing user database is replaced the same way, but the method goes on to the
            // version check.
            if (!File.Exists(this._sqlMaintenance.DataFile2Path))
            {
                string path2 = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + ASDBPATH;
                if (!Directory.Exists(path2))
                {
                    Directory.CreateDirectory(path2);
                }
                File.Copy(GetInitializeDb2Path(), this._sqlMaintenance.DataFile2Path);
            }

            // The capability file is created from its base file when it is absent, and its folder
            // is created first if needed.
            if (!File.Exists(CapabilityInfoManager.FileName))
            {
                string path = Path.GetDirectoryName(CapabilityInfoManager.FileName);
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                File.Copy(CapabilityInfoManager.FileNameBase, CapabilityInfoManager.FileName);
            }

            // Version情報取得
            tempAsdbPath = GetTempASDbPath();
            // The version is read from temp.db, a copy of the live main file. A leftover copy is
            // deleted first, because File.Copy without overwrite throws when the target exists.
            ApplyOldDatabaseSetting applyOldDatabase = new ApplyOldDatabaseSetting();
            bool tmpFileDeleteOk = true;
            // 一時ファイル削除 エラーを出さず次の工程に進む
            if (File.Exists(tempAsdbPath))
            {
                try
                {
                    File.Delete(tempAsdbPath);
                }
                catch (Exception)
                {
                    tmpFileDeleteOk = false;
                }
            }
            // If the old temp copy could not be deleted, the copy is skipped. The version is then
            // read from the live file itself, not from the outdated copy.
            if (tmpFileDeleteOk)
            {
                // asdb.dbを一時ファイルにコピー
                File.Copy(this._sqlMaintenance.DataFilePath, tempAsdbPath);
            }

            this._sqlMaintenance.BackupDBVersion = applyOldDatabase.GetDatabaseVersion(tmpFileDeleteOk ? tempAsdbPath : this._sqlMaintenance.DataFilePath);

            // プロダクトバージョンとデータベースバージョンが同じ場合はマイグレーション処理を行わない。
            if (!this._sqlMaintenance.BackupDBVersion.Equals(DB_VERSION))
            {
                // The comparison is string equality with DB_VERSION, so any different stored
                // version, older or newer, goes through the migration below. An equal version ends
                // the method with no service touched and Result unchanged.
                int ret = -9999;

                // The previous temp backup must be removed, because File.Copy below does not
                // overwrite. If deletion fails, the method gives up with 1 before stopping any
                // service.
                if (File.Exists(this._sqlMaintenance.FilePath))
                {
                    try
                    {
                        File.Delete(this._sqlMaintenance.FilePath);
                    }
                    catch (Exception)
                    {
                        this.Result = 1;
                        return;
                    }
                }

                try
                {
                    // Services are stopped in this order before the database file is replaced.
                    // Each one returns on failure, leaving Result set to 2, and the finally block
                    // then starts again those already stopped.
                    this.Result = StopWindowsService(AUTO_DELETE_SERVICE_NAME);
                    if (this.Result != 0)
                    {
                        return;
                    }

                    this.Result = StopWindowsService(ALARM_RECEIVER_SERVICE_NAME);
                    if (this.Result != 0)
                    {
                        return;
                    }

                    // StopWindowsService also returns 0 for the timeline name on that lineup, so
                    // the condition only saves the call.
                    if (ConstantManager.Lineup != ConstantManager.LineupValue.ASM290)
                    {
                        this.Result = StopWindowsService(TIMELINE_SERVER_SERVICE_NAME);
                        if (this.Result != 0)
                        {
                            return;
                        }
                    }

                    this.Result = StopWindowsService(ASDB_REMOTE_SERVICE_NAME);
                    if (this.Result != 0)
                    {
                        return;
                    }

                    // 初期化する前にデータベースのバックアップを取る
                    File.Copy(this._sqlMaintenance.DataFilePath, this._sqlMaintenance.FilePath);
                    // Together with the copy of the main file just before, this keeps both live
                    // files in the temp backups; the user copy overwrites. The live main file is
                    // then deleted and replaced by the default, while the user database stays in
                    // place.
                    File.Copy(this._sqlMaintenance.DataFile2Path, this._sqlMaintenance.FilePath2, true);
                    File.Delete(this._sqlMaintenance.DataFilePath);
                    File.Copy(GetInitializeDbPath(), this._sqlMaintenance.DataFilePath);

                    // ApplyOldDatabase receives the two backups, the temp folder, the lineup
                    // string and the stored version. Code 8 makes SqlMaintenance import again,
                    // after pooled connections are cleared. Codes 1, 9 and 10 return, and the
                    // finally block still restarts the services. Any other code keeps the login
                    // id, the flag and the four lists from the migration.
                    this.Result = applyOldDatabase.ApplyOldDatabase(this._sqlMaintenance.FilePath, _sqlMaintenance.FilePath2, GetDatabaseFilePath(),
                                                                    this._sqlMaintenance.ExeDistinction, this._sqlMaintenance.BackupDBVersion);
                    if (this.Result.Equals(8))
                    {
                        //マイグレーションで更新された場合に更新後のデータを読み込む
                        SQLiteConnection.ClearAllPools();
                        this._sqlMaintenance.ImportDBData();
                        if (this._sqlMaintenance.Result != 0)
                        {
                            this.Result = this._sqlMaintenance.Result;
                            return;
                        }
                    }
                    else if (this.Result.Equals(1))
                    {
                        return;
                    }
                    else if (this.Result.Equals(9) || this.Result.Equals(10))
                    {
                        return;
                    }
                    else
                    {
                        this._equipmentLoginId = applyOldDatabase.EquipmentLoginId;
                        this._equipmentLoginIdDisableFlag = applyOldDatabase.EquipmentLoginIdDisableFlag;
                        this._getTargetList = applyOldDatabase.GetTargetList;
                        this._otherEquipmentList = applyOldDatabase.OtherEquipmentList;
                        this._otherEquipmentGroupList = applyOldDatabase.OtherEquipmentGroupList;
                        this._otherEquipmentMapList = applyOldDatabase.OtherEquipmentMapList;
                    }

                    //マイグレーション対応の為に取込み後、それぞれの値を変更対応する
                    this.Result = applyOldDatabase.UpdateCapabilityToFishEye();
                    if (this.Result.Equals(1))
                    {
                        return;
                    }

                    // Runs without a check of its result.
                    applyOldDatabase.DeleteCroppingInfoAndResolutionInfo();

                    System.Collections.Generic.Dictionary<int, Lorvolin.Bus.Asx.Logic.DataModel.SettingDataModel.LevelSettingModel> dicLevel;
                    // The permission sets are checked against the dependency rules in
                    // CheckLevelCombination. Only a dictionary in which something was removed is
                    // written back.
                    LevelSetting levelSetting = new LevelSetting();
                    levelSetting.GetLevelSetting(out dicLevel);
                    if (!CheckLevelCombination(ref dicLevel))
                    {
                        levelSetting.UpdateLevelSetting(dicLevel);
                    }

                    // Result is forced to 0 here, so a code such as 8 from the migration does not
                    // reach the caller once these later steps have run.
                    this.Result = 0;

                    // 画面数の上限を超えている場合は画面数を補正する
                    MaxMonitorSetting maxScreenSetting = new MaxMonitorSetting();
                    // The stored limits are read once. Both branches below work on these local
                    // copies.
                    MaxMonitorSettingModel model = new MaxMonitorSettingModel();
                    maxScreenSetting.GetMaxMonitorSetting(out model);
                    int opeMax = model.OpeMonitorMax;
                    int liveMax = model.LiveMonitorMax;
                    int liveIpMax = model.Live1MonitorMax;
                    int liveCvbsMax = model.Live2MonitorMax;
                    int liveSdiMax = model.Live3MonitorMax;
                    // With OPT_BLUE_STAR_50, the limit is on the sum of all five counts, and the
                    // four live counts are dropped to 1 when that sum exceeds 68.
                    if (ConstantManager.OptionList.Contains(LicenceKeyManage.OptionFunction.OPT_BLUE_STAR_50))
                    {
                        if (opeMax + liveMax + liveIpMax + liveCvbsMax + liveSdiMax > MAX_SCREEN)
                        {
                            model.LiveMonitorMax = model.Live1MonitorMax = model.Live2MonitorMax = model.Live3MonitorMax = 1;
                            maxScreenSetting.UpdateMaxMonitorSetting(model);
                        }
                    }
                    else
                    {
                        // Without the option, operation screens are capped at 16 and the cap is
                        // stored. The live count is then cut when both counts together exceed 20:
                        // after = 20 - opeMax, snapped down to 16, 9 or 4. Example: opeMax 8 and
                        // liveMax 16 give 24 > 20, and after = 12 lies between 9 and 16, so it
                        // becomes 9. With opeMax 16, after = 4 and stays 4.
                        if (opeMax > MAX_OPE_SCREEN)
                        {
                            applyOldDatabase.UpdateOpeMonitorMax(MAX_OPE_SCREEN);
                            opeMax = MAX_OPE_SCREEN;
                        }
                        if (opeMax + liveMax > MAX_SCREEN_MINI)
                        {
                            int after = MAX_SCREEN_MINI - opeMax;
                            if (after > MAX_OPE_SCREEN)
                            {
                                after = MAX_OPE_SCREEN;
                            }
                            if (after > 9 && after < MAX_OPE_SCREEN)
                            {
                                after = 9;
                            }
                            if (after > 4 && after < 9)
                            {
                                after = 4;
                            }
                            if (after > 1 && after < 4)
                            {
                                after = 1;
                            }
                            applyOldDatabase.UpdateLiveMonitorMax(after);
                        }
                    }
                    // Drops the temporary registry table in the database. Its result code is not
                    // checked, and an exception from it leaves through the finally block.
                    DropRegistryData();

                    // With the MOBILE_CONNECT option, a logon authentication count above 9 is
                    // reset to 3. Counts up to 9 are kept as they are.
                    if (ConstantManager.OptionList.Contains(LicenceKeyManage.OptionFunction.MOBILE_CONNECT))
                    {
                        using (var systemSetting = new SettingSystemSetting())
                        {
                            //ログオン認証回数が9を超える場合は3に設定する
                            BasicSettingModel data = new BasicSettingModel();
                            systemSetting.GetSystemInfo(out data);
                            if (data.LogOnAuthenticationCount > 9)
                            {
                                data.LogOnAuthenticationCount = 3;
                                systemSetting.UpdateSystemInfo(data);
                            }
                        }
                    }

                    //ASR500フィッシュアイ対応可否の為に機器情報テーブルの更新体制を変更
                    EquipmentSetting equipmentSetting = new EquipmentSetting();
                    // Equipment whose display catalog name contains one of the listed substrings
                    // is checked camera by camera, after RecorderSettingManager has been
                    // initialised. A camera that IsSupportModel rejects is set to Target.None. The
                    // equipment is then saved once, whatever the number of cameras changed.
                    Collection<EquipmentModel> equipmentList = new Collection<EquipmentModel>();
                    equipmentSetting.GetEquipmentInfoAllList(out equipmentList);
                    List<EquipmentModel> asrEquipmentList = equipmentList.Where(data => data.DispCatalogName.Contains("ND4") || data.DispCatalogName.Contains("NV25") || data.DispCatalogName.Contains("NV3")
                        || data.DispCatalogName.Contains("NX4") || data.DispCatalogName.Contains("NX2") || data.DispCatalogName.Contains("NX3")
                        || data.DispCatalogName.Contains("NX1")).ToList();
                    RecorderSettingManager.Initialize();
                    for (int i = 0; i < asrEquipmentList.Count; i++)
                    {
                        EquipmentModel equipment = asrEquipmentList[i];
                        bool updateFlag = false;

                        foreach (KeyValuePair<int, CameraModel> camera in equipment.CameraList)
                        {
                            if (!RecorderSettingManager.Instance.IsSupportModel(equipment.DispCatalogName, equipment.VersionNo, DeviceSettingCommon.SplitCameraModelName(camera.Value.DispCatalogName)))
                            {
                                APLog.PrintEx("Setting", APLog.LogLevel.Warn, equipment.DispCatalogName + " : " + equipment.VersionNo + " : " + camera.Value.DispCatalogName + " is not support.");
                                camera.Value.GetTarget = (int)EquipmentModel.Target.None;
                                updateFlag = true;
                            }
                        }

                        if (updateFlag)
                        {
                            equipmentSetting.UpdateEquipmentInfo(ref equipment);
                        }
                    }
                }
                catch
                {
                    throw;
                }
                finally
                {
                    // Every value, including an early return and a failed stop (2), restarts
                    // them in the reverse order: ASDB first, timeline last. A service that is
                    // still running counts as started.
                    ret = StartWindowsService(ASDB_REMOTE_SERVICE_NAME);
                    if (ret == 0)
                    {
                        ret = StartWindowsService(AUTO_DELETE_SERVICE_NAME);
                        if (ret == 0)
                        {
                            ret = StartWindowsService(ALARM_RECEIVER_SERVICE_NAME);
                            if (ret == 0 && ConstantManager.Lineup != ConstantManager.LineupValue.ASM290)
                            {
                                ret = StartWindowsService(TIMELINE_SERVER_SERVICE_NAME);
                            }
                        }
                    }
                    // A start failure (3) replaces any earlier Result, including 0 and the failure
                    // code that caused the early return.
                    if (ret != 0)
                    {
                        this.Result = ret;
                    }

                    bool ret_Finally_regist = false;
                    // On the ASMR2_RENEWAL system type, every registered equipment whose catalog
                    // name is not ASR500 or ASF900 is deleted. Result becomes 12 if any was
                    // deleted and the migration succeeded; an earlier failure code stays.
                    if (LicenceKeyManage.Instance.RegistKeyInfoMainRegisted.Category == (int)LicenceKeyManage.SystemType.ASMR2_RENEWAL)
                    {
                        //ASR-500限定にする為に、コンパチ登録機器のみを登録を解除
                        EquipmentSetting equipmentSetting = new EquipmentSetting();
                        // Runs even while an exception from the try block is on its way out.
                        // Deletion happens only when the list could be read.
                        if (equipmentSetting.GetEquipmentInfoAllList(out this._equipments) == RetValue.NORMAL)
                        {
                            foreach (EquipmentModel fetchEquipment in this._equipments)
                            {
                                //登録品番がASR-500,ASF900以外は削除する
                                if (fetchEquipment.CatalogName != "ASR500" && fetchEquipment.CatalogName != "ASF900")
                                {
                                    equipmentSetting.DeleteEquipmentInfo(fetchEquipment);
                                    ret_Finally_regist = true;
                                }
                            }
                        }
                    }
                    if (ret_Finally_regist && this.Result == 0)
                    {
                        this.Result = 12;
                    }
                }
            }
        }

        /// <summary>
        /// バックアップファイルのデータをデータベースに読み込みます
        /// </summary>
        /// <param name="loadFilePath">読込み先ファイルのパス</param>
        /// <param name="workProgressDialog">進捗ダイアログ<code>null</code>指定で進捗ダイアログを使わない（ローカルバックアップ用）</param>
        /// <exception cref="ArgumentException">パラメータ<paramref name="loadFilePath">loadFilePath</paramref>が不正</exception>
        public void LoadDBData(string loadFilePath, WorkProgressDialog workProgressDialog = null)
        {
            APLog.Print(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.LoadDbData()");
            // Checked before any path is set on SqlMaintenance.
            if (string.IsNullOrEmpty(loadFilePath))
            {
                throw new ArgumentException("パラメータloadFilePathに設定された値が無効です。");
            }
            // GetDataFilePath reads the database path from the XML_DATA_KEY_NAME registry key.
            this._sqlMaintenance.DataFilePath = GetDataFilePath();
            this._sqlMaintenance.FilePath = GetTempDbPath();
            this._sqlMaintenance.FilePath2 = GetTemp2DbPath();
            this._saveFilePath = loadFilePath;

            // 0 skips the log-table save and restore in workProgressDialog_LoadDoWork.
            dbLoadType = 0;
            // Without a dialog, the handler runs on a plain thread with this instance as sender.
            // It therefore finds no BackgroundWorker, and its cancel checks never fire. e is null
            // there, and e is used only inside those checks.
            if (workProgressDialog != null)
            {
                workProgressDialog.DoWork += new DoWorkEventHandler(this.workProgressDialog_LoadDoWork);
                this._workProgressDialog = workProgressDialog;
            }
            else
            {
                RemoteStatus.Instance.NoticeStatusChange(0, 0, null);
                System.Threading.Thread th = new System.Threading.Thread(() => workProgressDialog_LoadDoWork(this, null));
                th.Start();
            }
        }

        /// <summary>
        /// バックアップファイルのデータをデータベースに同期します
        /// </summary>
        /// <param name="loadFilePath">読込み先ファイルのパス</param>
        /// <param name="workProgressDialog">進捗ダイアログ<code>null</code>指定で進捗ダイアログを使わない（ローカルバックアップ用）</param>
        /// <exception cref="ArgumentException">パラメータ<paramref name="loadFilePath">loadFilePath</paramref>が不正</exception>
        public void SyncDBData(string loadFilePath, WorkProgressDialog workProgressDialog = null)
        {
            APLog.Print(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.LoadDbData()");
            if (string.IsNullOrEmpty(loadFilePath))
            {
                throw new ArgumentException("パラメータloadFilePathに設定された値が無効です。");
            }
            this._sqlMaintenance.DataFilePath = GetDataFilePath();
            this._sqlMaintenance.FilePath = GetTempDbPath();
            this._sqlMaintenance.FilePath2 = GetTemp2DbPath();
            this._saveFilePath = loadFilePath;

            // 1 makes workProgressDialog_LoadDoWork save the live T_TLOG_INFO table before the
            // import and put it back afterwards.
            dbLoadType = 1;

            // With a dialog, the method returns once the handler is attached. Otherwise, unlike
            // LoadDBData, the static BackgroundWorker runs the handler, so SyncDBDataCancel can
            // reach it.
            if (workProgressDialog != null)
            {
                workProgressDialog.DoWork += new DoWorkEventHandler(this.workProgressDialog_LoadDoWork);
                this._workProgressDialog = workProgressDialog;
                return;
            }

            RemoteStatus.Instance.NoticeStatusChange(0, 0, null);

            bgWorker = new BackgroundWorker();
            bgWorker.WorkerSupportsCancellation = true;
            bgWorker.DoWork +=
                new DoWorkEventHandler(workProgressDialog_LoadDoWork);
            bgWorker.RunWorkerAsync();
        }

        /// <summary>
        /// 監視基盤同期異常データの検出をキャンセルします
        /// </summary>
        public void SyncDBDataCancel()
        {
            APLog.Print(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.LoadDbData()");
            // dbLoadType is set to 1 again. The request is only seen at the two cancel points in
            // workProgressDialog_LoadDoWork, before and after the services stop.
            dbLoadType = 1;
            if (this._workProgressDialog != null)
            {
                this._workProgressDialog.cancel();
            }
            else
            {
                bgWorker.CancelAsync();
            }
        }

        /// <summary>
        /// 監視基盤同期異常データの検出の為の比較サーバー取得を行います
        /// </summary>
        /// <param name="syncDataPath">読込み先ファイルのパス</param>
        /// <param name="syncDBDt">取得した同期日時</param>
        /// <exception cref="ArgumentException">パラメータ<paramref name="syncDataPath">syncDataPath</paramref>が不正</exception>
        public void GetSyncDBDt(string syncDataPath, ref string syncDBDt)
        {
            APLog.Print(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.LoadDbData()");
            if (string.IsNullOrEmpty(syncDataPath))
            {
                throw new ArgumentException("パラメータloadFilePathに設定された値が無効です。");
            }
            // The given file becomes DataFilePath and is copied to tempmaster.bak, and
            // tempmaster2.bak is the second temp file. These paths stay on SqlMaintenance after
            // return, until another entry point sets new ones.
            this._sqlMaintenance.DataFilePath = syncDataPath;
            this._sqlMaintenance.FilePath = GetTempMasterDbPath();
            this._sqlMaintenance.FilePath2 = GetTemp2MasterDbPath();
            // Removing the old copy is outside any try, so a failed delete throws to the caller.
            if (System.IO.File.Exists(this._sqlMaintenance.FilePath))
            {
                System.IO.File.Delete(this._sqlMaintenance.FilePath);
            }

            int readByte;
            System.IO.FileStream readerStream = null;
            System.IO.FileStream writerStream = null;
            // The file is copied one byte at a time; FileMode.Create truncates any target that is
            // still present. SplitFile then runs on the fresh copy, and a failure in either step
            // ends the method.
            try
            {
                // 影響度調査【I-02_バックアップファイル管理、復元処理】②-b
                readerStream = new FileStream(this._sqlMaintenance.DataFilePath, FileMode.Open,
                                                             FileAccess.Read, FileShare.Read);
                // 影響度調査【I-02_バックアップファイル管理、復元処理】②-a
                writerStream = new FileStream(this._sqlMaintenance.FilePath, FileMode.Create,
                                                                    FileAccess.ReadWrite);
                // 影響度調査【I-02_バックアップファイル管理、復元処理】②-c
                while ((readByte = readerStream.ReadByte()) != -1)
                {
                    // 影響度調査【I-02_バックアップファイル管理、復元処理】②-d
                    writerStream.WriteByte((byte)readByte);
                }
                // 影響度調査【I-02_バックアップファイル管理、復元処理】②-e 
                readerStream.Close();
                writerStream.Close();
                readerStream.Dispose();
                writerStream.Dispose();
                readerStream = null;
                writerStream = null;

                //システムテーブル以外を別ファイルにパースする
                CapabilityInfoManager.Instance.SplitFile(this._sqlMaintenance.FilePath, this._sqlMaintenance.FilePath2);
            }
            catch (Exception ex)
            {
                // On a copy or split failure, syncDBDt is left unchanged, and Result keeps its
                // previous value. A stream still open is closed.
                APLog.Print("ASDBUpdate", APLog.LogLevel.Error, "FileCopyErr:" + ex.ToString() + "ret:" + (1));
                if (readerStream != null)
                {
                    readerStream.Dispose();
                }
                if (writerStream != null)
                {
                    writerStream.Dispose();
                }
                return;
            }

            try
            {
                // The version check runs through SQLiteDBConnection on SqlMaintenance and returns
                // its Result. A nonzero value or an exception ends the method and leaves syncDBDt
                // unchanged.
                this.Result = CheckVersionAgreement();
                if (this.Result != 0)
                {
                    APLog.Print("ASDBUpdate", APLog.LogLevel.Error, "CheckVersionAgreement:" + Result.ToString());
                    return;
                }
            }
            catch (Exception ex)
            {
                APLog.Print("ASDBUpdate", APLog.LogLevel.Error, "CheckVersionAgreementErr:" + ex.ToString() + "ret:" + (1));
                return;
            }

            Result = 0;

            try
            {
                // The temp copy is opened directly as a SQLite database file; the live database is
                // not read.
                var connectionStrings = "Data Source=" + this._sqlMaintenance.FilePath + ";Version=3;";
                using (SQLiteConnection conn = new SQLiteConnection())
                {
                    var tableName = "SyncDbDt";
                    DataSet ds = new DataSet();
                    DataTable dt = new DataTable();
                    conn.ConnectionString = connectionStrings;
                    conn.Open();

                    using (var command = conn.CreateCommand())
                    {
                        // Reads SYNC_DB_DT from the row with MANAGEMENT_SEQ 1 inside a
                        // transaction. FillSchema creates the table in the DataSet under the name
                        // SyncDbDt before Fill loads the row.
                        command.CommandText = "SELECT SYNC_DB_DT FROM T_MSYSTEM_SETTING WHERE MANAGEMENT_SEQ = 1;";
                        command.Transaction = conn.BeginTransaction();
                        command.ExecuteNonQuery();
                        using (var adapter = new SQLiteDataAdapter(command))
                        {
                            adapter.SelectCommand.Transaction = command.Transaction;
                            adapter.SelectCommand.CommandType = CommandType.Text;
                            ds.Locale = System.Globalization.CultureInfo.InvariantCulture;
                            adapter.FillSchema(ds, SchemaType.Source, tableName);
                            adapter.Fill(ds.Tables[tableName]);
                        }
                        command.Transaction.Commit();
                        command.Reset();
                    }

                    // With no matching row, dt stays an empty table and syncDBDt keeps the
                    // caller's value.
                    if (ds.Tables[tableName].Rows.Count != 0)
                    {
                        dt = ds.Tables[tableName];
                    }
                    if (dt.Rows.Count != 0)
                    {
                        // The value becomes 17 characters: the year with four digits, then month,
                        // day, hour, minute and second with two digits each, then 000. A NULL in
                        // the column makes Convert.ToDateTime throw InvalidCastException, which is
                        // not a SQLiteException and so reaches the caller.
                        var dataTime = Convert.ToDateTime(dt.Rows[0]["SYNC_DB_DT"]);

                        syncDBDt = string.Format("{0:D4}", dataTime.Year);
                        syncDBDt += string.Format("{0:D2}", dataTime.Month);
                        syncDBDt += string.Format("{0:D2}", dataTime.Day);
                        syncDBDt += string.Format("{0:D2}", dataTime.Hour);
                        syncDBDt += string.Format("{0:D2}", dataTime.Minute);
                        syncDBDt += string.Format("{0:D2}", dataTime.Second);
                        syncDBDt += "000";
                    }
                    // 接続解除
                    conn.ReleaseMemory();
                    conn.Close();
                    conn.Dispose();
                    // ClearAllPools closes pooled SQLite connections, so no handle to the temp
                    // copy stays open after the method.
                    System.Data.SQLite.SQLiteConnection.ClearAllPools();
                }
            }
            catch (SQLiteException ex)
            {
                // A SQLite error empties syncDBDt instead of leaving the caller's value.
                syncDBDt = "";
                APLog.Print("ASDBUpdate", APLog.LogLevel.Error, "DBaccess:" + ex.ToString() + ":ret=" + (1));
                return;
            }
            finally
            {
                // The forced collection runs on every exit from this block, success included.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// 監視基盤同期異常データの検出から見つからなかった場合に、監視基盤側の同期時間を更新する為の処理
        /// </summary>
        /// <param name="syncDBDt">設定する同期日時</param>
        public void SetSyncDBDt(string syncDBDt)
        {
            APLog.Print(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.LoadDbData()");
            using (SQLiteConnection conn = new SQLiteConnection())
            {
                try
                {
                    // Writes to asdb.db in the fixed data folder.
                    var path = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Lorvolin\ASM300\db\" + "asdb.db";
                    conn.ConnectionString = "Data Source=" + path + ";Version=3;";
                    conn.Open();
                    DbCommand command = conn.CreateCommand();
                    command.CommandText =
                      "UPDATE T_MSYSTEM_SETTING SET SYNC_DB_DT = @syncDbDt " +
                      "WHERE  MANAGEMENT_SEQ = 1;";
                    DbParameter parameter = command.CreateParameter();
                    parameter.ParameterName = "@syncDbDt";
                    // null is stored as an empty string. Any exception is swallowed, so the caller
                    // gets no sign of failure.
                    parameter.Value = syncDBDt ?? string.Empty;
                    command.Parameters.Add(parameter);

                    command.ExecuteNonQuery();
                    return;
                }
                catch (Exception)
                {
                    return;
                }
            }
        }


        /// <summary>
        /// データベースのデータをバックアップファイルに保存します
        /// </summary>
        /// <param name="saveFilePath">読込み先ファイルのパス</param>
        /// <param name="workProgressDialog">進捗ダイアログ<code>null</code>指定で進捗ダイアログを使わない（ローカルバックアップ用）</param>
        /// <exception cref="ArgumentException">パラメータ<paramref name="saveFilePath">saveFilePath</paramref>が不正</exception>
        public void SaveTLDBData(string saveFilePath, WorkProgressDialog workProgressDialog = null)
        {
            APLog.Print(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.SaveTLDbData()");
            if (string.IsNullOrEmpty(saveFilePath))
            {
                throw new ArgumentException("パラメータsaveFilePathに設定された値が無効です。");
            }
            // Sets the paths that workProgressDialog_TLSaveDoWork uses. The timeline backup is
            // written next to _saveFilePath, with its extension changed to .tba.
            this._sqlMaintenance.FilePath = GetTempDbPath();
            this._sqlMaintenance.FilePath2 = GetTemp2DbPath();
            this._sqlMaintenance.TlFilePath = GetTempTlDbPath();
            this._saveFilePath = saveFilePath;
            if (workProgressDialog != null)
            {
                workProgressDialog.DoWork += new DoWorkEventHandler(this.workProgressDialog_TLSaveDoWork);
                this._workProgressDialog = workProgressDialog;
            }
            else
            {
                RemoteStatus.Instance.NoticeStatusChange(0, 0, null);
                System.Threading.Thread th = new System.Threading.Thread(() => workProgressDialog_TLSaveDoWork(this, null));
                th.Start();
            }
        }

        /// <summary>
        /// バックアップファイルのデータをTL側のデータベースに読み込みます
        /// </summary>
        /// <param name="loadFilePath">読込み先ファイルのパス</param>
        /// <param name="workProgressDialog">進捗ダイアログ<code>null</code>指定で進捗ダイアログを使わない（ローカルバックアップ用）</param>
        /// <exception cref="ArgumentException">パラメータ<paramref name="loadFilePath">loadFilePath</paramref>が不正</exception>
        public void LoadTLDBData(string loadFilePath, WorkProgressDialog workProgressDialog = null)
        {
            APLog.Print(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.LoadTLDbData()");
            if (string.IsNullOrEmpty(loadFilePath))
            {
                throw new ArgumentException("パラメータloadTLFilePathに設定された値が無効です。");
            }
            // The handler reads the .tba file derived from loadFilePath, not loadFilePath itself,
            // and writes the live timeline database.
            this._sqlMaintenance.DataFilePath = GetDataFilePath();
            this._sqlMaintenance.FilePath = GetTempDbPath();
            this._sqlMaintenance.FilePath2 = GetTemp2DbPath();
            this._sqlMaintenance.TlFilePath = GetTempTlDbPath();
            this._saveFilePath = loadFilePath;
            if (workProgressDialog != null)
            {
                workProgressDialog.DoWork += new DoWorkEventHandler(workProgressDialog_TLLoadDoWork);
                this._workProgressDialog = workProgressDialog;
            }
            else
            {
                RemoteStatus.Instance.NoticeStatusChange(0, 0, null);
                System.Threading.Thread th = new System.Threading.Thread(() => workProgressDialog_TLLoadDoWork(this, null));
                th.Start();
            }
        }

        /// <summary>
        /// データベースのデータを初期化します
        /// </summary>
        /// <param name="workProgressDialog">進捗ダイアログ<code>null</code>指定で進捗ダイアログを使わない（ローカルバックアップ用）</param>
        public void InitializeDBData(WorkProgressDialog workProgressDialog = null)
        {
            APLog.Print(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.InitializeDbData()");
            // FilePath and FilePath2 point at the default main and user databases in the backup
            // folder. The handler checks that FilePath exists before importing.
            this._sqlMaintenance.FilePath = GetInitializeDbPath();
            this._sqlMaintenance.FilePath2 = GetInitializeDb2Path();
            if (workProgressDialog != null)
            {
                workProgressDialog.DoWork += new DoWorkEventHandler(workProgressDialog_InitializeDoWork);
                this._workProgressDialog = workProgressDialog;
            }
            else
            {
                RemoteStatus.Instance.NoticeStatusChange(0, 0, null);
                System.Threading.Thread th = new System.Threading.Thread(() => workProgressDialog_InitializeDoWork(this, null));
                th.Start();
            }
        }

        /// <summary>
        /// DB初期化処理
        /// （リクエスト処理ではレジストリデータのみ初期化する）
        /// </summary>
        public void InitDBDataForLite()
        {
            APLog.Print(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.InitDbDataForLite()");
            this._sqlMaintenance.FilePath = GetInitializeDbPath();
            this._sqlMaintenance.FilePath2 = GetInitializeDb2Path();

            int ret = -9999;
            try
            {
                // Unlike the dialog flow, this one does no version check and reports no progress.
                // It runs synchronously on the caller's thread, so the caller waits for every
                // service stop and start.
                if (!File.Exists(this._sqlMaintenance.FilePath))
                {
                    throw new FileNotFoundException("初期化用バックアップファイルが存在しない");
                }
                this.Result = StopWindowsService(AUTO_DELETE_SERVICE_NAME);
                if (this.Result != 0)
                {
                    return;
                }

                this.Result = StopWindowsService(ALARM_RECEIVER_SERVICE_NAME);
                if (this.Result != 0)
                {
                    return;
                }
                APLog.Print("DataBaseMaintenace", APLog.LogLevel.Trace, "LineupValue:" + ConstantManager.Lineup.ToString());

                if (ConstantManager.Lineup != ConstantManager.LineupValue.ASM290)
                {
                    this.Result = StopWindowsService(TIMELINE_SERVER_SERVICE_NAME);
                    if (this.Result != 0)
                    {
                        return;
                    }
                }

                this.Result = StopWindowsService(ASDB_REMOTE_SERVICE_NAME);
                if (this.Result != 0)
                {
                    return;
                }

                // Pooled connections are closed before the import. A nonzero import result returns
                // with that code, and the finally block restarts the services.
                SQLiteConnection.ClearAllPools();
                this._sqlMaintenance.ImportDBData();
                if (this._sqlMaintenance.Result != 0)
                {
                    this.Result = this._sqlMaintenance.Result;
                    return;
                }

                // Resets the live settings to their defaults. A failure gives Result 5, and the
                // steps below still run.
                this.Result = IntializeRegistryValue();
                // このタイミングでレジストリのデコードモード,フルスクリーン表示の初期化を行う
                RegistryFolder.Instance.GetKey(XML_SYSTEM_KEY_NAME).SetIntValue("DecodeMode", 
                RegistryFolder.Instance.GetKey(XML_SYSTEM_CONST_KEY_NAME).GetIntValue("DecodeModeDefault"));
                // Decode modes and diagnosis results are not among the values
                // IntializeRegistryValue copies, so each is copied here from its *Default value.
                RegistryFolder.Instance.GetKey(XML_SYSTEM_KEY_NAME).SetIntValue("DiagnosisResult", 
                RegistryFolder.Instance.GetKey(XML_SYSTEM_CONST_KEY_NAME).GetIntValue("DiagnosisResultDefault"));

                // H265デコードモード設定, H265診断結果 
                RegistryFolder.Instance.GetKey(XML_SYSTEM_KEY_NAME).SetIntValue("H265DecodeMode",
                RegistryFolder.Instance.GetKey(XML_SYSTEM_CONST_KEY_NAME).GetIntValue("H265DecodeModeDefault"));
                RegistryFolder.Instance.GetKey(XML_SYSTEM_KEY_NAME).SetIntValue("H265DiagnosisResult",
                RegistryFolder.Instance.GetKey(XML_SYSTEM_CONST_KEY_NAME).GetIntValue("H265DiagnosisResultDefault"));

                //画像自動保存オプションが有効な場合に自動保存を有効にする
                if (ConstantManager.OptionList.Contains(LicenceKeyManage.OptionFunction.ASMX200_MANUAL_DOWNLOAD))
                {
                    // With the manual download option, image saving is switched on, overriding the
                    // default just written.
                    RegistryFolder.Instance.GetKey(XML_SYSTEM_KEY_NAME).SetIntValue(IMAGE_SAVE_KEY_NAME, 1);
                }

                // Saves the setting key after these direct changes; SetRegValue has already saved
                // the default copy.
                RegistryFolder.Instance.GetKey(XML_SYSTEM_KEY_NAME).Save();

                // The timeline database is replaced by its default copy except on the lineup for
                // which the service helpers skip the timeline service. A failure there sets Result
                // to 1.
                if (ConstantManager.Lineup != ConstantManager.LineupValue.ASM290)
                {
                    InitTLData();
                }

                // With the MOBILE_CONNECT option, logon authentication is switched on and the
                // count set to 3, whatever it was before.
                if (ConstantManager.OptionList.Contains(LicenceKeyManage.OptionFunction.MOBILE_CONNECT))
                {
                    using (var systemSetting = new SettingSystemSetting())
                    {
                        //ログオン認証回数をデフォルトの３に設定する
                        BasicSettingModel data = new BasicSettingModel();
                        systemSetting.GetSystemInfo(out data);
                        data.LogOnAuthenticationFlag = true;
                        data.LogOnAuthenticationCount = 3;
                        systemSetting.UpdateSystemInfo(data);
                    }
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                // The services stopped above start again, the timeline service last.
                ret = StartWindowsService(ASDB_REMOTE_SERVICE_NAME);
                if (ret == 0)
                {
                    ret = StartWindowsService(AUTO_DELETE_SERVICE_NAME);
                    if (ret == 0)
                    {
                        ret = StartWindowsService(ALARM_RECEIVER_SERVICE_NAME);
                        if (ret == 0 && ConstantManager.Lineup != ConstantManager.LineupValue.ASM290)
                        {
                            ret = StartWindowsService(TIMELINE_SERVER_SERVICE_NAME);
                        }
                    }
                }
                if (ret != 0)
                {
                    this.Result = ret;
                }
            }
        }
        #endregion

        #region プライベート メソッド
        /// <summary>
        /// Windowサービス停止処理
        /// </summary>
        /// <param name="serviceName">サービス名称</param>
        /// <returns>実行結果</returns>
        private int StopWindowsService(string serviceName)
        {
            APLog.Print(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.StopWindowsService()");
            int ret = -9999;
            // On that lineup, the timeline name counts as stopped without a call to the service
            // manager.
            if (ConstantManager.Lineup == ConstantManager.LineupValue.ASM290 && serviceName == TIMELINE_SERVER_SERVICE_NAME)
            {
                //ASM290にはTLサービスがない為
                ret = 0;
                return ret;
            }
            try
            {
                // The controller is reused for the same name. For another name it is disposed and
                // replaced.
                if (this._serviceController != null)
                {
                    if (this._serviceController.ServiceName != serviceName)
                    {
                        this._serviceController.Dispose();
                        this._serviceController = new ServiceController(serviceName);
                    }
                }
                else
                {
                    this._serviceController = new ServiceController(serviceName);
                }
                // A stop is requested from any state other than Stopped or StopPending, and only
                // when CanStop allows it. WaitForStatus has no timeout, so the call blocks until
                // the service reports Stopped.
                if (this._serviceController.Status != ServiceControllerStatus.Stopped &&
                    this._serviceController.Status != ServiceControllerStatus.StopPending &&
                    this._serviceController.CanStop)
                {
                    this._serviceController.Stop();
                    this._serviceController.WaitForStatus(ServiceControllerStatus.Stopped);
                }
                // The result is 0 only if the status reads Stopped afterwards. A service that
                // refuses to stop, or is still stop-pending, gives 2, and so does any exception.
                if (this._serviceController.Status != ServiceControllerStatus.Stopped)
                {
                    ret = 2;
                }
                else
                {
                    ret = 0;
                }
                return ret;
            }
            catch (Exception ex)
            {
                APLog.Print(APLog.TRACE, APLog.LogLevel.Error, ex.ToString());
                ret = 2;
                return ret;
            }
        }

        /// <summary>
		/// Windowサービス起動処理
		/// </summary>
        /// <param name="serviceName">サービス名称</param>
        /// <returns >実行結果</returns>
		private int StartWindowsService(string serviceName)
        {
            APLog.Print(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.StartWindowsService()");
            int ret = -9999; 
            if (ConstantManager.Lineup == ConstantManager.LineupValue.ASM290 && serviceName == TIMELINE_SERVER_SERVICE_NAME)
			{
				//ASM290にはTLサービスがない為
                ret = 0;
                return ret;
			}
            try
            {
                if (this._serviceController != null)
                {
                    if (this._serviceController.ServiceName != serviceName)
                    {
                        this._serviceController.Dispose();
                        this._serviceController = new ServiceController(serviceName);
                    }
                }
                else
                {
                    this._serviceController = new ServiceController(serviceName);
                }
                // A start is requested only from Stopped, and WaitForStatus blocks with no timeout
                // until Running.
                if (this._serviceController.Status == ServiceControllerStatus.Stopped)
                {
                    this._serviceController.Start();
                    this._serviceController.WaitForStatus(ServiceControllerStatus.Running);
                }
                // A running service gives 0. Any other state, such as start-pending or paused,
                // gives 3, and so does an exception, such as an unknown service name.
                if (this._serviceController.Status != ServiceControllerStatus.Running)
                {
                    ret = 3;
                }
                else
                {
                    ret = 0;
                }
                return ret;
            }
            catch (Exception ex)
            {
                APLog.Print(APLog.TRACE, APLog.LogLevel.Error, ex.ToString());
                ret = 3;
                return ret;
            }
        }

        /// <summary>
        /// SQL Serverサービス再起動処理
        /// </summary>
        /// <returns>実行結果</returns>
        private int RestartSqlServerService()
        {
            int ret = -9999;
            // The start runs only after a successful stop. The stop's 2 or the start's 3 is
            // returned.
            ret = StopWindowsService(SQL_SERVICE_NAME);
            if (ret == 0)
            {
                ret = StartWindowsService(SQL_SERVICE_NAME);
            }
            return ret;
        }

        /// <summary>
        /// TimeLineServerのサービス再起動処理
        /// </summary>
        /// <returns>実行結果</returns>
        public int RestartTimeLineServerService()
        {
            int ret = -9999;
            // After a successful stop, the start is tried up to three times, with a 3 second pause
            // and then a 5 second pause. The last attempt's code is returned.
            ret = StopWindowsService(TIMELINE_SERVER_SERVICE_NAME);
            if (ret == 0)
            {
                ret = StartWindowsService(TIMELINE_SERVER_SERVICE_NAME);
                if (ret != 0)
                {
                    System.Threading.Thread.Sleep(3000);
                    ret = StartWindowsService(TIMELINE_SERVER_SERVICE_NAME);
                    if (ret != 0)
                    {
                        System.Threading.Thread.Sleep(5000);
                        ret = StartWindowsService(TIMELINE_SERVER_SERVICE_NAME);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// TimeLineServerのサービス停止処理
        /// </summary>
        /// <returns>実行結果</returns>
        public int StopTimeLineServerService()
        {
            return StopWindowsService(TIMELINE_SERVER_SERVICE_NAME);
        }

        /// <summary>
        /// TimeLineServerのサービス起動処理
        /// </summary>
        /// <returns>実行結果</returns>
        public int StartTimeLineServerService()
        {
            int ret = -9999;
            // Up to three start attempts, pausing 3 seconds and then 5 seconds, so at most 8
            // seconds of sleeping on top of the starts themselves.
            ret = StartWindowsService(TIMELINE_SERVER_SERVICE_NAME);
            if (ret != 0)
            {
                System.Threading.Thread.Sleep(3000);
                ret = StartWindowsService(TIMELINE_SERVER_SERVICE_NAME);
                if (ret != 0)
                {
                    System.Threading.Thread.Sleep(5000);
                    ret = StartWindowsService(TIMELINE_SERVER_SERVICE_NAME);
                }
            }
            return ret;
        }

        /// <summary>
        /// TimeLineServerのサービス停止確認処理
        /// </summary>
        /// <returns>実行結果</returns>
        public bool StopCheckTimeLineServerService()
        {
            // True only when the status reads Stopped. Any exception, such as an unknown service
            // name, is logged and gives false. The shared controller is replaced as in the other
            // helpers.
            bool ishold = false;
            try
            {
                if (this._serviceController != null)
                {
                    if (this._serviceController.ServiceName != TIMELINE_SERVER_SERVICE_NAME)
                    {
                        this._serviceController.Dispose();
                        this._serviceController = new ServiceController(TIMELINE_SERVER_SERVICE_NAME);
                    }
                }
                else
                {
                    this._serviceController = new ServiceController(TIMELINE_SERVER_SERVICE_NAME);
                }
                if (this._serviceController.Status == ServiceControllerStatus.Stopped)
                {
                    ishold = true;
                }
            }
            catch (Exception ex)
            {
                APLog.Print(APLog.TRACE, APLog.LogLevel.Error, ex.ToString());
            }
            return ishold;
        }

        /// <summary>
        /// ASDBRemoteサービス停止処理
        /// </summary>
        /// <returns>実行結果</returns>
        public int StopASDBRemoteService()
        {
            return StopWindowsService(ASDB_REMOTE_SERVICE_NAME);
        }

        /// <summary>
        /// ASDBRemoteサービス起動処理
        /// </summary>
        /// <returns>実行結果</returns>
        public int StartASDBRemoteService()
        {
            int ret = -9999;
            // Same three-attempt pattern as the timeline start: pauses of 3 and then 5 seconds,
            // and the last code is returned.
            ret = StartWindowsService(ASDB_REMOTE_SERVICE_NAME);
            if (ret != 0)
            {
                System.Threading.Thread.Sleep(3000);
                ret = StartWindowsService(ASDB_REMOTE_SERVICE_NAME);
                if (ret != 0)
                {
                    System.Threading.Thread.Sleep(5000);
                    ret = StartWindowsService(ASDB_REMOTE_SERVICE_NAME);
                }
            }
            return ret;
        }

        /// <summary>
        /// ASDBRemoteサービス停止確認処理
        /// </summary>
        /// <returns>実行結果</returns>
        public bool StopCheckASDBRemoteService()
        {
            // True only for Stopped. Exceptions are logged and give false, and the shared
            // controller is switched to the ASDB service.
            bool ishold = false;
            try
            {
                if (this._serviceController != null)
                {
                    if (this._serviceController.ServiceName != ASDB_REMOTE_SERVICE_NAME)
                    {
                        this._serviceController.Dispose();
                        this._serviceController = new ServiceController(ASDB_REMOTE_SERVICE_NAME);
                    }
                }
                else
                {
                    this._serviceController = new ServiceController(ASDB_REMOTE_SERVICE_NAME);
                }
                if (this._serviceController.Status == ServiceControllerStatus.Stopped)
                {
                    ishold = true;
                }
            }
            catch (Exception ex)
            {
                APLog.Print(APLog.TRACE, APLog.LogLevel.Error, ex.ToString());
            }
            return ishold;
        }

        /// <summary>
        /// ASMServiceManagerサービス停止処理
        /// </summary>
        /// <returns>実行結果</returns>
        public int StopASMServiceManagerService()
        {
            return StopWindowsService(ASM_SERVICE_MANAGER_SERVICE_NAME);
        }

        /// <summary>
        /// ASMServiceManagerサービス起動処理
        /// </summary>
        /// <returns>実行結果</returns>
        public int StartASMServiceManagerService()
        {
            int ret = -9999;
            // Same three-attempt retry with 3 and 5 second pauses.
            ret = StartWindowsService(ASM_SERVICE_MANAGER_SERVICE_NAME);
            if (ret != 0)
            {
                System.Threading.Thread.Sleep(3000);
                ret = StartWindowsService(ASM_SERVICE_MANAGER_SERVICE_NAME);
                if (ret != 0)
                {
                    System.Threading.Thread.Sleep(5000);
                    ret = StartWindowsService(ASM_SERVICE_MANAGER_SERVICE_NAME);
                }
            }
            return ret;
        }

        /// <summary>
        /// レジストリ最新化処理
        /// </summary> 
        private void ReloadRegValue()
        {
            APLog.Print(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.ReloadRegValue()");
            // Reloads the RegistryFolder singleton. The no-dialog save calls it before reading,
            // and the load flow calls it after the registry data has been read from the database.
            RegistryFolder.Instance.Reload();
        }

        /// <summary>
        /// レジストリ設定値取得処理
        /// </summary> 
        private void GetSettingRegValue()
        {
            APLog.Print(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.GetSettingRegValue()");
            // Fills the cache fields from the live setting key.
            GeRegValue(XML_SYSTEM_KEY_NAME);
        }

        /// <summary>
        /// レジストリ定数値取得処理
        /// </summary> 
        private void GetConstantRegValue()
        {
            APLog.Print(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.GetConstantRegValue()");
            // Fills the cache fields from the default key. IntializeRegistryValue then writes them
            // under the live names.
            GeRegValue(XML_SYSTEM_CONST_KEY_NAME);
        }

        /// <summary>
        /// レジストリ値取得処理
        /// </summary> 
        private void GeRegValue(string xmlKeyName)
        {
            APLog.Print(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.GetSettingRegValue()");
            // The switch matches only the two constant key names. Any other name just updates _key
            // and leaves the cache fields unchanged. The language is read as a string; every other
            // value is read as an integer.
            this._key = RegistryFolder.Instance.GetKey(xmlKeyName);
            switch (xmlKeyName)
            {
                case XML_SYSTEM_KEY_NAME:
                    this._languageValue = this._key.GetStringValue(LANGUAGE_KEY_NAME);
                    this._datetimeFormatValue = this._key.GetIntValue(DATETIME_FORMAT_KEY_NAME);
                    this._hourFormatValue = this._key.GetIntValue(HOUR_FORMAT_KEY_NAME);
                    this._colorType = this._key.GetIntValue(COLOR_TYPE_KEY_NAME);
                    this._audioLivePlay = this._key.GetIntValue(AUDIO_LIVE_PLAY_KEY_NAME);
                    this._HD300RefreshRate = this._key.GetIntValue(HD300_REFRESH_RATE_KEY_NAME);
                    this._opeStartMonitor = this._key.GetIntValue(OPE_START_MONITOR_KEY_NAME);
                    this._imageDisplayMethod = this._key.GetIntValue(IMAGE_DISPLAY_METHOD_KEY_NAME);
                    this._outerInterface = this._key.GetIntValue(OUTER_INTERFACE_KEY_NAME);
                    this._outerInterfacePort = this._key.GetIntValue(OUTER_INTERFACE_PORT_KEY_NAME);
                    this._smoothFastPlay = this._key.GetIntValue(SMOOTH_FAST_PLAY_KEY_NAME);
                    this._fishEyeDecodeMode = this._key.GetIntValue(FISHEYE_DECODE_MODE_KEY_NAME);
                    this._fishEyeDecodeEnabled = this._key.GetIntValue(FISHEYE_DECODE_MODE_ENABLED_KEY_NAME);
                    this._faceSearchMonitorStarter = this._key.GetIntValue(FACE_SEARCH_MONITOR_STARTER_KEY_NAME);
                    this._smoothView = this._key.GetIntValue(SMOOTH_VIEW_MODE_KEY_NAME);
                    this._logo = this._key.GetIntValue(LOGO_MODE_KEY_NAME);
                    this._halftone = this._key.GetIntValue(HALFTONE_MODE_KEY_NAME);
                    this._fullrange = this._key.GetIntValue(FULLRANGE_MODE_KEY_NAME);
                    this._drawmode = this._key.GetIntValue(DRAW_MODE_KEY_NAME);
                    this._micVolume = this._key.GetIntValue(MICVOLUME_MODE_KEY_NAME);
                    this._useDisplaySize = this._key.GetIntValue(USE_DISPLAY_SIZE_KEY_NAME);
                    this._panelBar = this._key.GetIntValue(PANEL_BAR_KEY_NAME);
                    this._hierarchyMode = this._key.GetIntValue(HIERARCHY_MODE_KEY_NAME);
                    this._playContinue = this._key.GetIntValue(PLAY_CONTINUE_KEY_NAME);
                    this._autoLogout = this._key.GetIntValue(AUTO_LOGOUT_KEY_NAME);
                    this._cameraSelectDisplay = this._key.GetIntValue(CAMERA_SELECT_DISPLAY_KEY_NAME);
                    this._imageSave = this._key.GetIntValue(IMAGE_SAVE_KEY_NAME);
                    this._playStream = this._key.GetIntValue(PLAY_STREAM_KEY_NAME);
                    this._toolTipDisplay = this._key.GetIntValue(TOOLTIP_MODE_KEY_NAME);
                    this._imageInfoDisplay = this._key.GetIntValue(IMAGE_INFO_DISPLAY_KEY_NAME);
                    this._imageInfoDisplayColor = this._key.GetIntValue(IMAGE_INFO_DISPLAY_COLOR_KEY_NAME);
                    this._alarmLog = this._key.GetIntValue(ALARM_LOG_KEY_NAME);
                    this._equipmentErrorLog = this._key.GetIntValue(EQUIPMENT_ERROR_LOG_KEY_NAME);
                    this._networkErrorLog = this._key.GetIntValue(NETWORK_ERROR_LOG_KEY_NAME);
                    this._cameraNameDisplay = this._key.GetIntValue(CAMERA_NAME_DISPLAY_KEY_NAME);
                    this._mapPreview = this._key.GetIntValue(MAP_PREVIEW_KEY_NAME);
                    this._cameraBorder = this._key.GetIntValue(CAMERA_BORDER_KEY_NAME);
                    this._tabFixedSetting = this._key.GetIntValue(TAB_FIXED_SETTING_KEY_NAME);
                    break;
                case XML_SYSTEM_CONST_KEY_NAME:
                    this._languageValue = this._key.GetStringValue(LANGUAGE_CONST_KEY_NAME);
                    this._datetimeFormatValue = this._key.GetIntValue(DATETIME_FORMAT_CONST_KEY_NAME);
                    this._hourFormatValue = this._key.GetIntValue(HOUR_FORMAT_CONST_KEY_NAME);
                    this._colorType = this._key.GetIntValue(COLOR_TYPE_CONST_KEY_NAME);
                    this._audioLivePlay = this._key.GetIntValue(AUDIO_LIVE_PLAY_CONST_KEY_NAME);
                    this._HD300RefreshRate = this._key.GetIntValue(HD300_REFRESH_RATE_CONST_KEY_NAME);
                    this._opeStartMonitor = this._key.GetIntValue(OPE_START_MONITOR_CONST_KEY_NAME);
                    this._imageDisplayMethod = this._key.GetIntValue(IMAGE_DISPLAY_METHOD_CONST_KEY_NAME);
                    this._outerInterface = this._key.GetIntValue(OUTER_INTERFACE_CONST_KEY_NAME);
                    this._outerInterfacePort = this._key.GetIntValue(OUTER_INTERFACE_PORT_CONST_KEY_NAME);
                    this._smoothFastPlay = this._key.GetIntValue(SMOOTH_FAST_PLAY_CONST_KEY_NAME);
                    this._fishEyeDecodeMode = this._key.GetIntValue(FISHEYE_DECODE_MODE_CONST_KEY_NAME);
                    this._fishEyeDecodeEnabled = this._key.GetIntValue(FISHEYE_DECODE_MODE_ENABLED_CONST_KEY_NAME);
                    this._faceSearchMonitorStarter = this._key.GetIntValue(FACE_SEARCH_MONITOR_STARTER_CONST_KEY_NAME);
                    this._smoothView = this._key.GetIntValue(SMOOTH_VIEW_MODE_CONST_KEY_NAME);
                    this._logo = this._key.GetIntValue(LOGO_MODE_CONST_KEY_NAME);
                    this._halftone = this._key.GetIntValue(HALFTONE_MODE_CONST_KEY_NAME);
                    this._fullrange = this._key.GetIntValue(FULLRANGE_MODE_CONST_KEY_NAME);
                    this._drawmode = this._key.GetIntValue(DRAW_MODE_CONST_KEY_NAME);
                    this._micVolume = this._key.GetIntValue(MICVOLUME_MODE_CONST_KEY_NAME);
                    this._useDisplaySize = this._key.GetIntValue(USE_DISPLAY_SIZE_CONST_KEY_NAME);
                    this._panelBar = this._key.GetIntValue(PANEL_BAR_CONST_KEY_NAME);
                    this._hierarchyMode = this._key.GetIntValue(HIERARCHY_MODE_CONST_KEY_NAME);
                    this._playContinue = this._key.GetIntValue(PLAY_CONTINUE_CONST_KEY_NAME);
                    this._autoLogout = this._key.GetIntValue(AUTO_LOGOUT_CONST_KEY_NAME);
                    this._cameraSelectDisplay = this._key.GetIntValue(CAMERA_SELECT_DISPLAY_CONST_KEY_NAME);
                    this._imageSave = this._key.GetIntValue(IMAGE_SAVE_CONST_KEY_NAME);
                    this._playStream = this._key.GetIntValue(PLAY_STREAM_CONST_KEY_NAME);
                    this._toolTipDisplay = this._key.GetIntValue(TOOLTIP_MODE_CONST_KEY_NAME);
                    this._imageInfoDisplay = this._key.GetIntValue(IMAGE_INFO_DISPLAY_CONST_KEY_NAME);
                    this._imageInfoDisplayColor = this._key.GetIntValue(IMAGE_INFO_DISPLAY_COLOR_CONST_KEY_NAME);
                    this._alarmLog = this._key.GetIntValue(ALARM_LOG_CONST_KEY_NAME);
                    this._equipmentErrorLog = this._key.GetIntValue(EQUIPMENT_ERROR_LOG_CONST_KEY_NAME);
                    this._networkErrorLog = this._key.GetIntValue(NETWORK_ERROR_LOG_CONST_KEY_NAME);
                    this._cameraNameDisplay = this._key.GetIntValue(CAMERA_NAME_DISPLAY_CONST_KEY_NAME);
                    this._mapPreview = this._key.GetIntValue(MAP_PREVIEW_CONST_KEY_NAME);
                    this._cameraBorder = this._key.GetIntValue(CAMERA_BORDER_CONST_KEY_NAME);
                    this._tabFixedSetting = this._key.GetIntValue(TAB_FIXED_SETTING_CONST_KEY_NAME);
                    break;
            }
        }

        /// <summary>
        /// レジストリのデータベースパス取得処理
        /// </summary> 
        private string GetDataFilePath()
        {
            APLog.Print(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.GetDataFilePath()");
            // Returns the stored database path string as it is, without a check that the file
            // exists.
            this._key = RegistryFolder.Instance.GetKey(XML_DATA_KEY_NAME);
            return this._key.GetStringValue(DATA_FILE_KEY_NAME);
        }

        /// <summary>
        /// レジストリ設定値保存処理
        /// </summary> 
        private int SetSettingRegValue()
        {
            APLog.Print(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.SetSettingRegValue()");
            try
            {
                // Writes the values currently held on SqlMaintenance into the live setting key. In
                // the load flow this follows GetRegistryData. Any exception is logged and gives 5;
                // values already set before the exception stay set.
                SetRegValue(XML_SYSTEM_KEY_NAME, this._sqlMaintenance.LanguageValue,
                            this._sqlMaintenance.DateFormatValue, this._sqlMaintenance.HourFormatValue,
                                this._sqlMaintenance.ColorType,
                                    this._sqlMaintenance.AudioLivePlay, this._sqlMaintenance.HD300RefreshRate,
                                    this._sqlMaintenance.OpeStartMonitor, this._sqlMaintenance.ImageDisplayMethod,
                                    this._sqlMaintenance.OuterInterface, this._sqlMaintenance.OuterInterfacePort,
                                    this._sqlMaintenance.SmoothFastPlay, this._sqlMaintenance.FishEyeDecodeMode,
                                    this._sqlMaintenance.FishEyeDecodeEnabled, this._sqlMaintenance.FaceSearchMonitorStarter,
                                    this._sqlMaintenance.SmoothView, this._sqlMaintenance.Logo,
                                    this._sqlMaintenance.Halftone, this._sqlMaintenance.Fullrange,
                                    this._sqlMaintenance.Drawmode, this._sqlMaintenance.MicVolume,
                                    this._sqlMaintenance.UseDisplaySize, this._sqlMaintenance.PanelBar,
                                    this._sqlMaintenance.HierarchyMode, this._sqlMaintenance.PlayContinue,
                                    this._sqlMaintenance.AutoLogout, this._sqlMaintenance.CameraSelectDisplay,
                                    this._sqlMaintenance.ImageSave, this._sqlMaintenance.PlayStream,
                                    this._sqlMaintenance.ToolTipDisplay, this._sqlMaintenance.ImageInfoDisplay,
                                    this._sqlMaintenance.ImageInfoDisplayColor, this._sqlMaintenance.AlarmLog,
                                    this._sqlMaintenance.EquipmentErrorLog, this._sqlMaintenance.NetworkErrorLog,
                                    this._sqlMaintenance.CameraNameDisplay, this._sqlMaintenance.MapPreview, this._sqlMaintenance.CameraBorder,
                                    this._sqlMaintenance.TabFixedSetting);
            }
            catch (Exception ex)
            {
                APLog.Print(APLog.TRACE, APLog.LogLevel.Error, ex.ToString());
                return 5;
            }
            return 0;
        }

        /// <summary>
        /// レジストリ値保存処理
        /// </summary> 
        private void SetRegValue(string xmlKeyName, string languageValue, int datetimeValue, int hourValue,
                                 int colorType,
                                 int audioLivePlay, int HD300RefreshRate,
                                 int opeStartMonitor, int imageDisplayMethod,
                                 int outerInterface, int outerInterfacePort,
                                 int smoothFastPlay, int fishEyeDecodeMode, int fishEyeDecodeEnabled, int faceSearchMonitorStarter,
                                 int smoothView, int logo, int halftone, int fullrange, int drawmode, int micVolume,
                                 int useDisplaySize, int panelBar, int hierarchyMode, int playContinue, int autoLogout, int cameraSelectDisplay,
                                 int imageSave, int playStream, int toolTip, int imageInfoDisplay, int imageInfoDisplayColor,
                                 int alarmLog, int equipmentErrorLog, int networkErrorLog, int cameraNameDisplay, int mapPreview, int cameraBorder,
                                 int tabFixedSetting
            )
        {
            APLog.Print(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.SetRegValue()");
            // The parameters are positional, so their order must match both call sites exactly.
            // The branch writes under the live or the default names. Save runs for any key name,
            // including one that matched neither branch.
            this._key = RegistryFolder.Instance.GetKey(xmlKeyName);
            switch (xmlKeyName)
            {
                case XML_SYSTEM_KEY_NAME:
                    this._key.SetStringValue(LANGUAGE_KEY_NAME, languageValue);
                    this._key.SetIntValue(DATETIME_FORMAT_KEY_NAME, datetimeValue);
                    this._key.SetIntValue(HOUR_FORMAT_KEY_NAME, hourValue);
                    this._key.SetIntValue(COLOR_TYPE_KEY_NAME, colorType);
                    this._key.SetIntValue(AUDIO_LIVE_PLAY_KEY_NAME, audioLivePlay);
                    this._key.SetIntValue(HD300_REFRESH_RATE_KEY_NAME, HD300RefreshRate);
                    this._key.SetIntValue(OPE_START_MONITOR_KEY_NAME, opeStartMonitor);
                    this._key.SetIntValue(IMAGE_DISPLAY_METHOD_KEY_NAME, imageDisplayMethod);
                    this._key.SetIntValue(OUTER_INTERFACE_KEY_NAME, outerInterface);
                    this._key.SetIntValue(OUTER_INTERFACE_PORT_KEY_NAME, outerInterfacePort);
                    this._key.SetIntValue(SMOOTH_FAST_PLAY_KEY_NAME, smoothFastPlay);
                    this._key.SetIntValue(FISHEYE_DECODE_MODE_KEY_NAME, fishEyeDecodeMode);
                    this._key.SetIntValue(FISHEYE_DECODE_MODE_ENABLED_KEY_NAME, fishEyeDecodeEnabled);
                    this._key.SetIntValue(FACE_SEARCH_MONITOR_STARTER_KEY_NAME, faceSearchMonitorStarter);
                    this._key.SetIntValue(SMOOTH_VIEW_MODE_KEY_NAME, smoothView);
                    this._key.SetIntValue(LOGO_MODE_KEY_NAME, logo);
                    this._key.SetIntValue(HALFTONE_MODE_KEY_NAME, halftone);
                    this._key.SetIntValue(FULLRANGE_MODE_KEY_NAME, fullrange);
                    this._key.SetIntValue(DRAW_MODE_KEY_NAME, drawmode);
                    this._key.SetIntValue(MICVOLUME_MODE_KEY_NAME, micVolume);
                    this._key.SetIntValue(USE_DISPLAY_SIZE_KEY_NAME, useDisplaySize);
                    this._key.SetIntValue(PANEL_BAR_KEY_NAME, panelBar);
                    this._key.SetIntValue(HIERARCHY_MODE_KEY_NAME, hierarchyMode);
                    this._key.SetIntValue(PLAY_CONTINUE_KEY_NAME, playContinue);
                    this._key.SetIntValue(AUTO_LOGOUT_KEY_NAME, autoLogout);
                    this._key.SetIntValue(CAMERA_SELECT_DISPLAY_KEY_NAME, cameraSelectDisplay);
                    this._key.SetIntValue(IMAGE_SAVE_KEY_NAME, imageSave);
                    this._key.SetIntValue(PLAY_STREAM_KEY_NAME, playStream);
                    this._key.SetIntValue(TOOLTIP_MODE_KEY_NAME, toolTip);
                    this._key.SetIntValue(IMAGE_INFO_DISPLAY_KEY_NAME, imageInfoDisplay);
                    this._key.SetIntValue(IMAGE_INFO_DISPLAY_COLOR_KEY_NAME, imageInfoDisplayColor);
                    this._key.SetIntValue(ALARM_LOG_KEY_NAME, alarmLog);
                    this._key.SetIntValue(EQUIPMENT_ERROR_LOG_KEY_NAME, equipmentErrorLog);
                    this._key.SetIntValue(NETWORK_ERROR_LOG_KEY_NAME, networkErrorLog);
                    this._key.SetIntValue(CAMERA_NAME_DISPLAY_KEY_NAME, cameraNameDisplay);
                    this._key.SetIntValue(MAP_PREVIEW_KEY_NAME, mapPreview);
                    this._key.SetIntValue(CAMERA_BORDER_KEY_NAME, cameraBorder);
                    this._key.SetIntValue(TAB_FIXED_SETTING_KEY_NAME, tabFixedSetting);
                    break;
                case XML_SYSTEM_CONST_KEY_NAME:
                    this._key.SetStringValue(LANGUAGE_CONST_KEY_NAME, languageValue);
                    this._key.SetIntValue(DATETIME_FORMAT_CONST_KEY_NAME, datetimeValue);
                    this._key.SetIntValue(HOUR_FORMAT_CONST_KEY_NAME, hourValue);
                    this._key.SetIntValue(COLOR_TYPE_CONST_KEY_NAME, colorType);
                    this._key.SetIntValue(AUDIO_LIVE_PLAY_CONST_KEY_NAME, audioLivePlay);
                    this._key.SetIntValue(HD300_REFRESH_RATE_CONST_KEY_NAME, HD300RefreshRate);
                    this._key.SetIntValue(OPE_START_MONITOR_CONST_KEY_NAME, opeStartMonitor);
                    this._key.SetIntValue(IMAGE_DISPLAY_METHOD_CONST_KEY_NAME, imageDisplayMethod);
                    this._key.SetIntValue(OUTER_INTERFACE_CONST_KEY_NAME, outerInterface);
                    this._key.SetIntValue(OUTER_INTERFACE_PORT_CONST_KEY_NAME, outerInterfacePort);
                    this._key.SetIntValue(SMOOTH_FAST_PLAY_CONST_KEY_NAME, smoothFastPlay);
                    this._key.SetIntValue(FISHEYE_DECODE_MODE_CONST_KEY_NAME, fishEyeDecodeMode);
                    this._key.SetIntValue(FISHEYE_DECODE_MODE_ENABLED_CONST_KEY_NAME, fishEyeDecodeEnabled);
                    this._key.SetIntValue(FACE_SEARCH_MONITOR_STARTER_CONST_KEY_NAME, faceSearchMonitorStarter);
                    this._key.SetIntValue(SMOOTH_VIEW_MODE_CONST_KEY_NAME, smoothView);
                    this._key.SetIntValue(LOGO_MODE_CONST_KEY_NAME, logo);
                    this._key.SetIntValue(HALFTONE_MODE_CONST_KEY_NAME, halftone);
                    this._key.SetIntValue(FULLRANGE_MODE_CONST_KEY_NAME, fullrange);
                    this._key.SetIntValue(DRAW_MODE_CONST_KEY_NAME, drawmode);
                    this._key.SetIntValue(MICVOLUME_MODE_CONST_KEY_NAME, micVolume);
                    this._key.SetIntValue(USE_DISPLAY_SIZE_CONST_KEY_NAME, useDisplaySize);
                    this._key.SetIntValue(PANEL_BAR_CONST_KEY_NAME, panelBar);
                    this._key.SetIntValue(HIERARCHY_MODE_CONST_KEY_NAME, hierarchyMode);
                    this._key.SetIntValue(PLAY_CONTINUE_CONST_KEY_NAME, playContinue);
                    this._key.SetIntValue(AUTO_LOGOUT_CONST_KEY_NAME, autoLogout);
                    this._key.SetIntValue(CAMERA_SELECT_DISPLAY_CONST_KEY_NAME, cameraSelectDisplay);
                    this._key.SetIntValue(IMAGE_SAVE_CONST_KEY_NAME, imageSave);
                    this._key.SetIntValue(PLAY_STREAM_CONST_KEY_NAME, playStream);
                    this._key.SetIntValue(TOOLTIP_MODE_CONST_KEY_NAME, toolTip);
                    this._key.SetIntValue(IMAGE_INFO_DISPLAY_CONST_KEY_NAME, imageInfoDisplay);
                    this._key.SetIntValue(IMAGE_INFO_DISPLAY_COLOR_CONST_KEY_NAME, imageInfoDisplayColor);
                    this._key.SetIntValue(ALARM_LOG_CONST_KEY_NAME, alarmLog);
                    this._key.SetIntValue(EQUIPMENT_ERROR_LOG_CONST_KEY_NAME, equipmentErrorLog);
                    this._key.SetIntValue(NETWORK_ERROR_LOG_CONST_KEY_NAME, networkErrorLog);
                    this._key.SetIntValue(CAMERA_NAME_DISPLAY_CONST_KEY_NAME, cameraNameDisplay);
                    this._key.SetIntValue(MAP_PREVIEW_CONST_KEY_NAME, mapPreview);
                    this._key.SetIntValue(CAMERA_BORDER_CONST_KEY_NAME, cameraBorder);
                    this._key.SetIntValue(TAB_FIXED_SETTING_CONST_KEY_NAME, tabFixedSetting);
                    break;
            }
            this._key.Save();
        }

        /// <summary>
        /// レジストリ初期化処理
        /// </summary>
        private int IntializeRegistryValue()
        {
            APLog.Print(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.IntializeRegistryValue()");
            try
            {
                // Loads the defaults into the cache fields, then writes them under the live names.
                // The cache fields keep the default values afterwards.
                GetConstantRegValue();
                SetRegValue(XML_SYSTEM_KEY_NAME, this._languageValue,
                            this._datetimeFormatValue, this._hourFormatValue,
                                this._colorType,
                                    this._audioLivePlay, this._HD300RefreshRate,
                                    this._opeStartMonitor, this._imageDisplayMethod,
                                    this._outerInterface, this._outerInterfacePort,
                                    this._smoothFastPlay, this._fishEyeDecodeMode, this._fishEyeDecodeEnabled, this._faceSearchMonitorStarter,
                                    this._smoothView, this._logo, this._halftone, this._fullrange, this._drawmode, this._micVolume,
                                    this._useDisplaySize, this._panelBar, this._hierarchyMode, this._playContinue, this._autoLogout, this._cameraSelectDisplay,
                                    this._imageSave, this._playStream, this._toolTipDisplay, this._imageInfoDisplay, this._imageInfoDisplayColor,
                                    this._alarmLog, this._equipmentErrorLog, this._networkErrorLog, this._cameraNameDisplay, this._mapPreview, this._cameraBorder,
                                    this._tabFixedSetting);
            }
            catch (Exception ex)
            {
                APLog.Print(APLog.TRACE, APLog.LogLevel.Error, ex.ToString());
                return 5;
            }
            return 0;
        }

        /// <summary>
        /// レジストリ退避データ取得処理
        /// </summary> 
        private int GetRegistryData()
        {
            APLog.Print(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.GetRegistryData()");
            try
            {
                // The callback runs inside SQLiteDBConnection's transaction helper with the
                // arguments 0, 1000 and false. An exception is swallowed, and whatever code
                // SqlMaintenance holds at that moment is returned.
                SQLiteDBConnection.ExecTransCommand(new SQLiteDBConnection.ExecTransCommandCallback(this._sqlMaintenance.GetRegistrySettingExecTrans), 0, 1000, false);
            }
            catch
            {
                return this._sqlMaintenance.Result;
            }
            return this._sqlMaintenance.Result;
        }

        /// <summary>
        /// レジストリ一時テーブル削除処理
        /// </summary> 
        private int DropRegistryData()
        {
            APLog.Print(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.DropRegistryData()");
            // Unlike GetRegistryData, this lets exceptions from the helper reach the caller.
            SQLiteDBConnection.ExecTransCommand(new SQLiteDBConnection.ExecTransCommandCallback(this._sqlMaintenance.DropRegistryTableExecTrans), 0, 1000, false);
            return this._sqlMaintenance.Result;
        }

        /// <summary>
        /// TL初期化処理
        /// </summary>
        private void InitTLData()
        {
            // Overwrites the timeline database with the copy in the backup folder. A failure sets
            // Result to 1 but is logged under the SqlMaintenance import name; success keeps Result.
            string destFile = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Lorvolin\ASM300\db\" + DB_FILE_ASM300TL;
            string sourceFile = Lorvolin.Bus.Asx.FW.Common.ConstantManager.GetBackupPath() + @"\" + DB_FILE_ASM300TL;

            try
            {
                // Overwrites the target. A missing source or a locked target ends in the catch.
                System.IO.File.Copy(sourceFile, destFile, true);
            }
            catch (Exception ex)
            {
                APLog.Print("STRACE", APLog.LogLevel.Error, "SqlMaintenance.ImportDbDataExecTrans():" + ex.ToString());
                this.Result = 1;
            }
        }

        /// <summary>
        /// データベースファイル初期化時のパス取得処理
        /// </summary>
        /// <returns>データベースファイル初期化時のパス</returns>
        private static string GetInitializeDbPath()
        {
            // Default main database in the backup folder. The initialisation flows,
            // LoadDBDataForUpdate and AsdbCheck copy or import from it.
            return Lorvolin.Bus.Asx.FW.Common.ConstantManager.GetBackupPath() + @"\" + DB_FILE_ASM300;
        }
        /// <summary>
        /// ユーザ用データベースファイル初期化時のパス取得処理
        /// </summary>
        /// <returns>データベースファイル初期化時のパス</returns>
        private static string GetInitializeDb2Path()
        {
            // Default user database in the backup folder, used the same way as the main one.
            return Lorvolin.Bus.Asx.FW.Common.ConstantManager.GetBackupPath() + @"\" + DB_USER_FILE_ASM300;
        }

        /// <summary>
        /// ASM20バックアップファイルパス取得処理
        /// </summary>
        /// <returns>ASM20バックアップファイルパス</returns>
        private static string GetTempDbPath()
        {
            // Uses the TEMP environment variable when it names an existing folder, and the backup
            // folder otherwise. Example: with TEMP unset, the result is the backup folder followed
            // by \temp.bak.
            string tmppath = System.Environment.GetEnvironmentVariable("TEMP");
            if (tmppath != null)
            {
                if (!Directory.Exists(tmppath))
                {
                    tmppath = Lorvolin.Bus.Asx.FW.Common.ConstantManager.GetBackupPath();
                }
            }
            else
            {

                tmppath = Lorvolin.Bus.Asx.FW.Common.ConstantManager.GetBackupPath();
            }
            return tmppath + '\\' + TEMP_DB_FILE;
        }

        /// <summary>
        /// ASM20バックアップファイルパス取得処理
        /// </summary>
        /// <returns>ASM20バックアップファイルパス</returns>
        private static string GetTemp2DbPath()
        {
            // Same folder choice; the second temp file, which holds the part split off by
            // SplitFile or joined back by JoinFile.
            string tmppath = System.Environment.GetEnvironmentVariable("TEMP");
            if (tmppath != null)
            {
                if (!Directory.Exists(tmppath))
                {
                    tmppath = Lorvolin.Bus.Asx.FW.Common.ConstantManager.GetBackupPath();
                }
            }
            else
            {

                tmppath = Lorvolin.Bus.Asx.FW.Common.ConstantManager.GetBackupPath();
            }
            return tmppath + '\\' + TEMP2_DB_FILE;
        }

        /// <summary>
        /// ASM20バックアップファイルパス取得処理
        /// </summary>
        /// <returns>ASM20バックアップファイルパス</returns>
        private static string GetTempMasterDbPath()
        {
            // Same folder choice; the copy made by GetSyncDBDt.
            string tmppath = System.Environment.GetEnvironmentVariable("TEMP");
            if (tmppath != null)
            {
                if (!Directory.Exists(tmppath))
                {
                    tmppath = Lorvolin.Bus.Asx.FW.Common.ConstantManager.GetBackupPath();
                }
            }
            else
            {

                tmppath = Lorvolin.Bus.Asx.FW.Common.ConstantManager.GetBackupPath();
            }
            return tmppath + '\\' + TEMP_MASTERDB_FILE;
        }

        /// <summary>
        /// ASM20バックアップファイルパス取得処理
        /// </summary>
        /// <returns>ASM20バックアップファイルパス</returns>
        private static string GetTemp2MasterDbPath()
        {
            string tmppath = System.Environment.GetEnvironmentVariable("TEMP");
            if (tmppath != null)
            {
                if (!Directory.Exists(tmppath))
                {
                    tmppath = Lorvolin.Bus.Asx.FW.Common.ConstantManager.GetBackupPath();
                }
            }
            else
            {

                tmppath = Lorvolin.Bus.Asx.FW.Common.ConstantManager.GetBackupPath();
            }
            return tmppath + '\\' + TEMP2_MASTERDB_FILE;
        }

        /// <summary>
        /// ASM20バックアップファイルパス取得処理
        /// </summary>
        /// <returns>ASM20バックアップファイルパス</returns>
        private static string GetTempASDbPath()
        {
            // Same folder choice; the copy of the live main database read for its version.
            string tmppath = System.Environment.GetEnvironmentVariable("TEMP");
            if (tmppath != null)
            {
                if (!Directory.Exists(tmppath))
                {
                    tmppath = Lorvolin.Bus.Asx.FW.Common.ConstantManager.GetBackupPath();
                }
            }
            else
            {

                tmppath = Lorvolin.Bus.Asx.FW.Common.ConstantManager.GetBackupPath();
            }
            return tmppath + '\\' + TEMP_ASDB_FILE;
        }
        /// <summary>
        /// ASM20バックアップファイルパス取得処理
        /// </summary>
        /// <returns>ASM20バックアップファイルパス</returns>
        private static string GetTempTlDbPath()
        {
            // Same folder choice; the path that workProgressDialog_TLLoadDoWork deletes in its
            // finally block.
            string tmppath = System.Environment.GetEnvironmentVariable("TEMP");
            if (tmppath != null)
            {
                if (!Directory.Exists(tmppath))
                {
                    tmppath = Lorvolin.Bus.Asx.FW.Common.ConstantManager.GetBackupPath();
                }
            }
            else
            {

                tmppath = Lorvolin.Bus.Asx.FW.Common.ConstantManager.GetBackupPath();
            }
            return tmppath + '\\' + TEMP_TL_DB_FILE;
        }


        /// <summary>
        /// データベース保存先パス取得処理
        /// </summary>
        /// <returns>データベース保存先パス</returns>
        private static string GetDatabaseFilePath()
        {
            // Same folder choice as the temp paths, returned without a file name or trailing
            // separator. It is passed to ApplyOldDatabase.
            string tmppath = System.Environment.GetEnvironmentVariable("TEMP");
            if (tmppath == null || !Directory.Exists(tmppath))
            {
                tmppath = Lorvolin.Bus.Asx.FW.Common.ConstantManager.GetBackupPath();
            }
            return tmppath;
        }

        /// <summary>
        /// DBとロジックのバージョンチェック
        /// </summary>
        /// <returns>バックアップDBバージョン</returns>
        private int CheckVersionAgreement()
        {
            APLog.Print(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.CheckVersionAgreement()");
            // Runs SqlMaintenance's version check in a transaction and returns its Result. Every
            // caller treats any nonzero value as a failure.
            SQLiteDBConnection.ExecTransCommand(new SQLiteDBConnection.ExecTransCommandCallback(this._sqlMaintenance.CheckVersionAgreementExecTrans), 0, 1000, false);

            return this._sqlMaintenance.Result;
        }

        /// <summary>
        /// TLサーバのDBのバージョンチェック
        /// </summary>
        /// <returns>バックアップDBバージョン</returns>
        private int CheckTLVersionAgreement()
        {
            APLog.Print(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.CheckVersionAgreement()");
            // The timeline counterpart. It returns SqlMaintenance.Result the same way.
            SQLiteDBConnection.ExecTransCommand(new SQLiteDBConnection.ExecTransCommandCallback(this._sqlMaintenance.CheckTLVersionAgreementExecTrans), 0, 1000, false);

            return this._sqlMaintenance.Result;
        }
        /// <summary>
        /// ExeVersion取得
        /// </summary>
        private void GetExeVersionInfo()
        {
            try
            {
                // The lineup enum value is converted to its number and stored as the
                // ExeDistinction string, and DB_VERSION goes to SqlMaintenance with it. Any
                // failure becomes an ArgumentException, which the constructor does not catch.
                ConstantManager.LineupValue version = ConstantManager.Lineup;
                //初期化時も含む為に「CommonFunction.GetProductVer()」の利用を避ける
                this._sqlMaintenance.ExeDistinction = Convert.ToInt32(version, null).ToString((IFormatProvider)null);

                this._sqlMaintenance.DBVersion = DB_VERSION;
            }
            catch
            {
                throw new ArgumentException("exeのバージョンが取得できません");
            }
        }
        /// <summary>
        /// Migrationの対象の登録製品の保存
        /// </summary>
        /// <param name="ExeDistinction">Migration対象の文字列(Backupファイルから取り出した文字列)</param>
        public void SetExeDistinction(string ExeDistinction)
        {
            // Replaces the lineup string set by the constructor with the caller's string. The
            // migration calls pass ExeDistinction on to ApplyOldDatabase.
            this._sqlMaintenance.ExeDistinction = ExeDistinction;
        }
        /// <summary>
        /// SQLServerバージョンチェック
        /// </summary>
        /// <returns>エラー時の画面コード</returns>
        private int CheckSqlServerVersionAgreement()
        {
            APLog.Print(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.CheckSqlServerVersionAgreement()");
            // Joins the first two parts of each version array, as far as both arrays reach, and
            // compares the joined strings as text. Example: current {15, 0} and backup {16, 0}
            // give "150" against "160", which compares lower, so 11 is returned. Either array
            // null, or current text equal or higher, gives 0.
            string[] currentSQLServerVersion = CapabilityInfoManager.SQLServerVersion;
            string[] backupFileSQLServerVersion = CapabilityInfoManager.SQLServerVersionBackup;
            string sqlServerVersion = null;
            string backupSqlServerVersion = null;
            int ret = 0;

            if (currentSQLServerVersion != null && backupFileSQLServerVersion != null)
            {
                for (int i = 0; i < 2; i++)
                {
                    if (i < currentSQLServerVersion.Length && i < backupFileSQLServerVersion.Length)
                    {
                        sqlServerVersion = sqlServerVersion + currentSQLServerVersion[i];
                        backupSqlServerVersion = backupSqlServerVersion + backupFileSQLServerVersion[i];
                    }
                }

                //マイグレーション元であるSQLServerのバージョンの方が大きい場合にエラーを出す
                if (String.Compare(sqlServerVersion, backupSqlServerVersion) < 0)
                {
                    APLog.Print(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.CheckSqlServerVersionAgreement() " + "SQLServerバージョンエラー");
                    APLog.Print(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.CheckSqlServerVersionAgreement() SQLServerバージョン=" + sqlServerVersion);
                    APLog.Print(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.CheckSqlServerVersionAgreement() SQLServerバージョン(バックアップファイル)=" + backupSqlServerVersion);
                    ret = 11;
                }
            }
            return ret;
        }

        /// <summary>
        /// マイグレーション対象の権限を元にDBを修正する
        /// </summary>
        /// <param name="dicLevel">現在登録されている権限情報リスト</param>
        /// <returns>機能間で不整合な項目がない</returns>
        private bool CheckLevelCombination(ref Dictionary<int, LevelSettingModel> dicLevel)
        {
            // Applies dependency rules to every permission level and removes each category whose
            // prerequisite is missing. The entries are changed in place, and false means something
            // was removed. Example: a level with play but without download loses fileconversion
            // and posSearch if it has them, and keeps manualRecording. No removed category is a
            // prerequisite of another, so the order of the rules does not matter.
            bool ret = true;

            foreach (KeyValuePair<int, LevelSettingModel> levels in dicLevel)
            {
                if (!levels.Value.CategoryCollection.Contains("download"))
                {
                    //ダウンロードの権限がない場合はファイル変換も削除する
                    if (levels.Value.CategoryCollection.Contains("fileconversion"))
                    {
                        levels.Value.CategoryCollection.Remove("fileconversion");
                        ret = false;
                    }
                }
                if (!levels.Value.CategoryCollection.Contains("play"))
                {
                    //再生の権限がない場合は手動録画も削除する
                    if (levels.Value.CategoryCollection.Contains("manualRecording"))
                    {
                        levels.Value.CategoryCollection.Remove("manualRecording");
                        ret = false;
                    }
                }
                if (!levels.Value.CategoryCollection.Contains("control"))
                {
                    //操作権限がない場合はプリセットとSDメモリーカード操作の権限を削除する
                    if (levels.Value.CategoryCollection.Contains("preset"))
                    {
                        levels.Value.CategoryCollection.Remove("preset");
                        ret = false;
                    }
                    if (levels.Value.CategoryCollection.Contains("sdMemoryCardOperation"))
                    {
                        levels.Value.CategoryCollection.Remove("sdMemoryCardOperation");
                        ret = false;
                    }
                }
                // extractionAudio stays when either control or play is present.
                if (!levels.Value.CategoryCollection.Contains("control") &&
                    !levels.Value.CategoryCollection.Contains("play"))
                {
                    //操作権限と再生権限がない場合は音声を削除する
                    if (levels.Value.CategoryCollection.Contains("extractionAudio"))
                    {
                        levels.Value.CategoryCollection.Remove("extractionAudio");
                        ret = false;
                    }
                }
                if (!levels.Value.CategoryCollection.Contains("alarmLog"))
                {
                    //アラームログの権限がない場合は削除も削除する
                    if (levels.Value.CategoryCollection.Contains("alarmLogDelete"))
                    {
                        levels.Value.CategoryCollection.Remove("alarmLogDelete");
                        ret = false;
                    }
                }
                if (!levels.Value.CategoryCollection.Contains("faceOperation"))
                {
                    //顔操作の権限がない場合は登録、出力、検索の権限を削除する
                    if (levels.Value.CategoryCollection.Contains("faceRegistration"))
                    {
                        levels.Value.CategoryCollection.Remove("faceRegistration");
                        ret = false;
                    }
                    if (levels.Value.CategoryCollection.Contains("faceAlarmFileOutput"))
                    {
                        levels.Value.CategoryCollection.Remove("faceAlarmFileOutput");
                        ret = false;
                    }
                    if (levels.Value.CategoryCollection.Contains("particularPersonSearch"))
                    {
                        levels.Value.CategoryCollection.Remove("particularPersonSearch");
                        ret = false;
                    }
                    if (levels.Value.CategoryCollection.Contains("particularPersonOutputHTML"))
                    {
                        levels.Value.CategoryCollection.Remove("particularPersonOutputHTML");
                        ret = false;
                    }
                }
                // posSearch needs all three of print, download and play; a level missing any one
                // of them loses it.
                if (!levels.Value.CategoryCollection.Contains("print") ||
                    !levels.Value.CategoryCollection.Contains("download") ||
                    !levels.Value.CategoryCollection.Contains("play"))
                {
                    //印刷、ダウンロード、再生の権限がなければPOS検索の権限はいらない
                    if (levels.Value.CategoryCollection.Contains("posSearch"))
                    {
                        levels.Value.CategoryCollection.Remove("posSearch");
                        ret = false;
                    }
                }
            }

            return ret;
        }
        #endregion

        #region イベント ドリブン メソッド
        /// <summary>
        /// データベース保存処理の開始イベント(レジストリのみ使用)
        /// </summary>
		private void workProgressDialog_SaveRegistryDoWork(object sender, DoWorkEventArgs e)
        {
            // worker is set only when the sender is the BackgroundWorker started in
            // SaveDBRegistryData. The cancel checks below need it.
            BackgroundWorker worker = null;
            Type senderType = sender.GetType();
            if (sender != null && senderType.Name == "BackgroundWorker")
            {
                worker = (BackgroundWorker)sender;
            }
            try
            {
                // This handler reports only through RemoteStatus, on the dialog path as well: 0,
                // 20, 30, and 50 with the result in the finally block.
                RemoteStatus.Instance.NoticeStatusChange(0, 0, null);
                // Reads the live setting key into the cache fields. On the no-dialog path, the
                // registry folder was reloaded just before.
                GetSettingRegValue();
                if (worker != null && worker.CancellationPending)
                {
                    RemoteStatus.Instance.NoticeStatusChange(100, 0, null);
                    e.Cancel = true;
                    return;
                }
                RemoteStatus.Instance.NoticeStatusChange(MAX_SCREEN_MINI, 0, null);
                // Each cached value is copied onto SqlMaintenance before the registry table is
                // rebuilt below.
                this._sqlMaintenance.LanguageValue = this._languageValue;
                this._sqlMaintenance.DateFormatValue = this._datetimeFormatValue;
                this._sqlMaintenance.HourFormatValue = this._hourFormatValue;
                this._sqlMaintenance.ColorType = this._colorType;
                this._sqlMaintenance.AudioLivePlay = this._audioLivePlay;
                this._sqlMaintenance.HD300RefreshRate = this._HD300RefreshRate;
                this._sqlMaintenance.OpeStartMonitor = this._opeStartMonitor;
                this._sqlMaintenance.ImageDisplayMethod = this._imageDisplayMethod;
                this._sqlMaintenance.OuterInterface = this._outerInterface;
                this._sqlMaintenance.OuterInterfacePort = this._outerInterfacePort;
                this._sqlMaintenance.SmoothFastPlay = this._smoothFastPlay;
                this._sqlMaintenance.FishEyeDecodeMode = this._fishEyeDecodeMode;
                this._sqlMaintenance.FishEyeDecodeEnabled = this._fishEyeDecodeEnabled;
                this._sqlMaintenance.FaceSearchMonitorStarter = this._faceSearchMonitorStarter;
                this._sqlMaintenance.SmoothView = this._smoothView;
                this._sqlMaintenance.Logo = this._logo;
                this._sqlMaintenance.Halftone = this._halftone;
                this._sqlMaintenance.Fullrange = this._fullrange;
                this._sqlMaintenance.Drawmode = this._drawmode;
                this._sqlMaintenance.MicVolume = this._micVolume;
                this._sqlMaintenance.UseDisplaySize = this._useDisplaySize;
                this._sqlMaintenance.PanelBar = this._panelBar;
                this._sqlMaintenance.HierarchyMode = this._hierarchyMode;
                this._sqlMaintenance.PlayContinue = this._playContinue;
                this._sqlMaintenance.AutoLogout = this._autoLogout;
                this._sqlMaintenance.CameraSelectDisplay = this._cameraSelectDisplay;
                this._sqlMaintenance.ImageSave = this._imageSave;
                this._sqlMaintenance.PlayStream = this._playStream;
                this._sqlMaintenance.ToolTipDisplay = this._toolTipDisplay;
                this._sqlMaintenance.ImageInfoDisplay = this._imageInfoDisplay;
                this._sqlMaintenance.ImageInfoDisplayColor = this._imageInfoDisplayColor;
                this._sqlMaintenance.AlarmLog = this._alarmLog;
                this._sqlMaintenance.EquipmentErrorLog = this._equipmentErrorLog;
                this._sqlMaintenance.NetworkErrorLog = this._networkErrorLog;
                this._sqlMaintenance.CameraNameDisplay = this._cameraNameDisplay;
                this._sqlMaintenance.MapPreview = this._mapPreview;
                this._sqlMaintenance.CameraBorder = this._cameraBorder;
                this._sqlMaintenance.TabFixedSetting = this._tabFixedSetting;
                if (worker != null && worker.CancellationPending)
                {
                    RemoteStatus.Instance.NoticeStatusChange(100, 0, null);
                    e.Cancel = true;
                    return;
                }
                RemoteStatus.Instance.NoticeStatusChange(30, 0, null);
                // The table is dropped and refilled in two separate transactions. Result takes
                // SqlMaintenance.Result after both have run.
                SQLiteDBConnection.ExecTransCommand(new SQLiteDBConnection.ExecTransCommandCallback(this._sqlMaintenance.DropRegistryTableExecTrans), 0, 1000, false);
                SQLiteDBConnection.ExecTransCommand(new SQLiteDBConnection.ExecTransCommandCallback(this._sqlMaintenance.InsertRegistryTableExecTrans), 0, 1000, false);
                this.Result = this._sqlMaintenance.Result;
            }
            catch
            {
                throw;
            }
			finally
			{
				// Reports 50, not 100, with the current Result, then pauses one second.
				RemoteStatus.Instance.NoticeStatusChange(50, this.Result, null);
                System.Threading.Thread.Sleep(1000);
            }
        }

		/// <summary>
		/// データベース保存処理の開始イベント
		/// </summary>
		private void workProgressDialog_SaveLocalDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The export runs first, and its Result decides the rest. Joining and copying
                // happen only on 0.
                this._sqlMaintenance.ExportDBData();
                this.Progress = 80;
                this.Result = this._sqlMaintenance.Result;
                if (this.Result == 0)
                {
                    try
                    {
                        // JoinFile receives both temp paths, then FilePath is copied over
                        // _saveFilePath. A failure in either step gives 1.
                        CapabilityInfoManager.Instance.JoinFile(this._sqlMaintenance.FilePath, this._sqlMaintenance.FilePath2);
                        File.Copy(this._sqlMaintenance.FilePath, this._saveFilePath, true);
                    }
                    catch (Exception ex)
                    {
                        APLog.Print(APLog.TRACE, APLog.LogLevel.Error, "DatabaseMaintenance.workProgressDialog_SaveLocalDoWork ex=" + ex.ToString());
                        this.Result = 1;
                    }
                }
            }
            catch (Exception ex)
            {
                APLog.Print(APLog.TRACE, APLog.LogLevel.Error, "DatabaseMaintenance.workProgressDialog_SaveLocalDoWork ex=" + ex.ToString());
                this.Result = 1;
            }
            finally
            {
                Progress = 100;
            }
        }

        /// <summary>
        /// TL側のデータベース保存処理の開始イベント
        /// </summary>
        private void workProgressDialog_TLSaveDoWork(object sender, DoWorkEventArgs e)
        {
            // Copies the live timeline database to the backup path with .tba in place of its
            // extension, while the timeline service is stopped.
            string fname = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Lorvolin\ASM300\db\" + "astldb.db";
            try
            {
                if (e != null)
                {
                    // e is non-null only on the dialog path, where ReportProgress reaches
                    // _workProgressDialog. The thread path passes null and reports through
                    // RemoteStatus.
                    ReportProgress(MAX_SCREEN_MINI);
                }
                else
                {
                    RemoteStatus.Instance.NoticeStatusChange(MAX_SCREEN_MINI, 0, null);
                }
                if (e != null)
                {
                    ReportProgress(40);
                }
                else
                {
                    RemoteStatus.Instance.NoticeStatusChange(40, 0, null);
                }
                // The stop here and the start in the finally block go through the DBMaintenance
                // object of SMRemoteObjectManager, not through this instance's helpers, and their
                // codes are not checked.
                SMRemoteObjectManager.Instance.DBMaintenance.StopTimeLineServerService();
                if (e != null)
                {
                    ReportProgress(60);
                }
                else
                {
                    RemoteStatus.Instance.NoticeStatusChange(60, 0, null);
                }
                if (e != null)
                {
                    ReportProgress(80);
                }
                else
                {
                    RemoteStatus.Instance.NoticeStatusChange(80, 0, null);
                }
                // Result takes SqlMaintenance's current Result, left by whatever ran on it last.
                // The copy runs only when it is 0.
                this.Result = this._sqlMaintenance.Result;
                if (this.Result == 0)
                {
                    try
                    {
                        string filenameTBA = "";
                        filenameTBA = getASTLDBBackupFileName(_saveFilePath);
                        File.Copy(fname, filenameTBA, true);
                    }
                    catch (Exception ex)
                    {
                        APLog.Print("FileCopyError", APLog.LogLevel.Error, ex.ToString());
                        this.Result = 1;
                    }
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                // Runs on every exit, so the timeline service is asked to start even when the copy
                // failed.
                SMRemoteObjectManager.Instance.DBMaintenance.StartTimeLineServerService();
                if (e != null)
                {
                    ReportProgress(100);
                }
                else
                {
                    RemoteStatus.Instance.NoticeStatusChange(100, this.Result, null);
                }
                System.Threading.Thread.Sleep(1000);
            }
        }
        /// <summary>
        /// Cuts the path at its last dot and appends .tba, so backup.bak becomes backup.tba. The
        /// last dot anywhere in the path is used. A path with no dot makes LastIndexOf return -1,
        /// and Substring then throws ArgumentOutOfRangeException.
        /// </summary>
        private string getASTLDBBackupFileName(String ASDBBackupFileName)
        {
            return ASDBBackupFileName.Substring(0, ASDBBackupFileName.LastIndexOf(".")) + ".tba";
        }
        /// <summary>
        /// データベース読込処理の開始イベント
        /// </summary>
        private void workProgressDialog_LoadDoWork(object sender, DoWorkEventArgs e)
        {
            // worker is set only when the sender is the static BackgroundWorker from SyncDBData.
            // The cancel checks below need it.
            BackgroundWorker worker = null;
            Type senderType = sender.GetType();
            if (sender != null && senderType.Name == "BackgroundWorker")
            {
                worker = (BackgroundWorker)sender;
            }
            int ret = -9999;
            // Sent with the final 100 status. It is replaced by the migration's list once
            // ApplyOldDatabase has run.
            List<string> errorDataList = new List<string>();
            // A leftover temp copy must go before the copy below. This early return sits outside
            // the try, so it sends the final 100 status itself and touches no service.
            if (File.Exists(this._sqlMaintenance.FilePath))
            {
                try
                {
                    File.Delete(this._sqlMaintenance.FilePath);
                }
                catch (Exception)
                {
                    this.Result = 1;
                    RemoteStatus.Instance.NoticeStatusChange(100, this.Result, errorDataList);
                    return;
                }
            }

            int readByte;
            FileStream readerStream = null;
            FileStream writerStream = null;
            string attatchdbmemo = null;
            try
            {
                try
                {
                    RemoteStatus.Instance.NoticeStatusChange(0, 0, null);
                    // The chosen backup is copied byte by byte to FilePath, then SplitFile splits
                    // it with FilePath2. The string SplitFile returns is later passed to
                    // ChangeCapabilityFile and DeleteFile.
                    readerStream = new FileStream(this._saveFilePath, FileMode.Open,
                                                             FileAccess.Read, FileShare.Read);
                    writerStream = new FileStream(this._sqlMaintenance.FilePath, FileMode.Create,
                                                                    FileAccess.ReadWrite);
                    while ((readByte = readerStream.ReadByte()) != -1)
                    {
                        writerStream.WriteByte((byte)readByte);
                    }
                    readerStream.Close();
                    writerStream.Close();
                    //システムテーブル以外を別ファイルにパースする
                    attatchdbmemo = CapabilityInfoManager.Instance.SplitFile(this._sqlMaintenance.FilePath, this._sqlMaintenance.FilePath2);
                }
                catch (Exception ex)
                {
                    // A copy or split failure returns 1. The finally block still runs the
                    // restarts, disposes the streams, and deletes FilePath if the writer was
                    // opened.
                    APLog.Print("FileCopyError", APLog.LogLevel.Error, ex.ToString());
                    this.Result = 1;
                    return;
                }
                try
                {
                    // Checks the copied backup's version. A nonzero code ends the flow before any
                    // service stops.
                    this.Result = CheckVersionAgreement();
                    if (this.Result != 0)
                    {
                        return;
                    }
                }
                catch (Exception)
                {
                    this.Result = 1;
                    return;
                }

                // キャンセル取得
                if (worker != null && worker.CancellationPending)
                {
                    // First cancel point. Nothing has changed yet, so the flow only reports 100
                    // and sets Cancel; the finally restart finds the services still running.
                    RemoteStatus.Instance.NoticeStatusChange(100, 0, null);
                    e.Cancel = true;
                    APLog.Print("workProgressDialog_LoadDoWork", APLog.LogLevel.Warn, "LoadCancel(10)");
                    return;
                }

                RemoteStatus.Instance.NoticeStatusChange(10, 0, null);

                //未許諾例外エラーが出る為にサービスの停止に変更
                this.Result = StopWindowsService(AUTO_DELETE_SERVICE_NAME);
                if (this.Result != 0)
                {
                    return;
                }

                this.Result = StopWindowsService(ALARM_RECEIVER_SERVICE_NAME);
                if (this.Result != 0)
                {
                    return;
                }

                // Each stop failure returns with 2. The timeline stop is skipped on the lineup
                // without that service.
                if (ConstantManager.Lineup != ConstantManager.LineupValue.ASM290)
                {
                    this.Result = StopWindowsService(TIMELINE_SERVER_SERVICE_NAME);
                    if (this.Result != 0)
                    {
                        return;
                    }
                }

                this.Result = StopWindowsService(ASDB_REMOTE_SERVICE_NAME);
                if (this.Result != 0)
                {
                    return;
                }

                // キャンセル取得
                if (worker != null && worker.CancellationPending)
                {
                    // Second cancel point, reached after all stops. The services are started here
                    // in restart order, and the finally block runs the same starts again and finds
                    // them running.
                    ret = StartWindowsService(ASDB_REMOTE_SERVICE_NAME);
                    if (ret == 0)
                    {
                        ret = StartWindowsService(AUTO_DELETE_SERVICE_NAME);
                        if (ret == 0)
                        {
                            ret = StartWindowsService(ALARM_RECEIVER_SERVICE_NAME);
                            if (ret == 0 && ConstantManager.Lineup != ConstantManager.LineupValue.ASM290)
                            {
                                ret = StartWindowsService(TIMELINE_SERVER_SERVICE_NAME);
                            }
                        }
                    }
                    RemoteStatus.Instance.NoticeStatusChange(100, 0, null);
                    e.Cancel = true;
                    APLog.Print("workProgressDialog_LoadDoWork", APLog.LogLevel.Warn, "LoadCancel(20)");
                    return;
                }

                RemoteStatus.Instance.NoticeStatusChange(MAX_SCREEN_MINI, 0, null);
                _sqlMaintenance.Result = 0;
                if (this._sqlMaintenance.Result != 0)
                {
                    Result = 1;
                }
                RemoteStatus.Instance.NoticeStatusChange(30, 0, null);
                RemoteStatus.Instance.NoticeStatusChange(40, 0, null);
                // The live main database, used below to restore the log table after the import.
                string dbPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Lorvolin\ASM300\db\" + "asdb.db";
                RemoteStatus.Instance.NoticeStatusChange(50, 0, null);
                // On a sync, the T_TLOG_INFO rows of the live database are saved into a fresh
                // aslog.db before the import. Afterwards they replace the table found in asdb.db.
                // A plain load keeps whatever the import leaves there.
                if (dbLoadType == 1)
                {
                    using (SQLiteConnection cnn = new SQLiteConnection())
                    {
                        try
                        {
                            // An old aslog.db is deleted first so CREATE TABLE starts on an empty
                            // file. A failed delete is only logged, and the CREATE TABLE then
                            // fails if the table still exists, ending with 1.
                            var aslog_Path = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Lorvolin\ASM300\db\" + "aslog.db";
                            try
                            {
                                if (System.IO.File.Exists(aslog_Path))
                                {
                                    System.IO.File.Delete(aslog_Path);
                                }
                            }
                            catch (Exception ex)
                            {
                                APLog.Print("ASDBUpdate", APLog.LogLevel.Error, "FileDelete(" + aslog_Path + "):" + ex.ToString());
                            }
                            cnn.ConnectionString = "Data Source=" + aslog_Path + ";Version=3;";
                            cnn.Open();
                            // 一時退避対象のTLOGテーブルをattachする.
                            DbCommand attachCom = cnn.CreateCommand();
                            var ORG_path = System.Environment.GetFolderPath(
                            Environment.SpecialFolder.CommonApplicationData) + @"\Lorvolin\ASM300\db\" + "asdb.db";
                            // The path is placed into the SQL text unescaped, so a path containing
                            // a single quote would break the statement. GetFullPath gives it the
                            // separators of the platform, as SQLite opens it itself.
                            attachCom.CommandText = "ATTACH DATABASE'" + Path.GetFullPath(ORG_path) + "' AS ORG";
                            attachCom.ExecuteNonQuery();

                            DbCommand createaslogtable = cnn.CreateCommand();
                            // The column list must stay identical to the one in the restore step
                            // below, because insert ... select * matches columns by position.
                            createaslogtable.CommandText =
                            "CREATE TABLE T_TLOG_INFO ( " +
                            "LOG_SEQ integer primary key AUTOINCREMENT NOT NULL" +
                            ",REP_FLG bit NOT NULL DEFAULT 1" +
                            ",INC_DATETIME datetime NOT NULL" +
                            ",SEARCH_DATETIME datetime NOT NULL" +
                            ",LOG_STATUS tinyint NOT NULL" +
                            ",LOG_INFO nvarchar(200) NOT NULL" +
                            ",USER_SEQ int NOT NULL DEFAULT 0" +
                            ",EQUIPMENT_ID int NOT NULL DEFAULT 0" +
                            ",CAMERA_ID int NOT NULL DEFAULT 0" +
                            ",SCREEN_ID nvarchar(50) NOT NULL DEFAULT ''" +
                            ",DISP_EQUIPMENT_NAME nvarchar(32) NOT NULL DEFAULT ''" +
                            ",DISP_CAMERA_NAME nvarchar(60) NOT NULL DEFAULT ''" +
                            ",DISP_USER_ID nvarchar(128) NOT NULL DEFAULT ''" +
                            ",CATEGORY_DIV smallint NOT NULL DEFAULT 0" +
                            ",MESSAGE_ID tinyint NOT NULL DEFAULT 0" +
                            ",SUMMER_FLG bit NOT NULL DEFAULT 0" +
                            ",TIME_ZONE int NOT NULL DEFAULT 0" +
                            ",INS_DATETIME datetime NOT NULL DEFAULT(datetime('now', 'localtime'))" +
                            ",SEARCH_DAYOFWEEK tinyint" +
                            ",REPORT_ID int" +
                            ",SEX_ID tinyint" +
                            ",AGE_ID tinyint" +
                            ",GROUP_ID tinyint" +
                            ",NOTE nvarchar(256)" +
                            ",COUNTRY_ID tinyint DEFAULT 1" +
                            ",CAMERA_DATETIME datetime" +
                            ",RESULT_ID tinyint)";

                            createaslogtable.ExecuteNonQuery();

                            DbCommand insertasdblogtable = cnn.CreateCommand();
                            insertasdblogtable.CommandText =
                                    "insert into main.T_TLOG_INFO select * from ORG.T_TLOG_INFO";
                            insertasdblogtable.ExecuteNonQuery();

                            DbCommand detachCom = cnn.CreateCommand();
                            detachCom.CommandText = "DETACH DATABASE ORG";
                            detachCom.ExecuteNonQuery();

                        }
                        catch (SQLiteException ex)
                        {
                            // A SQLite error here returns 1 before the migration, so the backup is
                            // not applied. The finally block restarts the services.
                            if (cnn != null)
                            {
                                cnn.Close();
                            }
                            Result = 1;
                            APLog.Print("ASDBUpdate", APLog.LogLevel.Error, "DBaccess:" + ex.ToString() + ":ret=" + (1));
                            return;
                        }
                        cnn.Close();
                    }
                }

                // The migration receives the split backup files, the temp folder, the lineup
                // string and SqlMaintenance.BackupDBVersion. Its codes are handled as in
                // LoadDBDataForUpdate.
                var applyOldDatabase = new ApplyOldDatabaseSetting();
                Result = applyOldDatabase.ApplyOldDatabase(this._sqlMaintenance.FilePath, _sqlMaintenance.FilePath2, GetDatabaseFilePath(),
                                                                 this._sqlMaintenance.ExeDistinction, this._sqlMaintenance.BackupDBVersion);
                // Taken before the codes are checked, so the list reaches the final status on
                // failure too.
                errorDataList = applyOldDatabase.ErrorDataList;
                if (this.Result.Equals(8))
                {
                    //マイグレーションで更新された場合に更新後のデータを読み込む
                    SQLiteConnection.ClearAllPools();
                    this._sqlMaintenance.ImportDBData();
                    if (this._sqlMaintenance.Result != 0)
                    {
                        this.Result = this._sqlMaintenance.Result;
                        return;
                    }
                }
                else if (this.Result.Equals(1))
                {
                    return;
                }
                else if (this.Result.Equals(9) || this.Result.Equals(10))
                {
                    return;
                }
                else
                {
                    this._equipmentLoginId = applyOldDatabase.EquipmentLoginId;
                    this._equipmentLoginIdDisableFlag = applyOldDatabase.EquipmentLoginIdDisableFlag;
                    this._getTargetList = applyOldDatabase.GetTargetList;
                    this._otherEquipmentList = applyOldDatabase.OtherEquipmentList;
                    this._otherEquipmentGroupList = applyOldDatabase.OtherEquipmentGroupList;
                    this._otherEquipmentMapList = applyOldDatabase.OtherEquipmentMapList;
                }

                //マイグレーション対応の為に取込み後、それぞれの値を変更対応する
                this.Result = applyOldDatabase.UpdateCapabilityToFishEye();
                if (this.Result.Equals(1))
                {
                    return;
                }
                applyOldDatabase.DeleteCroppingInfoAndResolutionInfo();

                System.Collections.Generic.Dictionary<int, Lorvolin.Bus.Asx.Logic.DataModel.SettingDataModel.LevelSettingModel> dicLevel;
                LevelSetting levelSetting = new LevelSetting();
                levelSetting.GetLevelSetting(out dicLevel);
                if (!CheckLevelCombination(ref dicLevel))
                {
                    levelSetting.UpdateLevelSetting(dicLevel);
                }

                // Reset to 0 as in LoadDBDataForUpdate. The restore below can still set 12.
                this.Result = 0;
                if (dbLoadType == 1)
                {
                    // 一時退避したTLOGテーブルをデータベースに戻す
                    using (SQLiteConnection cnn = new SQLiteConnection())
                    {
                        try
                        {
                            // T_TLOG_INFO is dropped from asdb.db and the file vacuumed. The saved
                            // table is then attached, recreated with the same columns, and copied
                            // back.
                            cnn.ConnectionString = "Data Source=" + dbPath + ";Version=3;";
                            cnn.Open();
                            //  Vacuumコマンドを叩くために、一度テーブルを削除する.
                            DbCommand dropCom = cnn.CreateCommand();
                            dropCom.CommandText = "drop table T_TLOG_INFO";
                            dropCom.ExecuteNonQuery();
                            //  不要テーブルがドロップ後に、Vacuumを叩いて、ファイルを最適化する.
                            DbCommand vacuumCom = cnn.CreateCommand();
                            vacuumCom.CommandText = "VACUUM";
                            vacuumCom.ExecuteNonQuery();

                            DbCommand attachCom = cnn.CreateCommand();
                            var aslogpath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Lorvolin\ASM300\db\" + "aslog.db";
                            attachCom.CommandText = "ATTACH DATABASE'" + Path.GetFullPath(aslogpath) + "' AS ORG";
                            attachCom.ExecuteNonQuery();

                            DbCommand createaslogtable = cnn.CreateCommand();
                            createaslogtable.CommandText =
                            "CREATE TABLE T_TLOG_INFO ( " +
                            "LOG_SEQ integer primary key AUTOINCREMENT NOT NULL" +
                            ",REP_FLG bit NOT NULL DEFAULT 1" +
                            ",INC_DATETIME datetime NOT NULL" +
                            ",SEARCH_DATETIME datetime NOT NULL" +
                            ",LOG_STATUS tinyint NOT NULL" +
                            ",LOG_INFO nvarchar(200) NOT NULL" +
                            ",USER_SEQ int NOT NULL DEFAULT 0" +
                            ",EQUIPMENT_ID int NOT NULL DEFAULT 0" +
                            ",CAMERA_ID int NOT NULL DEFAULT 0" +
                            ",SCREEN_ID nvarchar(50) NOT NULL DEFAULT ''" +
                            ",DISP_EQUIPMENT_NAME nvarchar(32) NOT NULL DEFAULT ''" +
                            ",DISP_CAMERA_NAME nvarchar(60) NOT NULL DEFAULT ''" +
                            ",DISP_USER_ID nvarchar(128) NOT NULL DEFAULT ''" +
                            ",CATEGORY_DIV smallint NOT NULL DEFAULT 0" +
                            ",MESSAGE_ID tinyint NOT NULL DEFAULT 0" +
                            ",SUMMER_FLG bit NOT NULL DEFAULT 0" +
                            ",TIME_ZONE int NOT NULL DEFAULT 0" +
                            ",INS_DATETIME datetime NOT NULL DEFAULT(datetime('now', 'localtime'))" +
                            ",SEARCH_DAYOFWEEK tinyint" +
                            ",REPORT_ID int" +
                            ",SEX_ID tinyint" +
                            ",AGE_ID tinyint" +
                            ",GROUP_ID tinyint" +
                            ",NOTE nvarchar(256)" +
                            ",COUNTRY_ID tinyint DEFAULT 1" +
                            ",CAMERA_DATETIME datetime" +
                            ",RESULT_ID tinyint)";

                            createaslogtable.ExecuteNonQuery();

                            DbCommand insertseqlogtable = cnn.CreateCommand();
                            insertseqlogtable.CommandText =
                                    "insert into main.T_TLOG_INFO select * from ORG.T_TLOG_INFO";
                            insertseqlogtable.ExecuteNonQuery();

                            //	退避テーブルを解除する
                            DbCommand detachCom = cnn.CreateCommand();
                            detachCom.CommandText = "DETACH DATABASE ORG";
                            detachCom.ExecuteNonQuery();
                            // aslog.db is removed only after a full restore. A failed delete is
                            // logged and ignored.
                            try
                            {
                                if (System.IO.File.Exists(aslogpath))
                                {
                                    System.IO.File.Delete(aslogpath);
                                }
                            }
                            catch (Exception ex)
                            {
                                APLog.Print("ASDBUpdate", APLog.LogLevel.Error, "FileDelete(" + aslogpath + "):" + ex.ToString());
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any failure in the restore gives 12. The registry steps below are
                            // then skipped through the return in the outer else.
                            this.Result = 12;
                            APLog.Print("ASDBUpdate", APLog.LogLevel.Error, "DBaccess2:" + ex.ToString() + ":ret=" + (12));
                        }
                        finally
                        {
                            if (cnn != null)
                            {
                                cnn.Close();
                            }
                        }
                    }
                }
                RemoteStatus.Instance.NoticeStatusChange(60, 0, null);
                RemoteStatus.Instance.NoticeStatusChange(70, 0, null);
                // The registry settings are taken from the imported database only when every step
                // so far has succeeded.
                if (this.Result == 0)
                {
                    // A nonzero result from GetRegistryData returns without touching the registry,
                    // the monitor limits or the capability file.
                    this.Result = GetRegistryData();
                    if (this.Result == 0)
                    {
                        ReloadRegValue();

                        // The system setting from the imported data decides the monitor
                        // correction. currentSetting is used without a null check.
                        AsDB.SystemSetting setting = new AsDB.SystemSetting();
                        DataModel.OperationDataModel.SystemSettingModel currentSetting = null;
                        setting.GetSystemSetting(out currentSetting, null);
                        bool monitorFlag = currentSetting.MonitorUseFlag;

                        MaxMonitorSetting maxScreenSetting = new MaxMonitorSetting();
                        MaxMonitorSettingModel model = new MaxMonitorSettingModel();
                        maxScreenSetting.GetMaxMonitorSetting(out model);
                        int opeMax = model.OpeMonitorMax;
                        int liveMax = model.LiveMonitorMax;
                        int liveIpMax = model.Live1MonitorMax;
                        int liveCvbsMax = model.Live2MonitorMax;
                        int liveSdiMax = model.Live3MonitorMax;

                        MaxMonitorSetting maxSetting = new MaxMonitorSetting();
                        MaxMonitorSettingModel maxModel = new MaxMonitorSettingModel();
                        // With the monitor flag off, the operation limit is set to 16 and live to
                        // 0, both are stored, and UpdateMonitorUseFlg runs. The same maxModel
                        // object is reused below.
                        if (!monitorFlag)
                        {
                            maxModel.OpeMonitorMax = MAX_OPE_SCREEN;
                            maxModel.LiveMonitorMax = 0;
                            maxSetting.UpdateMaxMonitorSetting(maxModel);
                            maxSetting.UpdateMonitorUseFlg();
                        }
                        // With both imported limits nonzero, the limits read above are written
                        // back and corrected by lineup and option. On any other lineup, live
                        // becomes 0.
                        if (!currentSetting.OpeMonitorMax.Equals(0))
                        {
                            if (!currentSetting.LiveMonitorMax.Equals(0))
                            {
                                maxModel.OpeMonitorMax = opeMax;
                                maxModel.LiveMonitorMax = liveMax;
                                if (ConstantManager.Lineup.Equals(ConstantManager.LineupValue.ASM300))
                                {
                                    // Example: 20 + 20 + 10 + 10 + 10 = 70 > 68, so all four live
                                    // counts become 1 and the operation count stays. At 68 or
                                    // less, the read values are kept.
                                    if (ConstantManager.OptionList.Contains(Lorvolin.Bus.Asx.FW.Common.LicenceKeyManage.OptionFunction.OPT_BLUE_STAR_50))
                                    {
                                        if (opeMax + liveMax + liveIpMax + liveCvbsMax + liveSdiMax > MAX_SCREEN)
                                        {
                                            maxModel.LiveMonitorMax = 1;
                                            maxModel.Live1MonitorMax = 1;
                                            maxModel.Live2MonitorMax = 1;
                                            maxModel.Live3MonitorMax = 1;
                                        }
                                        else
                                        {
                                            maxModel.Live1MonitorMax = liveIpMax;
                                            maxModel.Live2MonitorMax = liveCvbsMax;
                                            maxModel.Live3MonitorMax = liveSdiMax;
                                        }
                                    }
                                    else
                                    {
                                        // Same snapping as in LoadDBDataForUpdate, but the capped
                                        // operation count is stored only through maxModel.
                                        // Example: opeMax 12 and liveMax 16 give after = 8, which
                                        // becomes 4.
                                        if (opeMax > MAX_OPE_SCREEN)
                                        {
                                            maxModel.OpeMonitorMax = MAX_OPE_SCREEN;
                                            opeMax = MAX_OPE_SCREEN;
                                        }
                                        if (opeMax + liveMax > MAX_SCREEN_MINI)
                                        {
                                            int after = MAX_SCREEN_MINI - opeMax;
                                            if ((after > MAX_OPE_SCREEN))
                                            {
                                                after = MAX_OPE_SCREEN;
                                            }
                                            if (after > 9 && after < MAX_OPE_SCREEN)
                                            {
                                                after = 9;
                                            }
                                            if (after > 4 && after < 9)
                                            {
                                                after = 4;
                                            }
                                            if (after > 1 && after < 4)
                                            {
                                                after = 1;
                                            }
                                            maxModel.LiveMonitorMax = after;
                                        }
                                    }
                                }
                                else
                                {
                                    maxModel.LiveMonitorMax = 0;
                                }
                                maxScreenSetting.UpdateMaxMonitorSetting(maxModel);
                            }
                        }

                        // The live setting key takes the imported values. A failure gives 5, and
                        // the flow goes on.
                        this.Result = SetSettingRegValue();
                    }
                    else
                    {
                        // 影響度調査【I-03_レジストリ管理】③-a
                        return;
                    }
                    RemoteStatus.Instance.NoticeStatusChange(75, 0, null);
                    RemoteStatus.Instance.NoticeStatusChange(80, 0, null);
                }
                else
                {
                    return;
                }
                // Reached only after the registry data was read. The temporary table is dropped,
                // and then ChangeCapabilityFile receives the string from SplitFile.
                DropRegistryData();
                RemoteStatus.Instance.NoticeStatusChange(90, 0, null);
                CapabilityInfoManager.Instance.ChangeCapabilityFile(attatchdbmemo);
                // Same logon count rule as in LoadDBDataForUpdate: above 9 becomes 3.
                if (ConstantManager.OptionList.Contains(LicenceKeyManage.OptionFunction.MOBILE_CONNECT))
                {
                    using (var systemSetting = new SettingSystemSetting())
                    {
                        //ログオン認証回数が9を超える場合は3に設定する
                        BasicSettingModel data = new BasicSettingModel();
                        systemSetting.GetSystemInfo(out data);
                        if (data.LogOnAuthenticationCount > 9)
                        {
                            data.LogOnAuthenticationCount = 3;
                            systemSetting.UpdateSystemInfo(data);
                        }
                    }
                }

                //ASR500フィッシュアイ対応可否の為に機器情報テーブルの更新体制を変更
                EquipmentSetting equipmentSetting = new EquipmentSetting();
                // Same camera support check as in LoadDBDataForUpdate, on the equipment list now
                // in the database.
                Collection<EquipmentModel> equipmentList = new Collection<EquipmentModel>();
                equipmentSetting.GetEquipmentInfoAllList(out equipmentList);
                List<EquipmentModel> asrEquipmentList = equipmentList.Where(data => data.DispCatalogName.Contains("ND4") || data.DispCatalogName.Contains("NV25") || data.DispCatalogName.Contains("NV3")
                    || data.DispCatalogName.Contains("NX4") || data.DispCatalogName.Contains("NX2") || data.DispCatalogName.Contains("NX3")
                    || data.DispCatalogName.Contains("NX1")).ToList();
                RecorderSettingManager.Initialize();
                for (int i = 0; i < asrEquipmentList.Count; i++)
                {
                    EquipmentModel equipment = asrEquipmentList[i];
                    bool updateFlag = false;

                    foreach (KeyValuePair<int, CameraModel> camera in equipment.CameraList)
                    {
                        if (!RecorderSettingManager.Instance.IsSupportModel(equipment.DispCatalogName, equipment.VersionNo, DeviceSettingCommon.SplitCameraModelName(camera.Value.DispCatalogName)))
                        {
                            APLog.PrintEx("Setting", APLog.LogLevel.Warn, equipment.DispCatalogName + " : " + equipment.VersionNo + " : " + camera.Value.DispCatalogName + " is not support.");
                            camera.Value.GetTarget = (int)EquipmentModel.Target.None;
                            updateFlag = true;
                        }
                    }

                    if (updateFlag)
                    {
                        equipmentSetting.UpdateEquipmentInfo(ref equipment);
                    }
                }
            }
            catch (Exception e2)
            {
                // Logged as fatal and rethrown; the finally block runs as the exception leaves.
                APLog.Print("Setting", APLog.LogLevel.Fatal, "workProgressDialog_LoadDoWork() : " + e2);
                throw;
            }
            finally
            {
                // The same restart rule as the other flows, also when a stop failed with 2.
                ret = StartWindowsService(ASDB_REMOTE_SERVICE_NAME);
                if (ret == 0)
                {
                    ret = StartWindowsService(AUTO_DELETE_SERVICE_NAME);
                    if (ret == 0)
                    {
                        ret = StartWindowsService(ALARM_RECEIVER_SERVICE_NAME);
                        if (ret == 0 && ConstantManager.Lineup != ConstantManager.LineupValue.ASM290)
                        {
                            ret = StartWindowsService(TIMELINE_SERVER_SERVICE_NAME);
                        }
                    }
                }
                if (ret != 0)
                {
                    this.Result = ret;
                }
                // The streams were already closed after the copy. A non-null writer means the copy
                // started, so the temp copy at FilePath is deleted.
                if (readerStream != null)
                {
                    readerStream.Dispose();
                }
                //DBが壊れた場合にコピー時にファイル競合エラーになるのを防ぐ為にワンクッション追加
                if (writerStream != null)
                {
                    writerStream.Dispose();
                    try
                    {
                        File.Delete(this._sqlMaintenance.FilePath);
                    }
                    catch (Exception)
                    {
                        //ファイルの削除が出来ない場合もインポート処理への影響を与えないようにする
                    }
                }
                //システムテーブル分けるために、一部切り分け
                CapabilityInfoManager.Instance.DeleteFile(attatchdbmemo);

                bool ret_Finally_regist = false;
                // Same registration deletion as in LoadDBDataForUpdate. Result becomes 12 only
                // when something was deleted and Result was 0.
                if (LicenceKeyManage.Instance.RegistKeyInfoMainRegisted.Category == (int)LicenceKeyManage.SystemType.ASMR2_RENEWAL)
                {
                    //ASR-500限定にする為に、コンパチ登録機器のみを登録を解除
                    EquipmentSetting equipmentSetting = new EquipmentSetting();
                    if (equipmentSetting.GetEquipmentInfoAllList(out this._equipments) == RetValue.NORMAL)
                    {
                        foreach (EquipmentModel fetchEquipment in this._equipments)
                        {
                            //登録品番がASR-500,ASF900以外は削除する
                            if (fetchEquipment.CatalogName != "ASR500" && fetchEquipment.CatalogName != "ASF900")
                            {
                                equipmentSetting.DeleteEquipmentInfo(fetchEquipment);
                                ret_Finally_regist = true;
                            }
                        }
                    }
                }
                if (ret_Finally_regist && this.Result == 0)
                {
                    this.Result = 12;
                }
                // The final status carries Result and the error list, then a one-second pause
                // follows.
                RemoteStatus.Instance.NoticeStatusChange(100, this.Result, errorDataList);
                System.Threading.Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// TL側のデータベース読込処理の開始イベント
        /// </summary>
        private void workProgressDialog_TLLoadDoWork(object sender, DoWorkEventArgs e)
        {
            int ret = -9999;
            int readByte;
            FileStream readerStream = null;
            FileStream writerStream = null;
            try
            {
                if (e != null)
                {
                    ReportProgress(10);
                }
                else
                {
                    RemoteStatus.Instance.NoticeStatusChange(10, 0, null);
                }

                // All four services stop, the timeline service included. On the lineup without it,
                // the helper returns 0 for that name.
                this.Result = StopWindowsService(AUTO_DELETE_SERVICE_NAME);
                if (this.Result != 0)
                {
                    return;
                }

                this.Result = StopWindowsService(ALARM_RECEIVER_SERVICE_NAME);
                if (this.Result != 0)
                {
                    return;
                }

                this.Result = StopWindowsService(TIMELINE_SERVER_SERVICE_NAME);
                if (this.Result != 0)
                {
                    return;
                }

                this.Result = StopWindowsService(ASDB_REMOTE_SERVICE_NAME);
                if (this.Result != 0)
                {
                    return;
                }

                if (e != null)
                {
                    ReportProgress(MAX_SCREEN_MINI);
                }
                else
                {
                    RemoteStatus.Instance.NoticeStatusChange(MAX_SCREEN_MINI, 0, null);
                }

                if (e != null)
                {
                    ReportProgress(30);
                }
                else
                {
                    RemoteStatus.Instance.NoticeStatusChange(30, 0, null);
                }

                if (e != null)
                {
                    ReportProgress(40);
                }
                else
                {
                    RemoteStatus.Instance.NoticeStatusChange(40, 0, null);
                }
                if (e != null)
                {
                    ReportProgress(50);
                }
                else
                {
                    RemoteStatus.Instance.NoticeStatusChange(50, 0, null);
                }
                try
                {
                    string filenameTBA = "";
                    filenameTBA = getASTLDBBackupFileName(_saveFilePath);
                    string fname = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Lorvolin\ASM300\db\" + "astldb.db";
                    // The reader opens first, so a missing .tba throws before FileMode.Create
                    // truncates astldb.db. That case is only logged, and the flow ends with Result
                    // 0.
                    readerStream = new FileStream(filenameTBA, FileMode.Open,
                                                             FileAccess.Read, FileShare.Read);
                    writerStream = new FileStream(fname, FileMode.Create,
                                                                    FileAccess.ReadWrite);
                    while ((readByte = readerStream.ReadByte()) != -1)
                    {
                        writerStream.WriteByte((byte)readByte);
                    }
                    readerStream.Close();
                    writerStream.Close();
                }
                catch (FileNotFoundException ex)
                {
                    APLog.Print("FileCopyError", APLog.LogLevel.Error, ex.ToString());
                    //古いファイルだとファイルがないですよエラーが出るのに対応
                }
                catch (Exception ex)
                {
                    // Any other copy failure returns 1, and the finally block restarts the
                    // services.
                    APLog.Print("FileCopyError", APLog.LogLevel.Error, ex.ToString());
                    this.Result = 1;
                    return;
                }
                if (e != null)
                {
                    ReportProgress(60);
                }
                else
                {
                    RemoteStatus.Instance.NoticeStatusChange(60, 0, null);
                }
                if (e != null)
                {
                    ReportProgress(70);
                }
                else
                {
                    RemoteStatus.Instance.NoticeStatusChange(70, 0, null);
                }
                if (e != null)
                {
                    ReportProgress(80);
                }
                else
                {
                    RemoteStatus.Instance.NoticeStatusChange(80, 0, null);
                }
                if (e != null)
                {
                    ReportProgress(90);
                }
                else
                {
                    RemoteStatus.Instance.NoticeStatusChange(90, 0, null);
                }
                // Reached both after a copy and after a missing .tba.
                this.Result = 0;

                return;
            }
            catch
            {
                throw;
            }
            finally
            {
                ret = StartWindowsService(ASDB_REMOTE_SERVICE_NAME);
                if (ret == 0)
                {
                    ret = StartWindowsService(AUTO_DELETE_SERVICE_NAME);
                    if (ret == 0)
                    {
                        ret = StartWindowsService(ALARM_RECEIVER_SERVICE_NAME);
                        if (ret == 0)
                        {
                            ret = StartWindowsService(TIMELINE_SERVER_SERVICE_NAME);
                        }
                    }
                }
                if (ret != 0)
                {
                    this.Result = ret;
                }
                // A non-null writer means astldb.db was opened, and the file at TlFilePath is then
                // deleted. File.Delete does not throw for a missing file, but any other failure
                // leaves the finally block and reaches the caller.
                if (readerStream != null)
                {
                    readerStream.Dispose();
                }
                if (writerStream != null)
                {
                    writerStream.Dispose();
                    System.IO.File.Delete(this._sqlMaintenance.TlFilePath);
                }
                if (e != null)
                {
                    ReportProgress(100);
                }
                else
                {
                    RemoteStatus.Instance.NoticeStatusChange(100, this.Result, null);
                }
                System.Threading.Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// データベース初期化処理の開始イベント
        /// </summary>
        private void workProgressDialog_InitializeDoWork(object sender, DoWorkEventArgs e)
        {
            int ret = -9999;
            try
            {
                // Checks the default file before any service is stopped. The exception still
                // passes through the finally block, which restarts the services.
                if (!File.Exists(this._sqlMaintenance.FilePath))
                {
                    throw new FileNotFoundException("初期化用バックアップファイルが存在しない");
                }

                // The version check runs before any service stops. A nonzero code returns, and the
                // restart in the finally block finds the services running.
                this.Result = CheckVersionAgreement();
                if (this.Result != 0)
                {
                    return;
                }

                if (e != null)
                {
                    ReportProgress(10);
                }
                else
                {
                    RemoteStatus.Instance.NoticeStatusChange(10, 0, null);
                }
          
                //未許諾例外エラーが出る為にサービスの停止に変更
                this.Result = StopWindowsService(AUTO_DELETE_SERVICE_NAME);
                if (this.Result != 0)
                {
                    return;
                }

                this.Result = StopWindowsService(ALARM_RECEIVER_SERVICE_NAME);
                if (this.Result != 0)
                {
                    return;
                }
                APLog.Print("DataBaseMaintenace", APLog.LogLevel.Trace, "LineupValue:" + ConstantManager.Lineup.ToString());
                if (ConstantManager.Lineup != ConstantManager.LineupValue.ASM290)
                {
                    this.Result = StopWindowsService(TIMELINE_SERVER_SERVICE_NAME);
                    if (this.Result != 0)
                    {
                        return;
                    }
                }

                this.Result = StopWindowsService(ASDB_REMOTE_SERVICE_NAME);
                if (this.Result != 0)
                {
                    return;
                }

                if (e != null)
                {
                    ReportProgress(MAX_SCREEN_MINI);
                }
                else
                {
                    RemoteStatus.Instance.NoticeStatusChange(MAX_SCREEN_MINI, 0, null);
                }
                if (this._sqlMaintenance.Result != 0)
                {
                    Result = 1;
                }
                if (e != null)
                {
                    ReportProgress(30);
                }
                else
                {
                    RemoteStatus.Instance.NoticeStatusChange(30, 0, null);
                }


                if (e != null)
                {
                    ReportProgress(40);
                }
                else
                {
                    RemoteStatus.Instance.NoticeStatusChange(40, 0, null);
                }
                // Pooled connections are closed before the import of the default files. A nonzero
                // import result returns with that code.
                SQLiteConnection.ClearAllPools();
                this._sqlMaintenance.ImportDBData();
                if (this._sqlMaintenance.Result != 0)
                {
                    this.Result = this._sqlMaintenance.Result;
                    return;
                }
                if (e != null)
                {
                    ReportProgress(60);
                }
                else
                {
                    RemoteStatus.Instance.NoticeStatusChange(60, 0, null);
                }
                if (this.Result != 0)
                {
                    return;
                }
                if (e != null)
                {
                    ReportProgress(80);
                }
                else
                {
                    RemoteStatus.Instance.NoticeStatusChange(80, 0, null);
                }
                // Reset as in InitDBDataForLite. A Result of 5 from a registry failure is kept
                // unless InitTLData sets 1 or a restart fails.
                this.Result = IntializeRegistryValue();
                // このタイミングでレジストリのデコードモード,フルスクリーン表示の初期化を行う
                RegistryFolder.Instance.GetKey(XML_SYSTEM_KEY_NAME).SetIntValue("DecodeMode", 
                RegistryFolder.Instance.GetKey(XML_SYSTEM_CONST_KEY_NAME).GetIntValue("DecodeModeDefault"));
                RegistryFolder.Instance.GetKey(XML_SYSTEM_KEY_NAME).SetIntValue("DiagnosisResult", 
                RegistryFolder.Instance.GetKey(XML_SYSTEM_CONST_KEY_NAME).GetIntValue("DiagnosisResultDefault"));
                // H265デコードモード設定, H265診断結果 
                RegistryFolder.Instance.GetKey(XML_SYSTEM_KEY_NAME).SetIntValue("H265DecodeMode",
                RegistryFolder.Instance.GetKey(XML_SYSTEM_CONST_KEY_NAME).GetIntValue("H265DecodeModeDefault"));
                RegistryFolder.Instance.GetKey(XML_SYSTEM_KEY_NAME).SetIntValue("H265DiagnosisResult",
                RegistryFolder.Instance.GetKey(XML_SYSTEM_CONST_KEY_NAME).GetIntValue("H265DiagnosisResultDefault"));
                //画像自動保存オプションが有効な場合に自動保存を有効にする
                if (ConstantManager.OptionList.Contains(LicenceKeyManage.OptionFunction.ASMX200_MANUAL_DOWNLOAD))
                {
                    RegistryFolder.Instance.GetKey(XML_SYSTEM_KEY_NAME).SetIntValue(IMAGE_SAVE_KEY_NAME, 1);
                }
                RegistryFolder.Instance.GetKey(XML_SYSTEM_KEY_NAME).Save();
                if (e != null)
                {
                    ReportProgress(90);
                }
                else
                {
                    RemoteStatus.Instance.NoticeStatusChange(90, 0, null);
                }

                if (ConstantManager.Lineup != ConstantManager.LineupValue.ASM290)
                {
                    // Skipped on the lineup without a timeline service. A copy failure sets Result
                    // to 1.
                    InitTLData();
                }

                if (ConstantManager.OptionList.Contains(LicenceKeyManage.OptionFunction.MOBILE_CONNECT))
                {
                    using (var systemSetting = new SettingSystemSetting())
                    {
                        //ログオン認証回数をデフォルトの３に設定する
                        BasicSettingModel data = new BasicSettingModel();
                        systemSetting.GetSystemInfo(out data);
                        data.LogOnAuthenticationFlag = true;
                        data.LogOnAuthenticationCount = 3;
                        systemSetting.UpdateSystemInfo(data);
                    }
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                // As in InitDBDataForLite, the services start again, the timeline service last.
                ret = StartWindowsService(ASDB_REMOTE_SERVICE_NAME);
                if (ret == 0)
                {
                    ret = StartWindowsService(AUTO_DELETE_SERVICE_NAME);
                    if (ret == 0)
                    {
                        ret = StartWindowsService(ALARM_RECEIVER_SERVICE_NAME);
                        if (ret == 0 && ConstantManager.Lineup != ConstantManager.LineupValue.ASM290)
                        {
                            ret = StartWindowsService(TIMELINE_SERVER_SERVICE_NAME);
                        }
                    }
                }
                if (ret != 0)
                {
                    this.Result = ret;
                }
                if (e != null)
                {
                    ReportProgress(100);
                }
                else
                {
                    RemoteStatus.Instance.NoticeStatusChange(100, Result, null);
                }
                System.Threading.Thread.Sleep(1000);
            }
        }

        #endregion

        private void ReportProgress(int percent)
        {
            // Called only where e is non-null, that is on the dialog path, where
            // _workProgressDialog has been set.
            APLog.Print("DataBaseMaintenance.ReportProgress()", APLog.LogLevel.Trace, "進捗:" + percent);
            this._workProgressDialog.ReportProgress(percent);
        }

        #region メンテ用
        /// <summary>
        ///  メンテ用
        /// </summary>
        public bool AsdbCheck()
        {
            APLog.Print(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.AsdbCheck() start");

            // Returns true when nothing needed fixing, or when the services stopped and started
            // again around the fix. It returns false when a stop fails. mismatch replaces both
            // database files with the defaults. updateFlg writes corrected operation levels
            // through UserSetting.
            bool mismatch = false;
            bool succeeded = false;
            bool updateFlg = false;
            Collection<UserSettingDataModel> userAsdbModelList = null;
            Collection<UserSettingDataModel> userModelList = null;
            Collection<UserSettingDataModel> updateUserThis = new Collection<UserSettingDataModel>();

            this._sqlMaintenance.DataFilePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Lorvolin\ASM300\db\" + DB_FILE_ASM300;
            this._sqlMaintenance.DataFile2Path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Lorvolin\ASM300\db\" + DB_USER_FILE_ASM300;

            // A missing main or user database counts as a mismatch. The db folder is created when
            // absent, so the default copy below has a target.
            if (!File.Exists(this._sqlMaintenance.DataFilePath))
            {
                string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + ASDBPATH;
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                APLog.PrintEx(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.AsdbCheck() ASDBが存在しない");
                // ASDBが存在しない
                mismatch = true;
            }
            else if (!File.Exists(this._sqlMaintenance.DataFile2Path))
            {
                APLog.PrintEx(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.AsdbCheck() ASUSERDBが存在しない");
                // ASUSERDBが存在しない
                mismatch = true;
            }


            try
            {
                UserSetting setting = new UserSetting();
                // Runs even after a missing file. Any exception, including one from the
                // comparisons below, sets mismatch.
                setting.GetUserList(ref userModelList, ref userAsdbModelList);

                if (!mismatch)
                {
                    // 管理者ユーザー確認
                    var adminAsUserList = userAsdbModelList.Where(data => data.AdminFlag == 1);
                    // Exactly one admin in userAsdbModelList whose UserSeq is absent from
                    // userModelList is a mismatch. With zero or several admins, this check passes.
                    if ((adminAsUserList.Count() == 1) && (userModelList.Where(data => data.UserSeq == adminAsUserList.First().UserSeq).Count() <= 0))
                    {
                        APLog.PrintEx(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.AsdbCheck() 管理者ユーザーがいない");
                        // 管理者ユーザーがいない
                        mismatch = true;
                    }
                }


                // ASDBの内容とレコーダの内容が同じか
                // とれるのはUserSeq、InsDateTime、PcInfoのみ
                // オペレーションレベルは比較し、ASDBのものを優先させる
                if (!mismatch)
                {
                    APLog.PrintEx(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.AsdbCheck() ASDBの確認　開始");
                    // Each entry of userModelList must match one in userAsdbModelList on UserSeq,
                    // InsDateTime and PcInfo. A differing OperateLevel is copied onto the
                    // userModelList object and queued for update. The first entry without a match
                    // ends the scan.
                    foreach (var recorderData in userModelList)
                    {
                        bool find = false;
                        foreach (var userData in userAsdbModelList)
                        {
                            if ((recorderData.UserSeq == userData.UserSeq) && (recorderData.InsDateTime == userData.InsDateTime) && (recorderData.PcInfo == userData.PcInfo))
                            {
                                if (recorderData.OperateLevel != userData.OperateLevel)
                                {
                                    recorderData.OperateLevel = userData.OperateLevel;
                                    updateUserThis.Add(recorderData);
                                    updateFlg = true;
                                }
                                find = true;
                                break;
                            }
                        }

                        if (!find)
                        {
                            mismatch = true;
                            APLog.PrintEx(APLog.TRACE, APLog.LogLevel.Trace,
                                string.Format("DataBaseMaintenance.AsdbCheck() ASDBレコーダが見つからなかった。UserSeq = {0} InsDateTime = {1} PcInfo = {2}",
                                recorderData.UserSeq, recorderData.InsDateTime, recorderData.PcInfo));
                            break;
                        }
                    }
                    APLog.PrintEx(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.AsdbCheck() ASDBの確認　終了");

                    //ASUSERDB確認
                    if (!mismatch)
                    {
                        APLog.PrintEx(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.AsdbCheck() ASUSERDBの確認　開始");


                        // The reverse direction: each userAsdbModelList entry must appear in
                        // userModelList with the same three values. The level is not compared
                        // here.
                        foreach (var userData in userAsdbModelList)
                        {
                            bool find = false;
                            foreach (var recorderData in userModelList)
                            {
                                if ((recorderData.UserSeq == userData.UserSeq) && (recorderData.InsDateTime == userData.InsDateTime) && (recorderData.PcInfo == userData.PcInfo))
                                {
                                    find = true;
                                    break;
                                }
                            }

                            if (!find)
                            {
                                mismatch = true;

                                APLog.PrintEx(APLog.TRACE, APLog.LogLevel.Trace,
                                                    string.Format("DataBaseMaintenance.AsdbCheck() ASUSERDBレコーダが見つからなかった。UserSeq = {0} InsDateTime = {1} PcInfo = {2}",
                                                    userData.UserSeq, userData.InsDateTime, userData.PcInfo));
                                break;
                            }
                        }

                        APLog.PrintEx(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.AsdbCheck() ASUSERDBの確認　終了");
                    }
                }
            }
            catch (Exception e)
            {
                APLog.PrintEx(APLog.TRACE, APLog.LogLevel.Trace, e.Message);
                mismatch = true;
            }

            // succeeded starts as true. With neither flag set, the method returns it without
            // stopping any service.
            succeeded = true;
            if (mismatch || updateFlg)
            {
                // Queued users are written before the services stop, even when a mismatch then
                // replaces the files.
                if (updateFlg)
                {
                    // DBの上書き
                    APLog.PrintEx(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.AsdbCheck() DB更新");
                    UserSetting setting = new UserSetting();
                    foreach (var userData in updateUserThis)
                    {
                        APLog.PrintEx(APLog.TRACE, APLog.LogLevel.Trace,
                            "DataBaseMaintenance.AsdbCheck() DB更新　UserId = " + userData.UserId);

                        setting.UpdateUserInfo(userData);
                    }
                }

                int ret = -9999;
                try
                {
                    // Stops in the usual order. The first failure returns false, and the finally
                    // block still runs.
                    APLog.PrintEx(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.AsdbCheck() サービス停止　開始");
                    // サービスを全て停止させる
                    ret = StopWindowsService(AUTO_DELETE_SERVICE_NAME);
                    if (ret == 0)
                    {
                        ret = StopWindowsService(ALARM_RECEIVER_SERVICE_NAME);
                        if (ret != 0)
                        {
                            APLog.PrintEx(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.AsdbCheck() サービス停止　失敗　LorvolinAlarmReceiver");
                            succeeded = false;
                            return succeeded;
                        }
                    }
                    else
                    {
                        APLog.PrintEx(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.AsdbCheck() サービス停止　失敗　AutoDeleter");
                        succeeded = false;
                        return succeeded;
                    }


                    if (ConstantManager.Lineup != ConstantManager.LineupValue.ASM290)
                    {
                        ret = StopWindowsService(TIMELINE_SERVER_SERVICE_NAME);
                        if (ret != 0)
                        {
                            APLog.PrintEx(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.AsdbCheck() サービス停止　失敗　ASM300 Time Line Service");
                            succeeded = false;
                            return succeeded;
                        }
                    }

                    ret = StopWindowsService(ASDB_REMOTE_SERVICE_NAME);
                    if (ret != 0)
                    {
                        APLog.PrintEx(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.AsdbCheck() サービス停止　失敗　ASDB");
                        succeeded = false;
                        return succeeded;
                    }
                    APLog.PrintEx(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.AsdbCheck() サービス停止　終了");


                    if (mismatch)
                    {
                        // DBの削除
                        SQLiteConnection.ClearAllPools();
                        // ClearAllPools closes pooled connections, and the forced collection
                        // finalizes unreferenced ones, before both files are deleted and replaced
                        // by the defaults.
                        GC.Collect();
                        GC.WaitForPendingFinalizers();

                        // DBの初期化
                        APLog.PrintEx(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.AsdbCheck() DB初期化");
                        if (File.Exists(this._sqlMaintenance.DataFilePath))
                        {
                            File.Delete(this._sqlMaintenance.DataFilePath);
                        }
                        // Copy without overwrite, so the delete before it is required.
                        File.Copy(GetInitializeDbPath(), this._sqlMaintenance.DataFilePath);
                        if (File.Exists(this._sqlMaintenance.DataFile2Path))
                        {
                            File.Delete(this._sqlMaintenance.DataFile2Path);
                        }
                        File.Copy(GetInitializeDb2Path(), this._sqlMaintenance.DataFile2Path);
                    }

                }
                catch (Exception e)
                {
                    APLog.PrintEx(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.AsdbCheck() " + e.Message);
                    throw;
                }
                finally
                {
                    // サービスを全て復活させる
                    if (ret == 0)
                    {
                        APLog.PrintEx(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.AsdbCheck() サービス起動　開始");
                        // Restart runs when ret is 0, which still holds after every stop
                        // succeeded, even if the file replacement then threw.
                        ret = StartWindowsService(ASDB_REMOTE_SERVICE_NAME);
                        if (ret == 0)
                        {
                            APLog.PrintEx(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.AsdbCheck() サービス起動　完了　ASDB");
                            ret = StartWindowsService(AUTO_DELETE_SERVICE_NAME);
                            if (ret == 0)
                            {
                                APLog.PrintEx(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.AsdbCheck() サービス起動　完了　AutoDeleter");
                                ret = StartWindowsService(ALARM_RECEIVER_SERVICE_NAME);
                                if (ret == 0)
                                {
                                    APLog.PrintEx(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.AsdbCheck() サービス起動　完了　LorvolinAlarmReceiver");
                                    if (ConstantManager.Lineup != ConstantManager.LineupValue.ASM290)
                                    {
                                        ret = StartWindowsService(TIMELINE_SERVER_SERVICE_NAME);
                                        if (ret == 0)
                                        {
                                            APLog.PrintEx(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.AsdbCheck() サービス起動　完了　ASM300 Time Line Service");
                                        }
                                    }
                                }
                            }
                        }
                        // A failed start makes the check fail, as a failed stop does.
                        succeeded = ret == 0;
                        APLog.PrintEx(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.AsdbCheck() サービス起動　終了");
                    }

                    if (mismatch)
                    {   // ログ書き込み
                        // A mismatch is logged as SYS_LOG_DB_ERR through the ASDB remote object,
                        // even after a failed stop.
                        APLog.PrintEx(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.AsdbCheck() ログ書き込み　開始");
                        ASDBRemoteObjectManager.Instance.ASDB.AddSystemErrorLog("SYS_LOG_DB_ERR", 0, 0, 0);
                        APLog.PrintEx(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.AsdbCheck() ログ書き込み　終了");
                    }
                }
            }

            APLog.PrintEx(APLog.TRACE, APLog.LogLevel.Trace, "DataBaseMaintenance.AsdbCheck() end");

            // A rethrown exception from the file replacement skips this return and reaches the
            // caller.
            return succeeded;
        }
        #endregion
    }
}
