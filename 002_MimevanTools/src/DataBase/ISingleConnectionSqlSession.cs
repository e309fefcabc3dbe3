/*
 * Disposable SQL session contract whose Invoke passes an IDbConnection to a caller's action.
 */
using Mimevan.Tools.Db.Local;
using System;
using System.Data;

namespace Mimevan.Tools.DataBase
{
    public interface ISingleConnectionSqlSession : ISqlSession, IDisposable
    {
        void Invoke(Action<IDbConnection> param);
    }
}
