/*
 * Disposable SQL session contract with begin, commit and rollback transaction calls.
 */
using Mimevan.Tools.Db.Local;
using System;

namespace Mimevan.Tools.DataBase
{
    public interface ITransactionSqlSession : ISqlSession, IDisposable
    {
        void BeginTransaction();

        void Commit();

        void Rollback();
    }
}
