/*
 * Opens the add-in's SQLite database once at initialization and hands the same session to every
 * caller. On first run the template database is copied into a folder under common application
 * data, and later runs reuse that copy. One open connection backs a single-connection session,
 * which is also wrapped in a transaction session; both are published as config beans. Dispose
 * tears them down in reverse order.
 */
using System;
using System.Data.SQLite;
using System.IO;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.DataBase;
using Mimevan.Tools.Db.Local;
using NLog;

namespace PelmeDor
{
    /// <summary>
    /// The add-in's database: the template Data\Projects\PelmeDor\PelmeDor.db is copied once to
    /// &lt;common application data&gt;\Sytavik\PelmeDor, and both sessions share one connection to it.
    /// </summary>
    [AppConfig(Name = "SqlSessionFactory", Type = typeof(ISqlSessionFactory))]
    public class SqlSessionFactoryImpl : ISqlSessionFactory, IAppInitializable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("DataPath")]
        public string DataPath;

        /// <summary>
        /// The one connection behind every session; it stays open from Initialization until
        /// Dispose.
        /// </summary>
        private SQLiteConnection __Connection;

        private string __DataSource;

        [AppConfig(Name = "DataSource")]
        public string DataSource
        {
            get { return __DataSource; }
        }

        private ISingleConnectionSqlSession __SqlSession;

        [AppConfig(Names = new string[] { "SqlSession" }, Types = new Type[] { typeof(ISingleConnectionSqlSession) })]
        public ISingleConnectionSqlSession SqlSession
        {
            get { return __SqlSession; }
        }

        private ITransactionSqlSession __TransactionSqlSession;

        [AppConfig(Names = new string[] { "TransactionSqlSession" }, Types = new Type[] { typeof(ITransactionSqlSession) })]
        public ITransactionSqlSession TransactionSqlSession
        {
            get { return __TransactionSqlSession; }
        }

        public void Initialization()
        {
            log.Debug("初始化加载项的SQL会话工厂...");

            // For example, a DataPath of C:\App\Data gives
            // C:\App\Data\Projects\PelmeDor\PelmeDor.db.
            string template = Path.Combine(Path.Combine(Path.Combine(DataPath, "Projects"), "PelmeDor"), "PelmeDor.db");
            string commonAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string projectPath = Path.Combine(Path.Combine(commonAppDataPath, "Sytavik"), "PelmeDor");
            string dbPath = Path.Combine(projectPath, "PelmeDor.db");
            try
            {
                // Copied only when absent, so an existing database is never overwritten and keeps
                // the data of earlier runs.
                if (!File.Exists(dbPath))
                {
                    // CreateDirectory also succeeds when the folder already exists.
                    Directory.CreateDirectory(projectPath);
                    File.Copy(template, dbPath);
                }
                // Version=3 selects the SQLite 3 format in the System.Data.SQLite connection
                // string.
                __DataSource = "Data Source=" + dbPath + ";Version=3;";
                __Connection = new SQLiteConnection(__DataSource);
                __Connection.Open();
            }
            catch (Exception ex)
            {
                log.Error(ex, "加载项数据库打开失败");
                // On failure SqlSession and TransactionSqlSession stay null, and every GetSession
                // overload returns null.
                return;
            }

            __SqlSession = new BaseSingleConnectionSqlSession(__Connection);
            BaseTransactionSqlSession transactionSqlSession = new BaseTransactionSqlSession();
            // The transaction session wraps the same single-connection session, so both work on
            // one connection.
            transactionSqlSession.AddSqlSession(__SqlSession);
            __TransactionSqlSession = transactionSqlSession;

            log.Debug("初始化完成");
        }

        /// <summary>
        /// All three overloads ignore their argument and return the same single-connection session.
        /// </summary>
        public ISqlSession GetSession()
        {
            return SqlSession;
        }

        public ISqlSession GetSession(string param)
        {
            return SqlSession;
        }

        public ISqlSession GetSession(Type param)
        {
            return SqlSession;
        }

        public void Dispose()
        {
            // The transaction session goes first, then the session it wraps, then the connection,
            // so nothing is disposed while a wrapper still uses it.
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
            // Each step is guarded and its field cleared, so Dispose can run twice, or after a
            // failed Initialization.
            if (__Connection != null)
            {
                __Connection.Close();
                __Connection.Dispose();
                __Connection = null;
            }
        }
    }
}
