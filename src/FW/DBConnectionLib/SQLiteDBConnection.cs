using System;
using System.Data.SQLite;
using System.Threading;
using Lorvolin.Bus.Asx.FW.APLogLib;
using Lorvolin.Bus.Asx.FW.Common;

namespace Lorvolin.Bus.Asx.FW.DBConnectionLib
{
    /// <summary>
    /// One open SQLite connection with its transaction. Commands built elsewhere are bound to
    /// this connection and its transaction when they run.
    /// </summary>
    public class SQLiteDBConnection
    {
        /// <summary>Work that runs inside one transaction of ExecTransCommand.</summary>
        public delegate void ExecTransCommandCallback(SQLiteDBConnection connection);

        private SQLiteConnection _connection;
        private SQLiteTransaction _transaction;

        /// <summary>Opens the SQLite file, which must exist, and begins a transaction; Commit ends it.</summary>
        public void SqlConnectionForTemp(string dbFilePath)
        {
            Open(DBConnection.MakeConnectionString(dbFilePath) + "FailIfMissing=True;");
        }

        /// <summary>Opens asdb.db (or asuserdb.db) and begins a transaction.</summary>
        public void SqlConnection(bool userDatabase)
        {
            Open(SecureStringConverter.Decode(DBConnection.GetConnectionString(userDatabase ? "User" : "Master")));
        }

        private void Open(string connectionString)
        {
            _connection = new SQLiteConnection(connectionString);
            _connection.Open();
            _transaction = _connection.BeginTransaction();
        }

        /// <summary>Runs the command on this connection and returns its open reader.</summary>
        public SQLiteDataReader ExecQuery(SQLiteCommand command)
        {
            return ExecQuery(command, 0, 0);
        }

        /// <summary>As ExecQuery; a busy database is tried again retryCount times, waitMilliseconds apart.</summary>
        public SQLiteDataReader ExecQuery(SQLiteCommand command, int retryCount, int waitMilliseconds)
        {
            Bind(command);
            return Retry(() => command.ExecuteReader(), retryCount, waitMilliseconds);
        }

        /// <summary>Runs the command on this connection and returns the number of rows it changed.</summary>
        public int ExecCommand(SQLiteCommand command)
        {
            return ExecCommand(command, 0, 0);
        }

        public int ExecCommand(SQLiteCommand command, int retryCount, int waitMilliseconds)
        {
            Bind(command);
            return Retry(() => command.ExecuteNonQuery(), retryCount, waitMilliseconds);
        }

        private void Bind(SQLiteCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            command.Connection = _connection;
            command.Transaction = _transaction;
        }

        private static T Retry<T>(Func<T> work, int retryCount, int waitMilliseconds)
        {
            for (int tried = 0; ; tried++)
            {
                try
                {
                    return work();
                }
                catch (SQLiteException ex) when (tried < retryCount && IsBusy(ex))
                {
                    Thread.Sleep(waitMilliseconds);
                }
            }
        }

        private static bool IsBusy(SQLiteException ex)
        {
            return ex.ResultCode == SQLiteErrorCode.Busy || ex.ResultCode == SQLiteErrorCode.Locked;
        }

        /// <summary>Commits the open transaction and begins the next one.</summary>
        public void Commit()
        {
            _transaction.Commit();
            _transaction = _connection.BeginTransaction();
        }

        /// <summary>Ends the open transaction without committing it and closes the connection.</summary>
        public void Disconnect()
        {
            if (_transaction != null)
            {
                _transaction.Dispose();
                _transaction = null;
            }
            if (_connection != null)
            {
                _connection.Close();
                _connection.Dispose();
                _connection = null;
            }
        }

        /// <summary>
        /// Opens asdb.db (asuserdb.db when userDatabase is set), runs the callback in one
        /// transaction and commits it. When the callback throws, the transaction is rolled back
        /// and the exception goes on to the caller; a busy database is tried again retryCount
        /// times, waitMilliseconds apart.
        /// </summary>
        public static void ExecTransCommand(ExecTransCommandCallback callback, int retryCount, int waitMilliseconds, bool userDatabase)
        {
            for (int tried = 0; ; tried++)
            {
                SQLiteDBConnection connection = new SQLiteDBConnection();
                try
                {
                    connection.SqlConnection(userDatabase);
                    callback(connection);
                    connection._transaction.Commit();
                    connection._transaction = null;
                    return;
                }
                catch (SQLiteException ex) when (tried < retryCount && IsBusy(ex))
                {
                    APLog.Print(APLog.TRACE, APLog.LogLevel.Warn, "SQLiteDBConnection.ExecTransCommand() busy, retry: " + ex.Message);
                    Thread.Sleep(waitMilliseconds);
                }
                finally
                {
                    connection.Disconnect();
                }
            }
        }
    }
}
