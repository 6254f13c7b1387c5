/*
 * Moves settings and table-schema rules from an earlier database layout into the current one, and
 * replaces fisheye and 4K2K cameras with per-channel camera records. The XML readers fill the name
 * arrays first, then the column, row and rename maps that other parts of the class consume.
 * GetTableOrderNew must run before the column and add-row passes because both loop over the new
 * table-name array it builds. The update methods run prepared SQLiteCommand fields held by the
 * class and report through _retValue. SearchFishEyeCamera reads capability rows, builds parent and
 * child camera lists, allocates IDs for the children, and passes all three lists to
 * UpdateFishEyeCamera.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.IO;
using System.Text;
using System.Xml;
using Lorvolin.Bus.Asx.FW.APLogLib;
using Lorvolin.Bus.Asx.FW.CgiLib;
using Lorvolin.Bus.Asx.FW.Common;
using Lorvolin.Bus.Asx.FW.DBConnectionLib;
using Lorvolin.Bus.Asx.Logic.AsDB;
using Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel;
using Lorvolin.Bus.Asx.Logic.Equipments.Common;

namespace Lorvolin.Bus.Asx.Logic.Setting
{
    /// <summary>
    /// マスターセットアップ時のデータベース適用クラス
    /// </summary>
    public partial class SqlApplyOldDatabaseSetting :
        System.ComponentModel.Component
    {
        #region PrivateMethod

        #region 個別処理
        /// <summary>
        /// システムの設定のアラーム・トラブルブザーの鳴動回数を更新する。
        /// 更新データが存在しない場合は更新は行わない。
        /// </summary>
        /// <param name="connection">DB接続オブジェクト</param>
        /// <param name="tempConnection">DB接続オブジェクト(バックアップデータ格納用)</param>
        /// <exception cref="System.ArgumentNullException">connectionがnullである場合にスローされます</exception>
        /// <exception cref="System.Data.SQLite.SQLiteException">SQLiteException</exception>
        /// <exception cref="System.Exception">Exception</exception>
        private void UpdateAlarmTroublBuzzerCount(SQLiteDBConnection connection, SQLiteDBConnection tempConnection)
        {
            // Skips all work when the temporary database already holds a buzzer-count row.
            // Otherwise it reads the two sound flags from the first row of the old settings and
            // maps each flag to a count constant. Both the read and the update run through
            // connection; tempConnection is only queried and is not checked for null.
            APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Trace, "UpdateAlarmTroublBuzzerCount()");
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            // All three readers are declared outside the try so the finally block can close
            // whichever one is still open when an exception leaves the method partway through.
            SQLiteDataReader readerGetTroubleCount = null;
            SQLiteDataReader readerGetOldTroubleCount = null;
            SQLiteDataReader readerTempOldDBTroubleCount = null;

            try
            {
                #region 移行先のテンポラリデータベースにデータが存在するかの確認(Case.NewDBから)
                // Every exception in this probe is swallowed, including one caused by
                // tempConnection or by a missing table. Any such failure is treated as "no data
                // yet", and the migration from connection goes ahead.
                try
                {
                    SQLiteCommand cmd = new SQLiteCommand();
                    cmd = this.sqlGetAlarmTroubleBuzzerCount;
                    cmd.CommandTimeout = TIME_OUT_NUM;
                    readerTempOldDBTroubleCount = tempConnection.ExecQuery(cmd, 0, 1000);

                    // Any row at all counts as already migrated; the row's contents are not read.
                    // The reader is closed here, so the finally block sees IsClosed and skips it.
                    if (readerTempOldDBTroubleCount.HasRows)
                    {
                        readerTempOldDBTroubleCount.Close();
                        readerTempOldDBTroubleCount.Dispose();

                        // テンポラリデータベースに格納されているのでここで終了する。
                        return;
                    }
                }
                catch
                {
                    // 見つからない場合は、そのまま進む
                }
                #endregion

                // アラーム・トラブルブザーの鳴動回数を格納する変数
                int rowAlarm = ALARM_BUZZER_COUNT_OFF;
                // Both counts start at the OFF constants and stay there when the matching flag is
                // false. For example, ALARM true and TROUBLE false gives the alarm ONECE constant
                // and the trouble OFF constant.
                int rowTrouble = TROUBLE_BUZZER_COUNT_OFF;

                // 旧システム用データベースを開く
                SQLiteCommand cmd2 = new SQLiteCommand();
                cmd2 = this.sqlGetAlarmTroubleSound;
                cmd2.CommandTimeout = TIME_OUT_NUM;
                // The flags come from connection, not from the temporary database.
                readerGetOldTroubleCount = connection.ExecQuery(cmd2, 0, 1000);

                // With no rows, no update is issued and the method returns normally, leaving the
                // current buzzer counts unchanged.
                if (readerGetOldTroubleCount.HasRows)
                {
                    // Only the first row is read. The (bool) casts throw InvalidCastException when
                    // a column holds DBNull or a non-boolean value; the general catch logs that
                    // exception and rethrows it.
                    readerGetOldTroubleCount.Read();

                    // アラームブザーの取得
                    if ((bool)readerGetOldTroubleCount["ALARM_SOUND_OUT_FLG"])
                    {
                        rowAlarm = ALARM_BUZZER_COUNT_ONECE;
                    }
                    // トラブルブザーの取得 
                    if ((bool)readerGetOldTroubleCount["TROUBLE_SOUND_OUT_FLG"])
                    {
                        rowTrouble = TROUBLE_BUZZER_COUNT_ONECE;
                    }

                    // リーダーを閉じる
                    readerGetOldTroubleCount.Close();
                    // The reader is closed before the update runs on the same connection, so the
                    // update never runs while this result set is still open.
                    readerGetOldTroubleCount.Dispose();

                    // 新システム用データベースを開く
                    SQLiteCommand cmd3 = new SQLiteCommand();
                    cmd3 = this.sqlUpdateAlarmTroubleSound;
                    // The values are written into the parameters of the shared command field and
                    // stay there until the next call overwrites them.
                    cmd3.Parameters["@alarmCount"].Value = rowAlarm;
                    cmd3.Parameters["@troubleCount"].Value = rowTrouble;
                    cmd3.CommandTimeout = TIME_OUT_NUM;
                    // The update goes through ExecQuery like a query. The reader it returns holds
                    // no needed data and is closed at once.
                    readerGetTroubleCount = connection.ExecQuery(cmd3, 0, 1000);

                    readerGetTroubleCount.Close();
                    readerGetTroubleCount.Dispose();
                }
                return;
            }

            /* 例外発生時処理 ***********************************************/
            catch (SQLiteException ex) 
            {
                // SQLite errors are logged twice, once at Trace here and once at Error through
                // WriteAPLogSqlException, then rethrown with the original stack trace.
                APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Trace, "UpdateAlarmTroublBuzzerCount() ★SqlException ex=" + ex.ToString());
                WriteAPLogSqlException(ex);
                throw;
            }
            catch (Exception ex)
            {
                // Exceptions that are not from SQLite, such as the bool cast failure, are logged
                // only at Trace before being rethrown.
                APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Trace, "UpdateAlarmTroublBuzzerCount() ★Exception ex=" + ex.ToString());
                throw;
            }
            /* finally処理 ******************************************************/
            finally
            {
                // DB通信を確実に閉じる
                if (readerGetOldTroubleCount != null && !readerGetOldTroubleCount.IsClosed)
                {
                    // On the normal paths each reader is already closed, so this block only acts
                    // when an exception left a reader open.
                    readerGetOldTroubleCount.Close();
                    readerGetOldTroubleCount.Dispose();
                }
                if (readerGetTroubleCount != null && !readerGetTroubleCount.IsClosed)
                {
                    readerGetTroubleCount.Close();
                    readerGetTroubleCount.Dispose();
                }
                if (readerTempOldDBTroubleCount != null && !readerTempOldDBTroubleCount.IsClosed)
                {
                    readerTempOldDBTroubleCount.Close();
                    readerTempOldDBTroubleCount.Dispose();
                }
            }
        }

        /// <summary>
        /// テンポラリ用DBをドロップする
        /// </summary>
        /// <exception cref="System.Data.SQLite.SQLiteException">SQLiteException</exception>
        /// <exception cref="System.Exception">Exception</exception>
        private void DropTempDatabase()
        {
            // Clears the connection pool for the Temp connection string so pooled handles to that
            // database are released. Then it opens a fresh connection with the Master connection
            // string and runs the drop command on it with the longer TIME_OUT_NUM_MAX timeout.
            APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Trace, "DropTempDatabase()");

            // 明示的にコネクションクリア
            SQLiteConnection.ClearPool(new SQLiteConnection(SecureStringConverter.Decode(DBConnection.GetConnectionString("Temp"))));
            // The shared command field is bound to a new Master connection on each call, so its
            // Connection property points at this connection after the method returns.
            SQLiteCommand cmd = this.sqlDropTempDatabase;
            SQLiteConnection conn = new SQLiteConnection(SecureStringConverter.Decode(DBConnection.GetConnectionString("Master")));
            SQLiteDataReader reader = null;

            try
            {
                if (conn == null)
                {
                    throw new ArgumentNullException("conn");
                }
                // A failure to open raises SQLiteException, which is logged at Trace and Error and
                // then rethrown; the finally block still closes conn.
                conn.Open();

                cmd.Connection = conn;
                cmd.CommandTimeout = TIME_OUT_NUM_MAX;
                // ExecuteReader is used to run the drop statement. The reader is kept only so it
                // can be closed in finally.
                reader = cmd.ExecuteReader();
                return;
            }
            // SQL例外
            catch (SQLiteException ex)
            {
                APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Trace, "DropTempDatabase() ★SqlException ex=" + ex.ToString());
                WriteAPLogSqlException(ex);
                throw;
            }
            // 一般例外
            catch (Exception ex)
            {
                APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Trace, "DropTempDatabase() ★Exception ex=" + ex.ToString());
                throw;
            }
            finally
            {
                // The connection is closed before the reader; each is closed whenever it was
                // created, whether the drop succeeded or threw.
                if (conn != null)
                {
                    conn.Close();
                }
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
            }
        }

        /// <summary>
        /// ダンプファイルを削除する。
        /// </summary>
        private void DumpFileDelete()
        {
            // Deletes the file at _dumpFilePath when it exists and does nothing when it is absent.
            // The FileInfo constructor throws for a null or empty path, and an IOException from
            // Delete is not caught, so both reach the caller.
            APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Trace, "DumpFileDelete()");
            FileInfo fileObject = new FileInfo(this._dumpFilePath);
            if (fileObject.Exists)
            {
                fileObject.Delete();
            }
        }

        /// <summary>
        /// SQL例外文をAPログに出力する。
        /// </summary>
        /// <param name="e">SQL例外文オブジェクト</param>
        private static void WriteAPLogSqlException(SQLiteException e)
        {
            // A static helper the catch blocks use to write the full exception text at Error
            // level. The StringBuilder only ever holds e.ToString().
            APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Trace, "WriteAPLogSqlException()");
            StringBuilder logMessage = new StringBuilder();
            // SQLExceptionのメッセージを取得
            logMessage.Append(e.ToString());
            APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Error, "WriteAPLogSqlException() " + logMessage.ToString());
        }
        #endregion 個別処理

        #region ITEM_INFO取得

        /// <summary>
        /// テーブルスキーマ情報 XMLファイル読込処理
        /// </summary>
        /// <param name="reader">テーブルスキーマ情報 起動XMLファイルのXmlReaderオブジェクト</param>
        private void ReadTableSchemeXML(XmlElement reader)
        {
            // The order of calls matters. GetTableOrderNew must fill _arrayNewTableName before
            // GetTableSchemeColumnInfo and GetTableSchemeAddRows loop over it. The remaining
            // passes do not depend on each other.
            APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Trace, "ReadTableSchemeXML()");
            // 新テーブル部分取得
            GetTableOrderNew(reader);
            // 列追加データ部分取得
            GetTableSchemeColumnInfo(reader);
            // 行追加データ部分取得
            GetTableSchemeAddRows(reader);
            // 旧テーブル部分取得
            GetTableOrderOld(reader);
            // changeTable取得
            GetTableChangeTableName(reader);
            // changeColumn取得
            GetTableChangeColumnName(reader);
        }

        /// <summary>
        /// テーブルスキーマ情報 XMLファイルデータ取得処理
        /// </summary>
        /// <param name="reader">テーブルスキーマ情報 起動XMLファイルのXmlReaderオブジェクト</param>
        private void GetTableOrderNew(XmlElement reader)
        {
            APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Trace, "GetTableOrderNew()");

            // GetElementsByTagName searches every descendant, and only the first tableOrderNew
            // element is used. If none exists, the indexer returns null and the following call
            // throws NullReferenceException, so this section is mandatory.
            XmlNodeList xmlNodeListTable = ((XmlElement)reader.GetElementsByTagName("tableOrderNew")[0]).GetElementsByTagName("tableName");

            // テーブル名数の配列生成
            this._arrayNewTableName = new string[xmlNodeListTable.Count];

            for (int i = 0; i < xmlNodeListTable.Count; i++)
            {
                // ノードの選択
                XmlElement tableElement = (XmlElement)xmlNodeListTable.Item(i);
                // A tableName element without a name attribute yields an empty string. For
                // example, tableName elements named A then B give the array A, B, in document
                // order.
                this._arrayNewTableName[i] = tableElement.GetAttribute("name");
            }

        }
        /// <summary>
        /// テーブルスキーマ情報 XMLファイルデータ取得処理
        /// </summary>
        /// <param name="reader">テーブルスキーマ情報 起動XMLファイルのXmlReaderオブジェクト</param>
        private void GetTableOrderOld(XmlElement reader)
        {
            APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Trace, "GetTableOrderOld()");

            // Same steps as GetTableOrderNew, but for tableOrderOld into _arrayOldTableName. A
            // missing tableOrderOld element also throws NullReferenceException.
            XmlNodeList xmlNodeListTable = ((XmlElement)reader.GetElementsByTagName("tableOrderOld")[0]).GetElementsByTagName("tableName");

            // テーブル名数の配列生成
            this._arrayOldTableName = new string[xmlNodeListTable.Count];

            for (int i = 0; i < xmlNodeListTable.Count; i++)
            {
                // ノードの選択
                XmlElement tableElement = (XmlElement)xmlNodeListTable.Item(i);
                this._arrayOldTableName[i] = tableElement.GetAttribute("name");
            }

        }
        /// <summary>
        /// テーブルスキーマ情報 XMLファイルデータ取得処理 Annotation:列追加情報取得処理
        /// </summary>
        /// <param name="reader">テーブルスキーマ情報 起動XMLファイルのXmlReaderオブジェクト</param>
        private void GetTableSchemeColumnInfo(XmlElement reader)
        {
            // For each new table name, finds table elements with that name, then lineup elements
            // whose name equals _backupDBLineup, then their column elements, and collects name,
            // value and type for each column. For example, table T with a matching lineup holding
            // two column elements produces one entry for T with two items.
            APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Trace, "GetTableSchemeColumnInfo()");
            // ある場合は再注入するため、宣言と初期化
            Collection<AddColumnData> addColumnDataCollection = null;
            // 情報取得
            // テーブルノード
            XmlNodeList xmlNodeListTable = reader.GetElementsByTagName("table");
            // Relies on the array built by GetTableOrderNew. Tables that appear in the XML but not
            // in tableOrderNew are never looked at.
            for (int numberTableNewDB = 0; numberTableNewDB < this._arrayNewTableName.Length; numberTableNewDB++)
            {
                // テーブルノードがあった場合
                if (xmlNodeListTable != null && 0 < xmlNodeListTable.Count)
                {
                    // テーブルノード
                    for (int numberTableSchemeFile = 0; numberTableSchemeFile < xmlNodeListTable.Count; numberTableSchemeFile++)
                    {
                        // テーブルノード
                        XmlElement nodeTable = (XmlElement)xmlNodeListTable.Item(numberTableSchemeFile);
                        // NameがNewDB TABLE名と同じ場合
                        if (nodeTable.GetAttribute("name").Equals(this._arrayNewTableName[numberTableNewDB]))
                        {
                            // 系統ノードリストの取得
                            XmlNodeList xmlNodeListTableLineup = nodeTable.GetElementsByTagName("lineup");
                            // あった場合
                            if (xmlNodeListTableLineup != null && 0 < xmlNodeListTableLineup.Count)
                            {
                                // テーブル下の系統ノード数分ループ
                                for (int numberTableLineup = 0; numberTableLineup < xmlNodeListTableLineup.Count; numberTableLineup++)
                                {
                                    // テーブルノード
                                    XmlElement nodeTableLineup = (XmlElement)xmlNodeListTableLineup.Item(numberTableLineup);
                                    // NameがbackuopDBの系統名同じ場合
                                    if (nodeTableLineup.GetAttribute("name").Equals(this._backupDBLineup))
                                    {
                                        // 列の追加データ
                                        AddColumnData addColumnData = new AddColumnData();
                                        // 挿入先にない列の情報ノードを取得
                                        XmlNodeList xmlNodeListAddColumn = nodeTableLineup.GetElementsByTagName("column");
                                        // The collection is created again for each matching lineup
                                        // that has columns. If several tables or lineups match one
                                        // name, only the last one's columns are kept.
                                        if (xmlNodeListAddColumn != null && 0 < xmlNodeListAddColumn.Count)
                                        {
                                            // データ取得処理
                                            addColumnDataCollection = new Collection<AddColumnData>();
                                            for (int numberTableAddColumn = 0; numberTableAddColumn < xmlNodeListAddColumn.Count; numberTableAddColumn++)
                                            {
                                                // 列の情報ノードを取得
                                                XmlElement nodeAddColumn = (XmlElement)xmlNodeListAddColumn.Item(numberTableAddColumn);
                                                // 列の情報を取得
                                                addColumnData.columnName = nodeAddColumn.GetAttribute("name");
                                                // A missing attribute comes back as an empty string
                                                // rather than null.
                                                addColumnData.columnValue = nodeAddColumn.GetAttribute("value");
                                                addColumnData.columnType = nodeAddColumn.GetAttribute("type");
                                                // 取得した行の情報を格納
                                                addColumnDataCollection.Add(addColumnData);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // データ存在確認
                if (addColumnDataCollection != null && 0 < addColumnDataCollection.Count)
                {
                    //  存在した場合
                    this._dicTableScchemeColumnInfoData.Add(this._arrayNewTableName[numberTableNewDB], addColumnDataCollection);
                }
                // 再注入できるように初期化
                addColumnDataCollection = null;
            }
        }
        /// <summary>
        /// テーブルスキーマ情報 XMLファイルデータ取得処理 Annotation:行追加情報取得処理
        /// </summary>
        /// <param name="reader">テーブルスキーマ情報 起動XMLファイルのXmlReaderオブジェクト</param>
        private void GetTableSchemeAddRows(XmlElement reader)
        {
            // Follows the same table and lineup matching as GetTableSchemeColumnInfo, but collects
            // addRow elements. Each addRow becomes one collection of column values, built from its
            // row elements. For example, a matching lineup with two addRow elements of three row
            // elements each stores, under that table name, two collections of three items.
            APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Trace, "GetTableSchemeAddRows()");
            // ある場合は再注入するため、宣言と初期化
            Collection<Collection<AddColumnData>> addRowsData = null;
            // 次列追加宣言
            Collection<AddColumnData> addColumnData = new Collection<AddColumnData>();
            // These starting instances are replaced before any of them is stored, so they never
            // reach the map.
            AddColumnData addColumn = new AddColumnData();
            // テーブルノードを取得
            XmlNodeList xmlNodeListTable = reader.GetElementsByTagName("table");
            for (int numberTableNewDB = 0; numberTableNewDB < this._arrayNewTableName.Length; numberTableNewDB++)
            {
                // テーブルノードがあった場合
                if (xmlNodeListTable != null && 0 < xmlNodeListTable.Count)
                {
                    // テーブルノード
                    for (int numberTableSchemeFile = 0; numberTableSchemeFile < xmlNodeListTable.Count; numberTableSchemeFile++)
                    {
                        // テーブルノード
                        XmlElement nodeTable = (XmlElement)xmlNodeListTable.Item(numberTableSchemeFile);
                        // NameがNewDB TABLE名と同じ場合
                        if (nodeTable.GetAttribute("name").Equals(this._arrayNewTableName[numberTableNewDB]))
                        {
                            // 系統ノードリストの取得
                            XmlNodeList xmlNodeListTableLineup = nodeTable.GetElementsByTagName("lineup");
                            // あった場合
                            if (xmlNodeListTableLineup != null && 0 < xmlNodeListTableLineup.Count)
                            {
                                // テーブル下の系統ノード数分ループ
                                for (int numberTableLineup = 0; numberTableLineup < xmlNodeListTableLineup.Count; numberTableLineup++)
                                {
                                    // テーブルノード
                                    XmlElement nodeTableLineup = (XmlElement)xmlNodeListTableLineup.Item(numberTableLineup);
                                    // NameがbackuopDBの系統名同じ場合
                                    if (nodeTableLineup.GetAttribute("name").Equals(this._backupDBLineup))
                                    {
                                        // バックアップDBの系統の情報ノードを取得
                                        XmlNodeList xmlNodeListTableAddRow = nodeTableLineup.GetElementsByTagName("addRow");
                                        // addRowsData is created again for each matching lineup
                                        // that has addRow elements, so only the last matching
                                        // lineup's rows survive for a table name.
                                        if (xmlNodeListTableAddRow != null && 0 < xmlNodeListTableAddRow.Count)
                                        {
                                            // データ取得処理
                                            addRowsData = new Collection<Collection<AddColumnData>>();
                                            for (int numberTableAddRow = 0; numberTableAddRow < xmlNodeListTableAddRow.Count; numberTableAddRow++)
                                            {
                                                // 行挿入ノードで端的に宣言
                                                XmlElement nodeAddRow = (XmlElement)xmlNodeListTableAddRow.Item(numberTableAddRow);
                                                // 行追加の列情報ノードを取得
                                                XmlNodeList xmlNodeListRow = (nodeAddRow).GetElementsByTagName("row");
                                                // An addRow element with no row children adds
                                                // nothing, so an empty row is never stored.
                                                if (xmlNodeListRow != null && 0 < xmlNodeListRow.Count)
                                                {
                                                    addColumnData = new Collection<AddColumnData>();
                                                    // A new collection is created for each addRow, and a
                                                    // new AddColumnData for each row element, so stored
                                                    // rows do not share entries.
                                                    for (int numberRow = 0; numberRow < xmlNodeListRow.Count; numberRow++)
                                                    {
                                                        // 再注入できるように初期化
                                                        addColumn = new AddColumnData();
                                                        // 行の情報ノードを取得
                                                        XmlElement nodeRow = (XmlElement)xmlNodeListRow.Item(numberRow);
                                                        // 列の情報を取得
                                                        addColumn.columnName = nodeRow.GetAttribute("name");
                                                        addColumn.columnValue = nodeRow.GetAttribute("value");
                                                        addColumn.columnType = nodeRow.GetAttribute("type");

                                                        // 取得した列の情報を格納
                                                        addColumnData.Add(addColumn);
                                                    }
                                                    // 列情報挿入
                                                    addRowsData.Add(addColumnData);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // データ存在確認
                if (addRowsData != null && 0 < addRowsData.Count)
                {
                    //  存在した場合
                    this._dicTableScchemeAddDataRows.Add(this._arrayNewTableName[numberTableNewDB], addRowsData);
                }
                // 再注入できるように初期化
                addRowsData = null;
            }
        }

        /// <summary>
        /// テーブル名変更情報取得
        /// </summary>
        /// <param name="reader">テーブルスキーマ情報 起動XMLファイルのXmlReaderオブジェクト</param>
        private void GetTableChangeTableName(XmlElement reader)
        {
            // Reads the optional changeTable section into a map from old table name (the name
            // attribute) to new table name (the value attribute). For example, a tableName element
            // with name OLD_T and value NEW_T maps OLD_T to NEW_T. Without the section, nothing is
            // added.
            APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Trace, "GetTableChangeTableName()");
            // rootノードの直下にあるchangeTableノードを端的に取得
            XmlNodeList nodeListChangeTable = reader.GetElementsByTagName("changeTable");
            if (0 >= nodeListChangeTable.Count)
            {
                // 存在しない場合は抜ける
                return;
            }
            // Only the first changeTable element is used, and its tableName entries are found at
            // any depth below it.
            XmlNodeList nodeListTableName = ((XmlElement)nodeListChangeTable[0]).GetElementsByTagName("tableName");

            // テーブル変更情報数分ループ
            for (int cntTableName = 0; cntTableName < nodeListTableName.Count; cntTableName++)
            {
                // テーブル変更情報
                XmlElement tableNameElement = (XmlElement)nodeListTableName.Item(cntTableName);
                string tableNameOld = tableNameElement.GetAttribute("name");
                string tableNameNew = tableNameElement.GetAttribute("value");
                // Listへテーブル変更情報を格納
                this._dicTableScchemeChangeTableNames.Add(tableNameOld, tableNameNew);
            }
        }
        /// <summary>
        /// 列名変更情報取得
        /// </summary>
        /// <param name="reader">テーブルスキーマ情報 起動XMLファイルのXmlReaderオブジェクト</param>
        private void GetTableChangeColumnName(XmlElement reader)
        {
            // Reads the optional changeColumn section into a map from old column name to new
            // column name. The keys are plain column names with no table part, so one entry
            // applies to that column name in every table.
            APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Trace, "GetTableChangeColumnName()");
            // rootノードの直下にあるchangeColumnノードを端的に取得
            XmlNodeList nodeListChangeColumn = reader.GetElementsByTagName("changeColumn");
            if (0 >= nodeListChangeColumn.Count)
            {
                return;
            }
            XmlNodeList nodeListColumnName = ((XmlElement)nodeListChangeColumn[0]).GetElementsByTagName("columnName");

            // 列変更情報数分ループ
            for (int cntColumnName = 0; cntColumnName < nodeListColumnName.Count; cntColumnName++)
            {
                // 列変更情報
                XmlElement nameColumnElement = (XmlElement)nodeListColumnName.Item(cntColumnName);
                string nameColumnOld = nameColumnElement.GetAttribute("name");
                string nameColumnNew = nameColumnElement.GetAttribute("value");
                // Listへ列変更情報を格納
                this._dicTableScchemeChangeColumnNames.Add(nameColumnOld, nameColumnNew);
            }
        }
        

        #endregion ITEM_INFO取得
        #endregion PrivateMethod

        #region PublicMethod
        /// <summary>
        /// 監視モニター最大値の更新を行うメソッド
        /// </summary>
        /// <param name="connection">データベース接続</param>
        /// <exception cref="System.ArgumentNullException">connectionがnullである場合にスローされます</exception>
        /// <exception cref="System.Data.SQLite.SQLiteException">SQLiteException</exception>
        /// <exception cref="System.Exception">Exception</exception>
        public void UpdateLiveMonitorMax(SQLiteDBConnection connection)
        {
            // _retValue is set to 1 before the command runs and changed to 0 only after ExecQuery
            // returns. When an exception escapes, _retValue stays 1 and the exception is rethrown
            // after logging.
            APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Trace, "UpdateLiveMonitorMax()");
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            // 戻り値にエラーコードをセット
            this._retValue = 1;
            SQLiteCommand cmd = this.sqlUpdataLiveMonitorMax;
            SQLiteDataReader reader = null;
            // The parameter is filled before the try block, so a failure here bypasses the logging
            // catches and leaves _retValue at 1.
            cmd.Parameters["@updataLiveMonitorMax"].Value = this._updateLiveMonitorMax;
            cmd.CommandTimeout = TIME_OUT_NUM;
            try
            {
                // The update runs through ExecQuery. The reader it returns is closed only in
                // finally.
                reader = connection.ExecQuery(cmd, 0, 1000);
                // SQLを実行した結果、戻り値に正常終了のエラーコードを格納して処理を終了する
                this._retValue = 0;
                return;
            }
            // SQL例外
            catch (SQLiteException ex)
            {
                APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Trace, "UpdateLiveMonitorMax() ★SqlException ex=" + ex.ToString());
                WriteAPLogSqlException(ex);
                throw;
            }
            // 一般例外
            catch (Exception ex)
            {
                APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Trace, "UpdateLiveMonitorMax() ★Exception ex=" + ex.ToString());
                throw;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
            }
        }

        /// <summary>
        /// Ope監視モニター最大値の更新を行うメソッド
        /// </summary>
        /// <param name="connection">データベース接続</param>
        /// <exception cref="System.ArgumentNullException">connectionがnullである場合にスローされます</exception>
        /// <exception cref="System.Data.SQLite.SQLiteException">SQLiteException</exception>
        /// <exception cref="System.Exception">Exception</exception>
        public void UpdateOpeMonitorMax(SQLiteDBConnection connection)
        {
            // Same steps as UpdateLiveMonitorMax, using the Ope command, its parameter and
            // _updateOpeMonitorMax, with the same _retValue pattern.
            APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Trace, "UpdateOpeMonitorMax()");
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            // 戻り値にエラーコードをセット
            this._retValue = 1;
            SQLiteCommand cmd = this.sqlUpdataOpeMonitorMax;
            SQLiteDataReader reader = null;
            cmd.Parameters["@updataOpeMonitorMax"].Value = this._updateOpeMonitorMax;
            cmd.CommandTimeout = TIME_OUT_NUM;
            try
            {
                reader = connection.ExecQuery(cmd, 0, 1000);
                // SQLを実行した結果、戻り値に正常終了のエラーコードを格納して処理を終了する
                this._retValue = 0;
                return;
            }
            // SQL例外
            catch (SQLiteException ex)
            {
                APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Trace, "UpdateOpeMonitorMax() ★SqlException ex=" + ex.ToString());
                WriteAPLogSqlException(ex);
                throw;
            }
            // 一般例外
            catch (Exception ex)
            {
                APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Trace, "UpdateOpeMonitorMax() ★Exception ex=" + ex.ToString());
                throw;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
            }
        }

        /// <summary>
        /// 魚眼カメラを模擬カメラに置き換える。
        /// </summary>
        /// <param name="ASDBConnection">データベース接続</param>
        /// <exception cref="System.Data.SQLite.SQLiteException">SQLiteException</exception>
        /// <exception cref="System.Exception">Exception</exception>
        public void ChageAsDbForFishEyeCamera(SQLiteDBConnection ASDBConnection)
        {
            // キャパ情報から魚眼カメラを検索する。
            this.SearchFishEyeCamera(ASDBConnection);

            // _retValue is set only after the search and update finish. If they throw, this line
            // is skipped and _retValue keeps whatever an earlier call left there.
            this._retValue = 0;
            return;
        }
        #endregion PublicMethod

        #region EquipmentAssemble用
        /// <summary>
        /// キャパ情報から魚眼カメラを検索する。
        /// </summary>
        /// <param name="dbConnect">DB接続オブジェクト</param>
        private void SearchFishEyeCamera(FW.DBConnectionLib.SQLiteDBConnection dbConnect)
        {
            // 設置情報検索
            SQLiteDataReader sqlReader = dbConnect.ExecQuery(this.sqlGetCapabilityInfo, 0, 1000);
            // These hold single-stream cameras from type 0 rows, four-stream parents from type 1
            // rows, and three child cameras per parent. All three lists go to UpdateFishEyeCamera
            // together.
            List<CameraModel> singleCameraModelList = new List<CameraModel>();
            List<CameraModel> fourCameraModelList = new List<CameraModel>();
            List<CameraModel> indFourCameraModelList = new List<CameraModel>();

            try
            {
                // Each capability row is handled on its own. Convert.ToInt32 throws
                // InvalidCastException on a DBNull column, which ends the loop; the finally block
                // still closes the reader.
                while (sqlReader.Read())
                {
                    string dispCatalogName = sqlReader["DISP_CATALOG_NAME"].ToString();
                    int equipmentType = Convert.ToInt32(sqlReader["EQUIPMENT_TYPE"]);
                    string versionNo = sqlReader["VERSION_NO"].ToString();

                    // Rows that fail both capability checks are skipped. Rows of any equipment
                    // type other than 0 or 1 pass the check but are also ignored.
                    if (CapabilityInfoCommon.CheckFishEyeFunction(dispCatalogName, versionNo) || CapabilityInfoCommon.Check4K2KCameraFunction(dispCatalogName, versionNo))
                    {
                        if (equipmentType == 0)
                        {
                            #region ① EquipmentType = 0
                            int cameraId = Convert.ToInt32(sqlReader["CAMERA_ID"]);
                            // When both checks are true, the fisheye name wins because it is
                            // tested first.
                            string catalogName = CapabilityInfoCommon.CheckFishEyeFunction(dispCatalogName, versionNo) ? "FISHEYE_CAMERA" : "CAMERA_4K2K";

                            short encoderChannel;
                            // The channel is the number after the last hyphen in the display
                            // catalog name. For example, a name ending in -3 gives 3, while a name
                            // with no hyphen, or with non-digits after it, gives 0 and keeps the
                            // default values.
                            this.GetEncoderChannel(dispCatalogName, "-", out encoderChannel);
                            int panTiltType = 20;
                            int fourStreamMode = 2;
                            int ftpPortNo = Convert.ToInt32(sqlReader["FTP_PORT_NO"]);
                            int resolutionType = Convert.ToInt32(sqlReader["RESOLUTION_TYPE"]);
                            int frameRate = Convert.ToInt32(sqlReader["FRAME_RATE"]);
                            int streamType = Convert.ToInt32(sqlReader["STREAM_TYPE"]);
                            int internetModeType = Convert.ToInt32(sqlReader["INTERNET_MODE_TYPE"]);
                            CameraModel cameraModel = new CameraModel();

                            // Only a nonzero channel changes the four defaults. GetTarget is read
                            // only in this branch; otherwise it stays at the CameraModel default.
                            if (encoderChannel != 0)
                            {
                                // チャンネル固定指定が１つでもあれば4ストリームモードで動作させる
                                fourStreamMode = 1;
                                // 4ストリームモード時は初回取得を遅くする
                                panTiltType = 200;
                                // FTPポート番号を親カメラの値から4ストリームモード専用カメラの値に変更する
                                ftpPortNo = 3;
                                // データ取得元
                                cameraModel.GetTarget = Convert.ToInt32(sqlReader["GET_TARGET"]);
                                // チャンネル設定有りで映像取得の場合、解像度、フレームレート、ストリームタイプを更新する
                                if (cameraModel.GetTarget == 2)
                                {
                                    // Only when GetTarget equals 2 are resolution, frame rate and
                                    // stream type replaced with these fixed values; any other
                                    // target keeps the values from the row.
                                    resolutionType = 0;
                                    frameRate = 0;
                                    streamType = 2;
                                }
                            }
                            cameraModel.CameraId = cameraId;
                            cameraModel.CatalogName = catalogName;
                            cameraModel.EncChannelId = encoderChannel;
                            cameraModel.PanTiltType = panTiltType;
                            cameraModel.FourStreamMode = fourStreamMode;
                            cameraModel.FtpPortNo = ftpPortNo;
                            cameraModel.ResolutionType = resolutionType;
                            cameraModel.FrameRate = frameRate;
                            cameraModel.StreamType = streamType;
                            cameraModel.InternetModeType = internetModeType;
                            // 1ストリーム親カメラ情報を格納する
                            singleCameraModelList.Add(cameraModel);

                            #endregion
                        }
                        else if (equipmentType == 1)
                        {
                            #region ② EquipmentType=1
                            // The parent record reuses the existing CAMERA_ID and is fixed to
                            // channel 1 with channel name "1"; the loop below adds channels 2 to
                            // 4.
                            CameraModel addFourCameraModel = new CameraModel();
                            int cameraId = Convert.ToInt32(sqlReader["CAMERA_ID"]);
                            // 4ストリーム親カメラ情報
                            addFourCameraModel.CameraId = cameraId;
                            addFourCameraModel.CatalogName = CapabilityInfoCommon.CheckFishEyeFunction(dispCatalogName, versionNo) ? "IND_FISHEYE_CAMERA" : "IND_CAMERA_4K2K";
                            addFourCameraModel.EncChannelId = 1;
                            addFourCameraModel.PanTiltType = 20;
                            addFourCameraModel.FourStreamMode = 2;
                            addFourCameraModel.FourStreamChName = "1";
                            addFourCameraModel.EquipmentId = Convert.ToInt32(sqlReader["EQUIPMENT_ID"]);
                            fourCameraModelList.Add(addFourCameraModel);

                            // 4ストリームモード専用カメラ
                            for (int i = 2; i <= 4; i++)
                            {
                                // 4ストリームモード専用カメラ情報
                                CameraModel childCamera = new CameraModel();
                                //カメラID。親機器の更新後に取り直しを行う。
                                childCamera.CameraId = 0;
                                // Each child copies the parent row's connection and stream
                                // settings. CameraId is left at 0 here and filled in after the
                                // reader closes. The loop runs for i = 2, 3, 4, so each type 1 row
                                // adds exactly three children.
                                childCamera.CameraName = sqlReader["CAMERA_NAME"].ToString();
                                childCamera.ChannelId = i;                  // チャンネルID
                                childCamera.EquipmentId = Convert.ToInt32(sqlReader["EQUIPMENT_ID"]);           // 親機器ID
                                childCamera.CatalogName = CapabilityInfoCommon.CheckFishEyeFunction(dispCatalogName, versionNo) ? "IND_FISHEYE_CAMERA" : "IND_CAMERA_4K2K"; // カタログ名
                                childCamera.DispCatalogName = sqlReader["DISP_CATALOG_NAME"].ToString();    // 売名
                                childCamera.EncChannelId = i;                // エンコーダチャンネルID。チャンネルIDと等しい
                                childCamera.VersionNo = sqlReader["VERSION_NO"].ToString();                 // バージョン情報
                                childCamera.CameraLogId = sqlReader["CAMERA_LOG_ID"].ToString();            // カメラログID
                                childCamera.CameraLogPass = sqlReader["CAMERA_LOG_PASS"].ToString();        // カメラログパスワード
                                childCamera.IPAddress = sqlReader["IP_ADDRESS"].ToString();                 // IPアドレス
                                childCamera.HttpPortNo = Convert.ToInt32(sqlReader["HTTP_PORT_NO"]);        // HTTPポート番号
                                childCamera.FtpPortNo = Convert.ToInt32(sqlReader["FTP_PORT_NO"]);          // FTPポート番号
                                childCamera.GetTarget = Convert.ToInt32(sqlReader["GET_TARGET"]);           // データ取得元
                                childCamera.PanTiltType = 20;
                                childCamera.TimeZone = Convert.ToInt32(sqlReader["TIME_ZONE"]);             // タイムゾーン
                                childCamera.ResolutionType = Convert.ToInt32(sqlReader["RESOLUTION_TYPE"]); // 解像度
                                // The frame rate is converted with float.Parse on the text form,
                                // which follows the current culture's number format; type 0 rows
                                // convert it with Convert.ToInt32 instead.
                                childCamera.FrameRate = float.Parse(sqlReader["FRAME_RATE"].ToString());    // フレームレート
                                childCamera.CompressType = Convert.ToInt32(sqlReader["COMPRESS_TYPE"]);     // 圧縮方式
                                childCamera.AudioBitrate = Convert.ToInt32(sqlReader["AUDIO_BIT_RATE"]);    // 送信ビットレート
                                childCamera.AudionInterval = Convert.ToInt32(sqlReader["AUDIO_INTERVAL"]);  // 複音間隔
                                childCamera.StreamType = Convert.ToInt32(sqlReader["STREAM_TYPE"]);         // ストリームタイプ
                                childCamera.InternetModeType = Convert.ToInt32(sqlReader["INTERNET_MODE_TYPE"]); // インターネットモードタイプ
                                childCamera.AutoTracking = Convert.ToInt32(sqlReader["AUTO_TRACKING"]);     // 自動追尾
                                childCamera.FourStreamMode = 2;           // 4ストリームモード
                                childCamera.FourStreamChName = i.ToString();    // 4ストリームチャンネル名
                                childCamera.Mikami = Convert.ToInt32(sqlReader["MIKAMI"]);
                                childCamera.AllocID = Convert.ToInt32(sqlReader["ALLOC_ID"]);               // AllocID
                                // The stored integer is cast straight to the enum, with no range
                                // check.
                                childCamera.Authentication = (HttpConnection.AuthenticationType)Convert.ToInt32(sqlReader["AUTHENTICATION"]); // 認証方式

                                indFourCameraModelList.Add(childCamera);
                            }
                            #endregion
                        }
                    }
                }
            }
            finally
            {
                // ExecQuery runs before the try, so if it throws there is no reader to close. Once
                // a reader exists, it is closed on every path.
                this.CloseSqlDataReader(sqlReader);
            }

            //4ストリームモード専用カメラの新しいカメラIDを取得
            foreach (CameraModel camera in indFourCameraModelList)
            {
                //IDの割り振りを取得
                camera.CameraId = this.GetNewId(dbConnect);
            }

            // The three lists are handed over in full, including empty ones when no matching rows
            // were found.
            this.UpdateFishEyeCamera(singleCameraModelList, fourCameraModelList, indFourCameraModelList, dbConnect);
        }
        /// <summary>
        /// 文字列から、指定されたキーの直後に続く数値を取得する。
        /// </summary>
        /// <param name="name">対象文字列</param>
        /// <param name="key">指定キー</param>
        /// <param name="encoderChannel">エンコーダチャンネル</param>
        private void GetEncoderChannel(string name, string key, out short encoderChannel)
        {
            // 未設定時の値
            encoderChannel = 0;

            // 番号指定区切り文字の最後の出現位置を検索する。
            int contentPosition = name.LastIndexOf(key);
            // If the key is absent, encoderChannel stays 0. Otherwise parsing starts just after
            // the last occurrence of the key. Example: name ABC-12 and key - give position 3,
            // moved to 4, and the text 12 parses as 12.
            if (contentPosition >= 0)
            {
                // 数値が続くであろうと予想した箇所に進める。
                contentPosition += key.Length;
                // A key at the very end of the name leaves no digits, so the position test skips
                // parsing and the result stays 0. Text that is not a valid Int16, such as 12A or
                // 40000, also leaves 0.
                short channel;
                // 安全に整数変換できるか試行
                if (contentPosition < name.Length && Int16.TryParse(name.Substring(contentPosition), out channel))
                {
                    encoderChannel = channel;
                }
            }
        }

        /// <summary>
        /// 機器追加時の新しいIDを取得する。
        /// </summary>
        /// <param name="dbConnect">DB接続オブジェクト</param>
        /// <returns>新しいID</returns>
        private int GetNewId(SQLiteDBConnection dbConnect)
        {
            // ID
            int id = 0;
            // A null connection returns 0, the same value SearchFishEyeCamera uses as the
            // placeholder for children that have no ID yet.
            if (dbConnect != null)
            {
                // ID取得
                id = DBCommon.GetNextId(dbConnect, UniqueIdNumberingTable.Equip);
            }

            // Otherwise the ID comes from DBCommon.GetNextId for the Equip numbering table.
            return id;
        }
        #endregion EquipmentAssemble用
    }
}
