using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.Db.Local;

namespace PelmeDor.P700
{
    /// <summary>
    /// Hands the DAOs their session (on the P600 plug-in's pattern): "GSD" gets the GSD library's
    /// session, everything else the P700 project session.
    /// </summary>
    [AppConfig(Name = "SqlSessionFactory", Type = typeof(ISqlSessionFactory))]
    public class SqlSessionFactoryImpl : ISqlSessionFactory
    {
        [AppResource("SqlSession")]
        public ISqlSession SqlSession;

        [AppResource("GSD.SqlSession")]
        public ISqlSession GSDSqlSession;

        public ISqlSession GetSession()
        {
            return SqlSession;
        }

        public ISqlSession GetSession(string param)
        {
            return param == "GSD" ? GSDSqlSession : SqlSession;
        }

        public ISqlSession GetSession(Type param)
        {
            return SqlSession;
        }

        public void Dispose()
        {
            SqlSession = null;
            GSDSqlSession = null;
        }
    }
}
