/*
 * SQL builder contract set up from a Type through Create, with a separate string from Exist.
 */
using System;

namespace Mimevan.Tools.DataBase
{
    public interface ICreateTableSqlBuilder : ISqlBuilder
    {
        ICreateTableSqlBuilder Create(Type type);

        string Exist();
    }
}
