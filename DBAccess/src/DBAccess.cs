/*
 * Wraps one SQLite database file behind IDBAccess, opening a single connection in the constructor
 * that every query, command and transaction reuses until Dispose. Parameters queued with
 * AddParamter sit in a shared list that only ExecuteSql binds, and they stay there across calls
 * until ParamtersClear runs.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SQLite;

namespace DBAccess
{
    public class DBAccess : IDBAccess
    {
        private SQLiteConnection _sqliteConn;
        private List<Parameter> Parameters;
        private SQLiteTransaction sqliteTransaction;
        private string _dbFile = string.Empty;

        public DBAccess(string DBFile)
        {
            _dbFile = DBFile;
            Parameters = new List<Parameter>();
            // The connection is opened immediately, so construction throws if it cannot be opened.
            _sqliteConn = new SQLiteConnection(string.Format("Data Source={0}", _dbFile));
            _sqliteConn.Open();
        }

        /// <summary>
        /// Queued parameters are not applied here, and the caller must dispose the returned reader.
        /// </summary>
        public SQLiteDataReader QuerySql(string Sql)
        {
            SQLiteCommand sqlCmd = new SQLiteCommand(Sql, _sqliteConn);
            return sqlCmd.ExecuteReader();
        }

        public int QueryRecordCount(string Sql)
        {
            using (SQLiteDataReader reader = QuerySql(Sql))
            {
                return reader.RecordsAffected;
            }
        }

        /// <summary>
        /// Builds a fresh SQLiteParameter for each queued entry on every call, so the same list can
        /// serve several statements; any exception, from binding or execution, becomes false and
        /// its details are dropped.
        /// </summary>
        public bool ExecuteSql(string Sql)
        {
            try
            {
                using (SQLiteCommand cmd = new SQLiteCommand(Sql, _sqliteConn))
                {
                    foreach (Parameter pr in Parameters)
                    {
                        SQLiteParameter paramter = new SQLiteParameter(pr.ParamterName, pr.DBType);
                        paramter.Value = pr.ParamterValue;

                        cmd.Parameters.Add(paramter);
                    }

                    cmd.ExecuteNonQuery();
                }
                return true;

            }
            catch
            {
                return false;
            }


        }



        public void BeginTransaction()
        {
            // CommitTransaction and RollbackTransaction rely on this field, so calling either
            // before BeginTransaction throws a NullReferenceException.
            sqliteTransaction = _sqliteConn.BeginTransaction();
        }

        public void CommitTransaction()
        {
            sqliteTransaction.Commit();
        }

        public void RollbackTransaction()
        {
            sqliteTransaction.Rollback();
        }

        public void AddParamter(string paramterName, object paramterValue, DbType dbType)
        {
            Parameters.Add(new Parameter(paramterName, paramterValue, dbType));
        }

        public void ParamtersClear()
        {
            Parameters.Clear();
        }

        public void Dispose()
        {
            _sqliteConn.Dispose();
        }

        /// <summary>
        /// Holds a name, value and type until ExecuteSql turns them into SQLiteParameter instances.
        /// </summary>
        private struct Parameter
        {
            public string ParamterName;
            public object ParamterValue;
            public DbType DBType;

            public Parameter(string paramterName, object paramterValue, DbType dbType)
            {
                ParamterName = paramterName;
                ParamterValue = paramterValue;
                DBType = dbType;
            }
        }
    }
}
