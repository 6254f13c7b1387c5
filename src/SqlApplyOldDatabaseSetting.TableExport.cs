/*
 * Turns the rows of one old SQLite table at a time into INSERT statements for the new schema and
 * appends them to a dump file. WriteTableData gets the column list from GetInsertColumnData. That
 * method parses the table's CREATE text through GetColumnData and applies the per-table scheme
 * entries, with ChangeColumnData supplying values for added columns. Each row is then rendered as
 * literals, adjusted per table and passed to DumpFileExport. ErrorDataList, filled during the
 * T_MUSER export, filters the T_MUSER2 rows, so table order matters. The registry helpers count,
 * drop and create a table through shared command fields.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Data;
using System.ComponentModel;
using System.IO;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Globalization;
using System.Security.Cryptography;
using System.Reflection;
using System.Web;
using System.Data.SQLite;
using Lorvolin.Bus.Asx.FW.APLogLib;
using Lorvolin.Bus.Asx.FW.CommonLib;
using Lorvolin.Bus.Asx.FW.CommonObject;
using Lorvolin.Bus.Asx.FW.DataModel;
using Lorvolin.Bus.Asx.FW.DBConnectionLib;
using Lorvolin.Bus.Asx.FW.LogManager;
using Lorvolin.Bus.Asx.FW.SystemManager;
using Lorvolin.Bus.Asx.FW.Common;
using Lorvolin.Bus.Asx.FW.Fw.CommonLib;
using Lorvolin.Bus.Asx.FW.GuiLib;
using Lorvolin.Bus.Asx.FW.DBSearch;
using EvApi;
using ViApi;

namespace Lorvolin.Bus.Asx.Logic.Setting
{
    /////////////////////////////////////////////////
    //       Setting Config 操作 Class
    /////////////////////////////////////////////////
    public partial class SqlApplyOldDatabaseSetting : Component
    {
            #region データ書き込み処理
        /// <summary>
        /// 対象のテーブルからデータを取得し、アクセスファイルに対象データを挿入する
        /// </summary>
        /// <param name="tempDBConnection">対象のデータベースとの接続情報</param>
        /// <param name="tableName">対象のテーブル名</param>
        /// <param name="isASM200convert">ASM200からのコンバートかどうか。</param>
        /// <param name="oldVersion">旧バージョン。</param>
        /// <param name="strMacAddress">MACアドレス。</param>
        private void WriteTableData(SQLiteDBConnection tempDBConnection, string tableName, bool isASM200convert, string oldVersion, string strMacAddress)
        {
            // ログ開始
            APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Info, MethodBase.GetCurrentMethod().Name + "()");

            if (tempDBConnection == null)
                throw new ArgumentNullException("connection");
            if (tableName == null)
                throw new ArgumentNullException("tableName");

            // Set by GetInsertColumnData; when true, the row INSERTs are framed by IDENTITY_INSERT
            // ON and OFF lines.
            bool isIdentityFlag = false;

            // Filled by GetInsertColumnData with the new columns to append to every row and the
            // zero-based indexes of old columns to leave out. Both line up with columnSpell, which
            // lists the kept old columns in reader order followed by the added ones.
            Collection<AddColumnData> colAddColumnData;
            Collection<int> colDeleteCalumnIndex;
            // テーブルの挿入文字列(カンマ区切り)を取得する。
            string columnSpell = GetInsertColumnData(tempDBConnection, tableName, out colAddColumnData, out colDeleteCalumnIndex, out isIdentityFlag);

            // A null columnSpell means the table is absent from the old database, or every column
            // was marked for deletion. That case goes to the else branch, which only handles
            // T_MUSER2.
            if (columnSpell != null)
            {   // テーブルが存在する場合はダンプファイルに挿入文を作成する。
                // Holds one ",value" piece per added column, each with a leading comma, so it can
                // be appended straight after a row's own values. For example, an int column with
                // "0" and a text column with "x" give ",0,'x'". It is the same for every row.
                string valueSpell = null;

                if (colAddColumnData != null)
                {
                    if (colAddColumnData.Count.Equals(0) == false)
                    {
                        foreach (AddColumnData columnData in colAddColumnData)
                        {
                            // PC_INFO takes the MAC address passed in by the caller, quoted,
                            // instead of the scheme default.
                            if (columnData.columnName == "PC_INFO")
                            {
                                valueSpell = valueSpell + "," + "'" + strMacAddress + "'";
                                continue;
                            }

                            string valueData = columnData.columnValue;
                            // For an ASM200 conversion, the CAMERA_SCALE default is replaced with
                            // the "MapIconScale" constant before it is formatted.
                            if (((columnData.columnName.Equals("CAMERA_SCALE")) & (isASM200convert)) == true)
                            {
                                valueData = ConstantManager.Instance.GetAsString("MapIconScale");
                            }

                            string columnType = columnData.columnType;
                            // Only the scheme type "int" is written bare; any other type is quoted
                            // as text.
                            if (columnType == "int")
                            {
                                valueSpell = valueSpell + "," + valueData;
                            }
                            else
                            {
                                valueSpell = valueSpell + "," + "'" + valueData + "'";
                            }
                        }
                    }
                }

                // Declared outside the try so the finally block can close whichever reader is
                // current, including the last per-MAP_SEQ reader for T_MMAP.
                System.Data.SQLite.SQLiteDataReader cmdMySql = null;
                // Position in _listUpdateMapId of the map row being read; it is used only for
                // T_MMAP.
                int updCnt = 0;

                try
                {
                    System.Data.SQLite.SQLiteCommand myCmd = new System.Data.SQLite.SQLiteCommand();

                    // コマンドを作成する
                    myCmd.CommandText = "SELECT * FROM " + tableName;
                    myCmd.CommandTimeout = TIME_OUT_NUM;
                    ///////////////////////////////////////////////////////
                    //T_MMAPの場合、テーブルのMAP_SEQを全て取得する
                    if (tableName.Equals("T_MMAP") == true)
                    {
                        // _listUpdateMapId is a shared field, so it is cleared before this run's
                        // MAP_SEQ values are collected.
                        _listUpdateMapId.Clear();

                        System.Data.SQLite.SQLiteCommand myCmd2 = new System.Data.SQLite.SQLiteCommand();
                        // コマンドを作成する
                        myCmd2.CommandText = "SELECT MAP_SEQ FROM " + tableName;
                        myCmd2.CommandTimeout = TIME_OUT_NUM;
                        System.Data.SQLite.SQLiteDataReader cmdMySql2 = tempDBConnection.ExecQuery(myCmd2, 0, 1000);

                        if (cmdMySql2.HasRows == true)
                        {
                            while (cmdMySql2.Read())
                            {
                                // A NULL or non-numeric MAP_SEQ makes int.Parse throw, which ends
                                // the export of this table through the catch below.
                                _listUpdateMapId.Add(int.Parse(cmdMySql2[0].ToString()));
                            }
                            // The main query is narrowed to the first MAP_SEQ. Later rows are
                            // fetched one MAP_SEQ at a time at the end of the read loop, so only
                            // one T_MMAP row is open at once. If the table is empty, the
                            // unfiltered query stays and returns no rows.
                            myCmd.CommandText = "SELECT * FROM " + tableName + " WHERE MAP_SEQ=" + _listUpdateMapId[updCnt];
                        }

                        if (cmdMySql2.IsClosed == false)
                        {
                            cmdMySql2.Close();
                            cmdMySql2.Dispose();
                        }
                    }
                    ///////////////////////////////////////////////////////

                    // SQLを実行する
                    cmdMySql = tempDBConnection.ExecQuery(myCmd, 0, 1000);

                    // An empty table writes nothing to the dump, not even the identity lines.
                    if (cmdMySql.HasRows == true)
                    {
                        if (_dicTableScchemeChangeTableNames.ContainsKey(tableName))
                        {
                            // From here on, tableName holds the target table name. The INSERT text
                            // and every table check below compare against the mapped name, while
                            // the T_MMAP check above used the old one.
                            tableName = _dicTableScchemeChangeTableNames[tableName];
                        }

                        Collection<string> insertSpell = new Collection<string>();
                        // When the identity flag is set, the INSERTs are framed by this ON line
                        // and an OFF line added after the loop.
                        if (isIdentityFlag == true)
                        {
                            insertSpell.Add("SET IDENTITY_INSERT " + tableName + " ON");
                        }

                        //ユーザID名取得用Index(ユーザ名にMACアドレスが加算される対策)
                        int userIdIndex = 2;

                        // Each pass builds one INSERT from the current row, then applies the
                        // table-specific fixes below to that INSERT, which is the last entry of
                        // insertSpell.
                        while (cmdMySql.Read())
                        {
                            // １レコード読み込む
                            string dataString = null;
                            // Reader field i matches column i of the parsed CREATE text, which is
                            // why the delete indexes from GetInsertColumnData can be tested
                            // against it. Each kept value is followed by a comma.
                            for (int i = 0; i < cmdMySql.FieldCount; i++)
                            {
                                if (colDeleteCalumnIndex.Contains(i) == false)
                                {
                                    // The literal form is chosen by the runtime type of the value,
                                    // not by the declared column type. Any type not listed, Int64
                                    // and Double included, falls to the default branch and is
                                    // quoted as text.
                                    string typeName = cmdMySql[i].GetType().Name;
                                    switch (typeName)
                                    {
                                        // These integer types are written bare, with no quotes.
                                        case "Int32":
                                        case "Int16":
                                        case "Byte":
                                            dataString += cmdMySql[i].ToString() + ",";
                                            break;
                                        // Blob values are not carried over; they are written as
                                        // NULL, the same as DBNull.
                                        case "Byte[]":
                                            dataString += "NULL,";
                                            break;
                                        case "DBNull":
                                            dataString += "NULL,";
                                            break;
                                        case "DateTime":
                                            DateTime dt = Convert.ToDateTime(cmdMySql[i]);
                                            // DateTime.MinValue is moved one day forward before
                                            // writing, so that exact value never reaches the dump.
                                            if (dt == DateTime.MinValue)
                                            {
                                                dt = dt.AddDays(1);
                                            }
                                            // The "u" pattern writes a sortable date and time with
                                            // a trailing Z and does not convert the time zone.
                                            dataString += "'" + dt.ToString("u") + "',";
                                            break;
                                        case "Single":
                                            // Invariant culture keeps a dot as the decimal
                                            // separator. A culture comma, as in "1,5", would be
                                            // read as two values by both the INSERT and
                                            // SplitValues.
                                            dataString += Convert.ToSingle(cmdMySql[i]).ToString(CultureInfo.InvariantCulture) + ",";
                                            break;
                                        default:
                                            string typeString = cmdMySql[i].ToString();
                                            // Quotes are doubled first. CRLF must be replaced
                                            // before LF, or the LF pass would leave a raw CR. Each
                                            // break becomes a char() concatenation so the
                                            // statement stays on one dump line: a'b, CRLF, c
                                            // becomes 'a''b' || char(13) || char(10) || 'c'. A
                                            // lone CR is left as is.
                                            typeString = typeString.Replace("'", "''");
                                            typeString = typeString.Replace("\r\n", "' || char(13) || char(10) || '");
                                            typeString = typeString.Replace("\n", "' || char(10) || '");
                                            dataString += "'" + typeString + "',";
                                            break;
                                    }
                                }
                            }

                            ////////////////////////////////////////////////////////////////////////////
                            ////T_MCAMERA_ARRANGEのCAMERA_X_COORDINATES、CAMERA_Y_COORDINATESの値を変換する。
                            if ((tableName.Equals("T_MCAMERA_ARRANGE") == true) && (isASM200convert == true))
                            {
                                // Columns are matched to values by position after splitting on
                                // the commas outside text values. The trailing comma of dataString
                                // leaves an empty last element, which the rebuild loop below skips.
                                string[] insertColumnArray = columnSpell.Split(',');
                                string[] dataStringArray = SplitValues(dataString);

                                //座標X列の配列番号を取得する
                                int xUpdIndex = Array.IndexOf(insertColumnArray, "CAMERA_X_COORDINATES");
                                //座標Y列の配列番号を取得する
                                int yUpdIndex = Array.IndexOf(insertColumnArray, "CAMERA_Y_COORDINATES");

                                //座標Xを値を変換する
                                int xValue = -1;
                                // Positive coordinates are shifted by X_COORDINATE, so a stored
                                // 120 becomes 120 + X_COORDINATE. Zero or negative values, or a
                                // missing column, leave the value untouched. IndexOf searches
                                // columnSpell, so it matches the target column name after
                                // renaming. Because added columns come after the old ones, the
                                // same index points into dataStringArray. Int32.Parse needs the
                                // value unquoted.
                                if (xUpdIndex != -1)
                                {
                                    xValue = Int32.Parse(dataStringArray[xUpdIndex]);
                                    if (xValue > 0)
                                    {
                                        xValue = xValue + X_COORDINATE;
                                        dataStringArray[xUpdIndex] = xValue.ToString();
                                    }
                                }

                                //座標Yを値を変換する
                                int yValue = -1;
                                // Same rule for Y: only a positive value gets Y_COORDINATE added.
                                if (yUpdIndex != -1)
                                {
                                    yValue = Int32.Parse(dataStringArray[yUpdIndex]);
                                    if (yValue > 0)
                                    {
                                        yValue = yValue + Y_COORDINATE;
                                        dataStringArray[yUpdIndex] = yValue.ToString();
                                    }
                                }

                                //配列からスペル文を作成する
                                dataString = "";
                                // The last array element is the empty piece after dataString's
                                // trailing comma, so it is skipped. Commas are put back, leaving
                                // dataString in its usual comma-ended form.
                                for (int j = 0; j < (dataStringArray.Length - 1); j++)
                                {
                                    dataString = dataString + dataStringArray[j] + ",";
                                }
                            }
                            ////////////////////////////////////////////////////////////////////////////
                            insertSpell.Add("INSERT INTO " + tableName + " (" + columnSpell + ") VALUES (" + dataString.TrimEnd(',') + valueSpell + ")");


                            ////////////////////////////////////////////////////////////////////////////
                            //T_MMAPは、マップデータ（MAP_IMAGE）はASM300との互換が必要なため、次のデータを読む。
                            if (tableName.Equals("T_MMAP") == true)
                            {
                                // For T_MMAP, the current reader is closed after its row and a new
                                // one is opened for the next MAP_SEQ; the while loop then reads
                                // that row. Once updCnt passes the last MAP_SEQ, no new query runs
                                // and the loop ends when the current reader is exhausted.
                                if ((++updCnt) < _listUpdateMapId.Count)
                                {
                                    if (cmdMySql.IsClosed == false)
                                    {
                                        cmdMySql.Close();
                                        cmdMySql.Dispose();
                                    }
                                    myCmd.CommandText = "SELECT * FROM " + tableName + " WHERE MAP_SEQ=" + _listUpdateMapId[updCnt];
                                    cmdMySql = tempDBConnection.ExecQuery(myCmd, 0, 1000);
                                    // A MAP_SEQ that now returns no rows stops the loop; rows for
                                    // the remaining MAP_SEQ values are not exported.
                                    if (cmdMySql.HasRows.Equals(false))
                                    {
                                        break;
                                    }
                                }
                            }
                            ////////////////////////////////////////////////////////////////////////////

                            #region Preferenceの値を取得する処理

                            // 認証情報の更新
                            if (tableName.Equals("T_MSYSTEM_SETTING") == true)
                            {
                                //ASM200の場合、バージョンによっては認証フラグのColumnが無い場合もあるので、個別処理する。
                                string convent = ConvertBoolToInt(
                                    "T_MSYSTEM_SETTING",
                                    "AUTHENTICATION_FLG",
                                    dataString,
                                    columnSpell,
                                    valueSpell);
                                // The helper's result, when not null, replaces the INSERT just
                                // added for this row.
                                if (convent != null)
                                {
                                    insertSpell[insertSpell.Count - 1] = convent;
                                }
                            }

                            // ユーザー情報の更新
                            if (tableName.Equals("T_MUSER") == true)
                            {
                                string convent;
                                // valueArray is taken from this row's INSERT and, in the ASM200
                                // path, re-read after each rewrite so every check sees the
                                // previous change. Rows whose ADMIN_FLG is 1 skip all of this and
                                // are kept as built.
                                string valueArray = GetTableValue(insertSpell[insertSpell.Count - 1]);

                                //アドミンのユーザIDにはGroupPartなどが必要ないので、無い場合はnullにする
                                if (Convert.ToInt32(cmdMySql["ADMIN_FLG"], null) != 1)
                                {
                                    // ASM200: each of the three part columns for which CheckValue
                                    // matches "1" is set to userIdIndex. userIdIndex starts at 2
                                    // and rises once per non-admin user, so the first such user
                                    // gets 2, the next 3, and so on.
                                    if (isASM200convert == true)
                                    {
                                        //ASM200場合は一般ユーザに部品がない場合1を設定する
                                        if (CheckValue("T_MUSER", "GROUP_PART_SEQ", valueArray, columnSpell, "1"))
                                        {
                                            convent = ConvertInsertValue("T_MUSER", "GROUP_PART_SEQ", valueArray, columnSpell, userIdIndex.ToString());
                                            if (convent != null)
                                            {
                                                insertSpell[insertSpell.Count - 1] = convent;
                                            }
                                        }

                                        valueArray = GetTableValue(insertSpell[insertSpell.Count - 1]);
                                        if (CheckValue("T_MUSER", "SEQUENCE_PART_SEQ", valueArray, columnSpell, "1"))
                                        {
                                            convent = ConvertInsertValue("T_MUSER", "SEQUENCE_PART_SEQ", valueArray, columnSpell, userIdIndex.ToString());
                                            if (convent != null)
                                            {
                                                insertSpell[insertSpell.Count - 1] = convent;
                                            }
                                        }

                                        valueArray = GetTableValue(insertSpell[insertSpell.Count - 1]);
                                        if (CheckValue("T_MUSER", "MAP_PART_SEQ", valueArray, columnSpell, "1"))
                                        {
                                            convent = ConvertInsertValue("T_MUSER", "MAP_PART_SEQ", valueArray, columnSpell, userIdIndex.ToString());
                                            if (convent != null)
                                            {
                                                insertSpell[insertSpell.Count - 1] = convent;
                                            }
                                        }

                                        // Incremented only for non-admin users in the ASM200 path,
                                        // so admin rows do not use up a number.
                                        userIdIndex++;
                                    }
                                    // ASM300場合は一般ユーザに部品がない場合エラー対象とする。
                                    // 画面ではログンイン出来ず、オプションのユーザ管理で修正を行う
                                    else
                                    {
                                        // Otherwise, a non-admin user for whom any part column
                                        // matches "1" is not exported: its USER_ID goes to
                                        // ErrorDataList and its INSERT is removed. The || stops at
                                        // the first match.
                                        if (CheckValue("T_MUSER", "GROUP_PART_SEQ", valueArray, columnSpell, "1")
                                            || CheckValue("T_MUSER", "SEQUENCE_PART_SEQ", valueArray, columnSpell, "1")
                                            || CheckValue("T_MUSER", "MAP_PART_SEQ", valueArray, columnSpell, "1"))
                                        {
                                            // The else branch of this method skips users in
                                            // ErrorDataList when it builds T_MUSER2 from T_MUSER,
                                            // so T_MUSER must be exported first for that exclusion
                                            // to apply.
                                            ErrorDataList.Add(cmdMySql["USER_ID"].ToString());
                                            insertSpell.RemoveAt(insertSpell.Count - 1);
                                        }
                                    }
                                }
                            }

                            if (tableName.Equals("T_MALARM_LINKAGE"))
                            {
                                int alarmTypeValue = 0;
                                // If ALARM_TYPE parses as an integer and no entry in
                                // AlarmLinkageManager's list has that AlarmID, the row's INSERT is
                                // dropped. A value that does not parse keeps the row. RemoveAt
                                // targets this row's INSERT because exactly one is added per row.
                                if (int.TryParse(GetColumnValue("ALARM_TYPE", dataString, columnSpell), out alarmTypeValue))
                                {
                                    if (AlarmLinkageManager.Instance.AlrarmLinkageInfoList.Where(data => (data.Value.AlarmID == alarmTypeValue)).Count() == 0)
                                    {
                                        insertSpell.RemoveAt(insertSpell.Count - 1);
                                    }
                                }
                            }
                            #endregion
                        }

                        // The OFF line closes the ON line from before the loop. All of the table's
                        // statements are written in one DumpFileExport call after the loop.
                        if (isIdentityFlag == true)
                        {
                            insertSpell.Add("SET IDENTITY_INSERT " + tableName + " OFF");
                        }

                        // ダンプファイルに書き込みを行う
                        DumpFileExport(insertSpell);
                    }
                }
                catch (SQLiteException ex)
                {
                    // Errors are logged and rethrown. Because DumpFileExport runs only after the
                    // loop, a failure part-way leaves nothing from this table in the dump.
                    APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Info, MethodBase.GetCurrentMethod().Name + "() ★SqlException ex=" + ex.ToString());
                    WriteAPLogSqlException(ex);
                    throw;
                }
                catch (Exception ex)
                {
                    APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Info, MethodBase.GetCurrentMethod().Name + "() ★Exception ex=" + ex.ToString());
                    throw;
                }
                finally
                {
                    if (cmdMySql != null && cmdMySql.IsClosed == false)
                    {
                        cmdMySql.Close();
                        cmdMySql.Dispose();
                    }
                }
            }
            else
            {
                // Reached when the table is absent from the old database. Only T_MUSER2 gets rows
                // here, and only when oldVersion parses as an integer below 170: "165" builds it
                // from the old T_MUSER, while "170" or a non-number writes nothing.
                System.Data.SQLite.SQLiteDataReader cmdMySql = null;
                try
                {
                    Collection<string> insertSpell = new Collection<string>();

                    int versionNumber = 0;
                    //バージョン170以下
                    if ((int.TryParse(oldVersion, out versionNumber) == true) && tableName.Equals("T_MUSER2") && versionNumber < 170)
                    {
                        System.Data.SQLite.SQLiteCommand myCmd = new System.Data.SQLite.SQLiteCommand();

                        // コマンドを作成する
                        myCmd.CommandText = "SELECT USER_SEQ, USER_ID, PASSWORD, OPERATE_LEVEL, ADMIN_FLG, INS_DATETIME, UPD_DATETIME FROM T_MUSER";
                        myCmd.CommandTimeout = TIME_OUT_NUM;

                        cmdMySql = tempDBConnection.ExecQuery(myCmd, 0, 1000);

                        if (cmdMySql.HasRows)
                        {
                            while (cmdMySql.Read())
                            {
                                int userSeq = Convert.ToInt32(cmdMySql["USER_SEQ"], null);
                                string userId = Convert.ToString(cmdMySql["USER_ID"], null);
                                string passWord = Convert.ToString(cmdMySql["PASSWORD"], null);
                                int operateLevel = Convert.ToInt32(cmdMySql["OPERATE_LEVEL"], null);
                                int adminFlag = Convert.ToInt32(cmdMySql["ADMIN_FLG"], null);

                                DateTime insDatetime = Convert.ToDateTime(cmdMySql["INS_DATETIME"], null);
                                DateTime updDatetime = Convert.ToDateTime(cmdMySql["UPD_DATETIME"], null);

                                // Users recorded in ErrorDataList by the T_MUSER export are left
                                // out.
                                if (!ErrorDataList.Contains(userId))
                                {
                                    // USER_SEQ is written quoted. USER_ID and PASSWORD have their
                                    // quotes doubled, and null becomes an empty string. Dates use
                                    // the same "u" form as the row export, and PC_INFO takes the
                                    // MAC address.
                                    string insertValue = "INSERT INTO T_MUSER2 (USER_SEQ,USER_ID,PASSWORD,OPERATE_LEVEL,ADMIN_FLG,INS_DATETIME,UPD_DATETIME,PC_INFO)" +
                                        "VALUES ('" + userSeq + "','" + (userId ?? string.Empty).Replace("'", "''") + "','" + (passWord ?? string.Empty).Replace("'", "''") + "'," + operateLevel + "," + adminFlag + ",'" + insDatetime.ToString("u") + "','" + updDatetime.ToString("u") + "','" + strMacAddress + "')";

                                    insertSpell.Add(insertValue);
                                }
                            }
                        }

                        // ダンプファイルに書き込みを行う
                        DumpFileExport(insertSpell);
                    }
                }
                finally
                {
                    if ((cmdMySql != null) && cmdMySql.IsClosed == false)
                    {
                        cmdMySql.Close();
                        cmdMySql.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// テーブルの挿入文字列を取得する。
        /// </summary>
        /// <param name="connection">対象のデータベースとの接続情報</param>
        /// <param name="tableName">対象のテーブル名</param>
        /// <param name="colAddColumnData">挿入データリスト</param>
        /// <param name="colDeleteCalumnIndex">削除列リスト</param>
        /// <param name="isIdentityFlag">識別子フラグ</param>
        /// <returns>テーブルの挿入文字列</returns>
        private string GetInsertColumnData(SQLiteDBConnection connection, string tableName, out Collection<AddColumnData> colAddColumnData, out Collection<int> colDeleteCalumnIndex, out bool isIdentityFlag)
        {
            // ログ開始
            APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Info, MethodBase.GetCurrentMethod().Name + "()");

            if (connection == null)
                throw new ArgumentNullException("connection");
            if (tableName == null)
                throw new ArgumentNullException("tableName");

            // The outputs get empty values first, so callers receive non-null collections even
            // when the table does not exist.
            string insertSpell = null;
            colAddColumnData = new Collection<AddColumnData>();
            colDeleteCalumnIndex = new Collection<int>();
            isIdentityFlag = false;

            //テーブルの列を取得する
            string equipmentAuthMethod;
            // An empty list means the table is not in the old database, and the method returns
            // null.
            Collection<string> columnNames = GetColumnData(connection, tableName, out isIdentityFlag, out equipmentAuthMethod);
            //テーブルが存在する場合
            if (!columnNames.Count.Equals(0))
            {
                // 変更データ情報を取得する
                Collection<AddColumnData> outCol;
                // Scheme entries of type "DEL" mark existing columns to skip; any other type names
                // a column to add. An add entry for a column that already exists is ignored, so
                // the old value is kept. A DEL entry for a missing column does nothing.
                if (_dicTableScchemeColumnInfoData.TryGetValue(tableName, out outCol) == true)//true ok
                {
                    foreach (AddColumnData colInfo in outCol)
                    {
                        if (colInfo.columnType.Equals("DEL") == true)
                        {
                            if (columnNames.Contains(colInfo.columnName) == true)
                            {
                                // The index is the column's place in the CREATE text, which equals
                                // the reader's field index in WriteTableData.
                                colDeleteCalumnIndex.Add(columnNames.IndexOf(colInfo.columnName));
                                //識別子フラグがONで、旧バージョン識別子項目を含んだ場合、OFFに変更する。
                                if ((isIdentityFlag == true) && (equipmentAuthMethod == colInfo.columnName))
                                {
                                    // When the deleted column is the one reported as the identity,
                                    // the flag is cleared, so no IDENTITY_INSERT lines are written
                                    // for this table.
                                    isIdentityFlag = false;
                                }
                            }
                        }
                        else
                        {
                            if (columnNames.Contains(colInfo.columnName) == false)
                            {
                                // Added names go after all old names, so their values in
                                // valueSpell can follow each row's own values in the same order.
                                columnNames.Add(colInfo.columnName);
                                AddColumnData cClmnData = ChangeColumnData(tableName, colInfo.columnName, colInfo.columnValue, colInfo.columnType);
                                colAddColumnData.Add(cClmnData);
                            }
                        }
                    }
                }

                // Example: old columns A, B and C, with B deleted and D added, give "A,C,D", a
                // delete index of 1 and one add entry for D.
                for (int i = 0; i < columnNames.Count; i++)
                {
                    if (colDeleteCalumnIndex.Contains(i) == false)
                    {
                        // Renames in _dicTableScchemeChangeColumnNames are looked up by column
                        // name alone, so a rename applies to that name in every table.
                        if (_dicTableScchemeChangeColumnNames.ContainsKey(columnNames[i]))
                        {
                            insertSpell += _dicTableScchemeChangeColumnNames[columnNames[i]] + ",";
                        }
                        else
                        {
                            insertSpell += columnNames[i] + ",";
                        }
                    }
                }

                if (insertSpell != null)
                {
                    return (insertSpell.TrimEnd(','));
                }
            }
            // Null also results when every column was deleted, since nothing was appended to
            // insertSpell.
            return (null);
        }

        /// <summary>
        /// テーブルに挿入データを作成を行う。
        /// </summary>
        /// <param name="tableName">対象のテーブル名</param>
        /// <param name="columnName">対象のカラム名</param>
        /// <param name="columnValue">値</param>
        /// <param name="columnType">値</param>
        /// <returns>挿入データ</returns>
        private AddColumnData ChangeColumnData(string tableName, string columnName, string columnValue, string columnType)
        {
            // Starts from the scheme default. Only the tables and columns below may replace it;
            // everything else is returned unchanged.
            AddColumnData rtnColumnData = new AddColumnData();
            rtnColumnData.columnName = columnName;
            rtnColumnData.columnValue = columnValue;
            rtnColumnData.columnType = columnType;

            switch (tableName)
            {
                case "T_MSYSTEM_SETTING":
                           // ASM4 テキスト設定値
                        if (columnName == "DISP_TEXT_FLG")
                        {
                            // The three display settings take the values held in _camTextDisp,
                            // _camTextSize and _camTextPosition when these are not empty.
                            if (!string.IsNullOrEmpty(_camTextDisp))
                                rtnColumnData.columnValue = _camTextDisp;
                        }
                        else if (columnName == "DISP_TEXT_FONT_SIZ")
                        {
                            if (!string.IsNullOrEmpty(_camTextSize))
                                rtnColumnData.columnValue = _camTextSize;
                        }
                        else if (columnName == "DISP_TEXT_POSITION")
                        {
                            if (!string.IsNullOrEmpty(_camTextPosition))
                                rtnColumnData.columnValue = _camTextPosition;
                        }

                    break;

                case "T_MEQUIPMENT":
                    if (columnName == "EQUIPMENT_LOGIN_ID")
                    {   // ログインID
                        if (!string.IsNullOrEmpty(_equipmentLoginId))
                        {
                            // Reserved IDs in this list are not copied: the default stays and
                            // _equipmentLoginIdDisableFlag is set. Any other non-empty ID replaces
                            // the default.
                            switch (_equipmentLoginId)
                            {
                                case "administrator":
                                case "guest":
                                case "operator":
                                case "users":
                                case "nogroup":
                                case "shutdown":
                                case "shadow":
                                case "hdusers":
                                    _equipmentLoginIdDisableFlag = true;
                                    break;
                                default:
                                    //規定で許可されたIDの場合
                                    rtnColumnData.columnValue = _equipmentLoginId;
                                    break;
                            }
                        }
                    }
                    else if (columnName == "EQUIPMENT_LOGIN_PASS")
                    {   // パスワード
                        if (!string.IsNullOrEmpty(_equipmentLoginPass))
                        {   //ログインIDが無効でないの場合のみ、値を取得する
                            // The password is applied only while the flag is false.
                            // EQUIPMENT_LOGIN_ID must therefore come before EQUIPMENT_LOGIN_PASS
                            // in the scheme entries for a rejected ID to also block its password.
                            // Nothing in this method clears the flag.
                            if (_equipmentLoginIdDisableFlag == false)
                            {
                                rtnColumnData.columnValue = _equipmentLoginPass;
                            }
                        }
                    }
                    break;
            }

            return (rtnColumnData);
        }

        /// <summary>
        /// 接続オブジェクトを使用してテーブルの列を取得する
        /// </summary>
        /// <param name="connection">対象のデータベースとの接続情報</param>
        /// <param name="tableName">対象のテーブル名</param>
        /// <param name="isIdentityFlag">識別子フラグ</param>
        /// <param name="identityName">識別子</param>
        private static Collection<string> GetColumnData(SQLiteDBConnection connection, string tableName, out bool isIdentityFlag, out string identityName)
        {
            // ログ開始
            APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Info, MethodBase.GetCurrentMethod().Name + "()");

            if (connection == null)
                throw new ArgumentNullException("connection");
            if (tableName == null)
                throw new ArgumentNullException("tableName");

            // Column names are collected in their order in the CREATE text; an absent table gives
            // an empty collection.
            Collection<string> Id = new Collection<string>();

            isIdentityFlag = false;
            identityName = null;

            SQLiteDataReader cmdMySql = null;
            try
            {
                SQLiteCommand myCmd = new SQLiteCommand();

                // The table name is quoted with doubled single quotes. sqlite_master holds the
                // CREATE statement text of each table.
                myCmd.CommandText = "select sql from sqlite_master where type='table' and name='" + tableName.Replace("'", "''") + "'";
                myCmd.CommandTimeout = TIME_OUT_NUM;
                // SQLを実行する
                cmdMySql = connection.ExecQuery(myCmd, 0, 1000);

                // No rows means the table does not exist, and the empty collection is returned.
                if (cmdMySql.HasRows)
                {   //対象のテーブルが存在する場合
                    cmdMySql.Read();
                    // Only the first row is read; one table name matches a single table entry.
                    string creSql = cmdMySql["sql"].ToString();
                    //フィールド定義文に切り刻む
                    string outSql = creSql.Substring(creSql.IndexOf('(') + 1);
                    // The text between the first "(" and the last ")" is kept. Example: "CREATE
                    // TABLE T (A INTEGER, B NUMERIC(10,2), PRIMARY KEY(A))" becomes "A INTEGER, B
                    // NUMERIC(10,2), PRIMARY KEY(A)".
                    outSql = outSql.Substring(0, outSql.LastIndexOf(')'));

                    // Everything from the first table-level PRIMARY KEY (the one followed by its
                    // column list) or FOREIGN KEY clause onward is cut, so only column definitions
                    // remain. An inline "PRIMARY KEY" on a column stays in its definition.
                    Match primaryKey = Regex.Match(outSql, @"PRIMARY KEY\s*\(");
                    int ptCnt = primaryKey.Success ? primaryKey.Index : -1;
                    if (ptCnt >= 0)
                    {
                        outSql = outSql.Substring(0, ptCnt);
                    }

                    ptCnt = outSql.IndexOf("FOREIGN KEY");
                    if (ptCnt >= 0)
                    {
                        outSql = outSql.Substring(0, ptCnt);
                    }

                    //前後のタブ・空白・カンマを除去
                    outSql = outSql.Trim('\t');
                    outSql = outSql.Trim(' ');
                    // Continuing the example, the cut at PRIMARY KEY leaves "A INTEGER, B
                    // NUMERIC(10,2), ", and these trims, applied in order, give "A INTEGER, B
                    // NUMERIC(10,2)".
                    outSql = outSql.Trim(',');

                    //列ごとに切り刻む
                    string[] outSqlArray = outSql.Split(',');
                    //列ごとの処理開始
                    for (int i = 0; i < outSqlArray.Length; i++)
                    {
                        // Splitting on every comma also splits inside parentheses: the example
                        // yields "A INTEGER", "B NUMERIC(10" and "2)".
                        string sqlCnt = string.Empty;
                        sqlCnt = outSqlArray[i].Trim('\t');
                        sqlCnt = sqlCnt.Trim(' ');

                        int c1Cnt = 0;
                        int c2Cnt = 0;
                        int pos = 0;
                        //括弧の判定
                        while ((pos = sqlCnt.IndexOf("(", pos + 1)) >= 0)
                        {
                            // The counts decide whether a piece starts a column definition. "B
                            // NUMERIC(10" has one "(" and no ")" and is kept, while "2)" has one
                            // ")" and no "(" and is dropped. Each search starts at index 1, so a
                            // parenthesis in the first character is not counted.
                            c1Cnt++;
                        }
                        pos = 0;
                        while ((pos = sqlCnt.IndexOf(")", pos + 1)) >= 0)
                        {
                            c2Cnt++;
                        }

                        //“(”の数が“)”の数以上である場合のみ
                        if (c1Cnt >= c2Cnt)
                        {
                            //列名だけ抽出
                            // A typeless column has no blank after its name.
                            int nameEnd = sqlCnt.IndexOfAny(new char[] { ' ', '\t' });
                            // Without a blank or tab, the whole trimmed piece is taken as the
                            // name.
                            if (nameEnd >= 0)
                            {
                                sqlCnt = sqlCnt.Substring(0, nameEnd);
                            }
                            // The example yields the names A and B.
                            Id.Add(sqlCnt);
                        }
                    }
                }
            }
            catch (SQLiteException ex)
            {
                // Errors are logged and rethrown; the reader is closed in finally on both paths.
                APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Error,
                    MethodBase.GetCurrentMethod().Name + "() ★SqlException ex=" + ex.ToString());
                WriteAPLogSqlException(ex);
                throw;
            }
            catch (Exception ex)
            {
                APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Error, MethodBase.GetCurrentMethod().Name + "() ★Exception ex=" + ex.ToString());
                throw;
            }
            finally
            {
                if (cmdMySql != null)
                {
                    cmdMySql.Close();
                    cmdMySql.Dispose();
                }
            }
            return Id;
        }
        #endregion

        #region ファイル書込み処理
        /// <summary>
        /// ダンプファイルにデータを書き込む
        /// </summary>
        /// <param name="insertSpell">挿入データ</param>
        private void DumpFileExport(Collection<string> insertSpell)
        {
            // ログ開始
            APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Info, MethodBase.GetCurrentMethod().Name + "()");

            // Each call opens the dump file in append mode and closes it again, so statements from
            // successive tables build up in one file.
            if (insertSpell == null)
                throw new ArgumentNullException("insertSpell");

            // With append set, an absent file is created and an existing one is extended, using
            // UTF-8.
            StreamWriter sr = new StreamWriter(_dumpFilePath, true, Encoding.UTF8);
            try
            {
                foreach (string spell in insertSpell)
                {
                    // One statement is written per line, which is why row values have their line
                    // breaks turned into char() concatenations.
                    sr.WriteLine(spell);
                }
                sr.Flush();
            }
            catch (SQLiteException ex)
            {
                APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Error, MethodBase.GetCurrentMethod().Name + "() ★SqlException ex=" + ex.ToString());
                WriteAPLogSqlException(ex);
                throw;
            }
            catch (Exception ex)
            {
                APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Error, MethodBase.GetCurrentMethod().Name + "() ★Exception ex=" + ex.ToString());
                throw;
            }
            finally
            {
                sr.Close();
                sr.Dispose();
            }
        }

        #endregion

        #region Registry Database
        /// <summary>
        /// Count Registry Database's Table
        /// </summary>
        /// <param name="connection">対象のデータベースとの接続情報</param>
        /// <returns>Registry Table Count</returns>
        private int CheckRegistryTable(SQLiteDBConnection connection)
        {
            // Returns the "count" column of the first row, or 0 when the query returns no rows.
            int RegistTableCnt = 0;
            SQLiteDataReader reader = null;
            // データベースログ出力用のクラスを定義しているクラスにTRACEがなかったので、直接文字列を定義する
            APLog.Print("TRACE", APLog.LogLevel.Info, "SqlApplyOldDatabaseSetting." + MethodBase.GetCurrentMethod().Name + "ExecTrans()");

            if (connection == null)
                throw new ArgumentNullException("connection");

            try
            {
                // The shared command instance is used directly, so setting its timeout changes
                // that shared object.
                System.Data.SQLite.SQLiteCommand myCmd = sqlCheckRegistryTable;
                myCmd.CommandTimeout = TIME_OUT_NUM;
                // SQLを実行する
                reader = connection.ExecQuery(myCmd, 0, 1000);
                if (reader.HasRows == true)
                {
                    while (reader.Read())
                    {
                        RegistTableCnt = Convert.ToInt32(reader["count"], null);
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                APLog.Print("TRACE", APLog.LogLevel.Error, e.ToString());
                throw;
            }
            finally
            {
                if (reader != null && reader.IsClosed == false)
                {
                    reader.Close();
                }
            }

            return RegistTableCnt;
        }

        /// <summary>
        /// Works like CheckRegistryTable for a named table: it returns the "count" value of the
        /// first row of sqlCheckTable run for that name, or 0 when there are no rows. Errors are
        /// logged and rethrown.
        /// </summary>
        private int CheckTable(SQLiteDBConnection connection, string table)
        {
            int TableCnt = 0;
            SQLiteDataReader reader = null;
            // データベースログ出力用のクラスを定義しているクラスにTRACEがなかったので、直接文字列を定義する
            APLog.Print("TRACE", APLog.LogLevel.Info, "SqlApplyOldDatabaseSetting." + MethodBase.GetCurrentMethod().Name + "ExecTrans()");

            if (connection == null)
                throw new ArgumentNullException("connection");

            try
            {
                // The shared command is cloned because the table name is appended to its text;
                // appending to sqlCheckTable itself would grow its text on every call. A null
                // table name appends an empty quoted name.
                System.Data.SQLite.SQLiteCommand myCmd = (System.Data.SQLite.SQLiteCommand)sqlCheckTable.Clone();
                myCmd.CommandText += "'" + (table == null ? null : table.Replace("'", "''")) + "'";
                myCmd.CommandTimeout = TIME_OUT_NUM;
                // SQLを実行する
                reader = connection.ExecQuery(myCmd, 0, 1000);
                if (reader.HasRows == true)
                {
                    while (reader.Read())
                    {
                        TableCnt = Convert.ToInt32(reader["count"], null);
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                APLog.Print("TRACE", APLog.LogLevel.Error, e.ToString());
                throw;
            }
            finally
            {
                if (reader != null && reader.IsClosed == false)
                {
                    reader.Close();
                }
            }

            return TableCnt;
        }

        /// <summary>
        /// Delete Registry Database's Table
        /// </summary>
        /// <param name="connection">対象のデータベースとの接続情報</param>
        public void DropRegistryTable(SQLiteDBConnection connection)
        {
            // データベースログ出力用のクラスを定義しているクラスにTRACEがなかったので、直接文字列を定義する
            APLog.Print("TRACE", APLog.LogLevel.Info, "SqlApplyOldDatabaseSetting." + MethodBase.GetCurrentMethod().Name + "ExecTrans()");

            // コネクションオブジェクトがnullの場合は、例外をスロー
            if (connection == null)
                throw new ArgumentNullException("connection");

            try
            {
                // The drop command runs only when the count is above zero, so nothing is executed
                // when the registry table is absent. Errors are logged and rethrown.
                if (CheckRegistryTable(connection) > 0)
                {
                    System.Data.SQLite.SQLiteCommand myCmd = sqlDeleteRegistryTable;
                    myCmd.CommandTimeout = TIME_OUT_NUM;
                    connection.ExecCommand(myCmd, 0, 1000);
                }
            }
            catch (Exception e)
            {
                APLog.Print("TRACE", APLog.LogLevel.Error, e.ToString());
                throw;
            }
            return;
        }

        private void CreatRegistryTable(SQLiteDBConnection connection)
        {
            // ログ開始
            APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Info, MethodBase.GetCurrentMethod().Name + "()");

            if (connection == null)
                throw new ArgumentNullException("connection");

            SQLiteDataReader cmdMySql = null;
            try
            {
                // The shared create command runs through ExecQuery. The returned reader is not
                // read; it is closed in finally, which also runs after the return in the try
                // block.
                System.Data.SQLite.SQLiteCommand myCmd = sqlCreateRegistryTable;
                myCmd.CommandTimeout = TIME_OUT_NUM;

                cmdMySql = connection.ExecQuery(myCmd, 0, 1000);

                return;
            }
            catch (SQLiteException ex)
            {
                APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Error,
                    MethodBase.GetCurrentMethod().Name + "() ★SqlException ex=" + ex.ToString());
                WriteAPLogSqlException(ex);
                throw;
            }
            catch (Exception ex)
            {
                APLog.Print("SqlApplyOldDatabaseSetting", APLog.LogLevel.Error, MethodBase.GetCurrentMethod().Name + "() ★Exception ex=" + ex.ToString());
                throw;
            }
            finally
            {
                if (cmdMySql != null)
                {
                    cmdMySql.Close();
                    cmdMySql.Dispose();
                }
            }
        }
        #endregion
    }
}
