/*
 * Copies the settings held in an older backup SQLite database into the current database, and
 * reports the outcome through an integer code read from Result. The caller sets BackupFilePath,
 * DatabaseFilePath and related properties, then calls ApplyOldDatabaseExecTrans with a connection
 * whose transaction it controls. That method opens its own connection to the backup file and
 * compares database versions. It picks an XML schema entry, checks device counts against the
 * licence limits, and then either stops with a code or imports the table data. CreateTempDatabase
 * and GetDatabaseVersion are separate entry points that each open and close their own connection.
 * The designer-created SQLiteCommand fields are shared between methods and rebound to whichever
 * connection runs them.
 */
namespace Lorvolin.Bus.Asx.Logic.Setting
{
    #region Using
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data.SQLite;
    using System.IO;
    using System.Net.NetworkInformation;
    using System.Xml;
    using Lorvolin.Bus.Asx.FW.APLogLib;
    using Lorvolin.Bus.Asx.FW.Common;
    using Lorvolin.Bus.Asx.FW.DBConnectionLib;
    using Lorvolin.Bus.Asx.Logic.AsDB;



#endregion
    /// <summary>
    /// AsSetting Master SQLServerアクセスクラスです。
    /// </summary>
    public partial class SqlApplyOldDatabaseSetting : Component
    {
        #region Private and Protected 変数定義 (User Defined)

        /// <summary>バックアップファイルPath保持用</summary>
        private string _backupFilePath;
        /// <summary>データベースファイルPath保持用</summary>
        private string _databaseFilePath;
        /// <summary>ダンプファイルパス</summary>
        private string _dumpFilePath;
        /// <summary>バックアップ対象データベースサーバ</summary>
        private string _backupDBLineup;

        // 2014【2.1】 Mod START -->
        private string[] _arrayNewTableName;
        /// <summary>
        /// Table names from the chosen schema entry; the same-version import path passes each one,
        /// in order, to WriteTableData, so the array must be set before that loop runs.
        /// </summary>
        private string[] _arrayOldTableName;
        /// <summary>
        /// One version attribute per importData element, index-aligned with the XML node list, so
        /// entry i always describes node i.
        /// </summary>
        private string[] _arrayDBVersion;

        private int _updateLiveMonitorMax;
        private int _updateOpeMonitorMax;

        /// <summary>
        /// Outcome code exposed by Result: 1 on entry and after any exception, 7 after a full
        /// import, 8 when no exact schema version matched, 9 when the ASM300Lite check finds no
        /// version, and 10 when the backup holds too many devices.
        /// </summary>
        private int _retValue;

        // E2.1 add DB upgrade
        private string _backupDBVersion;

        // Mod E2.1 2014 -->

        /// <summary>テーブルスキーマ定義ファイル格納用 </summary>
        private Dictionary<string, Collection<AddColumnData>> _dicTableScchemeColumnInfoData = new Dictionary<string, Collection<AddColumnData>>();
        /// <summary>テーブルスキーマ追加分格納用 </summary>
        private Dictionary<string, Collection<Collection<AddColumnData>>> _dicTableScchemeAddDataRows = new Dictionary<string, Collection<Collection<AddColumnData>>>();
        /// <summary>テーブルスキーマ定義テーブル名変更分格納用</summary>
        private Dictionary<string, string> _dicTableScchemeChangeTableNames = new Dictionary<string, string>();
        /// <summary>テーブルスキーマ定義テーブルカラム変更分格納用</summary>
        private Dictionary<string, string> _dicTableScchemeChangeColumnNames = new Dictionary<string, string>();

        private const double CHECK_DB_VERSION = 3.0;                // ASM150から影響のあったASDBのバージョン
        private const int ALARM_BUZZER_COUNT_ONECE = 1;             // アラームバザー○回
        private const int ALARM_BUZZER_COUNT_OFF = 0;               // アラームバザーなし
        private const int TROUBLE_BUZZER_COUNT_ONECE = 1;           // トラブルバザー○回
        private const int TROUBLE_BUZZER_COUNT_OFF = 0;             // トラブルザー無し
        /// <summary>
        /// Command timeout in seconds used by CheckApplyDBVersion and IsASM200Data for the shared
        /// version query.
        /// </summary>
        private const Int32 TIME_OUT_NUM = 200;                     //DBタイムアウト200秒
        /// <summary>
        /// Used only by CreateTempDatabase, so that a long run of its statement is not cut off by
        /// the command timeout.
        /// </summary>
        private const Int32 TIME_OUT_NUM_MAX = Int32.MaxValue;      // DBのタイムアウト値の最大値
        private const Int32 X_COORDINATE = 275;     //背景の「Lorvolin」の書いてある位置を避ける
        private const Int32 Y_COORDINATE = 362;     //背景の「Lorvolin」の書いてある位置を避ける

        // 2014【2.1】 Add START -->
        /// <summary>マップの情報を更新する必要があるか判定を行うリスト</summary>
        private List<Int32> _listUpdateMapId = new List<int>();
        // Add E2.1 2014 -->

        #region デザイナ変数
        private IContainer components;
        private SQLiteConnection sqlConnection1;
        private SQLiteCommand sqlGetTableData;
        private SQLiteCommand sqlGetTableColmuns;
        private SQLiteCommand sqlCreatTempDatabase;
        private SQLiteCommand sqlCheckTable;
        private SQLiteCommand sqlCheckRegistryTable;
        private SQLiteCommand sqlDeleteRegistryTable;
        private SQLiteCommand sqlCreateRegistryTable;
        private SQLiteCommand sqlDropTempDatabase;
        private SQLiteCommand SqlUpdateMapImage;
        /// <summary>
        /// One command object serves both connections: CheckApplyDBVersion runs it on the backup
        /// and then on the current database, and IsASM200Data runs it on the backup. Each run reads
        /// the MAX_DB_VERSION and MAX_EXE_DISTINCTION columns of the first row.
        /// </summary>
        private SQLiteCommand sqlGetMaxDBVersion;
        private SQLiteCommand sqlUpdataLiveMonitorMax;
        private SQLiteCommand sqlUpdataOpeMonitorMax;
        private SQLiteCommand sqlGetAlarmTroubleSound;
        private SQLiteCommand sqlUpdateAlarmTroubleSound;
        private SQLiteCommand sqlChangeCameraCoordinates;
        private SQLiteCommand sqlChangeMapCoordinates;
        private SQLiteCommand sqlChangeLanguage;
        private SQLiteCommand sqlChangeCameraIconStatus;
        private SQLiteCommand sqlChangeJpegResolution;
        private SQLiteCommand sqlGetCameraText;
        private SQLiteCommand sqlGetEquipmentLoginInfo;
        private SQLiteCommand sqlGetOtherCameraUnderRecorder;
        private SQLiteCommand sqlChangeGetTarget;
        private SQLiteCommand sqlGetOtherEquipment;
        private SQLiteCommand sqlDeleteEquipment;
        private SQLiteCommand sqlGetOtherEquipmentGroup;
        private SQLiteCommand sqlGetOtherEquipmentMap;
        private SQLiteCommand sqlGetRegistedCameraCount;
        private SQLiteCommand sqlGetRegistedRecorderCount;
        private SQLiteCommand sqlGetRegistedEncoderCount;
        private SQLiteCommand sqlDeleteSequence;
        private SQLiteCommand sqlGetSequence;
        private SQLiteCommand sqlGetAlarmLogCount;
        private SQLiteCommand sqlDeleteAlarmLog;
        private SQLiteCommand sqlGetCapabilityInfo;
        private SQLiteCommand sqlUpdateRecCamInfo;
        private SQLiteCommand sqlEquipNextIdCommand;
        private SQLiteCommand sqlInsertCamera;
        private SQLiteCommand sqlUpdateIndCamInfo;
        private SQLiteCommand sqlUpdaetEquipInfo;
        private SQLiteCommand sqlGetAlarmTroubleBuzzerCount;
        private SQLiteCommand sqlGetRegistedNetworkMicCount;
        private SQLiteCommand sqlDeleteCroppingInfo;
        private SQLiteCommand sqlDeleteCroppingResolutionInfo;
        private SQLiteCommand sqlGetASM300LiteVersionInfo;
        private SQLiteCommand sqlDelASM300LiteVersionInfo;
        #endregion

        #region 設定値保持用

        /// <summary>
        /// バックアップファイルPathを取得・設定する
        /// </summary>
        public string BackupFilePath { get { return _backupFilePath; } set { _backupFilePath = value; } }

        /// <summary>
        /// データベースファイルPathを取得・設定する
        /// </summary>
        public string DatabaseFilePath { get { return _databaseFilePath; } set { _databaseFilePath = value; } }

        /// <summary>
        /// バックアップ対象データベースサーバを取得・設定する
        /// </summary>
        public string BackupDBLineup { get { return _backupDBLineup; } set { _backupDBLineup = value; } }

        /// <summary>
        /// ライブモニタ最大数を取得・設定する
        /// </summary>
        public int LiveMonitorMax { get { return _updateLiveMonitorMax; } set { _updateLiveMonitorMax = value; } }

        /// <summary>
        /// 操作モニタ最大数を取得・設定する
        /// </summary>
        public int OpeMonitorMax { get { return _updateOpeMonitorMax; } set { _updateOpeMonitorMax = value; } }

        /// <summary>
        /// 処理結果を取得する
        /// </summary>
        public int Result { get { return _retValue; } }

        #endregion

        #region カメラ表示設定保持用

        /// <summary>
        /// These camera text values start empty and this class exposes them only through read-only
        /// getters.
        /// </summary>
        private string _camTextDisp = String.Empty;             // 文字表示Flag
        private string _camTextSize = String.Empty;             // カメラ文字表示
        private string _camTextPosition = String.Empty;         // カメラ文字表示位置

        /// <summary>
        /// 文字表示FLagを取得する
        /// </summary>
        public string CamTextDisp { get { return _camTextDisp; } }

        /// <summary>
        /// カメラ文字表示のサイズを取得する
        /// </summary>
        public string CamTextSize { get { return _camTextSize; } }

        /// <summary>
        /// カメラ文字表示位置を取得する
        /// </summary>
        public string CamTextPosition { get { return _camTextPosition; } }

        #endregion

        #region ログイン設定保持用
        /// <summary>
        /// Login values start empty and the flag false; outside code reads them only through
        /// getters.
        /// </summary>
        private string _equipmentLoginId = String.Empty;            // ログインID
        private string _equipmentLoginPass = String.Empty;          // ログインパス
        private bool _equipmentLoginIdDisableFlag;                  // ログイン権限行のFlag

        /// <summary>
        /// ログインIDを取得する
        /// </summary>
        public string EquipmentLoginId { get { return _equipmentLoginId; } }

        /// <summary>
        /// ログインパスを取得する
        /// </summary>
        public string EquipmentLoginPass { get { return _equipmentLoginPass; } }
        #endregion
        /// <summary>
        ///  共通情報のログイン権限行のFlagを取得する
        /// </summary>
        public bool EquipmentLoginIdDisableFlag { get { return _equipmentLoginIdDisableFlag; } }

      #region 取得するリスト保持用
        /// <summary>
        /// Starts empty and is returned by reference, so callers see any later changes made to the
        /// list.
        /// </summary>
        private List<RecorderCameraInfo> _getTargetList = new List<RecorderCameraInfo>(); // SQLServerから取得するリスト
  
        /// <summary>
        /// SQLServerから取得したリストの内容を取得する
        /// </summary>
        public List<RecorderCameraInfo> GetTargetList { get { return _getTargetList; } }

        // E2.0 2013 Add START -->
        private List<RecorderCameraInfo> _otherEquipmentList = new List<RecorderCameraInfo>(); 
        /// <summary>
        /// Group and map lists, like the equipment list above, are created empty and returned by
        /// reference.
        /// </summary>
        private List<RecorderCameraInfo> _otherEquipmentGroupList = new List<RecorderCameraInfo>();
        private List<RecorderCameraInfo> _otherEquipmentMapList = new List<RecorderCameraInfo>();
        // <-- Add E2.0 2013

        /// <summary>
        /// 機器一覧[その他情報]を取得する
        /// </summary>
        public List<RecorderCameraInfo> OtherEquipmentList { get { return _otherEquipmentList; } }
        /// <summary>
        /// グループ一覧[その他情報]を取得する
        /// </summary>
        public List<RecorderCameraInfo> OtherEquipmentGroupList { get { return _otherEquipmentGroupList; } }
        /// <summary>
        /// マップ一覧[その他情報]を取得する
        /// </summary>
        public List<RecorderCameraInfo> OtherEquipmentMapList { get { return _otherEquipmentMapList; } }

        /// <summary>
        /// エラーデータ一覧を取得する
        /// </summary>
        public List<string> ErrorDataList { get; } = new List<string>();

        #endregion

        // Add E2.1 2014 START -->
        /// <summary>テーブルのバージョンを取得する</summary>
        public string BackupDBVersion { get { return _backupDBVersion; } set { _backupDBVersion = value; } }

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SqlApplyOldDatabaseSetting()
        {
            // デザイナ必須
            InitializeComponent();

            // ダンプファイルパスを取得
            GetDumpFilePath();

        }

        /// <summary>
        /// 外部から取得するプロパティを宣言します。
        /// </summary>
        /// <param name="container"></param>
        public SqlApplyOldDatabaseSetting(IContainer container)
        {
            // デザイナ必須
            container.Add(this);

            // デザイナ必須
            InitializeComponent();

            // ダンプファイルパスを取得
            GetDumpFilePath();
        }

        /// <summary>
        /// ダンプファイルパスを取得
        /// </summary>
        private void GetDumpFilePath()
        {
            APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Debug, "GetDumpFilePath()");

            // Folder that the dump file name is appended to.
            string tempPath;

            // tempパスの取得
            tempPath = Environment.GetEnvironmentVariable("TEMP");

            // 取得失敗の場合はバックアップファイル(Temp)と同じパスを返す
            if (tempPath == null)
            {
                // Only a missing TEMP variable (null) triggers this fallback; a defined but empty
                // value is kept as is, which leaves a path that begins with a backslash.
                tempPath = ConstantManager.GetBackupPath();
            }

            // ファイルパスを作成
            string dumpfilePath = "\\DumpFile_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt";

            // The dump file lies in the chosen folder, stamped to the second at construction.
            _dumpFilePath = tempPath + dumpfilePath;
        }

        // E2.0 2013 Mod START -->
        #region SQL処理

        #region データベースファイル作成(ASDB_TEMP)
        /// <summary>
        /// データベースファイル作成します。
        /// </summary>
        /// <returns>RetValue</returns>
        public RetValue CreateTempDatabase()
        {
            APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Debug, "CreateTempDatabase()");

            // Starts as a failure code and becomes OK only after ExecuteReader returns. Both catch
            // blocks rethrow, so the method either returns OK or throws.
            RetValue retVal = RetValue.BadCommonF;

            // Command作成
            SQLiteCommand command = this.sqlCreatTempDatabase;
            // Both paths come from properties, which must be set before this call; an unset
            // property binds null.
            command.Parameters["@backUpFilePass"].Value = BackupFilePath;
            command.Parameters["@dataFilePass"].Value = DatabaseFilePath;


            // Connection作成(Master)
            // FailIfMissing: the attached backup must exist too
            SQLiteConnection conn = new SQLiteConnection(SecureStringConverter.Decode(DBConnection.GetConnectionString("Master")) + "FailIfMissing=True;");

            // Declared outside the try so that finally can close the reader on every exit path.
            SQLiteDataReader reader = null;

            try
            {
                if (conn == null)
                {
                    throw new ArgumentNullException("conn");
                }

                // The connection string adds FailIfMissing=True, so Open throws when the file does
                // not exist rather than creating an empty database.
                conn.Open();

                // The shared designer command is rebound to this new connection on every call, and
                // it stays bound to it after finally closes it.
                command.Connection = conn;

                // Timeoutの値を最大にする
                command.CommandTimeout = TIME_OUT_NUM_MAX; // Int32(約21億)

                // The reader's rows are never read; only the statement succeeding matters for the
                // result.
                reader = command.ExecuteReader();

                // 成功
                retVal = RetValue.OK;
            }
            catch (SQLiteException sqlEX)
            {
                // The exception is logged twice, once in full here and once through
                // WriteAPLogSqlException, before it is rethrown.
                APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Error, "CreateTempDatabase() ★SqlException ex=" + sqlEX.ToString());
                // 処理結果をログに出力
                WriteAPLogSqlException(sqlEX);
                // 例外発生を親プロシージャに通達する。
                throw;
            }
            catch (Exception ex)
            {
                APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Error, "CreateTempDatabase() ★Exception ex=" + ex.ToString());
                // 例外発生を親プロシージャに通達する。
                throw;
            }
            finally
            {
                // The reader is closed before its connection is closed.
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }

                // 接続されている場合
                if (conn != null)
                {
                    // 閉じる
                    conn.Close();
                }
            }

            return retVal;
        }

        #endregion

        /// <summary>
        /// 指定したデータベースファイルのバージョンを取得します。
        /// </summary>
        public string GetDatabaseVersion(string dbPath)
        {
            // TEMP用SQLiteDBConnection作成
            SQLiteDBConnection ASMServerConnection = new SQLiteDBConnection();
            // TEMPデータベースに接続する
            ASMServerConnection.SqlConnectionForTemp(dbPath);

            // This opens a separate connection to dbPath and disconnects it once the version has
            // been read, also when the read throws.
            string version;
            try
            {
                // Reads the version of the database at dbPath through this separate connection,
                // not through a connection supplied by the caller.
                version = this.GetDBVersion(ASMServerConnection);
            }
            finally
            {
                ASMServerConnection.Disconnect();
            }

            return version;
        }

        #region ApplyOldDatabaseExecTrans

        /// <summary>
        /// 外部から受け取った接続でトランザクション管理は外部に行わせます。
        /// </summary>
        /// <param name="connection">接続。</param>
        public void ApplyOldDatabaseExecTrans(SQLiteDBConnection connection)
        {
            APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Debug, "ApplyOldDatabaseExecTrans()");

            // 引数チェック
            if (connection == null)
            {
                // The null check runs before _retValue is reset, so Result still holds the
                // previous call's code when this throws.
                throw new ArgumentNullException("connection");
            }

            // 2014【2.1】 Mod START -->
            // デフォルトはFalse
            this._retValue = 1;

            // Mod E2.1 2014 -->

            SQLiteDBConnection ASMServerConnection = null;
            // Any exception inside this try sets _retValue back to 1 and is rethrown. Finally
            // always disconnects the backup connection and deletes the dump file.
            try
            {
                // ****************************
                // バックアップファイルの処理
                // ****************************

                // TEMP用SQLiteDBConnection作成
                ASMServerConnection = new SQLiteDBConnection();
                // TEMPデータベースに接続する
                ASMServerConnection.SqlConnectionForTemp(this._backupFilePath);

                // 最新DBのバージョンを取得
                this.GetDBVersion(connection);
                // バックアップDBのバージョンを取得
                string oldVersion = this.GetDBVersion(ASMServerConnection);

                // ****************************
                // テーブルスキーマ定義ファイルの読み込み開始
                // ****************************

                // XML取得
                XmlDocument xmlDocument = new XmlDocument();
                // The document must contain importData elements, each with a version attribute.
                // Either a dotted number or the literal default is expected.
                xmlDocument.Load(_xmlFilePath);

                // ルートノードの取得
                XmlNodeList xmlNodeList = xmlDocument.GetElementsByTagName("importData");

                // バックアップされているバージョンの事前格納
                this._arrayDBVersion = new string[xmlNodeList.Count];

                // バックアップされているバージョンを格納
                for (int i = 0; i < xmlNodeList.Count; i++)
                {
                    // 要素を取得
                    XmlElement xmlElement = (XmlElement)xmlNodeList.Item(i);
                    // versionを取得
                    this._arrayDBVersion[i] = xmlElement.GetAttribute("version");
                }

                // "."(ドット)を抜き文字列に変換
                string oldVersionReplase = oldVersion.Replace(".", "");
                // 数値に変換
                Int32 oldVersionNumber = Int32.Parse(oldVersionReplase);

                // バックアップされているバージョンを格納
                string version;
                // Parsing joins the digits of each version after its dots are removed. A value
                // that is not numeric, such as one with letters, makes Int32.Parse throw
                // FormatException. The outer catch then sets the code to 1.
                Int32 versionNumber;
                // Holds the exactly matching element when one is found; otherwise it is reassigned
                // to the highest-version element once the device checks pass.
                XmlElement xmlElement1 = null;
                // True only after an exact version match. It decides between the full import and
                // the code 8 path.
                bool sameVersionFlag = false;
                // Track the highest parsed version and its node index. Because default counts as 0
                // and the comparison is strict, maxCount stays 0 (the first element) when no
                // version is above 0.
                Int32 maxVersion = 0;
                Int32 maxCount = 0;

                // 「1.7.0以降」でない場合はデファルトのバージョンファイルを使用する
                if (oldVersionNumber < Convert.ToInt32("170"))
                {
                    // Example: backup version 1.6.5 becomes 165, which is below 170, so the
                    // default entry is looked up. Version 1.7.0 becomes 170 and goes on to the
                    // server-version check.
                    oldVersionReplase = "default";
                }
                // SQLServerのバージョンとASM3000で対応しているバージョンとが違ったらデフォルト値を入れることにする
                else if (!this.CheckSqlServerVersion())
                {
                    // A backup of 1.7.0 or later still falls back to the default entry when
                    // CheckSqlServerVersion returns false.
                    oldVersionReplase = "default";
                }

                // The loop stops at the first exact match. The max tracking is used only when no
                // match is found, and in that case every element has been scanned.
                for (int i = 0; i < xmlNodeList.Count; i++)
                {
                    xmlElement1 = (XmlElement)xmlNodeList.Item(i);

                    // ASDBスキーマバージョンを取得
                    version = this._arrayDBVersion[i].Replace(".", "");

                    // 「.」をはずした文字列がdefault場合0にする
                    if (version == "default")
                    {
                        // A default entry counts as 0, so it never beats a numbered version in the
                        // max tracking.
                        versionNumber = 0;
                    }
                    else
                    {
                        // ASDBスキーマバージョンを数値に変換
                        versionNumber = Int32.Parse(version);
                    }

                    // 一番近いバージョンを抑えておく
                    if (maxVersion < versionNumber)
                    {
                        // Strict less-than keeps the earliest element among equal versions.
                        maxVersion = versionNumber;
                        maxCount = i;
                    }

                    // Plain string comparison of the undotted text. When oldVersionReplase was set
                    // to default, it matches an element whose version attribute is default.
                    if (oldVersionReplase == version)
                    {
                        //  読み込んだテーブルスキーマ定義ファイルの情報を保持する
                        this.ReadTableSchemeXML(xmlElement1);

                        // Only the first exact match is read as the schema; later duplicates are
                        // ignored.
                        sameVersionFlag = true;
                        break;
                    }
                }

                // Base device limits from configuration, before any licence adjustment.
                Int32 recordSvrMaxValue = ConstantManager.Instance.GetAsInt("MaxRecorder");
                Int32 cameraMaxValue = ConstantManager.Instance.GetAsInt("MaxIndependenceCamera");
                Int32 encoderMaxValue = ConstantManager.Instance.GetAsInt("MaxIndependenceEncoder");
                Int32 networkMicMaxValue = ConstantManager.Instance.GetAsInt("MaxIndependenceNetworkMic");

                // The limits are passed by ref, so the licence manager may change them before
                // CheckDeviceNumber compares the backup's counts with them.
                LicenceKeyManage.Instance.GetOptionInfoCountFromRegistKeyInfoOptionList(ref recordSvrMaxValue, ref cameraMaxValue, ref encoderMaxValue, ref networkMicMaxValue);

                // 機器数の取得(カメラ、エンコーダ、録画サーバ、ネットワークマイク)
                if (this.CheckDeviceNumber(ASMServerConnection, recordSvrMaxValue, cameraMaxValue, encoderMaxValue, networkMicMaxValue))
                {
                    // This path runs only when exactly one main licence key is registered and its
                    // Category is 4.
                    List<RegistKeyInfoMain> regMainList = LicenceKeyManage.Instance.RegistKeyInfoMain;
                    // ASM300Liteのみ登録されている場合
                    if ((regMainList.Count == 1) && (regMainList[0].Category == 4))
                    {
                        string asm300LiteVer = string.Empty;
                        // ASM300Liteのバージョン情報を取得する
                        GetASM300LiteVerInfo(ASMServerConnection, out asm300LiteVer);

                        // An empty version string sets code 9, and the import below is skipped.
                        if (asm300LiteVer == "")
                        {
                            // ASM300Liteクラス非対応エラー
                            this._retValue = 9;
                        }
                    }
                    // エラーを回避
                    delASM300LiteVerInfo(ASMServerConnection);
                    // The deletion on the backup connection is committed whether or not code 9 was
                    // set; the code 10 path never reaches this commit.
                    ASMServerConnection.Commit();

                    // With code 9, neither the fallback schema nor the import runs, and the method
                    // still returns normally.
                    if (this._retValue != 9)
                    {
                        // 同じバージョンが存在しなかった場合は一番近いバージョンを使用する★
                        if (sameVersionFlag == false)
                        {
                            // The fallback is the highest-numbered schema entry, not the one
                            // numerically closest to the backup version. No table data is written
                            // on this path.
                            xmlElement1 = (XmlElement)xmlNodeList.Item(maxCount);

                            //  読み込んだテーブルスキーマ定義ファイルの情報を保持する
                            this.ReadTableSchemeXML(xmlElement1);

                          //インポート結果をクライアントXMLインポートと同じ結果にするため、戻り値 8:転送先バージョンが旧Verのバージョンと違うを返却（戻り値意味なし）
                            this._retValue = 8;
                        }
                        else
                        {
                            // バックアップDBのバージョンを確認する
                            string oldDBVersion = string.Empty;
                            // Returns true only when the current database's MAX_DB_VERSION is
                            // greater than the backup's. It also stores the backup's version in
                            // oldDBVersion for WriteTableData.
                            bool alarmTroubleBuzzerCountUpdateFlag = this.CheckApplyDBVersion(connection, ASMServerConnection, ref oldDBVersion);

                            // DBがASM200の機器情報か判定する
                            bool asm200Flg = this.IsASM200Data(ASMServerConnection);

                            // ASM200の場合はマップの情報を取得する
                            Dictionary<Int32, Int32> dicLayout = new Dictionary<int, int>();
                            // dicLayout stays empty unless the backup's version is below the
                            // IsASM200Data threshold.
                            if (asm200Flg == true)
                            {
                                dicLayout = this.GetLayoutPattern(ASMServerConnection);
                            }

                            // ★ローカルMACアドレスを取得する
                            string macAddress = string.Empty;

                            try
                            {
                                // Takes the first interface, in enumeration order, that is neither
                                // loopback nor tunnel, even when its physical address is empty. An
                                // empty address then fails the check below.
                                foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                                {
                                    if (nic.NetworkInterfaceType == NetworkInterfaceType.Loopback || nic.NetworkInterfaceType == NetworkInterfaceType.Tunnel)
                                    {
                                        continue;
                                    }

                                    macAddress = nic.GetPhysicalAddress().ToString();
                                    break;
                                }
                            }
                            catch (Exception ex)
                            {
                                APLog.Print("TRACE", APLog.LogLevel.Debug, "SqlUserSetting.AddUserDataExecTrans() MACアドレス取得失敗 " + ex.Message);
                                // Any failure during enumeration becomes ArgumentNullException.
                                // The outer catch logs it, sets code 1 and rethrows.
                                throw new ArgumentNullException("MACAddress");
                            }

                            if (macAddress == string.Empty)
                            {
                                APLog.Print("TRACE", APLog.LogLevel.Debug, "SqlUserSetting.AddUserDataExecTrans() MACアドレス取得失敗");
                                throw new ArgumentNullException("MACAddress");
                            }

                            // 12桁をハイフン付き文字列に変換
                            if (macAddress.Length == 12)
                            {
                                // Twelve characters are split into six two-character pairs joined
                                // by hyphens; any other length is rejected below.
                                macAddress = string.Format("{0}-{1}-{2}-{3}-{4}-{5}",
                                    macAddress.Substring(0, 2),
                                    macAddress.Substring(2, 2),
                                    macAddress.Substring(4, 2),
                                    macAddress.Substring(6, 2),
                                    macAddress.Substring(8, 2),
                                    macAddress.Substring(10, 2));
                            }
                            else
                            {
                                // Any length other than 12 stops the import before any table is
                                // written.
                                APLog.Print("TRACE", APLog.LogLevel.Debug, "SqlUserSetting.AddUserDataExecTrans() MACアドレス取得失敗 桁数が異常");
                                throw new ArgumentNullException("MACAddress");
                            }

                            // Each old table is processed with the same version string and the
                            // same hyphenated MAC value.
                            for (int i = 0; i < this._arrayOldTableName.Length; i++)
                            {
                                // テーブルデータを読み込み
                                this.WriteTableData(ASMServerConnection, this._arrayOldTableName[i], asm200Flg, oldDBVersion, macAddress);
                            }

                            // registryテーブル削除
                            this.DropRegistryTable(connection);
                            // registryテーブル作成
                            this.CreatRegistryTable(connection);

                            // **********************
                            // 最新DBのデータを全テーブル(ただし、既知テーブル以外)分を削除
                            // **********************

                            this.DeleteTableData(connection);

                            // Runs after the current data is deleted and before TableDataImport,
                            // with both connections open.
                            this.PreAddDefaultNewRows(ASMServerConnection, connection);

                            // **************************
                            // テーブルデータインポート
                            // **************************
                            this.TableDataImport(ASMServerConnection, connection, dicLayout);

                            // 現在のDBの方が新しい場合はアラームトラブルの回数を更新する
                            if (alarmTroubleBuzzerCountUpdateFlag)
                            {
                                // Runs last, after the import, and only when the current
                                // database's version is newer than the backup's.
                                this.UpdateAlarmTroublBuzzerCount(connection, ASMServerConnection);
                            }

                            // インポート成功
                            this._retValue = 7;

                        }
                    }
                }
                else
                {
                    // 機器数オーバー
                    this._retValue = 10;
                }

                // ASDBのデータベース切断
                ASMServerConnection.Disconnect();

                // Finally still runs after this return, so Disconnect on the backup connection is
                // reached a second time there.
                return;
            }
            catch (SQLiteException sqlEx)
            {
                // Only the SQLite branch also writes through WriteAPLogSqlException; both branches
                // set code 1 before rethrowing.
                APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Error, "ApplyOldDatabaseExecTrans() ★SqlException ex=" + sqlEx.ToString());
                // 処理結果をログに出力
                WriteAPLogSqlException(sqlEx);

                // デフォルトはFalse
                this._retValue = 1;
                // 例外発生を親プロシージャに通達する。
                throw;
            }
            catch (Exception ex)
            {
                APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Error, "ApplyOldDatabaseExecTrans() ★Exception ex=" + ex.ToString());
                // デフォルトはFalse
                this._retValue = 1;
                // 例外発生を親プロシージャに通達する。
                throw;
            }
            finally
            {
                // The backup connection is closed also when a step threw.
                if (ASMServerConnection != null)
                {
                    // This runs on every exit, including when SqlConnectionForTemp or the version
                    // read threw.
                    ASMServerConnection.Disconnect();
                }

                // Dumpファイル削除
                this.DumpFileDelete();
            }
        }

        // Mod E2.0 2013 <--
   
        #endregion

        #region CheckApplyDBVersion
        /// <summary>
        /// バックアップのDB_VERSIONと最新のDB_VERSIONを確認する
        /// </summary>
        /// <param name="ASDBConnection">Asdbデータベース接続情報</param>
        /// <param name="ASDB_TEMPConnection">TEMPデータベース接続情報</param>
        /// <param name="oldVersion">バックアップのDB_VERSION</param>
        /// <returns>
        /// trueならば数値大きい方が新しいため従来データが新規ASM900で起動可能
        /// falseなら非対応
        /// </returns>        
        private bool CheckApplyDBVersion(SQLiteDBConnection ASDBConnection, SQLiteDBConnection ASDB_TEMPConnection, ref string oldVersion)
        {
            APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Debug, "CheckApplyDBVersion()");

            // Command作成ASDB
            SQLiteCommand command = this.sqlGetMaxDBVersion;

            // Timeoutの値を設定
            command.CommandTimeout = TIME_OUT_NUM;

            SQLiteDataReader readerASDB = null;
            SQLiteDataReader readerASDB_TEMP = null;

            // Stays false unless the current version is strictly greater, so equal versions give
            // false.
            bool retValue = false;
            try
            {
                // The backup is read first so that oldVersion is filled before the current
                // database is queried with the same command.
                readerASDB_TEMP = ASDB_TEMPConnection.ExecQuery(command, 0, 1000);

                string ASDB_Version = "";
                string ASDB_EXE_D;

                // 1レコード取得できたか
                if (readerASDB_TEMP.HasRows)
                {
                    // 1レコード読み出す
                    readerASDB_TEMP.Read();

                    // DB_VERSIONを取得
                    oldVersion = readerASDB_TEMP["MAX_DB_VERSION"].ToString();

                    // EXE区分を取得
                    ASDB_EXE_D = readerASDB_TEMP["MAX_EXE_DISTINCTION"].ToString();

                    // The backup reader is closed here, before the shared command runs on the
                    // other connection; the IsClosed check in finally skips it afterwards.
                    if (readerASDB_TEMP != null && readerASDB_TEMP.IsClosed == false)
                    {
                        readerASDB_TEMP.Close();
                        readerASDB_TEMP.Dispose();
                    }
                }
                else
                {
                    APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Error, "CheckApplyDBVersion() ★両方のDBに結果がない為エラー");
                    // An empty version table in the backup stops the whole apply; the general
                    // catch below logs the exception and rethrows it.
                    throw new Exception("両DB結果なしエラー");
                }

                // Same command object, now executed against the caller's current database.
                readerASDB = ASDBConnection.ExecQuery(command, 0, 1000);

                // 1レコード取得できたか
                if (readerASDB.HasRows)
                {
                    // 1レコード読み出す
                    readerASDB.Read();

                    // Only FormatException from the decimal conversions is handled here; any other
                    // exception reaches the outer catches.
                    try
                    {
                        // DB_VERSIONを取得
                        ASDB_Version = readerASDB["MAX_DB_VERSION"].ToString();

                        // EXE区分を取得
                        ASDB_EXE_D = readerASDB["MAX_EXE_DISTINCTION"].ToString();

                        // TEMPデータベースをASMServerプロパティのバージョンにする
                        ChageAsDbTempForASM200Backup(ASDB_TEMPConnection);

                        // 現在のASDB_VERSIONの方が新しいバージョンかの確認
                        if (Convert.ToDecimal(ASDB_Version) > Convert.ToDecimal(oldVersion))
                        {
                            // Example: current 3.5 and backup 3.10 compare as decimals, 3.5 >
                            // 3.10, so the result is true.
                            retValue = true;
                        }
                    }
                    catch (FormatException fex)
                    {
                        APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Error, "CheckApplyDBVersion() ★FormatException ex=" + fex.ToString());

                        string asmVersion_VersionDigit = ASDB_Version;
                        string asmMasterVersion_VersionDigit = oldVersion;

                        APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Error, "CheckApplyDBVersion() ASDB_Version=" + asmVersion_VersionDigit + ", ASDBTemp_Version" + asmMasterVersion_VersionDigit);

                        // 文字列として比較する
                        if (String.Compare(asmVersion_VersionDigit, asmMasterVersion_VersionDigit) > 0)
                        {
                            // The fallback uses a culture-sensitive string comparison. Example:
                            // current "10" and backup "9" compare as "10" before "9", so the
                            // result stays false.
                            retValue = true;
                        }
                    }
                }
                else
                {
                    APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Error, "CheckApplyDBVersion() ★両方のDBに結果がない為エラー");
                    throw new Exception("両DB結果なしエラー");
                }
            }
            catch (SQLiteException sqlEx)
            {
                APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Error, "CheckApplyDBVersion() ★SqlException ex=" + sqlEx.ToString());
                // 処理結果をログに出力
                WriteAPLogSqlException(sqlEx);
                // 例外発生を親プロシージャに通達する。
                throw;
            }
            catch (Exception ex)
            {
                APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Error, "CheckApplyDBVersion() ★Exception ex=" + ex.ToString());
                // 例外発生を親プロシージャに通達する。
                throw;
            }
            finally
            {
                if (readerASDB != null && readerASDB.IsClosed == false)
                {
                    // Closed here only if the current-database reader is still open on exit.
                    readerASDB.Close();
                    readerASDB.Dispose();
                }
                if (readerASDB_TEMP != null && readerASDB_TEMP.IsClosed == false)
                {
                    readerASDB_TEMP.Close();
                    readerASDB_TEMP.Dispose();
                }
            }
            // Reached only when both queries returned a row; every other path throws.
            return retValue;
        }

        #endregion

        #region IsASM200Data
        /// <summary>
        /// バックアップDBがASM200のデータか判定する
        /// </summary>
        /// <param name="ASDB_TEMPConnection">TEMPデータベース接続情報</param>
        /// <returns>ASM200のデータ：true それ以外：false</returns>
        private bool IsASM200Data(SQLiteDBConnection ASDB_TEMPConnection)
        {
            APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Debug, "IsASM200Data()");

            // Command作成ASDB
            SQLiteCommand command = this.sqlGetMaxDBVersion;

            // Timeoutの値を設定
            command.CommandTimeout = TIME_OUT_NUM;

            SQLiteDataReader readerASDB_TEMP = null;

            bool retValue = false;
            try
            {
                // Only the backup connection is queried here; the current database is not
                // consulted.
                readerASDB_TEMP = ASDB_TEMPConnection.ExecQuery(command, 0, 1000);

                string asmMasterVersion = "";

                // 1レコード取得できたか
                if (readerASDB_TEMP.HasRows)
                {
                    // 1レコード読み出す
                    readerASDB_TEMP.Read();

                    // DB_VERSIONを取得
                    asmMasterVersion = readerASDB_TEMP["MAX_DB_VERSION"].ToString();

                    // EXE区分を取得
                    readerASDB_TEMP["MAX_EXE_DISTINCTION"].ToString();

                    // Closed as soon as the values are read, before the comparison.
                    if (readerASDB_TEMP != null && readerASDB_TEMP.IsClosed == false)
                    {
                        readerASDB_TEMP.Close();
                        readerASDB_TEMP.Dispose();
                    }

                    try
                    {
                        // 判定バージョンよりバックアップのバージョンが古いかの確認
                        if (100m > Convert.ToDecimal(asmMasterVersion))
                        {
                            // Example: backup version 3.2 converts to 3.2, which is below 100, so
                            // the result is true; 120 gives false.
                            retValue = true;
                        }
                    }
                    catch (FormatException fex)
                    {
                        APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Error, "CheckApplyDBVersion() ★FormatException ex=" + fex.ToString());

                        // 文字列として比較する
                        string checkVersion = "100";

                        // With a non-numeric version the string comparison decides. Example: "100"
                        // against "99x" compares "1" with "9" first, giving a negative result, so
                        // the result stays false.
                        if (String.Compare(checkVersion, asmMasterVersion) > 0)
                        {
                            retValue = true;
                        }
                    }
                }
                else
                {
                    APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Error, "CheckApplyDBVersion() ★両方のDBに結果がない為エラー");
                    // A backup with no version row throws, and the general catch rethrows it to
                    // ApplyOldDatabaseExecTrans.
                    throw new Exception("両DB結果なしエラー");
                }
            }
            catch (SQLiteException sqlEx)
            {
                APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Error, "CheckApplyDBVersion() ★SqlException ex=" + sqlEx.ToString());
                // 処理結果をログに出力
                WriteAPLogSqlException(sqlEx);
                // 例外発生を親プロシージャに通達する。
                throw;
            }
            catch (Exception ex)
            {
                APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Error, "CheckApplyDBVersion() ★Exception ex=" + ex.ToString());
                // 例外発生を親プロシージャに通達する。
                throw;
            }
            finally
            {
                if (readerASDB_TEMP != null && readerASDB_TEMP.IsClosed == false)
                {
                    readerASDB_TEMP.Close();
                    readerASDB_TEMP.Dispose();
                }
            }
            // True only when the backup version is below the threshold, by decimal or by the
            // string fallback.
            return retValue;
        }

        #endregion

        #endregion
      
    }
}
