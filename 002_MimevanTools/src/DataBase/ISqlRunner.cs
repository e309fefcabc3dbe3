/*
 * Disposable contract that runs raw SQL strings. Update takes one string or a List, Query returns
 * a DataTable and Count returns an int.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Mimevan.Tools.DataBase
{
    public interface ISqlRunner : IDisposable
    {
        /// <summary>
        /// Every operation has an overload that takes an integer timeout and one that does not.
        /// </summary>
        int Update(List<string> sqlList, int timeout);

        int Update(List<string> sqlList);

        int Update(string sqlStr, int timeout);

        int Update(string sqlStr);

        DataTable Query(string sqlStr, int timeout);

        DataTable Query(string sqlStr);

        int Count(string sqlStr, int timeout);

        int Count(string sqlStr);
    }
}
