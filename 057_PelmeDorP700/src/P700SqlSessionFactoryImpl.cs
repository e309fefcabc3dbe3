/*
 * Opens one SQLite connection to DataSource during Initialization and exposes it through a
 * single-connection session and a transaction session that wraps that session. Dispose tears all
 * of this down in reverse order.
 */
using System;
using System.Data.SQLite;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.DataBase;

namespace PelmeDor.P700
{
    /// <summary>
    /// The P700 SQL sessions (on P600SqlSessionFactoryImpl's pattern): one SQLite connection to
    /// DataSource, shared through a single-connection session and a transaction session wrapping it.
    /// </summary>
    [AppConfig]
    public class P700SqlSessionFactoryImpl : IAppInitializable, IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Injected before Initialization runs; a null or empty value means no database is opened.
        /// </summary>
        [AppResource("DataSource")]
        public string DataSource;
        private SQLiteConnection Connection;

        private ISingleConnectionSqlSession __SqlSession;
        private ITransactionSqlSession __TransactionSqlSession;

        [AppConfig(Name = "SqlSession")]
        public ISingleConnectionSqlSession SqlSession
        {
            get { return __SqlSession; }
        }

        [AppConfig(Name = "TransactionSqlSession")]
        public ITransactionSqlSession TransactionSqlSession
        {
            get { return __TransactionSqlSession; }
        }

        public void Initialization()
        {
            // With no DataSource, Connection and both sessions stay null, so consumers of
            // SqlSession and TransactionSqlSession receive null.
            if (string.IsNullOrEmpty(DataSource))
            {
                return;
            }
            try
            {
                // Connection is assigned before Open, so if Open throws, the field still holds the
                // unopened connection and Dispose will close and dispose it.
                Connection = new SQLiteConnection(DataSource);
                Connection.Open();
            }
            catch (Exception e)
            {
                // After a failure the sessions are never created; the error is only logged and
                // both properties stay null.
                log.Error(e, "P700项目数据库打开失败");
                return;
            }
            // The transaction session is built from the single session, so both share the one
            // connection opened above.
            __SqlSession = new BaseSingleConnectionSqlSession(Connection);
            BaseTransactionSqlSession transactionSqlSession = new BaseTransactionSqlSession();
            transactionSqlSession.AddSqlSession(__SqlSession);
            __TransactionSqlSession = transactionSqlSession;
        }

        public void Dispose()
        {
            // The transaction session goes first, then the session it wraps, and the connection
            // they use is closed last.
            if (__TransactionSqlSession != null)
            {
                __TransactionSqlSession.Dispose();
                __TransactionSqlSession = null;
            }
            if (__SqlSession != null)
            {
                __SqlSession.Dispose();
                __SqlSession = null;
            }
            if (Connection != null)
            {
                Connection.Close();
                Connection.Dispose();
                Connection = null;
            }
            // Clearing DataSource means a later Initialization returns at the empty check instead
            // of reopening.
            DataSource = null;
        }
    }
}
