using System;
using System.Collections.Generic;
using System.Data;

namespace Mimevan.Tools.DataBase
{
    /// <summary>
    /// Runs SQL text; a runner supplies the list update and the query, the other forms go through them.
    /// </summary>
    public abstract class BaseSqlRunner : ISqlRunner
    {
        public abstract int Update(List<string> sqlList, int timeout);

        public abstract DataTable Query(string sqlStr, int timeout);

        public virtual int Update(List<string> sqlList)
        {
            return Update(sqlList, 0);
        }

        public virtual int Update(string sqlStr, int timeout)
        {
            return Update(new List<string> { sqlStr }, timeout);
        }

        public virtual int Update(string sqlStr)
        {
            return Update(sqlStr, 0);
        }

        public virtual DataTable Query(string sqlStr)
        {
            return Query(sqlStr, 0);
        }

        /// <summary>
        /// The first value of the first row as a number, 0 when the query gives no row.
        /// </summary>
        public virtual int Count(string sqlStr, int timeout)
        {
            DataTable dataTable = Query(sqlStr, timeout);
            if (dataTable == null || dataTable.Rows.Count < 1 || dataTable.Columns.Count < 1)
            {
                return 0;
            }
            object value = dataTable.Rows[0][0];
            if (value == null || value == DBNull.Value || value.ToString().Length < 1)
            {
                return 0;
            }
            return System.Convert.ToInt32(value);
        }

        public virtual int Count(string sqlStr)
        {
            return Count(sqlStr, 0);
        }

        public virtual void Dispose()
        {
        }
    }
}
