/*
 * Runs raw SQL text against one SQLite database through a single connection that is opened on
 * first use and then reused. Update executes a list of non-query statements and returns their
 * total affected row count, and Query turns one SELECT into a DataTable. Both take lockObj while
 * creating and executing their command. Dispose takes the same lock to close and drop the
 * connection, so the next call opens a fresh one from the stored connection string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using NLog;

namespace Mimevan.Tools.DataBase.SQLite
{

    //////////////////////////
    /// <summary>
    /// SQLite 本地数据库 适用于直接执行SQL语句的操作实体类
    /// <para>继承此类需要添加下面引用：</para>
    /// <para>using System.Data;</para>
    /// <para>using System.Data.SQLite;</para>
    /// <para>using NLog;</para>
    /// </summary>
    /////////////////////////
    public class BaseSQLiteSqlRunner : BaseSqlRunner, ISqlRunner
    {

        /// <summary>
        /// 对象锁
        /// </summary>
        private object lockObj = new object();

        /// <summary>
        /// 字段：数据库链接字符串
        /// </summary>
        private string DataSource;

        /// <summary>
        /// 私有字段：数据库链接
        /// </summary>
        private IDbConnection __DbConnection;

        /// <summary>
        /// 数据库链接
        /// </summary>
        private IDbConnection DbConnection
        {
            get
            {
                // The connection is created and opened only on first access; every caller in this
                // class reads it while holding lockObj, so two threads cannot both create one.
                if (this.__DbConnection == null)
                {
                    this.__DbConnection = new SQLiteConnection(this.DataSource);
                    this.__DbConnection.Open();
                }
                return this.__DbConnection;
            }
        }


        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="dataSource">数据库链接字符串</param>
        public BaseSQLiteSqlRunner(string dataSource)
        {
            // Only stores the connection string; nothing connects until the first Update or Query.
            DataSource = dataSource;
        }


        /// <summary>
        /// 生成Log对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 执行修改
        /// </summary>
        /// <param name="sqlList">SQL语句列表</param>
        /// <param name="timeout">超时</param>
        /// <returns>修改的行数</returns>
        public override int Update(List<string> sqlList, int timeout)
        {
            int result = 0;
            lock (lockObj)
            {
                // One command is reused for every statement in the list, with only CommandText
                // changing.
                using (var command = this.DbConnection.CreateCommand())
                {
                    // A timeout of zero or less keeps the provider's default CommandTimeout.
                    if (timeout > 0)
                    {
                        command.CommandTimeout = timeout;
                    }
                    // Statements run one by one, and no transaction is opened here; if one throws,
                    // the rest are skipped, and those before it have already executed.
                    foreach (var sqlStr in sqlList)
                    {
                        int rowNumber = 0;
                        log.Debug("SQL: " + sqlStr);
                        try
                        {
                            command.CommandText = sqlStr;
                            rowNumber = command.ExecuteNonQuery();
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex);
                            throw;
                        }
                        log.Debug("Update: " + rowNumber + " Row(s)");
                        // Example: two statements affecting 3 and 2 rows return 5.
                        result += rowNumber;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 执行查询
        /// </summary>
        /// <param name="sqlStr">SQL语句</param>
        /// <param name="timeout">超时</param>
        /// <returns>查询结果表格</returns>
        public override DataTable Query(string sqlStr, int timeout)
        {
            log.Debug("SQL: " + sqlStr);
            DataTable dataTable = null;
            int rowNumber = 0;
            IDataReader reader = null;
            lock (lockObj)
            {
                using (var command = this.DbConnection.CreateCommand())
                {
                    if (timeout > 0)
                    {
                        command.CommandTimeout = timeout;
                    }
                    try
                    {
                        command.CommandText = sqlStr;
                        reader = command.ExecuteReader();
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex);
                        throw;
                    }
                }
            }
            if (reader != null)
            {
                dataTable = new DataTable();
                // Columns are named from the reader's trimmed column names; names that are equal
                // after trimming make Columns.Add throw DuplicateNameException.
                int columnCount = reader.FieldCount;
                if (columnCount > 0)
                {
                    for (int col = 0; col < columnCount; col++)
                    {
                        dataTable.Columns.Add(reader.GetName(col).Trim());
                    }
                    while (reader.Read())
                    {
                        DataRow row = dataTable.NewRow();
                        for (int col = 0; col < columnCount; col++)
                        {
                            string key = reader.GetName(col).Trim();
                            object value = reader.GetValue(col);
                            // DBNull is not null, so NULL cells are still stored, as DBNull.Value.
                            if (value != null)
                            {
                                row[key] = value;
                            }
                        }
                        dataTable.Rows.Add(row);
                    }
                }
                reader.Dispose();
                rowNumber = dataTable.Rows.Count;
            }
            log.Debug("Query: " + rowNumber + " Row(s)");
            // No rows gives null rather than an empty table, even when the columns were known.
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                return dataTable;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 释放资源实现方法
        /// </summary>
        public override void Dispose()
        {
            lock (lockObj)
            {
                if (this.__DbConnection != null)
                {
                    // Closing only an open connection and then clearing the field lets the getter
                    // reopen later, and repeated Dispose calls do nothing further.
                    if (this.__DbConnection.State != ConnectionState.Closed)
                    {
                        this.__DbConnection.Close();
                    }
                    this.__DbConnection = null;
                }
            }
        }
    }
}
