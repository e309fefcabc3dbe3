/*
 * Exposes the single injected SQL session as the SqlSessionFactory. The three GetSession overloads
 * ignore their argument and all return that same session, which is null when no session was
 * injected.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.Db.Local;
using System;

namespace PelmeDor.Simulation
{
    /// <summary>
    /// SQL会话工厂的实现类。
    /// </summary>
    [AppConfig(Name = "SqlSessionFactory", Type = typeof(ISqlSessionFactory))]
    public class SqlSessionFactoryImpl : ISqlSessionFactory, IDisposable
    {
        /// <summary>
        /// 获取或设置SQL会话。
        /// </summary>
        [AppResource("SqlSession")]
        public ISqlSession SqlSession;
        #region ISqlSessionFactory接口实现
        /// <summary>
        /// 生成一个SQL会话。
        /// </summary>
        /// <returns>一个SQL会话的实例。</returns>
        public ISqlSession GetSession() => SqlSession;

        /// <summary>
        /// 生成指定名称的SQL会话。
        /// </summary>
        /// <returns>一个SQL会话的实例。</returns>
        public ISqlSession GetSession(string param) => SqlSession;

        /// <summary>
        /// 生成指定类型的SQL会话。
        /// </summary>
        /// <returns>一个SQL会话的实例。</returns>
        public ISqlSession GetSession(Type param) => SqlSession;
        #endregion
        #region IDisposable接口实现
        /// <summary>
        /// 回收实例占用的资源。
        /// </summary>
        public void Dispose()
        {
            // This only drops the reference and does not dispose the session;
            // SimulatorSqlSessionFactoryImpl, which publishes it, disposes it.
            SqlSession = null;
        }
        #endregion
    }
}
