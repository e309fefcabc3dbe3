/*
 * Routes data access to one of two injected SQL sessions: the GSD session or the default project
 * session.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.Db.Local;
using System;
using PelmeDor;

namespace PelmeDor.P600
{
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
            // Only the exact string "GSD" selects the GSD session. "Project", null or any other
            // value falls back to the default session.
            if (param == "GSD")
                return GSDSqlSession;
            else if (param == "Project")
                return SqlSession;
            else
                return SqlSession;
        }

        public ISqlSession GetSession(Type param)
        {
            var n = param.FullName;
            // The session is chosen by the namespace prefix of the DAO type. For example,
            // PelmeDor.P600.GSD.Dao.Foo gets the GSD session, and every other type gets the
            // default one.
            if (n.StartsWith("PelmeDor.P600.GSD.Dao"))
                return GSDSqlSession;
            else if (n.StartsWith("PelmeDor.P600.Project.Dao"))
                return SqlSession;
            else
                return SqlSession;
        }

        public void Dispose()
        {
            SqlSession = null;
            GSDSqlSession = null;
        }
    }
}
