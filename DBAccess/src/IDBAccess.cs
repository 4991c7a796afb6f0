/*
 * Declares the SQLite access contract: readers for queries, true or false results for commands,
 * queued parameters and explicit transactions, with IDisposable letting a using block close the
 * connection.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Data.SqlClient;

namespace DBAccess
{
    public interface IDBAccess : IDisposable
    {
        SQLiteDataReader QuerySql(string Sql);
        int QueryRecordCount(string Sql);
        bool ExecuteSql(string Sql);
        void BeginTransaction();
        void CommitTransaction();
        void RollbackTransaction();
        void AddParamter(string paramterName, object paramterValue, DbType dbType);
        void ParamtersClear();
    }
}
