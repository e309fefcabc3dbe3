/*
 * Assembles a SELECT statement from registered entity types. Select and the four-argument Join add
 * entries to EntityList. Build lists every public property of each entry as a column aliased to
 * the property name, then adds the first entry's table, the join clauses, WHERE and ORDER BY.
 * AliasList guards against reusing an alias within one builder. Because the first entity becomes
 * the FROM table, Select must be called before any join that relies on it.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq.Mapping;
using System.Text;

namespace Mimevan.Tools.DataBase.SQLite
{
    public class QuerySqlBuilder : IQuerySqlBuilder
    {
        /// <summary>
        ///     查询实体集
        /// </summary>
        public List<Entity> EntityList { get; set; }

        /// <summary>
        ///     别名集
        /// </summary>
        public List<string> AliasList { get; set; }

        /// <summary>
        ///     左连接等的条件语句
        /// </summary>
        public List<string> JoinList { get; set; }

        /// <summary>
        ///     条件语句
        /// </summary>
        public string WhereSql { get; set; }

        /// <summary>
        ///     排序语句
        /// </summary>
        public string OrderBySql { get; set; }

        /// <inheritdoc />
        /// <summary>
        ///     构造方法
        /// </summary>
        public QuerySqlBuilder()
        {
            EntityList = new List<Entity>();
            AliasList = new List<string>();
            JoinList = new List<string>();
        }

        /// <inheritdoc />
        public string Build()
        {
            var sb = new StringBuilder();
            if (EntityList != null && EntityList.Count > 0)
            {
                sb.Append("SELECT ");

                var sb2 = new StringBuilder();
                foreach (var entity in EntityList)
                {
                    var alias = entity.Alias;
                    var prefix = "";
                    // Columns are prefixed with the entity alias when one is given; for example,
                    // alias u and property Name give u.Name AS Name.
                    if (alias != null && alias.Length > 0) prefix = alias + ".";


                    var type = entity.EntityType;
                    // The column list comes from reflection over public properties, so every
                    // property must match a column in its table or alias.
                    var properties = type.GetProperties();
                    if (properties != null && properties.Length > 0)
                        foreach (var property in properties)
                        {
                            if (sb2.Length > 0) sb2.Append(",");

                            sb2.Append(prefix);
                            if (Attribute.GetCustomAttribute(property, typeof(ColumnAttribute)) is ColumnAttribute column)
                            {
                                var columnName = column.Name;
                                if (columnName != null && columnName.Length > 0)
                                    sb2.Append(columnName);
                                else
                                    sb2.Append(property.Name);
                            }
                            else
                            {
                                sb2.Append(property.Name);
                            }

                            // The AS clause always uses the property name, so a column mapped to a
                            // different name still comes back under the property name.
                            sb2.Append(" AS ");
                            sb2.Append(property.Name);
                        }
                }

                sb.Append(sb2.ToString());
                sb.Append(" FROM ");

                //第一个Entity即为FROM后面跟随的表
                var entity0 = EntityList[0];
                // The first entity in EntityList is the FROM table; entities added by Join appear
                // only in the column list and the join clauses.
                var alias0 = entity0.Alias;
                var type0 = entity0.EntityType;
                if (Attribute.GetCustomAttribute(type0, typeof(TableAttribute)) is TableAttribute tbAtt)
                {
                    var tableName = tbAtt.Name;
                    if (tableName != null && tableName.Length > 0)
                        sb.Append(tableName);
                    else
                        sb.Append(type0.Name);
                }
                else
                {
                    sb.Append(type0.Name);
                }

                sb.Append(" ");
                // Only a null alias is skipped here; an empty alias just appends an extra space,
                // which does not change the statement.
                if (alias0 != null)
                {
                    sb.Append(alias0);
                    sb.Append(" ");
                }

                //开始拼装左连接等的连接语句
                if (JoinList != null && JoinList.Count > 0)
                    foreach (var str in JoinList)
                    {
                        // Each join clause is followed by a space, which keeps separators between
                        // clauses in the text.
                        sb.Append(str);
                        sb.Append(" ");
                    }


                //拼装where语句
                if (WhereSql != null && WhereSql.Length > 0)
                {
                    // WHERE and ORDER BY are added only when set, and Where and OrderBy ignore
                    // empty input, so the last non-empty call wins.
                    sb.Append(" WHERE ");
                    sb.Append(WhereSql);
                }


                //拼装排序语句
                if (OrderBySql != null && OrderBySql.Length > 0)
                {
                    sb.Append(" ORDER BY ");
                    sb.Append(OrderBySql);
                }


                return sb.ToString();
            }

            // With no entities selected, Build returns null rather than a statement.
            return null;
        }

        /// <inheritdoc />
        public IQuerySqlBuilder Join(string joinSql)
        {
            // Raw join text is added as is and does not add its table's columns to the SELECT
            // list.
            if (joinSql != null && joinSql.Length > 0) JoinList.Add(joinSql);


            return this;
        }

        /// <inheritdoc />
        public IQuerySqlBuilder Join(string joinType, Type t, string alias, string onSql)
        {
            // A join needs an alias and a condition; an empty joinType gives a plain JOIN, while
            // LEFT, for example, gives LEFT JOIN.
            if (alias == null || alias.Length < 1) throw new ArgumentNullException("连接必须使用表的别名");

            if (AliasList.Contains(alias)) throw new ArgumentException("该别名已被其他表使用了，请选择不同的别名");

            if (onSql == null || onSql.Length < 1) throw new ArgumentNullException("连接的额条件不能为空");


            var sb = new StringBuilder();

            if (joinType != null && joinType.Length > 0)
            {
                sb.Append(joinType);
                sb.Append(" ");
            }


            sb.Append("JOIN ");
            if (Attribute.GetCustomAttribute(t, typeof(TableAttribute)) is TableAttribute tbAtt)
            {
                var tableName = tbAtt.Name;
                if (tableName != null && tableName.Length > 0)
                    sb.Append(tableName);
                else
                    sb.Append(t.Name);
            }
            else
            {
                sb.Append(t.Name);
            }

            sb.Append(" ");
            sb.Append(alias);

            // The joined type is also added to EntityList, so its properties appear in the SELECT
            // list with the join alias as their prefix.
            var entity = new Entity();
            entity.Alias = alias;
            entity.EntityType = t;
            EntityList.Add(entity);

            sb.Append(" ON ");
            sb.Append(onSql);

            // Example: LEFT, a type mapped to table B, alias b and condition a.Id=b.AId give LEFT
            // JOIN B b ON a.Id=b.AId.
            JoinList.Add(sb.ToString());
            return this;
        }

        /// <inheritdoc />
        public IQuerySqlBuilder Select(Type t, string alias)
        {
            if (alias != null && alias.Length > 0)
            {
                // A duplicate non-empty alias throws before anything is added; a null or empty
                // alias is never recorded, so several entities may have no alias.
                if (AliasList.Contains(alias)) throw new ArgumentException("该别名已被其他实体使用，选择其他别名：" + alias);

                AliasList.Add(alias);
            }

            // A null type is ignored, although a non-empty alias passed with it has already been
            // recorded.
            if (t != null)
            {
                var entity = new Entity();
                entity.Alias = alias;
                entity.EntityType = t;
                EntityList.Add(entity);
            }

            return this;
        }

        /// <inheritdoc />
        public IQuerySqlBuilder Where(string whereSql)
        {
            if (whereSql != null && whereSql.Length > 0) WhereSql = whereSql;


            return this;
        }

        /// <inheritdoc />
        public IQuerySqlBuilder OrderBy(string orderBySql)
        {
            if (orderBySql != null && orderBySql.Length > 0) OrderBySql = orderBySql;


            return this;
        }

        /// <summary>
        ///     用于封装查询表相关信息的内部类
        /// </summary>
        public class Entity
        {
            /// <summary>
            ///     表的别名
            /// </summary>
            public string Alias { get; set; }

            /// <summary>
            ///     表的类型
            /// </summary>
            public Type EntityType { get; set; }
        }
    }
}
