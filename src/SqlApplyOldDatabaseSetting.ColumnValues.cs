/*
 * Helpers for restoring settings from an older equipment database. They write camera rows through
 * prepared SQLite commands kept in instance fields, read and delete a stored DB_VERSION value, and
 * edit single-row INSERT text. The text helpers take a comma-separated header row and a matching
 * value row, split the values with a quote-aware pattern, and locate a value by the header
 * position of its column name. They then return that value, compare it, or rebuild an INSERT with
 * one value replaced. The command fields are shared, so each call overwrites the parameter values
 * left by the previous one.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Data.SQLite;
using System.Data;
using Lorvolin.Bus.Asx.FW.APLogLib;
using Lorvolin.Bus.Asx.FW.DBConnectionLib;
using Lorvolin.Bus.Asx.FW.Common.Utility;
using Lorvolin.Bus.Asx.Logic.DataModel;
using Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel;
using Lorvolin.Bus.Asx.FW.Common;
using Lorvolin.Bus.Asx.FW.Equipments;
using Lorvolin.Bus.Asx.Logic.Utility;
using Lorvolin.Bus.Asx.Logic.Operation;
using Lorvolin.Bus.Asx.Logic.Setting.IF;
using Lorvolin.Bus.Asx.FW.Common.ExceptionLib;

namespace Lorvolin.Bus.Asx.Logic.Setting
{
    /// <summary>
    /// 機器データベース更新クラス
    /// </summary>
    /// <remarks>
    /// App.configの接続文字列を過去の機器データベース情報で作成する為に作成
    /// </remarks>
    public partial class SqlApplyOldDatabaseSetting : System.ComponentModel.Component
    {
        /// <summary>
        /// 魚眼カメラ更新処理
        /// </summary>
        private void UpdateFishEyeCamera(List<CameraModel> recCamInfoList, List<CameraModel> indCamInfoListForChOne, List<CameraModel> indCamInfoList, SQLiteDBConnection dbConnect)
        {
            // Each recording camera updates its own row, keyed by CAMERA_ID, and only the
            // parameters listed below are written. An empty list runs nothing.
            if (recCamInfoList.Count != 0)
            {
                foreach (CameraModel cameraInfo in recCamInfoList)
                {
                    // SQLiteCommand is a reference type, so this local is the shared field itself.
                    // Parameter values set here stay on the field after the method returns.
                    SQLiteCommand sqlUpdateRecCamInfo2 = this.sqlUpdateRecCamInfo;
                    sqlUpdateRecCamInfo2.Parameters["@CAMERA_ID"].Value = cameraInfo.CameraId;
                    sqlUpdateRecCamInfo2.Parameters["@CATALOG_NAME"].Value = cameraInfo.CatalogName;
                    sqlUpdateRecCamInfo2.Parameters["@ENC_CHANNEL_ID"].Value = cameraInfo.EncChannelId;
                    sqlUpdateRecCamInfo2.Parameters["@PAN_TILT_TYPE"].Value = cameraInfo.PanTiltType;
                    sqlUpdateRecCamInfo2.Parameters["@FOUR_STREAM_MODE"].Value = cameraInfo.FourStreamMode;
                    sqlUpdateRecCamInfo2.Parameters["@FTP_PORT_NO"].Value = cameraInfo.FtpPortNo;
                    sqlUpdateRecCamInfo2.Parameters["@RESOLUTION_TYPE"].Value = cameraInfo.ResolutionType;
                    sqlUpdateRecCamInfo2.Parameters["@FRAME_RATE"].Value = cameraInfo.FrameRate;
                    sqlUpdateRecCamInfo2.Parameters["@STREAM_TYPE"].Value = cameraInfo.StreamType;
                    sqlUpdateRecCamInfo2.Parameters["@INTERNET_MODE"].Value = cameraInfo.InternetModeType;
                    dbConnect.ExecCommand(sqlUpdateRecCamInfo2, 0, 1000);
                }
            }
            // The gate tests indCamInfoList, but both loops below sit inside it. The channel-one
            // updates therefore run only when indCamInfoList has entries, even if
            // indCamInfoListForChOne is not empty.
            if (indCamInfoList.Count != 0)
            {
                // For each channel-one camera, its camera row is updated first and then its
                // equipment row, keyed by EquipmentId. Both rows end up holding the same catalog
                // name and four-stream mode.
                foreach (CameraModel cameraModel in indCamInfoListForChOne)
                {
                    SQLiteCommand sqlUpdateIndCamInfo2 = this.sqlUpdateIndCamInfo;
                    sqlUpdateIndCamInfo2.Parameters["@CAMERA_ID"].Value = cameraModel.CameraId;
                    sqlUpdateIndCamInfo2.Parameters["@CATALOG_NAME"].Value = cameraModel.CatalogName;
                    sqlUpdateIndCamInfo2.Parameters["@ENC_CHANNEL_ID"].Value = cameraModel.EncChannelId;
                    sqlUpdateIndCamInfo2.Parameters["@PAN_TILT_TYPE"].Value = cameraModel.PanTiltType;
                    sqlUpdateIndCamInfo2.Parameters["@FOUR_STREAM_MODE"].Value = cameraModel.FourStreamMode;
                    sqlUpdateIndCamInfo2.Parameters["@FOUR_STREAM_CHANNEL_NAME"].Value = cameraModel.FourStreamChName;
                    dbConnect.ExecCommand(sqlUpdateIndCamInfo2, 0, 1000);
                    SQLiteCommand sqlUpdaetEquipInfo2 = this.sqlUpdaetEquipInfo;
                    sqlUpdaetEquipInfo2.Parameters["@EQUIPMENT_ID"].Value = cameraModel.EquipmentId;
                    sqlUpdaetEquipInfo2.Parameters["@CATALOG_NAME"].Value = cameraModel.CatalogName;
                    sqlUpdaetEquipInfo2.Parameters["@FOUR_STREAM_MODE"].Value = cameraModel.FourStreamMode;
                    dbConnect.ExecCommand(sqlUpdaetEquipInfo2, 0, 1000);
                }
                // Every camera in indCamInfoList is inserted as a full row after the updates
                // above. All columns are written, including login id, password, IP address and
                // ports.
                foreach (CameraModel cameraInfo2 in indCamInfoList)
                {
                    SQLiteCommand sqlInsertCamera2 = this.sqlInsertCamera;
                    sqlInsertCamera2.Parameters["@CAMERA_ID"].Value = cameraInfo2.CameraId;
                    sqlInsertCamera2.Parameters["@CAMERA_NAME"].Value = cameraInfo2.CameraName;
                    sqlInsertCamera2.Parameters["@CHANNEL_ID"].Value = cameraInfo2.ChannelId;
                    sqlInsertCamera2.Parameters["@EQUIPMENT_ID"].Value = cameraInfo2.EquipmentId;
                    sqlInsertCamera2.Parameters["@CATALOG_NAME"].Value = cameraInfo2.CatalogName;
                    sqlInsertCamera2.Parameters["@DISP_CATALOG_NAME"].Value = cameraInfo2.DispCatalogName;
                    sqlInsertCamera2.Parameters["@ENC_CHANNEL_ID"].Value = cameraInfo2.EncChannelId;
                    sqlInsertCamera2.Parameters["@VERSION_NO"].Value = cameraInfo2.VersionNo;
                    sqlInsertCamera2.Parameters["@CAMERA_LOG_ID"].Value = cameraInfo2.CameraLogId;
                    sqlInsertCamera2.Parameters["@CAMERA_LOG_PASS"].Value = cameraInfo2.CameraLogPass;
                    sqlInsertCamera2.Parameters["@IP_ADDRESS"].Value = cameraInfo2.IPAddress;
                    sqlInsertCamera2.Parameters["@HTTP_PORT_NO"].Value = cameraInfo2.HttpPortNo;
                    sqlInsertCamera2.Parameters["@FTP_PORT_NO"].Value = cameraInfo2.FtpPortNo;
                    sqlInsertCamera2.Parameters["@GET_TARGET"].Value = cameraInfo2.GetTarget;
                    sqlInsertCamera2.Parameters["@PAN_TILT_TYPE"].Value = cameraInfo2.PanTiltType;
                    sqlInsertCamera2.Parameters["@TIME_ZONE"].Value = cameraInfo2.TimeZone;
                    sqlInsertCamera2.Parameters["@RESOLUTION_TYPE"].Value = cameraInfo2.ResolutionType;
                    sqlInsertCamera2.Parameters["@FRAME_RATE"].Value = cameraInfo2.FrameRate;
                    sqlInsertCamera2.Parameters["@COMPRESS_TYPE"].Value = cameraInfo2.CompressType;
                    sqlInsertCamera2.Parameters["@AUDIO_BIT_RATE"].Value = cameraInfo2.AudioBitrate;
                    sqlInsertCamera2.Parameters["@AUDIO_INTERVAL"].Value = cameraInfo2.AudionInterval;
                    sqlInsertCamera2.Parameters["@STREAM_TYPE"].Value = cameraInfo2.StreamType;
                    sqlInsertCamera2.Parameters["@INTERNET_MODE_TYPE"].Value = cameraInfo2.InternetModeType;
                    sqlInsertCamera2.Parameters["@AUTO_TRACKING"].Value = cameraInfo2.AutoTracking;
                    sqlInsertCamera2.Parameters["@FOUR_STREAM_MODE"].Value = cameraInfo2.FourStreamMode;
                    sqlInsertCamera2.Parameters["@FOUR_STREAM_CHANNEL_NAME"].Value = cameraInfo2.FourStreamChName;
                    sqlInsertCamera2.Parameters["@MIKAMI"].Value = cameraInfo2.Mikami;
                    sqlInsertCamera2.Parameters["@ALLOC_ID"].Value = cameraInfo2.AllocID;
                    sqlInsertCamera2.Parameters["@Authentication"].Value = cameraInfo2.Authentication;
                    dbConnect.ExecCommand(sqlInsertCamera2, 0, 1000);
                }
            }
        }

        /// <summary>
        /// ビデオアナリシスの指定範囲情報を削除する
        /// </summary>
        /// <param name="connection">SQLite用データベースコネクション</param>
        /// <remarks>
        /// ASX4-10705 魚眼対応
        /// </remarks>
        public void DeleteCroppingInfo(SQLiteDBConnection connection)
        {
            // The null check comes before any command is touched, so a missing connection fails
            // with ArgumentNullException rather than inside ExecCommand.
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            // The prepared delete runs exactly as configured in the field. No parameters are set
            // here, so its scope is whatever that command text selects.
            connection.ExecCommand(this.sqlDeleteCroppingInfo, 0, 1000);
        }

        /// <summary>
        /// ビデオアナリシス指定範囲エンコード解像度情報を削除する
        /// </summary>
        /// <param name="connection">SQLite用データベースコネクション</param>
        /// <remarks>
        /// ASX4-10705 魚眼対応
        /// </remarks>
        public void DeleteCroppingResolutionInfo(SQLiteDBConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            // Same pattern as DeleteCroppingInfo: it validates the connection, then executes the
            // prepared field command with no parameters of its own.
            connection.ExecCommand(this.sqlDeleteCroppingResolutionInfo, 0, 1000);
        }

        /// <summary>
        /// SQL Serverのバージョンをチェックする
        /// </summary>
        /// <returns>物理DBへの復旧が可能かを返す(true：物理DBへの復旧が可能である,false：物理DBへの復旧が可能ではない)</returns>
        private bool CheckSqlServerVersion()
        {
            APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Trace, "CheckSqlServerVersion()");

            // Both values are arrays of version parts. When either is null, the comparison below
            // is skipped entirely.
            string[] currentSQLServerVersion = CapabilityInfoManager.SQLServerVersion;
            string[] backupFileSQLServerVersion = CapabilityInfoManager.SQLServerVersionBackup;

            string sqlServerVersion = null;
            string backupSqlServerVersion = null;
            bool isSucceeded = true;

            // If either array is missing, isSucceeded stays true, so a missing version counts as
            // compatible.
            if (currentSQLServerVersion != null && backupFileSQLServerVersion != null)
            {
                // Only the first two parts are joined, without a separator. For example, current
                // {"13","0","5026"} and backup {"13","0","4001"} both give "130" and match, so
                // differences in later parts are ignored.
                for (int i = 0; i < 2; i++)
                {
                    // An index is used only when both arrays reach it. With lengths 1 and 3, just
                    // the first part of each is compared.
                    if (i < currentSQLServerVersion.Length && i < backupFileSQLServerVersion.Length)
                    {
                        // Appending to a null string in C# treats null as empty, so the first +=
                        // yields just the part, e.g. null + "13" = "13".
                        sqlServerVersion += currentSQLServerVersion[i];
                        backupSqlServerVersion += backupFileSQLServerVersion[i];
                    }
                }

                // string.Compare treats two nulls as equal. When both arrays are empty, both
                // strings stay null and the check passes.
                if (string.Compare(sqlServerVersion, backupSqlServerVersion) != 0)
                {
                    APLog.Print(
                        "SqlApplyOldDatabaseSetting",
                        APLog.LogLevel.Trace,
                        "CheckSqlServerVersion() SQLServerバージョンエラー");
                    APLog.Print(
                        "SqlApplyOldDatabaseSetting",
                        APLog.LogLevel.Trace,
                        "CheckSqlServerVersion() SQLServerバージョン=" + sqlServerVersion);
                    APLog.Print(
                        "SqlApplyOldDatabaseSetting",
                        APLog.LogLevel.Trace,
                        "CheckSqlServerVersion() SQLServerバージョン(バックアップファイル)=" + backupSqlServerVersion);
                    // A mismatch is logged with both joined values before false is returned, so
                    // the trace shows which versions differed.
                    isSucceeded = false;
                }
            }
            return isSucceeded;
        }

        /// <summary>
        /// Splits a row of values at its commas. A comma inside a quoted text value, e.g. 'a,b',
        /// does not separate: it is followed by an odd number of quotes, since the quotes within a
        /// value are doubled.
        /// </summary>
        /// <param name="tableData">値行</param>
        private static string[] SplitValues(string tableData)
        {
            // Example: "1,'a,b',N'x'" splits into "1", "'a,b'" and "N'x'". The parts keep their
            // quotes and N prefix, and empty fields between commas are kept as empty strings.
            return Regex.Split(tableData, ",(?=(?:[^']*'[^']*')*[^']*$)");
        }

        /// <summary>
        /// Boolを示すカラムのデータを数値に変換する
        /// </summary>
        /// <param name="tableName">テーブル名</param>
        /// <param name="columnName">カラム名</param>
        /// <param name="tableData">値行</param>
        /// <param name="columnData">ヘッダ行</param>
        /// <param name="addColumnValue">追加する値
        /// </param>
        /// <remarks>
        /// 変換処理をしなかった場合、null</br>
        /// 変換処理をした場合、INSERT文文字列</br>
        /// </remarks>
        private string ConvertBoolToInt(string tableName, string columnName, string tableData, string columnData, string addColumnValue)
        {
            string[] separator = { "," };
            // The header is split on every comma with no quote handling, so column names must not
            // contain commas. The index of a name is the index of its value in the value row.
            string[] columnArray = columnData.Split(separator, StringSplitOptions.None);
            string[] valueArray = SplitValues(tableData);

            // Array.IndexOf needs an exact, case-sensitive match and returns -1 when the column is
            // absent. The check below turns that case into a null result.
            int valueIndex = Array.IndexOf(columnArray, columnName);

            // カラム数、値の数が正しい場合
            if (valueIndex >= 0 && valueArray.Length > valueIndex)
            {

                // １，０に項目を変更する
                Regex rep = new Regex("^N?'|'$");
                // The pattern strips a leading ' or N' and a trailing ', e.g. "N'True'" becomes
                // "True". Boolean.TryParse ignores case, so "'false'" also parses, while "1" or
                // "'yes'" fail and the method returns null.
                string convertedValue = rep.Replace(valueArray[valueIndex], "");
                bool isParsed = false;
                if (Boolean.TryParse(convertedValue, out isParsed))
                {
                    // Convert.ToInt32 maps true to 1 and false to 0. That digit replaces the
                    // quoted text at the same position in the value array.
                    int bitValue = Convert.ToInt32(isParsed);
                    valueArray[valueIndex] = bitValue.ToString();
                    // 文字列結合
                    convertedValue = String.Join(separator[0], valueArray);
                    // addColumnValue is appended straight after the values with no separator, so
                    // callers must include their own leading comma. TrimEnd removes every trailing
                    // comma, e.g. "1,0,," becomes "1,0".
                    return "INSERT INTO " + tableName + " (" + columnData + ") VALUES (" + convertedValue.TrimEnd(',') + addColumnValue + ")";
                }
            }

            return null;
        }

        /// <summary>
        /// Sqlの挿入文から挿入する値を取得する
        /// </summary>
        /// <param name="sqlString">insert文の文字列</param>
        /// <returns>値文字列</returns>
        private string GetTableValue(string sqlString)
        {
            string tableValue = ") VALUES (";
            // The text after the first ") VALUES (" is taken and its last character, the closing
            // parenthesis, is dropped. For example, "INSERT INTO T (A,B) VALUES (1,'x')" gives
            // "1,'x'".
            string returnString = sqlString.Substring(sqlString.IndexOf(tableValue) + tableValue.Length);
            returnString = returnString.Remove(returnString.Length - 1);
            return returnString;
        }

        /// <summary>
        /// 指定したカラムの値を取得する
        /// </summary>
        /// <param name="tableName">テーブル名</param>
        /// <param name="columnName">カラム名</param>
        /// <param name="tableData">値行</param>
        /// <param name="columnData">ヘッダ行</param>
        private string GetTableValue(string tableName, string columnName, string tableData, string columnData)
        {
            string[] separator = { "," };
            string[] columnArray = columnData.Split(separator, StringSplitOptions.None);
            string[] valueArray = SplitValues(tableData);

            int valueIndex = Array.IndexOf(columnArray, columnName);

            // カラム数、値の数が正しい場合
            if (valueIndex >= 0 && valueArray.Length > valueIndex)
            {
                // The value is returned as split, with quotes kept, e.g. "N'abc'" rather than
                // "abc".
                return valueArray[valueIndex];
            }
            // This overload returns an empty string for a missing column or a short row, while
            // GetColumnValue and ConvertInsertValue return null in the same case.
            return string.Empty;
        }

        /// <summary>
        /// 指定したカラムの値を確認する
        /// </summary>
        /// <param name="tableName">テーブル名</param>
        /// <param name="columnName">カラム名</param>
        /// <param name="tableData">値行</param>
        /// <param name="columnData">ヘッダ行</param>
        /// <param name="checkValue">確認する値</param>
        private bool CheckValue(string tableName, string columnName, string tableData, string columnData, string checkValue)
        {
            string[] separator = { "," };
            string[] columnArray = columnData.Split(separator, StringSplitOptions.None);
            string[] valueArray = SplitValues(tableData);

            int valueIndex = Array.IndexOf(columnArray, columnName);

            // カラム数、値の数が正しい場合
            if (valueIndex >= 0 && valueArray.Length > valueIndex)
            {
                // The comparison is ordinal and runs on the raw split text. checkValue must
                // therefore carry the same quoting, e.g. "'1'" matches a stored '1' but "1" does
                // not.
                if (checkValue == valueArray[valueIndex])
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// 指定したカラムの値を置き換えたINSERT文を取得する
        /// </summary>
        /// <param name="tableName">テーブル名</param>
        /// <param name="columnName">カラム名</param>
        /// <param name="tableData">値行</param>
        /// <param name="columnData">ヘッダ行</param>
        /// <param name="convertedValue">変換後の文字列</param>
        private string ConvertInsertValue(string tableName, string columnName, string tableData, string columnData, string convertedValue)
        {
            string[] separator = { "," };
            string[] columnArray = columnData.Split(separator, StringSplitOptions.None);
            string[] valueArray = SplitValues(tableData);

            int valueIndex = Array.IndexOf(columnArray, columnName);

            // カラム数、値の数が正しい場合
            if (valueIndex >= 0 && valueArray.Length > valueIndex)
            {
                Regex rep = new Regex("^(N')|'$");
                string targetValue = rep.Replace(valueArray[valueIndex], "");
                // convertedValue is placed verbatim, so the caller supplies any quotes or N prefix
                // it needs.
                valueArray[valueIndex] = convertedValue;

                // 文字列結合
                string targetString = String.Join(separator[0], valueArray);
                // Unlike ConvertBoolToInt, nothing is appended after the values. Trailing commas
                // are trimmed the same way, and null is returned when the column is missing.
                return "INSERT INTO " + tableName + " (" + columnData + ") VALUES (" + targetString.TrimEnd(',') + ")";
            }

            return null;
        }

        /// <summary>
        /// 指定したカラムの値を取得する
        /// </summary>
        /// <param name="columnName">カラム名</param>
        /// <param name="tableData">値行</param>
        /// <param name="columnData">ヘッダ行</param>
        private string GetColumnValue(string columnName, string tableData, string columnData)
        {
            string[] separator = { "," };
            string[] columnArray = columnData.Split(separator, StringSplitOptions.None);
            string[] valueArray = SplitValues(tableData);

            int valueIndex = Array.IndexOf(columnArray, columnName);

            // カラム数、値の数が正しい場合
            if (valueIndex >= 0 && valueArray.Length > valueIndex)
            {
                Regex rep = new Regex("^(N')|'$");
                string targetValue = rep.Replace(valueArray[valueIndex], "");
                // The returned value still has its quotes and N prefix, e.g. "N'abc'". Null is
                // returned when the column is missing or the row is too short.
                return valueArray[valueIndex];
            }

            return null;
        }

        #region ASM300 Lite版のDB_VERSION取得

        /// <summary>
        /// ASM300Lite版のDB_VERSION情報を取得
        /// </summary>
        /// <param name="connection">SQLite用データベースコネクション</param>
        /// <param name="backupDbVersion">バックアップファイル自体のDB_VERSION</param>
        private void GetASM300LiteVerInfo(SQLiteDBConnection connection, out string backupDbVersion)
        {
            APLog.Print("TRACE", APLog.LogLevel.Trace, "SqlMaintenance.GetASM300LiteVerInfo()");

            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            SQLiteDataReader reader = null;
            // The out value starts as an empty string. It stays empty when the query returns no
            // rows or every row is null in its first column.
            backupDbVersion = "";
            try
            {
                SQLiteCommand command = this.sqlGetASM300LiteVersionInfo;
                reader = connection.ExecQuery(command, 0, 1000);

                //SQLite DBから取得したDB_VERSIONを変数に格納
                if (reader.HasRows)
                {
                    // Every row is read and each non-null one overwrites the result, so the last
                    // such row wins.
                    while (reader.Read())
                    {
                        // The null test uses ordinal 0 while the value is read by the name
                        // DB_VERSION. Converting through Int32 normalises the text, so a stored 7
                        // or "7" both become "7".
                        if (!reader.IsDBNull(0))
                        {
                            backupDbVersion = Convert.ToInt32(reader["DB_VERSION"]).ToString();
                        }
                    }
                }
            }
            catch (SQLiteException exc)
            {
                // SQLite errors are logged with their message and then rethrown with throw, which
                // keeps the original stack trace.
                StringBuilder logMessage = new StringBuilder();
                logMessage.Append(exc.Message);
                APLog.Print(
                    "SQLTRACE",
                    APLog.LogLevel.Error,
                    logMessage.ToString());

                throw;
            }
            catch
            {
                // Any other exception is rethrown unchanged without being logged.
                throw;
            }
            finally
            {
                // The reader is closed here whether or not an exception occurred. The check skips
                // a reader that was never created or is already closed.
                if (reader != null && !reader.IsClosed)
                {
                    reader.Close();
                }
            }
        }
        #endregion

        /// <summary>
        /// ASM300Lite版のDB_VERSION情報を削除
        /// </summary>
        /// <param name="connection">SQLite用データベースコネクション</param>
        private void delASM300LiteVerInfo(SQLiteDBConnection connection)
        {
            APLog.Print("TRACE", APLog.LogLevel.Trace, "SqlMaintenance.delASM300LiteVerInfo()");

            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            try
            {
                SQLiteCommand command = this.sqlDelASM300LiteVersionInfo;

                // The prepared delete field command runs with no parameters. Failures propagate to
                // the caller after the logging below.
                connection.ExecCommand(command, 0, 1000);
            }
            catch (SQLiteException exc)
            {
                StringBuilder logMessage = new StringBuilder();
                logMessage.Append(exc.Message);
                APLog.Print(
                    "SQLTRACE",
                    APLog.LogLevel.Error,
                    logMessage.ToString());

                // Rethrowing leaves the deletion's failure to the caller. Nothing here rolls back
                // or retries.
                throw;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            // The container of components is disposed only on an explicit Dispose, not during
            // finalization, where disposing is false.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base call always runs, so Component's own cleanup happens on both paths.
            base.Dispose(disposing);
        }
    }
}
