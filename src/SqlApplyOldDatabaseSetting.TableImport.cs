/*
 * Rebuilds the tables named in _arrayNewTableName from an older database. DeleteTableData empties
 * them and resets their SQLite AUTOINCREMENT counters. TableDataImport replays the dump file at
 * _dumpFilePath into connection, one line per statement, then copies map and camera icon blobs
 * from the backup read through tempConnection and adds default rows taken from
 * _dicTableScchemeAddDataRows. AddDefaultNewRows handles every listed table except T_MGROUP_PART,
 * T_MSEQUENCE_PART and T_MMAP_PART; PreAddDefaultNewRows handles those three and can add one row
 * per backup user beyond the first. Failures are logged through APLog and rethrown, except
 * constraint violations on default-row inserts, which are only logged.
 */
using System;
using System.IO;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using Lorvolin.Bus.Asx.FW.APLogLib;
using Lorvolin.Bus.Asx.FW.DBConnectionLib;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Lorvolin.Bus.Asx.Logic.Setting
{
    public partial class SqlApplyOldDatabaseSetting : System.ComponentModel.Component
    {
        /// <summary>
        /// DB削除
        /// </summary>
        /// <param name="connection">SQLiteDBConnectionのインスタンス</param>
        /// <exception cref="System.ArgumentNullException">conecctionがnull参照です</exception>
        /// <exception cref="SQLiteException">SQLiteクエリの実行時にエラーが発生しました</exception>     
        /// <exception cref="Exception">一般Exceptionです</exception>
        private void DeleteTableData(SQLiteDBConnection connection)
        {
            APLog.Print(nameof(SqlApplyOldDatabaseSetting), APLog.LogLevel.D_LEVEL, "DeleteTableData()");

            //パラメタの妥当性チェック
            if (null == connection)
            {
                // Checked before any command is built, so a null connection fails with no table
                // touched.
                throw new ArgumentNullException("connection");
            }

            // One command object is reused for both statements of every table; only its text
            // changes between executions.
            SQLiteCommand sqlQuery = new SQLiteCommand();

            // Declared outside the try so the finally block can close a reader that an exception
            // left open between ExecQuery and Close.
            SQLiteDataReader sr = null;

            try
            {

                // Tables are emptied in array order; a failure on one table stops the loop, so
                // later tables are not reached.
                for (int count = 0; count < this._arrayNewTableName.Length; count++)
                {
                    //テーブルデータ削除
                    sqlQuery.CommandText = "DELETE FROM " + this._arrayNewTableName[count];
                    // This method uses TIME_OUT_NUM_MAX for both of its statements, where the
                    // other methods here use TIME_OUT_NUM.
                    sqlQuery.CommandTimeout = TIME_OUT_NUM_MAX;

                    // DELETE returns no rows, so the reader is only closed and disposed to release
                    // the statement before the next command runs.
                    sr = connection.ExecQuery(sqlQuery);
                    sr.Close();
                    sr.Dispose();
                    //テーブルの連番を"1"に戻す
                    sqlQuery.CommandText = "DELETE FROM sqlite_sequence WHERE name='" + this._arrayNewTableName[count].Replace("'", "''") + "'";
                    sqlQuery.CommandTimeout = TIME_OUT_NUM_MAX;

                    // Removing the table's row from sqlite_sequence makes SQLite start
                    // AUTOINCREMENT ids from 1 again. The name sits inside a string literal, so
                    // each single quote is doubled; for example, a name A'B is matched as 'A''B'.
                    // A table without AUTOINCREMENT has no row there, and nothing is deleted.
                    sr = connection.ExecQuery(sqlQuery);
                    sr.Close();
                    sr.Dispose();

                }

            }
            catch (SQLiteException sqlEx)
            {
                // SQLite errors are logged twice, here and in WriteAPLogSqlException, and the bare
                // throw then rethrows them with the original stack trace.
                APLog.Print(nameof(SqlApplyOldDatabaseSetting), APLog.LogLevel.D_LEVEL, "DeleteTableData() ★SqlException ex=" + sqlEx.ToString());

                WriteAPLogSqlException(sqlEx);

                throw;
            }
            catch (Exception ex)
            {
                // This handler must follow the SQLiteException one because it catches the base
                // type; any other failure is logged and rethrown unchanged.
                APLog.Print(nameof(SqlApplyOldDatabaseSetting), APLog.LogLevel.D_LEVEL, "DeleteTableData() ★Exception ex=" + ex.ToString());

                throw;
            }
            finally
            {
                // The reader is only still open here when an exception struck between ExecQuery
                // and Close; on the normal path it is already closed.
                if (sr != null && !sr.IsClosed)
                {
                    sr.Close();
                    sr.Dispose();
                }
            }
        }

        /// <summary>
        /// バックアップファイルから復旧
        /// </summary>
        /// <param name="tempConnection">SQLiteDBConnectionのインスタンス</param>
        /// <param name="connection">SQLiteDBConnectionのインスタンス</param>
        /// <param name="defaultLayoutPattern">キー：レイアウトシーケンス値、バリュー：画面分割数</param>
        /// <exception cref="System.ArgumentNullException">conecctionがnull参照です</exception>
        /// <exception cref="SQLiteException">SQLiteクエリの実行時にエラーが発生しました</exception>     
        /// <exception cref="Exception">一般Exceptionです</exception>
        private void TableDataImport(SQLiteDBConnection tempConnection, SQLiteDBConnection connection, Dictionary<int, int> defaultLayoutPattern)
        {
            // The steps run in a fixed order: the dump is replayed into connection first, then map
            // and camera icon images are copied from tempConnection, then default rows are added.
            // AddDefaultNewRows looks for rows already in connection, so running it before the
            // replay would judge defaults against tables that do not yet hold the imported data.
            APLog.Print(nameof(SqlApplyOldDatabaseSetting), APLog.LogLevel.D_LEVEL, "TableDataImport()");

            //パラメタの妥当性チェック
            if (null == connection)
            {
                throw new ArgumentNullException("connection");
            }
            // connection is checked first, so when both arguments are null the exception names
            // connection.
            if (null == tempConnection)
            {
                throw new ArgumentNullException("tempConnection");
            }

            // The outer handlers cover opening the file and the three follow-up calls. A failure
            // in the read loop is logged by the inner handlers and logged again here as it passes
            // out.
            try
            {
                //ファイルを開く
                StreamReader file = new StreamReader(this._dumpFilePath, System.Text.Encoding.UTF8);
                // If opening the file fails, the StreamReader constructor throws before the inner
                // try begins, so no Close is needed and the outer handlers log the error.
                string readLine = null;

                try
                {
                    // One command is reused for every line of the dump, and its text is replaced
                    // each time.
                    SQLiteCommand sqlQuery = new SQLiteCommand();
                    sqlQuery.CommandTimeout = TIME_OUT_NUM;
                    // The dump is read as UTF-8, and each line is executed as one complete SQL
                    // statement, so a statement spread over several lines would be sent in
                    // separate pieces.
                    while ((readLine = file.ReadLine()) != null)
                    {
                        sqlQuery.CommandText = readLine;

                        //クエリを実行
                        SQLiteDataReader sr = connection.ExecQuery(sqlQuery);
                        // Each reader is closed before the next line runs; a failing line stops
                        // the loop, and later lines are not executed.
                        sr.Close();
                        sr.Dispose();
                    }
                }
                catch (SQLiteException sqlEx)
                {
                    APLog.Print(nameof(SqlApplyOldDatabaseSetting), APLog.LogLevel.D_LEVEL, "TableDataImport() ★SqlException ex=" + sqlEx.ToString());

                    WriteAPLogSqlException(sqlEx);

                    throw;
                }
                catch (Exception ex)
                {
                    APLog.Print(nameof(SqlApplyOldDatabaseSetting), APLog.LogLevel.D_LEVEL, "TableDataImport() ★Exception ex=" + ex.ToString());

                    throw;
                }
                finally
                {
                    //ファイルを閉じる
                    file.Close();
                }

                //マップ画像の更新処理
                this.UpdateMapImage(tempConnection, connection);
                //カメラアイコンの更新処理
                this.UpdateCameraIconImage(tempConnection, connection);

                //V1.00.00.05→V1.00.00.06更新分として追加の列にデフォルトの行情報を追加
                this.AddDefaultNewRows(tempConnection, connection, defaultLayoutPattern);
            }
            catch (SQLiteException sqlEx)
            {
                APLog.Print(nameof(SqlApplyOldDatabaseSetting), APLog.LogLevel.D_LEVEL, "TableDataImport() ★SqlException ex=" + sqlEx.ToString());

                WriteAPLogSqlException(sqlEx);

                throw;
            }
            catch (Exception ex)
            {
                APLog.Print(nameof(SqlApplyOldDatabaseSetting), APLog.LogLevel.D_LEVEL, "TableDataImport() ★Exception ex=" + ex.ToString());

                throw;
            }
        }

        /// <summary>
        /// MapImageのUpdate処理
        /// </summary>
        /// <param name="tempConnection">SQLiteDBConnectionのインスタンス</param>
        /// <param name="connection">SQLiteDBConnectionのインスタンス</param>
        /// <exception cref="System.ArgumentNullException">conecctionがnull参照です</exception>
        /// <exception cref="SQLiteException">SQLiteクエリの実行時にエラーが発生しました</exception>     
        /// <exception cref="Exception">一般Exceptionです</exception>
        private void UpdateMapImage(SQLiteDBConnection tempConnection, SQLiteDBConnection connection)
        {
            APLog.Print(nameof(SqlApplyOldDatabaseSetting), APLog.LogLevel.D_LEVEL, "UpdateMapImage()");

            //パラメタの妥当性チェック
            if (null == connection)
            {
                throw new ArgumentNullException("connection");
            }

            if (null == tempConnection)
            {
                throw new ArgumentNullException("tempConnection");
            }

            // Only map ids gathered in _listUpdateMapId are copied; with an empty list, the method
            // returns without opening any reader.
            if (this._listUpdateMapId.Count > 0)
            {
                // sr holds the update result on connection and sr2 holds the select on
                // tempConnection; both live outside the loop so the finally can close whichever
                // one an exception left open.
                SQLiteDataReader sr = null;
                SQLiteDataReader sr2 = null;
                try
                {
                    // The command returned by SqlUpdateMapImage supplies the @mapSeq and @mapImage
                    // parameters, which are filled for each id below.
                    SQLiteCommand sqlQuery = this.SqlUpdateMapImage;
                    sqlQuery.CommandTimeout = TIME_OUT_NUM;

                    SQLiteCommand sqlQuerySelect = new SQLiteCommand();
                    sqlQuerySelect.CommandTimeout = TIME_OUT_NUM;

                    // For each id, only the first row returned is used; an id with no row in the
                    // backup runs no update.
                    foreach (int sqlPrm in this._listUpdateMapId)
                    {
                        // The id is an int, so concatenating it yields a numeric literal; for
                        // example, 12 gives WHERE MAP_SEQ=12.
                        sqlQuerySelect.CommandText = "SELECT MAP_IMAGE FROM T_MMAP WHERE MAP_SEQ="+sqlPrm;

                        sr2 = tempConnection.ExecQuery(sqlQuerySelect);

                        if (sr2 != null)
                        {
                            if( sr2.HasRows )
                            {
                                if(sr2.Read())
                                {
                                    sqlQuery.Parameters["@mapSeq"].Value = sqlPrm;
                                    // A NULL image is passed as DBNull so that NULL is stored. Any
                                    // other value is cast to byte[], which requires the column to
                                    // hold a BLOB and throws InvalidCastException otherwise.
                                    if (sr2.IsDBNull(0))
                                    {
                                        sqlQuery.Parameters["@mapImage"].Value = DBNull.Value;
                                    }
                                    else
                                    {
                                        sqlQuery.Parameters["@mapImage"].Value = (byte[])sr2[0];
                                    }

                                    // This runs on connection while sr2 on tempConnection is still
                                    // open; the two readers belong to different connections.
                                    sr = connection.ExecQuery(sqlQuery);
                                }
                            }

                            // Both readers are closed at the end of each iteration, so the next id
                            // starts with none open.
                            if (sr2 != null && !sr2.IsClosed)
                            {
                                sr2.Close();
                                sr2.Dispose();
                            }

                            if (sr != null && !sr.IsClosed)
                            {
                                sr.Close();
                                sr.Dispose();
                            }
                        }
                    }
                }
                catch (SQLiteException sqlEx)
                {
                    APLog.Print(nameof(SqlApplyOldDatabaseSetting), APLog.LogLevel.D_LEVEL, "UpdateMapImage() ★SqlException ex=" + sqlEx.ToString());

                    WriteAPLogSqlException(sqlEx);

                    throw;
                }
                catch (Exception ex)
                {
                    APLog.Print(nameof(SqlApplyOldDatabaseSetting), APLog.LogLevel.D_LEVEL, "UpdateMapImage() ★Exception ex=" + ex.ToString());

                    throw;
                }
                finally
                {
                    if (sr != null && !sr.IsClosed)
                    {
                        sr.Close();
                        sr.Dispose();
                    }

                    if (sr2 != null && !sr2.IsClosed)
                    {
                        sr2.Close();
                        sr2.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// カメラアイコンのUpdate処理
        /// </summary>
        /// <param name="tempConnection">SQLiteDBConnectionのインスタンス</param>
        /// <param name="connection">SQLiteDBConnectionのインスタンス</param>
        /// <exception cref="System.ArgumentNullException">conecctionがnull参照です</exception>
        /// <exception cref="SQLiteException">SQLiteクエリの実行時にエラーが発生しました</exception>     
        /// <exception cref="Exception">一般Exceptionです</exception>
        private void UpdateCameraIconImage(SQLiteDBConnection tempConnection, SQLiteDBConnection connection)
        {
            APLog.Print(nameof(SqlApplyOldDatabaseSetting), APLog.LogLevel.D_LEVEL, "UpdateCameraIconImage()");

            //パラメタの妥当性チェック
            if (null == connection)
            {
                throw new ArgumentNullException("connection");
            }

            if (null == tempConnection)
            {
                throw new ArgumentNullException("tempConnection");
            }

            //初期化
            SQLiteDataReader sr = null;
            SQLiteDataReader sr2 = null;

            // The update command comes from a new SqlMapSetting through its
            // mapCameraIconImageUpdateSql member, with @cameraArrangeSeq and @cameraIconImage
            // parameters.
            SqlMapSetting objSqlMapSetting = new SqlMapSetting();

            try
            {
                SQLiteCommand sqlQueryUpdate = objSqlMapSetting.mapCameraIconImageUpdateSql;
                sqlQueryUpdate.CommandTimeout = TIME_OUT_NUM;

                SQLiteCommand sqlQuerySelect = new SQLiteCommand();
                sqlQuerySelect.CommandTimeout = TIME_OUT_NUM;

                // Unlike UpdateMapImage, every row of the backup's T_MCAMERA_ARRANGE is read, with
                // no id filter.
                sqlQuerySelect.CommandText = "SELECT CAMERA_ARRANGE_SEQ, CAMERA_ICON_IMAGE " +
                                              "FROM T_MCAMERA_ARRANGE";

                sr = tempConnection.ExecQuery(sqlQuerySelect);

                // A null reader or an empty table means that nothing is updated.
                if (sr != null && sr.HasRows)
                {
                    while (sr.Read())
                    {
                        // The sequence value is passed as whatever object the reader returns, with
                        // no conversion; the image follows the same NULL and byte[] rule as the
                        // map image.
                        sqlQueryUpdate.Parameters["@cameraArrangeSeq"].Value = sr[0];
                        if (sr.IsDBNull(1))
                        {
                            sqlQueryUpdate.Parameters["@cameraIconImage"].Value = DBNull.Value;
                        }
                        else
                        {
                            sqlQueryUpdate.Parameters["@cameraIconImage"].Value = (byte[])sr[1];
                        }
                        
                        // Each update runs on connection while sr is still reading from
                        // tempConnection. The update's reader is closed at once, so at most one is
                        // open at a time.
                        sr2 = connection.ExecQuery(sqlQueryUpdate);
                        if (sr2 != null && !sr2.IsClosed)
                        {
                            sr2.Close();
                            sr2.Dispose();
                        }
                    }
                }
            }
            catch (SQLiteException sqlEx)
            {
                APLog.Print(nameof(SqlApplyOldDatabaseSetting), APLog.LogLevel.D_LEVEL, "UpdateCameraIconImage() ★SqlException ex=" + sqlEx.ToString());

                WriteAPLogSqlException(sqlEx);

                throw;
            }
            catch (Exception ex)
            {
                APLog.Print(nameof(SqlApplyOldDatabaseSetting), APLog.LogLevel.D_LEVEL, "UpdateCameraIconImage() ★Exception ex=" + ex.ToString());

                throw;
            }
            finally
            {
                if (sr != null && !sr.IsClosed)
                {
                    sr.Close();
                    sr.Dispose();
                }

                if (sr2 != null && !sr2.IsClosed)
                {
                    sr2.Close();
                    sr2.Dispose();
                }
            }
        }

        /// <summary>
        /// V1.00.00.05から追加されたテーブルの新規行追加処理
        /// </summary>  
        /// <param name="tempConnection">SQLiteDBConnectionのインスタンス</param>
        /// <param name="connection">SQLiteDBConnectionのインスタンス</param>
        /// <param name="defaultLayoutPattern">キー：レイアウトシーケンス値、バリュー：画面分割数</param>
        /// <exception cref="System.ArgumentNullException">conecctionがnull参照です</exception>
        /// <exception cref="SQLiteException">SQLiteクエリの実行時にエラーが発生しました</exception>     
        /// <exception cref="Exception">一般Exceptionです</exception>
        private void AddDefaultNewRows(SQLiteDBConnection tempConnection, SQLiteDBConnection connection, Dictionary<int, int> defaultLayoutPattern)
        {
            APLog.Print(nameof(SqlApplyOldDatabaseSetting), APLog.LogLevel.D_LEVEL, "AddDefaultNewRows()");

            //パラメタの妥当性チェック
            if (null == connection)
            {
                throw new ArgumentNullException("connection");
            }

            if (null == tempConnection)
            {
                throw new ArgumentNullException("tempConnection");
            }

            //初期化
            SQLiteDataReader sr = null;
            SQLiteDataReader sr2 = null;

            try
            {
                // Each listed table is handled on its own; a table with no entry in
                // _dicTableScchemeAddDataRows gets no default rows.
                for (int count = 0; count < this._arrayNewTableName.Length; count++)
                {
                    //Dictionaryに事前に定義したデフォルトのデータがあるテーブルとそのデータ
                    if (this._arrayNewTableName[count] != "T_MGROUP_PART" && this._arrayNewTableName[count] != "T_MSEQUENCE_PART" && this._arrayNewTableName[count] != "T_MMAP_PART")
                    {
                        // TryGetValue hands back the stored collection itself, so the
                        // T_MLAYOUT_SETTING rebuild below changes _dicTableScchemeAddDataRows for
                        // every later call.
                        Collection<Collection<AddColumnData>> addCollection = null;
                        // The table name is compared before defaultLayoutPattern.Count, so a null
                        // defaultLayoutPattern throws only when T_MLAYOUT_SETTING has an entry; an
                        // empty pattern keeps the stored rows.
                        if (this._dicTableScchemeAddDataRows.TryGetValue(this._arrayNewTableName[count], out addCollection))
                        {

                            //T_MLAYOUT_SETTINGのデフォルトの行はDictionaryに直接定義できないため、動的に生成して定義を上書きする。
                            if (this._arrayNewTableName[count] == "T_MLAYOUT_SETTING" && defaultLayoutPattern.Count != 0)
                            {
                                //定義のクリア
                                addCollection.Clear();

                                //引数defaultLayoutPatternのキー：レイアウトシーケンス値、バリュー：画面分割数を使って動的に定義を作成する。
                                foreach (KeyValuePair<int, int> kv in defaultLayoutPattern)
                                {
                                    // AddColumnData is a struct, filled field by field. Each pair
                                    // becomes one row; for example, key 2 and value 4 give
                                    // LAYOUT_SEQ=2 and SCREEN_COUNT=4, both typed int, so both are
                                    // written unquoted.
                                    AddColumnData layoutSeq;        //画面分割数SEQ
                                    layoutSeq.columnName = "LAYOUT_SEQ";
                                    layoutSeq.columnType = "int";
                                    layoutSeq.columnValue = kv.Key.ToString();

                                    AddColumnData screenCount;      //画面数
                                    screenCount.columnName = "SCREEN_COUNT";
                                    screenCount.columnType = "int";
                                    screenCount.columnValue = kv.Value.ToString();

                                    Collection<AddColumnData> row = new Collection<AddColumnData>();
                                    row.Add(layoutSeq);
                                    row.Add(screenCount);

                                    // Rows are appended in the order the dictionary enumerates its
                                    // pairs.
                                    addCollection.Add(row);
                                }
                            }

                            // One command per table is reused for the COUNT query and for the
                            // duplicate check of every row.
                            SQLiteCommand sqlQuery = new SQLiteCommand();
                            sqlQuery.CommandTimeout = TIME_OUT_NUM;

                            // Collects category names whose remaining rows must not be inserted
                            // for this table; the list starts empty for each table.
                            List<string> listCommandCategoryName = new List<string>();

                            //定義したデフォルトのデータのなかから、新規作成が必要な行に対して処理実行
                            foreach (Collection<AddColumnData> columnData in addCollection)
                            {
                                // These accumulators start as null, and concatenating null with a
                                // string yields the string, so the first column needs no special
                                // case. A row definition with no columns leaves selectColumnValues
                                // null, and the Remove call below then throws.
                                string columnName = null;
                                string columnValues = null;
                                string selectColumnValues = null;
                                string checkColumnValues = null;
                                string commandCategoryName = null;

                                foreach (AddColumnData addColumnName in columnData)
                                {
                                    columnName = columnName + addColumnName.columnName + ",";

                                    // Columns typed int are written bare; any other type is
                                    // wrapped in single quotes as given, so text ABC becomes
                                    // 'ABC'.
                                    switch (addColumnName.columnType)
                                    {
                                        case "int":
                                            columnValues = columnValues + addColumnName.columnValue + ",";

                                            checkColumnValues = addColumnName.columnValue;
                                            break;
                                        default:
                                            columnValues = columnValues + "'" + addColumnName.columnValue + "',";

                                            checkColumnValues = "'" + addColumnName.columnValue + "'";
                                            break;
                                    }
                                    // Builds the duplicate check as a chain of equalities, such as
                                    // LAYOUT_SEQ=2 AND SCREEN_COUNT=4 AND , whose last AND is cut
                                    // off later.
                                    selectColumnValues = selectColumnValues + addColumnName.columnName + "=" + checkColumnValues + " AND ";
                                    // A row that carries COMMAND_CATEGORY_NAME takes that value as
                                    // its category, which is used below to skip the category's
                                    // remaining rows.
                                    if (addColumnName.columnName == "COMMAND_CATEGORY_NAME")
                                    {
                                        commandCategoryName = addColumnName.columnValue;
                                    }

                                }

                                // Keeps only the digits of _backupDBVersion, so V1.2.3 gives 123;
                                // the result is only logged. The version string must not be null,
                                // since Regex.Matches rejects null input.
                                string dbVersionNumber = string.Empty;

                                foreach (Match match in new Regex("[0-9]").Matches(this._backupDBVersion))
                                {
                                    dbVersionNumber += match.ToString();
                                }

                                APLog.Print(nameof(SqlApplyOldDatabaseSetting), APLog.LogLevel.D_LEVEL, "AddDefaultNewRows() バックアップファイルのバージョン:" + dbVersionNumber);

                                //T_MAD_CONNECT,T_MLAYOUT_SETTINGはバックアップファイルに行があればCOMMAND_CATEGORY_NAMEとして格納して退避させておく
                                if (this._arrayNewTableName[count] == "T_MAD_CONNECT" || this._arrayNewTableName[count] == "T_MLAYOUT_SETTING")
                                {

                                    try
                                    {

                                        // If the query throws, for example because the table is
                                        // absent from the backup, the empty catch leaves
                                        // commandCategoryName as it was.
                                        sqlQuery.CommandText = "SELECT COUNT(*) AS COUNT FROM " + this._arrayNewTableName[count];
                                        // The count comes from the backup through tempConnection,
                                        // and the query is repeated for each default row of the
                                        // table.
                                        sr = tempConnection.ExecQuery(sqlQuery);
                                        if (sr.Read() && Convert.ToInt32(sr["COUNT"]) > 0)
                                        {
                                            // Adding the table name to the list makes the check
                                            // below fail for every default row of T_MAD_CONNECT
                                            // and T_MLAYOUT_SETTING, so their default rows are
                                            // added only when the backup table has no rows.
                                            commandCategoryName = this._arrayNewTableName[count];
                                            listCommandCategoryName.Add(commandCategoryName);

                                        }

                                    }
                                    catch (Exception)
                                    {

                                    }
                                    // The reader is closed here rather than left to the finally,
                                    // because sr is reused just below for the duplicate check on
                                    // connection.
                                    if (sr != null && !sr.IsClosed)
                                    {
                                        sr.Close();
                                        sr.Dispose();
                                    }

                                }

                                // A row is considered only when it has no category or its category
                                // is not yet listed. For example, with two rows of category X: if
                                // the first is already in connection, X is listed and the second
                                // is skipped; if the first is missing, it is inserted and the
                                // second is still checked.
                                if (commandCategoryName == null || listCommandCategoryName.Contains(commandCategoryName) == false )
                                {
                                    //同一行があるかチェック
                                    sqlQuery.CommandText = "SELECT * FROM " + this._arrayNewTableName[count] + " WHERE " + selectColumnValues.Remove(selectColumnValues.Length - 4);
                                    // Remove(Length - 4) drops the final AND and its space but
                                    // keeps the space before it, giving WHERE LAYOUT_SEQ=2 AND
                                    // SCREEN_COUNT=4 with one trailing space.
                                    sr = connection.ExecQuery(sqlQuery);

                                    string setDefaultValueSql = null;

                                    // An INSERT is built only when no identical row exists.
                                    // TrimEnd drops the final comma, giving INSERT INTO
                                    // T_MLAYOUT_SETTING (LAYOUT_SEQ,SCREEN_COUNT) VALUES (2,4).
                                    if (!sr.HasRows)
                                    {
                                        setDefaultValueSql = "INSERT INTO " + this._arrayNewTableName[count] + " (" + columnName.TrimEnd(',') + ") VALUES (" + columnValues.TrimEnd(',') + ")";
                                    }
                                    else {
                                        // An existing row that has a category marks that category
                                        // as done for the rest of this table's rows.
                                        if (commandCategoryName != null)
                                        {
                                            listCommandCategoryName.Add(commandCategoryName);                                            
                                        }
                                    }
                                    sr.Close();
                                    sr.Dispose();

                                    //Insert文の文字列がnullでなければクエリを実行する。
                                    //そうでない場合は、データの整合性に問題がないためなにもしない。
                                    if (setDefaultValueSql != null)
                                    {
                                        // A constraint violation on a default row is only logged,
                                        // and the loop goes on to the next row. Any other
                                        // SQLiteException fails the filter and reaches the outer
                                        // handler, which rethrows it.
                                        try
                                        {
                                            SQLiteCommand sqlQuerySetDefault = new SQLiteCommand();
                                            sqlQuerySetDefault.CommandText = setDefaultValueSql;
                                            sqlQuerySetDefault.CommandTimeout = TIME_OUT_NUM;

                                            // sr2 is closed at once; the finally only deals with a
                                            // reader that an exception left open.
                                            sr2 = connection.ExecQuery(sqlQuerySetDefault);
                                            sr2.Close();
                                            sr2.Dispose();
                                        }
                                        catch (SQLiteException sqlEx) when (sqlEx.ResultCode == SQLiteErrorCode.Constraint)
                                        {
                                            APLog.Print(nameof(SqlApplyOldDatabaseSetting), APLog.LogLevel.D_LEVEL, "AddDefaultNewRows() Warning SqlException ex=" + sqlEx.ToString() + "  sql = " + setDefaultValueSql);

                                            WriteAPLogSqlException(sqlEx);

                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }
            catch (SQLiteException sqlEx)
            {
                APLog.Print(nameof(SqlApplyOldDatabaseSetting), APLog.LogLevel.D_LEVEL, "AddDefaultNewRows() ★SqlException ex=" + sqlEx.ToString());

                WriteAPLogSqlException(sqlEx);

                throw;
            }
            catch (Exception ex)
            {
                APLog.Print(nameof(SqlApplyOldDatabaseSetting), APLog.LogLevel.D_LEVEL, "AddDefaultNewRows() ★Exception ex=" + ex.ToString());

                throw;
            }
            finally
            {
                if (sr != null && !sr.IsClosed)
                {
                    sr.Close();
                    sr.Dispose();
                }

                if (sr2 != null && !sr2.IsClosed)
                {
                    sr2.Close();
                    sr2.Dispose();
                }
            }
        }

        /// <summary>
        /// V1.00.00.05から追加されたテーブルの新規行追加処理(バックアップファイルに存在しないテーブルの行を事前に追加)
        /// </summary>  
        /// <param name="tempConnection">SQLiteDBConnectionのインスタンス</param>
        /// <param name="connection">SQLiteDBConnectionのインスタンス</param>
        /// <exception cref="System.ArgumentNullException">conecctionがnull参照です</exception>
        /// <exception cref="SQLiteException">SQLiteクエリの実行時にエラーが発生しました</exception>     
        /// <exception cref="Exception">一般Exceptionです</exception>
        private void PreAddDefaultNewRows(SQLiteDBConnection tempConnection, SQLiteDBConnection connection)
        {
            // The log text names AddDefaultNewRows, so entries from this method carry the same
            // label as entries from that method, here and in the handlers below.
            APLog.Print(nameof(SqlApplyOldDatabaseSetting), APLog.LogLevel.D_LEVEL, "AddDefaultNewRows()");

            //パラメタの妥当性チェック
            if (null == connection)
            {
                throw new ArgumentNullException("connection");
            }

            if (null == tempConnection)
            {
                throw new ArgumentNullException("tempConnection");
            }

            // Stays true until an INSERT is attempted for one of the three tables; once it is
            // false, the per-user rows are added after the loop.
            bool gmsIsNull = true;

            //初期化
            SQLiteDataReader sr = null;
            SQLiteDataReader sr2 = null;

            try
            {
                // Only T_MGROUP_PART, T_MSEQUENCE_PART and T_MMAP_PART are handled here, which are
                // the tables AddDefaultNewRows skips.
                for (int count = 0; count < this._arrayNewTableName.Length; count++)
                {

                    //3センテンスのみ特別処理
                    if (this._arrayNewTableName[count] == "T_MGROUP_PART" || this._arrayNewTableName[count] == "T_MSEQUENCE_PART" || this._arrayNewTableName[count] == "T_MMAP_PART")
                    {

                        // Default rows are added only when CheckTable on the backup connection
                        // returns zero or less for the table.
                        if (CheckTable(tempConnection, this._arrayNewTableName[count]) <= 0)
                        {

                            Collection<Collection<AddColumnData>> addCollection = null;
                            if (this._dicTableScchemeAddDataRows.TryGetValue(this._arrayNewTableName[count], out addCollection))
                            {

                                SQLiteCommand sqlQuery = new SQLiteCommand();
                                sqlQuery.CommandTimeout = TIME_OUT_NUM;
                                List<string> listCommandCategoryName = new List<string>();

                                //定義したデフォルトのデータのなかから、新規作成が必要な行に対して処理実行
                                foreach (Collection<AddColumnData> columnData in addCollection)
                                {
                                    // The row strings are built the same way as in
                                    // AddDefaultNewRows but without the COMMAND_CATEGORY_NAME
                                    // step, so each row is checked for a duplicate on its own.
                                    string columnName = null;
                                    string columnValues = null;
                                    string selectColumnValues = null;
                                    string checkColumnValues = null;
                                    string commandCategoryName = null;

                                    foreach (AddColumnData addColumnName in columnData)
                                    {
                                        columnName = columnName + addColumnName.columnName + ",";

                                        switch (addColumnName.columnType)
                                        {
                                            case "int":
                                                columnValues = columnValues + addColumnName.columnValue + ",";

                                                checkColumnValues = addColumnName.columnValue;
                                                break;
                                            default:
                                                columnValues = columnValues + "'" + addColumnName.columnValue + "',";

                                                checkColumnValues = "'" + addColumnName.columnValue + "'";
                                                break;
                                        }
                                        selectColumnValues = selectColumnValues + addColumnName.columnName + "=" + checkColumnValues + " AND ";
                                    }
                                    // The digits of _backupDBVersion are collected only for the
                                    // log line.
                                    string dbVersionNumber = string.Empty;

                                    foreach (Match match in new Regex("[0-9]").Matches(this._backupDBVersion))
                                    {
                                        dbVersionNumber += match.ToString();
                                    }

                                    APLog.Print(nameof(SqlApplyOldDatabaseSetting), APLog.LogLevel.D_LEVEL, "AddDefaultNewRows() バックアップファイルのバージョン:" + dbVersionNumber);

                                    //同一行があるかチェック
                                    sqlQuery.CommandText = "SELECT * FROM " + this._arrayNewTableName[count] + " WHERE " + selectColumnValues.Remove(selectColumnValues.Length - 4);
                                    // The duplicate check runs on connection, the same target that
                                    // the inserts go to.
                                    sr = connection.ExecQuery(sqlQuery);

                                    string setDefaultValueSql = null;

                                    if (!sr.HasRows)
                                    {
                                        setDefaultValueSql = "INSERT INTO " + this._arrayNewTableName[count] + " (" + columnName.TrimEnd(',') + ") VALUES (" + columnValues.TrimEnd(',') + ")";
                                    }
                                    else
                                    {
                                        if (commandCategoryName != null)
                                        {
                                            listCommandCategoryName.Add(commandCategoryName);
                                        }
                                    }
                                    sr.Close();
                                    sr.Dispose();

                                    //Insert文の文字列がnullでなければクエリを実行する。
                                    //そうでない場合は、データの整合性に問題がないためなにもしない。
                                    if (setDefaultValueSql != null)
                                    {
                                        // Set before the insert runs, so even a row rejected by a
                                        // constraint counts as an attempt and enables the per-user
                                        // rows.
                                        gmsIsNull = false;
                                        try
                                        {
                                            SQLiteCommand sqlQuerySetDefault = new SQLiteCommand();
                                            sqlQuerySetDefault.CommandText = setDefaultValueSql;
                                            sqlQuerySetDefault.CommandTimeout = TIME_OUT_NUM;

                                            sr2 = connection.ExecQuery(sqlQuerySetDefault);
                                            sr2.Close();
                                            sr2.Dispose();
                                        }
                                        catch (SQLiteException sqlEx) when (sqlEx.ResultCode == SQLiteErrorCode.Constraint)
                                        {
                                            APLog.Print(nameof(SqlApplyOldDatabaseSetting), APLog.LogLevel.D_LEVEL, "AddDefaultNewRows() Warning SqlException ex=" + sqlEx.ToString() + "  sql = " + setDefaultValueSql);

                                            WriteAPLogSqlException(sqlEx);

                                        }
                                    }

                                }
                            }
                        }

                    }

                }

                //新規作成3センテンスの処理
                if (gmsIsNull == false)
                {
                    // usernum counts the rows of the backup's T_MUSER by reading every row.
                    int usernum = 0;

                    //初期化
                    SQLiteCommand tempQuery = new SQLiteCommand();

                    using (tempQuery)
                    {
                        tempQuery.CommandTimeout = TIME_OUT_NUM;
                        tempQuery.CommandText = "SELECT * FROM T_MUSER";

                        // The using block disposes the reader once the count is done.
                        using (sr = tempConnection.ExecQuery(tempQuery))
                        {
                            //バックアップファイルのユーザ数を取得
                            if (sr.HasRows)
                            {
                                while (sr.Read())
                                {
                                    usernum++;
                                }
                            }
                        }
                    }

                    string group = "T_MGROUP_PART";
                    string sequence = "T_MSEQUENCE_PART";
                    string map = "T_MMAP_PART";
                    string column1 = "ALL_ENABLED_FLG";
                    string column2 = "DELETE_ENABLE_FLG";


                    // Starting at 1 adds usernum - 1 rows to each table, so 4 backup users give 3
                    // more rows per table, and zero or one user adds none. These inserts have no
                    // constraint filter, so any SQLite error reaches the outer handler.
                    for (int count = 1; count < usernum; count++)
                    {
                        SQLiteCommand newRowQuery = new SQLiteCommand();
                        newRowQuery.CommandTimeout = TIME_OUT_NUM;

                        //初期化
                        string _sql = string.Empty;

                        //おんなじやつをあと2回やる
                        _sql = "INSERT INTO " + group + " (" + column1 + ", " + column2 + ") VALUES (1, 1)";

                        // Each of the three tables gets one row with ALL_ENABLED_FLG and
                        // DELETE_ENABLE_FLG set to 1; columns not named take their declared
                        // defaults.
                        using (SQLiteCommand tempQuery2 = new SQLiteCommand())
                        {
                            tempQuery2.CommandText = _sql;
                            tempQuery2.CommandTimeout = TIME_OUT_NUM;

                            // The command is disposed by its using block, while the reader
                            // returned from it is only closed.
                            sr2 = connection.ExecQuery(tempQuery2);
                            sr2.Close();
                        }

                        _sql = "INSERT INTO " + sequence + " (" + column1 + ", " + column2 + ") VALUES (1, 1)";

                        using (SQLiteCommand tempQuery3 = new SQLiteCommand())
                        {
                            tempQuery3.CommandText = _sql;
                            tempQuery3.CommandTimeout = TIME_OUT_NUM;

                            sr2 = connection.ExecQuery(tempQuery3);
                            sr2.Close();
                        }


                        _sql = "INSERT INTO " + map + " (" + column1 + ", " + column2 + ") VALUES (1, 1)";

                        using (SQLiteCommand tempQuery4 = new SQLiteCommand())
                        {
                            tempQuery4.CommandText = _sql;
                            tempQuery4.CommandTimeout = TIME_OUT_NUM;

                            sr2 = connection.ExecQuery(tempQuery4);
                            sr2.Close();
                        }

                    }

                }
            }
            catch (SQLiteException sqlEx)
            {
                APLog.Print(nameof(SqlApplyOldDatabaseSetting), APLog.LogLevel.D_LEVEL, "AddDefaultNewRows() ★SqlException ex=" + sqlEx.ToString());

                WriteAPLogSqlException(sqlEx);

                throw;
            }
            catch (Exception ex)
            {
                APLog.Print(nameof(SqlApplyOldDatabaseSetting), APLog.LogLevel.D_LEVEL, "AddDefaultNewRows() ★Exception ex=" + ex.ToString());

                throw;
            }
            finally
            {
                if (sr != null && !sr.IsClosed)
                {
                    sr.Close();
                    sr.Dispose();
                }

                if (sr2 != null && !sr2.IsClosed)
                {
                    sr2.Close();
                    sr2.Dispose();
                }
            }
        }

    }
}
