using System;
using System.Data;

namespace Mimevan.Tools.DataBase
{
    /// <summary>
    /// A session on one open connection; each call has the connection to itself.
    /// </summary>
    public class BaseSingleConnectionSqlSession : ISingleConnectionSqlSession
    {
        private readonly object lockObj = new object();

        private IDbConnection Connection;

        public BaseSingleConnectionSqlSession(IDbConnection connection)
        {
            Connection = connection;
        }

        public void Invoke(Action<IDbConnection> param)
        {
            lock (lockObj)
            {
                param(Connection);
            }
        }

        public void Dispose()
        {
            Connection = null;
        }
    }
}
