/*
 * Hands out open connections, reusing idle ones kept on a stack, and takes them back through Close
 * until MaxConNum are idle, closing any beyond that. The lock guards only the stack, so creating
 * and opening a new connection never blocks other callers. A subclass supplies CreateConnection,
 * normally from DataSource.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Mimevan.Tools.DataBase
{
    /// <summary>
    /// Keeps up to a number of open connections for reuse; a pool supplies how a connection is made.
    /// </summary>
    public abstract class BaseConnectionPool : IConnectionPool
    {
        private readonly object lockObj = new object();

        private readonly Stack<IDbConnection> idleList = new Stack<IDbConnection>();

        protected string DataSource { get; }

        protected int MaxConNum { get; }

        /// <summary>
        /// Without an explicit limit, at most ten idle connections are kept.
        /// </summary>
        protected BaseConnectionPool(string dataSource) : this(dataSource, 10)
        {
        }

        protected BaseConnectionPool(string dataSource, int maxConNum)
        {
            DataSource = dataSource;
            MaxConNum = maxConNum;
        }

        protected abstract IDbConnection CreateConnection();

        public IDbConnection Open()
        {
            lock (lockObj)
            {
                if (idleList.Count > 0)
                {
                    // The connection returned most recently is handed out first.
                    return idleList.Pop();
                }
            }
            IDbConnection connection = CreateConnection();
            connection.Open();
            return connection;
        }

        public bool Close(IDbConnection t)
        {
            lock (lockObj)
            {
                // Only open connections are pooled. With MaxConNum 10 and ten already idle, the
                // eleventh one returned is closed and disposed, and false tells the caller it was
                // not kept.
                if (t.State == ConnectionState.Open && idleList.Count < MaxConNum)
                {
                    idleList.Push(t);
                    return true;
                }
            }
            t.Close();
            t.Dispose();
            return false;
        }

        /// <summary>
        /// Only idle connections are closed here. Connections handed out and not yet returned stay
        /// with their callers.
        /// </summary>
        public void Dispose()
        {
            lock (lockObj)
            {
                while (idleList.Count > 0)
                {
                    IDbConnection connection = idleList.Pop();
                    connection.Close();
                    connection.Dispose();
                }
            }
        }
    }
}
