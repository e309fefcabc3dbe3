/*
 * Opens one SQLite connection from the DataSource connection string and builds two sessions over
 * it: a single-connection session and a transaction session that holds that same session. Both are
 * published through read-only properties and stay null when DataSource is empty or the connection
 * cannot be opened. Dispose releases them and then the connection.
 */
using System;
using System.Data.SQLite;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.DataBase;

namespace PelmeDor.P600
{
    [AppConfig]
    public class P600SqlSessionFactoryImpl : IAppInitializable, IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Expected in the "Data Source=...;Version=3;" form that P600DataSourceFactoryImpl
        /// produces.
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
            log.Debug("初始化P600的SQL会话工厂...");
            // With no connection string there is nothing to open, so both sessions stay null.
            if (string.IsNullOrEmpty(DataSource))
            {
                goto failed;
            }
            try
            {
                Connection = new SQLiteConnection(DataSource);
                Connection.Open();
            }
            catch(Exception e)
            {
                log.Error(e, "P600项目数据库打开失败");
                goto failed;
            }
            // Both sessions share this one connection, so work done through either uses the same
            // database handle.
            __SqlSession = new BaseSingleConnectionSqlSession(Connection);
            BaseTransactionSqlSession transactionSqlSession = new BaseTransactionSqlSession();
            transactionSqlSession.AddSqlSession(__SqlSession);
            __TransactionSqlSession = transactionSqlSession;
            failed:
            log.Debug("初始化完成");
        }

        /// <summary>
        /// The sessions are disposed before the connection they use is closed; each field is
        /// cleared, so calling Dispose again skips it.
        /// </summary>
        public void Dispose()
        {
            if (__TransactionSqlSession != null)
            {
                __TransactionSqlSession.Dispose();
                __TransactionSqlSession = null;
            }
            if(__SqlSession != null)
            {
                __SqlSession.Dispose();
                __SqlSession = null;
            }
            if(Connection != null)
            {
                Connection.Close();
                Connection.Dispose();
                Connection = null;
            }
            DataSource = null;
        }
    }
}
