/*
 * Reads single values from a temporary SQLite settings database and trims or rewrites its contents
 * through prepared SQLiteCommand fields held by the class. GetLayoutPattern turns the stored
 * monitor maximum into a fixed five-entry layout table. GetDBVersion reads one version string.
 * CheckDeviceNumber compares four registered-device counts against caller limits and stops at the
 * first count over its limit. ChageAsDbTemp runs a fixed series of commands, keeps camera text,
 * login data and selected-equipment rows in instance fields, and then deletes equipment once per
 * distinct id. ChageAsDbTempForASM200Backup trims sequences and then alarm logs to configured
 * limits.
 */
using System;
using System.Data.SQLite;
using Lorvolin.Bus.Asx.FW.APLogLib;
using Lorvolin.Bus.Asx.FW.Common;
using static Lorvolin.Bus.Asx.FW.Common.LicenceKeyManage;
using Lorvolin.Bus.Asx.FW.DBConnectionLib;
using System.ComponentModel;
using System.Collections.Generic;
using RegistryRemoteObjectManager; // RegistryManagerクラス用


namespace Lorvolin.Bus.Asx.Logic.Setting
{
    /// <summary>
    /// ASM200BACKUPビューアによる差分変換用クラス
    /// </summary>
    public partial class SqlApplyOldDatabaseSetting : Component
    {
        #region レイアウトパターン情報取得
        /// <summary>
        /// ASDB_MEMORYに保存されているレイアウトパターン情報を取得する
        /// </summary>
        /// <param name="ASDB_TEMPConnection"></param>
        /// <returns></returns>
        private Dictionary<int, int> GetLayoutPattern(SQLiteDBConnection ASDB_TEMPConnection)
        {
            APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.DEBUG, "GetLayoutPattern()");
            // A new command is built on each call, so its timeout setting does not affect any
            // shared command field; only the first row of OPE_MONITOR_MAX is used.
            SQLiteCommand sqlGetlayoutPattern = new SQLiteCommand
            {
                // ASDB変更対応
                CommandText = "SELECT OPE_MONITOR_MAX \r\n  FROM T_MSYSTEM_SETTING",
                Connection = sqlConnection1
            };
            // DBタイムアウト設定
            sqlGetlayoutPattern.CommandTimeout = TIME_OUT_NUM;
            SQLiteDataReader dtrGetlayoutPattern = null;
            // Keys are layout slot numbers starting at 1 and values are layout codes; the
            // dictionary is filled only inside the HasRows branch.
            Dictionary<int, int> retList = new Dictionary<int, int>();
            try
            {
                dtrGetlayoutPattern = ASDB_TEMPConnection.ExecQuery(sqlGetlayoutPattern);
                // The start value of 16 never reaches the switch on its own, because the no-row
                // branch throws; the value used always comes from the row.
                int maxCamera = 16;
                if (dtrGetlayoutPattern.HasRows)
                {
                    dtrGetlayoutPattern.Read();
                    // int.Parse throws FormatException on a non-numeric or empty value; the
                    // general catch below logs it and rethrows it to the caller.
                    maxCamera = int.Parse(dtrGetlayoutPattern["OPE_MONITOR_MAX"].ToString());
                    // ADD 2010/08/06 Ver3.2.4 forCES2 ライブビュー機能 対応 START
                    if (maxCamera > 16 && !ConstantManager.OptionList.Contains(OptionFunction.OPTION_MULTICAMERA_MAXCAMERA_32))
                    {
                        // A maximum above 16 is capped at 16 unless the 32-camera option is in
                        // ConstantManager.OptionList. For example, a stored 25 without the option
                        // becomes 16 and yields codes 1, 4, 6, 9, 16.
                        maxCamera = 16;
                    }
                    // ADD 2010/08/06 Ver3.2.4 forCES2 ライブビュー機能 対応 END
                    int count = 1;
                    // Every listed case fills keys 1 to 5. A value with no case, such as 8 or 12,
                    // adds nothing, so the method returns an empty dictionary without an error.
                    // Example: maxCamera 2 gives {1:1, 2:201, 3:202, 4:0, 5:0}.
                    switch (maxCamera)
                    {
                        case 1:
                            retList.Add(count, 1);
                            count++;
                            // count is 2 here, so the loop pads keys 2 through 5 with 0 and keeps
                            // the table at five entries.
                            for (int i = count; i < 6; i++) 
                            {
                                retList.Add(i, 0);
                            }
                            break;
                        case 2:
                            retList.Add(count, 1);
                            count++;
                            retList.Add(count, 201);
                            count++;
                            retList.Add(count, 202);
                            count++;
                            // count is 4 after three adds, so only keys 4 and 5 get the 0 padding.
                            for (int i = count; i < 6; i++)
                            {
                                retList.Add(i, 0);
                            }
                            break;
                        // Cases 3 to 16 add exactly five codes in sequence without padding; count
                        // ends at 5 in each of them.
                        case 3:
                            retList.Add(count, 1);
                            count++;
                            retList.Add(count, 201);
                            count++;
                            retList.Add(count, 301);
                            count++;
                            retList.Add(count, 302);
                            count++;
                            retList.Add(count, 303);
                            break;
                        case 4:
                            retList.Add(count, 1);
                            count++;
                            retList.Add(count, 201);
                            count++;
                            retList.Add(count, 202);
                            count++;
                            retList.Add(count, 4);
                            count++;
                            retList.Add(count, 405);
                            break;
                        case 5:
                            retList.Add(count, 1);
                            count++;
                            retList.Add(count, 201);
                            count++;
                            retList.Add(count, 202);
                            count++;
                            retList.Add(count, 4);
                            count++;
                            retList.Add(count, 5);
                            break;
                        case 6:
                            retList.Add(count, 1);
                            count++;
                            retList.Add(count, 201);
                            count++;
                            retList.Add(count, 4);
                            count++;
                            retList.Add(count, 6);
                            count++;
                            retList.Add(count, 603);
                            break;
                        case 7:
                            retList.Add(count, 1);
                            count++;
                            retList.Add(count, 4);
                            count++;
                            retList.Add(count, 6);
                            count++;
                            retList.Add(count, 7);
                            count++;
                            retList.Add(count, 701);
                            break;
                        case 9:
                            retList.Add(count, 1);
                            count++;
                            retList.Add(count, 201);
                            count++;
                            retList.Add(count, 4);
                            count++;
                            retList.Add(count, 6);
                            count++;
                            retList.Add(count, 9);
                            break;
                        case 10:
                            retList.Add(count, 1);
                            count++;
                            retList.Add(count, 4);
                            count++;
                            retList.Add(count, 6);
                            count++;
                            retList.Add(count, 9);
                            count++;
                            retList.Add(count, 10);
                            break;
                        case 13:
                            retList.Add(count, 1);
                            count++;
                            retList.Add(count, 4);
                            count++;
                            retList.Add(count, 6);
                            count++;
                            retList.Add(count, 9);
                            count++;
                            retList.Add(count, 13);
                            break;
                        case 16:
                            retList.Add(count, 1);
                            count++;
                            retList.Add(count, 4);
                            count++;
                            retList.Add(count, 6);
                            count++;
                            retList.Add(count, 9);
                            count++;
                            retList.Add(count, 16);
                            break;
                        //バグ救済VXXXX_05 START add
                        // ADD 2010/08/06 Ver3.2.4 forCES2 ライブビュー機能 対応 START
                        case 25:
                            retList.Add(count, 1);
                            count++;
                            retList.Add(count, 4);
                            count++;
                            retList.Add(count, 9);
                            count++;
                            retList.Add(count, 16);
                            count++;
                            retList.Add(count, 25);
                            break;
                        case 36:
                            retList.Add(count, 1);
                            count++;
                            retList.Add(count, 4);
                            count++;
                            retList.Add(count, 9);
                            count++;
                            retList.Add(count, 16);
                            count++;
                            retList.Add(count, 36);
                            break;
                        case 49:
                            retList.Add(count, 1);
                            count++;
                            retList.Add(count, 4);
                            count++;
                            retList.Add(count, 9);
                            count++;
                            retList.Add(count, 16);
                            count++;
                            retList.Add(count, 49);
                            break;
                        case 64:
                            retList.Add(count, 1);
                            count++;
                            retList.Add(count, 4);
                            count++;
                            retList.Add(count, 9);
                            count++;
                            retList.Add(count, 16);
                            count++;
                            retList.Add(count, 64);
                            break;
                        // ADD 2010/08/06 Ver3.2.4 forCES2 ライブビュー機能 対応 END
                        //バグ救済VXXXX_05 END add
                    }
                }
                else
                {
                    // No row is treated as an error. The thrown Exception is caught again by the
                    // general catch below, so it is logged twice before it reaches the caller.
                    APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.ERROR, "GetLayoutPattern() ★DBに結果がない為エラー");
                    throw new Exception("DB結果なしエラー");
                }
            }
            catch (SQLiteException ex)
            {
                APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.ERROR, "GetLayoutPattern() ★SqlException ex=" + ex.ToString());
                // SQLite errors also go to WriteAPLogSqlException. The bare throw rethrows the
                // same exception with its original stack trace.
                WriteAPLogSqlException(ex);
                throw;
            }
            catch (Exception ex)
            {
                APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.ERROR, "GetLayoutPattern() ★Exception ex=" + ex.ToString());
                throw;
            }
            finally
            {
                // The finally block runs on success and on every thrown path. The null check
                // covers the case where ExecQuery threw before the reader was assigned.
                if (dtrGetlayoutPattern != null && !dtrGetlayoutPattern.IsClosed)
                {
                    dtrGetlayoutPattern.Close();
                    dtrGetlayoutPattern.Dispose();
                }
            }
            // The dictionary is returned only when no exception occurred; an empty result means
            // the monitor maximum matched no case.
            return retList;
        }
        #endregion

        #region DBバージョン情報取得
        /// <summary>
        /// DBバージョン情報取得
        /// </summary>
        /// <param name="ASDBConnection">SQLコネクション</param>
        /// <returns>DBバージョン</returns>
        private string GetDBVersion(SQLiteDBConnection ASDBConnection)
        {
            APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.DEBUG, "GetDBVersion()");
            // This is the shared sqlGetMaxDBVersion command object, not a copy, so setting
            // CommandTimeout changes that field for every later use of it.
            SQLiteCommand sqlGetDbVersion = sqlGetMaxDBVersion;
            // DBタイムアウト設定
            sqlGetDbVersion.CommandTimeout = TIME_OUT_NUM;
            SQLiteDataReader dtrGetDbVersion = null;
            // A NULL MAX_DB_VERSION comes back as an empty string, because DBNull.ToString returns
            // an empty string.
            string retDBVersion = "";

            try
            {
                // Only the first row's MAX_DB_VERSION column is read; any further rows are
                // ignored.
                dtrGetDbVersion = ASDBConnection.ExecQuery(sqlGetDbVersion);
                if (dtrGetDbVersion.HasRows)
                {
                    dtrGetDbVersion.Read();
                    try
                    {
                        retDBVersion = dtrGetDbVersion["MAX_DB_VERSION"].ToString();
                    } 
                    catch (FormatException ex) 
                    {
                        APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.ERROR, "GetDBVersion() ★FormatException ex=" + ex.ToString());
                        retDBVersion = dtrGetDbVersion["MAX_DB_VERSION"].ToString();
                        APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.ERROR, "GetDBVersion() ASDB_Version=" + retDBVersion);
                    }
                } else {
                    APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.ERROR, "GetDBVersion() ★両方のDBに結果がない為エラー");
                    throw new Exception("両DB結果なしエラー");
                }
            }
            catch (SQLiteException ex)
            {
                // As in GetLayoutPattern, SQLite errors are logged twice and rethrown unchanged;
                // the no-row Exception is logged by the general catch and rethrown.
                APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.ERROR, "GetDBVersion() ★SqlException ex=" + ex.ToString());
                WriteAPLogSqlException(ex);
                throw;
            }
            catch (Exception ex)
            {
                APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.ERROR, "GetDBVersion() ★Exception ex=" + ex.ToString());
                throw;
            }
            finally
            {
                if (dtrGetDbVersion != null && !dtrGetDbVersion.IsClosed)
                {
                    dtrGetDbVersion.Close();
                    dtrGetDbVersion.Dispose();
                }
            }
            return retDBVersion;
        }
        #endregion


		#region 機器登録台数チェック
        /// <summary>
        /// ASDBの機器登録数が規定数以内かを確認する
        /// </summary>
        /// <param name="connection">ASDBConnection</param>
        /// <returns>すべて規定数以内の場合true</returns>
        private bool CheckDeviceNumber(SQLiteDBConnection connection, int maxRecorder, int maxCamera, int maxEncoder, int maxNetworkMic)
        {
            // A single reader variable is reused for four count queries, and each reader is closed
            // before the next query runs. Nothing in this method catches exceptions, so a query or
            // conversion failure propagates to the caller.
            SQLiteDataReader dtrASDB_TEMP = null;
            int recorderTotalCount = 0;
            int cameraTotalCount = 0;
            int encoderTotalCount = 0;
            // ネットワークマイク対応
            int networkMicCount = 0;

            // レコーダの登録数取得
            sqlGetRegistedRecorderCount.CommandTimeout = TIME_OUT_NUM;
            dtrASDB_TEMP = connection.ExecQuery(sqlGetRegistedRecorderCount);
            if (dtrASDB_TEMP.HasRows)
            {
                dtrASDB_TEMP.Read();
                // If the query returns no row, the count stays 0 and that check always passes.
                recorderTotalCount = Convert.ToInt32(dtrASDB_TEMP["RecorderNumber"]);
            }
            CloseSqlDataReader(dtrASDB_TEMP);

            // レコーダが規定数以上登録されていたら終了する
            if (recorderTotalCount > maxRecorder)
            {
                // The test is strictly greater-than, so a count equal to its limit passes. With
                // maxRecorder 8, 8 registered recorders continue and 9 return false at once, and
                // the camera, encoder and microphone queries are then not run.
                return false;
            }

            // カメラの登録数取得
            sqlGetRegistedCameraCount.CommandTimeout = TIME_OUT_NUM;
            dtrASDB_TEMP = connection.ExecQuery(sqlGetRegistedCameraCount);
            if (dtrASDB_TEMP.HasRows)
            {
                dtrASDB_TEMP.Read();
                cameraTotalCount = Convert.ToInt32(dtrASDB_TEMP["CameraNumber"]);
            }
            CloseSqlDataReader(dtrASDB_TEMP);

            // カメラが規定数以上登録されていたら終了する
            if (cameraTotalCount > maxCamera)
            {
                // This check is reached only if the recorder count passed; the same equal-passes
                // rule applies to cameras.
                return false;
            }

            // エンコーダの登録数取得
            sqlGetRegistedEncoderCount.CommandTimeout = TIME_OUT_NUM;
            dtrASDB_TEMP = connection.ExecQuery(sqlGetRegistedEncoderCount);
            if (dtrASDB_TEMP.HasRows)
            {
                dtrASDB_TEMP.Read();
                encoderTotalCount = Convert.ToInt32(dtrASDB_TEMP["EncoderNumber"]);
            }
            CloseSqlDataReader(dtrASDB_TEMP);

            // エンコーダが規定数以上登録されていたら終了する
            if (encoderTotalCount > maxEncoder)
            {
                // Encoders are checked only after both recorders and cameras passed.
                return false;
            }

            // ネットワークマイクの登録数取得
            sqlGetRegistedNetworkMicCount.CommandTimeout = TIME_OUT_NUM;
            dtrASDB_TEMP = connection.ExecQuery(sqlGetRegistedNetworkMicCount);
            if (dtrASDB_TEMP.HasRows)
            {
                dtrASDB_TEMP.Read();
                networkMicCount = Convert.ToInt32(dtrASDB_TEMP["NetworkMicNumber"]);
            }
            CloseSqlDataReader(dtrASDB_TEMP);

            // ネットワークマイクが規定数以上登録されていたら終了する
            if (networkMicCount > maxNetworkMic)
            {
                // The network microphone count is the last check and follows the same
                // strictly-greater rule.
                return false;
            }

            // true means all four counts were at or below their respective limits.
            return true;
        }
        #endregion

        /// <summary>
        /// ASDB TEMPの内容を差分変換する
        /// </summary>
        /// <param name="ASDB_TEMPConnection">ASDBConnection</param>
        private void ChageAsDbTemp(SQLiteDBConnection ASDB_TEMPConnection)
        {
            // One reader variable serves every step. Each step closes its reader before the next
            // command runs on the same connection.
            SQLiteDataReader dtrASDB_TEMP = null;
            // VXXXX_02削除データが多かった場合の処理変更
            List<int> equipmentIdList;

            // ES2 Lineup以外では実施しない
            if (ConstantManager.Lineup == ConstantManager.LineupValue.ES2)
            {
                // 当てて言語
                sqlChangeLanguage.CommandTimeout = TIME_OUT_NUM;
                // This block runs only for the ES2 lineup. The language command's rows are never
                // read; its reader is closed immediately.
                dtrASDB_TEMP = ASDB_TEMPConnection.ExecQuery(sqlChangeLanguage);
                CloseSqlDataReader(dtrASDB_TEMP);

                // カメラテキスト取得（ES2のみ）
                sqlGetCameraText.CommandTimeout = TIME_OUT_NUM;
                dtrASDB_TEMP = ASDB_TEMPConnection.ExecQuery(sqlGetCameraText);
                if (dtrASDB_TEMP.HasRows)
                {
                    dtrASDB_TEMP.Read();
                    // Only the first row is kept. If no row is returned, the three camera-text
                    // fields keep whatever values they held before this call.
                    _camTextDisp = dtrASDB_TEMP["CAM_TEXT_DISP"].ToString();
                    _camTextSize = dtrASDB_TEMP["CAM_TEXT_SIZE"].ToString();
                    _camTextPosition = dtrASDB_TEMP["CAM_TEXT_POSITION"].ToString();
                }
                CloseSqlDataReader(dtrASDB_TEMP);
            }

            // カメラ座標変換処理
            sqlChangeCameraCoordinates.CommandTimeout = TIME_OUT_NUM;
            // The camera-coordinate, map-coordinate, icon-status and JPEG-resolution commands run
            // in this fixed order, and none of their results are read.
            dtrASDB_TEMP = ASDB_TEMPConnection.ExecQuery(sqlChangeCameraCoordinates);
            CloseSqlDataReader(dtrASDB_TEMP);

            // マップ座標変換処理
            sqlChangeMapCoordinates.CommandTimeout = TIME_OUT_NUM;
            dtrASDB_TEMP = ASDB_TEMPConnection.ExecQuery(sqlChangeMapCoordinates);
            CloseSqlDataReader(dtrASDB_TEMP);

            // カメラアイコン状態
            sqlChangeCameraIconStatus.CommandTimeout = TIME_OUT_NUM;
            dtrASDB_TEMP =ASDB_TEMPConnection.ExecQuery(sqlChangeCameraIconStatus);
            CloseSqlDataReader(dtrASDB_TEMP);

            // HTTP画像の解像度を変換する
            sqlChangeJpegResolution.CommandTimeout = TIME_OUT_NUM;
            dtrASDB_TEMP = ASDB_TEMPConnection.ExecQuery(sqlChangeJpegResolution);
            CloseSqlDataReader(dtrASDB_TEMP);

            // 接続機器ログインIDパスワード取得
            sqlGetEquipmentLoginInfo.CommandTimeout = TIME_OUT_NUM;
            dtrASDB_TEMP = ASDB_TEMPConnection.ExecQuery(sqlGetEquipmentLoginInfo);
            if (dtrASDB_TEMP.HasRows)
            {
                dtrASDB_TEMP.Read();
                // The login id and password come from the first row only; with no row, the
                // previous field values remain.
                _equipmentLoginId = dtrASDB_TEMP["EQUIPMENT_LOG_ID"].ToString();
                _equipmentLoginPass = dtrASDB_TEMP["EQUIPMENT_LOG_PASS"].ToString();
            }
            CloseSqlDataReader(dtrASDB_TEMP);
            // 現在のレコーダに紐付いていないレコーダ、カメラ以外の選択機器情報取得
            sqlGetOtherCameraUnderRecorder.CommandTimeout = TIME_OUT_NUM;
            // Each row adds one entry to _getTargetList. The list is not cleared here, so a second
            // call appends to the entries from the first.
            dtrASDB_TEMP = ASDB_TEMPConnection.ExecQuery(sqlGetOtherCameraUnderRecorder);
            if (dtrASDB_TEMP.HasRows)
            {
                while (dtrASDB_TEMP.Read())
                {
                    RecorderCameraInfo info = new RecorderCameraInfo();
                    info.cameraCatalogName = dtrASDB_TEMP["CameraDispCatalogName"].ToString();
                    info.cameraName = dtrASDB_TEMP["CameraName"].ToString();
                    info.cameraId = dtrASDB_TEMP["CameraId"].ToString();
                    info.recorderCatalogName = dtrASDB_TEMP["EquipmentDispCatalogName"].ToString();
                    info.recorderName = dtrASDB_TEMP["EquipmentName"].ToString();
                    info.recorderId = dtrASDB_TEMP["EquipmentId"].ToString();

                    _getTargetList.Add(info);
                }
            }
            CloseSqlDataReader(dtrASDB_TEMP);
            // GET_TARGET_FLGをすべて0にする
            sqlChangeGetTarget.CommandTimeout = TIME_OUT_NUM;
            // This runs after the select above, so the rows collected for _getTargetList reflect
            // the table before this command changes it.
            dtrASDB_TEMP = ASDB_TEMPConnection.ExecQuery(sqlChangeGetTarget);
            CloseSqlDataReader(dtrASDB_TEMP);

            // 選択機器情報取得
            sqlGetOtherEquipment.CommandTimeout = TIME_OUT_NUM;
            // These rows fill _otherEquipmentList, which drives the delete loop at the end. The
            // list must therefore be filled before that loop runs.
            dtrASDB_TEMP = ASDB_TEMPConnection.ExecQuery(sqlGetOtherEquipment);
            if (dtrASDB_TEMP.HasRows)
            {
                while (dtrASDB_TEMP.Read())
                {
                    RecorderCameraInfo info = new RecorderCameraInfo();
                    info.recorderId = dtrASDB_TEMP["EquipmentId"].ToString();
                    info.recorderName = dtrASDB_TEMP["EquipmentName"].ToString();
                    info.recorderCatalogName = dtrASDB_TEMP["EquipmentDispCatalogName"].ToString();
                    info.cameraId = dtrASDB_TEMP["CameraId"].ToString();
                    info.cameraName = dtrASDB_TEMP["CameraName"].ToString();
                    info.cameraCatalogName = dtrASDB_TEMP["CameraDispCatalogName"].ToString();
                    _otherEquipmentList.Add(info);
                }
            }
            CloseSqlDataReader(dtrASDB_TEMP);

            // 選択機器グループ情報取得
            sqlGetOtherEquipmentGroup.CommandTimeout = TIME_OUT_NUM;
            // These rows fill _otherEquipmentGroupList. They carry the same equipment and camera
            // columns as the previous query plus GroupName.
            dtrASDB_TEMP = ASDB_TEMPConnection.ExecQuery(sqlGetOtherEquipmentGroup);
            if (dtrASDB_TEMP.HasRows)
            {
                while (dtrASDB_TEMP.Read())
                {
                    RecorderCameraInfo info = new RecorderCameraInfo();
                    info.recorderId = dtrASDB_TEMP["EquipmentId"].ToString();
                    info.recorderName = dtrASDB_TEMP["EquipmentName"].ToString();
                    info.recorderCatalogName = dtrASDB_TEMP["EquipmentDispCatalogName"].ToString();
                    info.cameraId = dtrASDB_TEMP["CameraId"].ToString();
                    info.cameraName = dtrASDB_TEMP["CameraName"].ToString();
                    info.cameraCatalogName = dtrASDB_TEMP["CameraDispCatalogName"].ToString();
                    info.groupName = dtrASDB_TEMP["GroupName"].ToString();
                    _otherEquipmentGroupList.Add(info);
                }
            }
            CloseSqlDataReader(dtrASDB_TEMP);

            // 選択機器マップ情報取得
            sqlGetOtherEquipmentMap.CommandTimeout = TIME_OUT_NUM;
            // These rows fill _otherEquipmentMapList and carry MapName in place of GroupName.
            dtrASDB_TEMP = ASDB_TEMPConnection.ExecQuery(sqlGetOtherEquipmentMap);
            if (dtrASDB_TEMP.HasRows)
            {
                while (dtrASDB_TEMP.Read())
                {
                    RecorderCameraInfo info = new RecorderCameraInfo();
                    info.recorderId = dtrASDB_TEMP["EquipmentId"].ToString();
                    info.recorderName = dtrASDB_TEMP["EquipmentName"].ToString();
                    info.recorderCatalogName = dtrASDB_TEMP["EquipmentDispCatalogName"].ToString();
                    info.cameraId = dtrASDB_TEMP["CameraId"].ToString();
                    info.cameraName = dtrASDB_TEMP["CameraName"].ToString();
                    info.cameraCatalogName = dtrASDB_TEMP["CameraDispCatalogName"].ToString();
                    info.mapName = dtrASDB_TEMP["MapName"].ToString();
                    _otherEquipmentMapList.Add(info);
                }
            }
            CloseSqlDataReader(dtrASDB_TEMP);

            // VXXXX_02削除データが多かった時の対応
            // 機器IDごとに1回ずつ転送機器情報を削除する
            equipmentIdList = new List<int>();
            foreach (RecorderCameraInfo data in _otherEquipmentList)
            {
                // int.Parse throws on a non-numeric recorderId, which stops the loop and leaves
                // any later ids undeleted.
                int equipmentId = int.Parse(data.recorderId);
                if (!equipmentIdList.Contains(equipmentId)) {
                    equipmentIdList.Add(equipmentId);

                    // 転送機器情報削除
                    sqlDeleteEquipment.Parameters["@EQUIPMENT_ID"].Value = equipmentId;
                    sqlDeleteEquipment.CommandTimeout = TIME_OUT_NUM;
                    ASDB_TEMPConnection.ExecCommand(sqlDeleteEquipment);
                    CloseSqlDataReader(dtrASDB_TEMP);
                }
            }
        }

        #region ASM200BACKUP対応差分作成関数
        /// <summary>
        /// ASDB TEMPの内容を差分変換する（ASM200BACKUP用）
        /// </summary>
        /// <param name="ASDB_TEMPConnection">ASDBConnection</param>
        private void ChageAsDbTempForASM200Backup(SQLiteDBConnection ASDB_TEMPConnection)
        {
            // Sequences are trimmed first and alarm logs second; each step reads its own limit
            // from ConstantManager.
            ChangeSeqence(ASDB_TEMPConnection);
            ChangeAlarmLog(ASDB_TEMPConnection);
        }

        #region シーケンス差分変換処理
        /// <summary>
        /// シーケンス差分変換処理
        /// </summary>
        /// <param name="ASDB_TEMPConnection">ASDB_TEMPコネクション</param>
        private void ChangeSeqence(SQLiteDBConnection ASDB_TEMPConnection)
        {
            SQLiteDataReader dtrASDB_TEMP = null;

            // シーケンスID
            int maxSequence = ConstantManager.Instance.GetAsInt("MaxSequence");
            // SortedList keeps the sequence ids in ascending order, so Keys[maxSequence] is the
            // first id past the allowed count. A duplicate SequenceSeq makes Add throw
            // ArgumentException.
            SortedList<int, string> sequenceList = new SortedList<int, string>();
            // シーケンス一覧を取得
            sqlGetSequence.CommandTimeout = TIME_OUT_NUM;
            dtrASDB_TEMP = ASDB_TEMPConnection.ExecQuery(sqlGetSequence);
            if (dtrASDB_TEMP.HasRows)
            {
                while (dtrASDB_TEMP.Read())
                {
                    int sequenceId = Convert.ToInt32(dtrASDB_TEMP["SequenceSeq"]);
                    string sequenceName = dtrASDB_TEMP["SequenceName"].ToString();
                    sequenceList.Add(sequenceId, sequenceName);
                }
            }
            CloseSqlDataReader(dtrASDB_TEMP);

            // シーケンスリストの件数が制限値の数を超えている場合、制限値数の次のIDからすべて削除する
            if (sequenceList.Count > maxSequence)
            {
                // Example: with maxSequence 3 and ids 2, 5, 7, 9, 11, Keys[3] is 9, so the delete
                // command receives 9. If the count is at or below maxSequence, nothing is deleted.
                int sequenceId = sequenceList.Keys[maxSequence];
                sqlDeleteSequence.Parameters["@SEQUENCE_ID"].Value = sequenceId;
                sqlDeleteSequence.CommandTimeout = TIME_OUT_NUM;
                ASDB_TEMPConnection.ExecCommand(sqlDeleteSequence);
                CloseSqlDataReader(dtrASDB_TEMP);
                // This loop only logs the entries from index maxSequence to the end, here ids 9
                // and 11. It runs after the delete has executed.
                for (int i = maxSequence; i < sequenceList.Count; i++)
                {
                    APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.DEBUG, "ChageAsDbTempForASM200Backup() シーケンス削除 シーケンスID=" + sequenceList.Keys[i]
                        + ", シーケンス名=" + sequenceList.Values[i]);
                }
            }
        }
        #endregion


        #region アラーム差分変換処理
        /// <summary>
        /// アラーム差分変換処理
        /// </summary>
        /// <param name="ASDB_TEMPConnection">ASDB_TEMPコネクション</param>
        private void ChangeAlarmLog(SQLiteDBConnection ASDB_TEMPConnection)
        {
            SQLiteDataReader dtrASDB_TEMP = null;

            int maxAlarmLog = ConstantManager.Instance.GetAsInt("MaxAlarmLog");
            int afterDelAlarmLog = ConstantManager.Instance.GetAsInt("AfterDelAlarmLog");
            // With no row, the count stays 0, so the delete runs only if MaxAlarmLog is 0 or less.
            int alarmLogCount = 0;

            // アラームログの件数を取得
            sqlGetAlarmLogCount.CommandTimeout = TIME_OUT_NUM;
            // Only the first row's COUNT is used; the break leaves the loop after one Read.
            dtrASDB_TEMP = ASDB_TEMPConnection.ExecQuery(sqlGetAlarmLogCount);
            if (dtrASDB_TEMP.HasRows)
            {
                while (dtrASDB_TEMP.Read())
                {
                    // アラームログの件数の最大値は最大件数-1なので、Global値以上の時に
                    // 削除対象にする
                    alarmLogCount = Convert.ToInt32(dtrASDB_TEMP["COUNT"]);
                    break;
                }
            }
            CloseSqlDataReader(dtrASDB_TEMP);

            // アラームログの件数が制限値の数を超えている場合、
            // 最新のアラームログが設定数になるように削除する
            if (alarmLogCount >= maxAlarmLog)
            {
                // 最新の指定数のみDB（新）にインサートして、それ以外は削除する　アラームログIDは1～
                sqlDeleteAlarmLog.Parameters["@REMAIN_COUNT"].Value = afterDelAlarmLog;
                // Deletion starts at greater-or-equal. For example, with MaxAlarmLog 1000 and
                // AfterDelAlarmLog 900, a count of 1000 runs the delete with @REMAIN_COUNT 900,
                // and a count of 999 runs nothing.
                sqlDeleteAlarmLog.CommandTimeout = TIME_OUT_NUM;
                ASDB_TEMPConnection.ExecCommand(sqlDeleteAlarmLog);
                CloseSqlDataReader(dtrASDB_TEMP);

            }
        }
        #endregion
        #endregion

        #region dispose
        /// <summary>
        /// dispose
        /// </summary>
        /// <param name="sqlASDB_TEMPDataReader">SQLDATAREADER</param>
        private void CloseSqlDataReader(SQLiteDataReader sqlASDB_TEMPDataReader)
        {
            // The helper accepts null and skips readers that are already closed, so calling it
            // twice on the same reader does nothing the second time.
            if (sqlASDB_TEMPDataReader != null && !sqlASDB_TEMPDataReader.IsClosed)
            {
                sqlASDB_TEMPDataReader.Close();
                sqlASDB_TEMPDataReader.Dispose();
            }
        }
        #endregion
    }
}
