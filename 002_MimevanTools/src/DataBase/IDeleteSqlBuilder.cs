/*
 * Delete builder contract started from a Type; Where returns a plain ISqlBuilder, so only Build
 * can follow it.
 */
using System;

namespace Mimevan.Tools.DataBase
{
    public interface IDeleteSqlBuilder : ISqlBuilder
    {
        IDeleteSqlBuilder Delete(Type type);

        ISqlBuilder Where(string whereSql);
    }
}
