/*
 * Collects single-connection sessions. BeginTransaction then starts one transaction on each
 * session's connection, and Commit or Rollback applies to all of them in the order they were
 * begun. Sessions must be added before BeginTransaction, since later ones get no transaction. Each
 * commit is separate: if one throws, those before it stay committed and the list is not cleared.
 */
using System.Collections.Generic;
using System.Data;

namespace Mimevan.Tools.DataBase
{
    /// <summary>
    /// Runs one transaction over the connections of the sessions added to it.
    /// </summary>
    public class BaseTransactionSqlSession : ITransactionSqlSession
    {
        private readonly List<ISingleConnectionSqlSession> SqlSessionList = new List<ISingleConnectionSqlSession>();

        private readonly List<IDbTransaction> TransactionList = new List<IDbTransaction>();

        public void AddSqlSession(ISingleConnectionSqlSession param)
        {
            SqlSessionList.Add(param);
        }

        public void BeginTransaction()
        {
            foreach (var session in SqlSessionList)
            {
                // The callback receives that session's connection, so transactions line up with
                // sessions in the order they were added.
                session.Invoke(connection => TransactionList.Add(connection.BeginTransaction()));
            }
        }

        public void Commit()
        {
            foreach (var transaction in TransactionList)
            {
                transaction.Commit();
            }
            // Clearing the list lets the same object begin a new round of transactions.
            TransactionList.Clear();
        }

        public void Rollback()
        {
            foreach (var transaction in TransactionList)
            {
                transaction.Rollback();
            }
            TransactionList.Clear();
        }

        /// <summary>
        /// Disposes only transactions that were not committed or rolled back. The sessions are
        /// removed from the list but not disposed.
        /// </summary>
        public void Dispose()
        {
            foreach (var transaction in TransactionList)
            {
                transaction.Dispose();
            }
            TransactionList.Clear();
            SqlSessionList.Clear();
        }
    }
}
