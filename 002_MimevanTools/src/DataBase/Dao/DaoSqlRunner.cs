/*
 * Runs SQL through the supplied session, which it casts to a single-connection session, and
 * executes either update statements or one query. Update runs each string in list order on one
 * command and sums the affected-row counts. Query gets a reader inside the session callback, then
 * copies its columns and rows into a DataTable after the callback returns. The constructor stores
 * the session that both methods use, and Dispose clears it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Mimevan.Tools.Db.Local;
using NLog;

namespace Mimevan.Tools.DataBase.Dao
{
    /// <inheritdoc />
    /// <summary>
    ///     实现用于执行更新型SQL和查询型SQL的SQL执行器，返回值为DataTable
    /// </summary>
    internal class DaoSqlRunner : BaseSqlRunner, ISqlRunner
    {
        #region 域

        //日志
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        #endregion

        #region 属性

        //SQL会话
        private ISqlSession SqlSession;

        #endregion

        #region 方法

        /// <inheritdoc />
        public override int Update(List<string> sqlList, int timeout)
        {
            // Running total of affected rows across all statements; for example, counts of 2, 0
            // and 5 give 7. The lambda captures it, so the sum built inside Invoke is what gets
            // returned.
            var _RefCount = 0;
            ((ISingleConnectionSqlSession) SqlSession).Invoke(dbConnection =>
            {
                using (var cmd = dbConnection.CreateCommand())
                {
                    // A timeout of zero or below leaves the command's default timeout in place.
                    if (timeout > 0) cmd.CommandTimeout = timeout;
                    foreach (var sql in sqlList)
                    {
                        var refCount = 0;
                        log.Debug("SQL: " + sql);
                        try
                        {
                            // The same command object is reused for every statement; only its text
                            // changes.
                            cmd.CommandText = sql;
                            refCount = cmd.ExecuteNonQuery();
                        }
                        catch (Exception e)
                        {
                            // The error is logged and rethrown, so the remaining statements are
                            // not run and no total is returned.
                            log.Error(e);
                            throw;
                        }


                        //累加sql执行计数
                        _RefCount += refCount;
                    }

                    log.Debug("Update: " + _RefCount + " Row(s)");
                }
            });

            return _RefCount;
        }

        /// <inheritdoc />
        public override DataTable Query(string sqlStr, int timeout)
        {
            DataTable dataTable = null;
            var dataSet = 0;
            // Declared outside the callback so the reader can still be consumed after Invoke
            // returns.
            IDataReader reader = null;
            ((ISingleConnectionSqlSession) SqlSession).Invoke(dbConnection =>
            {
                using (var cmd = dbConnection.CreateCommand())
                {
                    if (timeout > 0) cmd.CommandTimeout = timeout;
                    log.Debug("SQL: " + sqlStr);

                    try
                    {
                        cmd.CommandText = sqlStr;
                        reader = cmd.ExecuteReader();
                    }
                    catch (Exception e)
                    {
                        log.Error(e);
                        throw;
                    }
                }
            });

            if (reader != null)
            using (reader)
            {
                dataTable = new DataTable();
                var fieldCount = reader.FieldCount;
                if (fieldCount > 0)
                {
                    // Columns are added by trimmed name only, which gives them the string type;
                    // two result columns whose trimmed names match would make this Add throw.
                    for (var i = 0; i < fieldCount; i++) dataTable.Columns.Add(reader.GetName(i).Trim());


                    while (reader.Read())
                    {
                        var dataRow = dataTable.NewRow();
                        for (var k = 0; k < fieldCount; k++)
                        {
                            // Each value is stored under the same trimmed name, so it lands in the
                            // matching column.
                            var columnName = reader.GetName(k).Trim();
                            var value = reader.GetValue(k);
                            if (value != null) dataRow[columnName] = value;
                        }

                        dataTable.Rows.Add(dataRow);
                    }
                }

                reader.Dispose();
                dataSet = dataTable.Rows.Count;
            }

            log.Debug("Query: " + dataSet + " Row(s)");

            // A result with no rows or no columns returns null rather than an empty table, so
            // callers must check for null.
            if (dataTable != null && dataTable.Rows.Count > 0)
                return dataTable;


            return null;
        }

        /// <inheritdoc />
        public override void Dispose()
        {
            SqlSession = null;
        }

        #endregion

        #region 构造

        /// <inheritdoc />
        /// <summary>
        ///     构造方法
        /// </summary>
        /// <param name="session">
        ///     SQL会话
        /// </param>
        public DaoSqlRunner(ISqlSession session)
        {
            SqlSession = session;
        }

        #endregion
    }
}
