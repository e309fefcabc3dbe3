/*
 * Fluent SELECT builder contract. It selects a Type under an alias, then adds raw or typed joins,
 * a WHERE and an ORDER BY, each returning IQuerySqlBuilder.
 */
using System;

namespace Mimevan.Tools.DataBase
{
    public interface IQuerySqlBuilder : ISqlBuilder
    {
        IQuerySqlBuilder Select(Type t, string alias);

        IQuerySqlBuilder Join(string joinSql);

        /// <summary>
        /// The typed join takes a join type, an entity Type, its alias and an ON string.
        /// </summary>
        IQuerySqlBuilder Join(string joinType, Type t, string alias, string onSql);

        IQuerySqlBuilder Where(string whereSql);

        IQuerySqlBuilder OrderBy(string orderBySql);
    }
}
