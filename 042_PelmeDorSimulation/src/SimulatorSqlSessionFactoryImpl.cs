/*
 * Opens the SQLite database named by the injected DataSource during initialization and publishes
 * two sessions over that single connection: SqlSession, and a TransactionSqlSession that contains
 * it. When DataSource is empty, or opening the database throws, both sessions stay null and the
 * consumers receive null. Dispose releases the sessions first, then the connection, and clears
 * DataSource.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.DataBase;
using NLog;
using System;
using System.Data.SQLite;

namespace PelmeDor.Simulation
{
    /// <summary>
    /// 模拟器的SQL会话工厂实现类。
    /// </summary>
    [AppConfig]
    public class SimulatorSqlSessionFactoryImpl : IAppInitializable, IDisposable
    {
        /// <summary>
        /// 日志记录器。
        /// </summary>
        static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 获取或设置数据源。
        /// </summary>
        [AppResource("DataSource")]
        public string DataSource;
        /// <summary>
        /// 绑定底层连接。
        /// </summary>
        SQLiteConnection Connection;
        /// <summary>
        /// 绑定SQL会话。
        /// </summary>
        ISingleConnectionSqlSession __SqlSession;
        /// <summary>
        /// 绑定事务SQL会话。
        /// </summary>
        ITransactionSqlSession __TransactionSqlSession;
        #region IAppConfig接口绑定
        /// <summary>
        /// 获取SQL会话。
        /// </summary>
        [AppConfig(Name = "SqlSession")]
        public ISingleConnectionSqlSession SqlSession => __SqlSession;
        /// <summary>
        /// 获取事务SQL会话。
        /// </summary>
        [AppConfig(Name = "TransactionSqlSession")]
        public ITransactionSqlSession TransactionSqlSession => __TransactionSqlSession;
        #endregion
        #region IAppInitializable接口实现
        /// <summary>
        /// 初始化实例。
        /// </summary>
        public void Initialization()
        {
            log.Debug("初始化模拟器的SQL会话工厂...");
            //数据源为空则不执行。
            if (string.IsNullOrEmpty(DataSource)) goto end;
            try
            {
                //程序启动打开数据库并创建会话。
                Connection = new SQLiteConnection(DataSource);
                Connection.Open();
            }
            catch (Exception e)
            {
                log.Error(e, "模拟器项目数据库打开失败");
                goto end;
            }
            // The single-connection session is built on the connection that was just opened.
            __SqlSession = new BaseSingleConnectionSqlSession(Connection);
            BaseTransactionSqlSession baseTransactionSqlSession = new BaseTransactionSqlSession();
            // The transaction session is given that same session, so both published sessions share
            // the one connection.
            baseTransactionSqlSession.AddSqlSession(__SqlSession);
            __TransactionSqlSession = baseTransactionSqlSession;
            end:
            log.Debug("初始化完成");
        }
        #endregion
        #region IDisposable接口实现
        /// <summary>
        /// 回收实例占用的资源。
        /// </summary>
        public void Dispose()
        {
            // The transaction session, which holds the single session, is disposed first. Both are
            // disposed before the connection they use.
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
            // Connection can be non-null even when Open threw, because it is assigned before Open
            // is called, so it is still closed and released here.
            if (Connection != null)
            {
                Connection.Close();
                Connection.Dispose();
                Connection = null;
            }
            DataSource = null;
        }
        #endregion
    }
}
