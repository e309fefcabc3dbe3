/*
 * Disposable pool contract that opens an IDbConnection and closes one, returning a bool.
 */
using System;
using System.Data;

namespace Mimevan.Tools.DataBase
{
    public interface IConnectionPool : IDisposable
    {
        IDbConnection Open();

        bool Close(IDbConnection t);
    }
}
