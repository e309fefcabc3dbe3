/*
 * Disposable contract that hands out an ISqlSession given no argument, a string, or a Type.
 */
using Mimevan.Tools.DataBase;
using System;

namespace Mimevan.Tools.Db.Local
{
    public interface ISqlSessionFactory : IDisposable
    {
        ISqlSession GetSession();

        ISqlSession GetSession(string param);

        ISqlSession GetSession(Type param);
    }
}
