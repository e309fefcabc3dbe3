/*
 * Hands out one SQLite-backed SQL session built from the DataSource connection string. The
 * connection is opened lazily on the first read of SqlSession and wrapped in a
 * BaseSingleConnectionSqlSession. Every GetSession overload and the transaction session reuse that
 * one session. Dispose releases the transaction session, the session and the connection, in that
 * order.
 */
using System;
using System.Data.SQLite;
using Newtonsoft.Json;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.DataBase;

namespace PelmeDor.P500
{
    [AppConfig(Names = new string[] {"SqlSessionFactory", "P500SqlSessionFactory" }, Types = new Type[] { typeof(ISqlSessionFactory) })]
    public class P500SqlSessionFactoryImpl : ISqlSessionFactory, IDisposable
    {
        // Must hold a usable connection string before SqlSession is first read, since that is when
        // the connection opens.
        [AppResource("DataSource")] public string DataSource;

        private SQLiteConnection Connection;
        private ISingleConnectionSqlSession __SqlSession;
        [AppConfig(Names = new string[] {"SqlSession", "SingleConnectionSqlSession", "P500SqlSession", "P500SingleConnectionSqlSession" }, Types = new Type[] {typeof(ISqlSession), typeof(ISingleConnectionSqlSession) })]
        public ISingleConnectionSqlSession SqlSession
        {
            get 
            {
                // The first read opens the connection; later reads return the same session until
                // Dispose clears it.
                if (__SqlSession == null)
                {
                    this.Connection = new SQLiteConnection(DataSource);
                    this.Connection.Open();
                    __SqlSession = new BaseSingleConnectionSqlSession(this.Connection);
                }
                return __SqlSession;
            }
        }
        private ITransactionSqlSession __TransactionSqlSession;
        [AppConfig(Names = new string[] { "TransactionSqlSession", "P500TransactionSqlSession" }, Types = new Type[] { typeof(ITransactionSqlSession) })]
        public ITransactionSqlSession TransactionSqlSession
        {
            get
            {
                if(__TransactionSqlSession == null)
                {
                    // Built on SqlSession, so reading this property also opens the connection if
                    // it isn't open yet.
                    var tempTransactionSqlSession = new BaseTransactionSqlSession();
                    tempTransactionSqlSession.AddSqlSession(this.SqlSession);
                    __TransactionSqlSession = tempTransactionSqlSession;
                }
                return __TransactionSqlSession;
            }
        }

        public ISqlSession GetSession()
        {
            return this.SqlSession;
        }

        // The argument is ignored; every overload returns the same session.
        public ISqlSession GetSession(string param)
        {
            return this.SqlSession;
        }

        public ISqlSession GetSession(Type param)
        {
            return this.SqlSession;
        }

        // After Dispose every field is null, so a later read of SqlSession opens a fresh
        // connection.
        public void Dispose()
        {
            if (this.__TransactionSqlSession != null)
            {
                this.__TransactionSqlSession.Dispose();
                this.__TransactionSqlSession = null;
            }
            if (this.__SqlSession != null)
            {
                this.__SqlSession.Dispose();
                this.__SqlSession = null;
            }
            if (this.Connection != null)
            {
                this.Connection.Close();
                this.Connection.Dispose();
                this.Connection = null;
            }
        }
    }
}
