/*
 * Builds SQLite CREATE TABLE and table-existence statements from an entity type's LINQ to SQL
 * mapping attributes. Create reads the TableAttribute for the table name and each public
 * property's ColumnAttribute for column name, key flag and nullability, filling TableName,
 * PrimaryKey and ColumnList. Build joins these into one statement, and Exist produces a count
 * query against sqlite_master. Create appends to existing state, so calling it twice on one
 * instance mixes both types' columns.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq.Mapping;
using System.Reflection;
using System.Text;

namespace Mimevan.Tools.DataBase.SQLite
{
    /// <summary>
    ///     用于创建创建表的SQL生成器
    /// </summary>
    public class CreateTableSqlBuilder : ICreateTableSqlBuilder
    {
        /// <summary>
        ///     表名
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        ///     主键字段名和参数
        /// </summary>
        public string PrimaryKey { get; set; }

        /// <summary>
        ///     其他字段名和参数的SQL语句
        /// </summary>
        public List<string> ColumnList { get; set; }

        /// <inheritdoc />
        /// <summary>
        ///     构造方法
        /// </summary>
        public CreateTableSqlBuilder()
        {
            ColumnList = new List<string>();
        }

        /// <inheritdoc />
        public ICreateTableSqlBuilder Create(Type type)
        {
            if (type == null) throw new ArgumentNullException("无法获取需要创建表的实体类型");


            // An empty or missing TableAttribute name falls back to the CLR type name.
            if (Attribute.GetCustomAttribute(type, typeof(TableAttribute)) is TableAttribute tbAtt)
            {
                var tableName = tbAtt.Name;
                if (tableName != null && tableName.Length > 0)
                    TableName = tableName;
                else
                    TableName = type.Name;
            }
            else
            {
                TableName = type.Name;
            }

            //获取类型的所有属性
            var properties = type.GetProperties();
            //复合主键的字段名
            var keyNames = new List<string>();
            // Keys are counted first because the column definitions below depend on whether the
            // key is single or composite.
            var keyCount = 0;
            if (properties != null)
                foreach (var property in properties)
                    if (Attribute.GetCustomAttribute(property, typeof(ColumnAttribute)) is ColumnAttribute keyColumn && keyColumn.IsPrimaryKey)
                        keyCount++;
            if (properties != null && properties.Length > 0)
                foreach (var property in properties)
                {
                    var sb = new StringBuilder();
                    var primaryKey = false;
                    var notNull = false;

                    if (Attribute.GetCustomAttribute(property, typeof(ColumnAttribute)) is ColumnAttribute column)
                    {
                        var columnName = column.Name;
                        primaryKey = column.IsPrimaryKey;
                        notNull = !column.CanBeNull;

                        if (columnName != null && columnName.Length > 0)
                            sb.Append(columnName);
                        else
                            sb.Append(property.Name);
                    }
                    else
                    {
                        sb.Append(property.Name);
                    }

                    // The key name is taken before the type is appended, so keyNames holds bare
                    // column names for the composite clause.
                    if (primaryKey) keyNames.Add(sb.ToString());

                    sb.Append(" ");

                    var type2 = property.PropertyType;
                    // Only int, bool, double and float get dedicated SQLite types; every other
                    // property type, including long, string and DateTime, becomes VARCHAR(50).
                    if (type2 != null)
                        if (type2.Equals(typeof(int)))
                            sb.Append("INTEGER");
                        else if (type2.Equals(typeof(bool)))
                            sb.Append("BOOLEAN");
                        else if (type2.Equals(typeof(double)))
                            sb.Append("REAL");
                        else if (type2.Equals(typeof(float)))
                            sb.Append("REAL");
                        else
                            sb.Append("VARCHAR(50)");
                    else
                        sb.Append("VARCHAR(50)");

                    // With one key column the constraint is written inline; with two or more it is
                    // left to the table-level clause built after the loop.
                    if (primaryKey && keyCount < 2) sb.Append(" PRIMARY KEY");

                    if (notNull) sb.Append(" NOT NULL");

                    if (primaryKey)
                    {
                        // The first key column definition fills PrimaryKey, which Build places
                        // first; any further key columns go into ColumnList like ordinary columns.
                        if (PrimaryKey == null || PrimaryKey.Length < 1)
                            PrimaryKey = sb.ToString();
                        else
                            ColumnList.Add(sb.ToString());
                    }
                    else
                    {
                        ColumnList.Add(sb.ToString());
                    }
                }

            // Example: keys A and B add the entry PRIMARY KEY (A, B) after all column definitions.
            if (keyNames.Count > 1) ColumnList.Add("PRIMARY KEY (" + string.Join(", ", keyNames) + ")");

            return this;
        }

        /// <inheritdoc />
        public string Build()
        {
            if (TableName == null || TableName.Length < 1) throw new NullReferenceException("无法获取数据库表名");

            // Build requires PrimaryKey, so a type with no ColumnAttribute marked IsPrimaryKey
            // cannot produce a statement.
            if (PrimaryKey == null || PrimaryKey.Length < 1) throw new NullReferenceException("必须至少设置一个主键");

            //创建表连接语句
            var sql = new StringBuilder("CREATE TABLE ");
            sql.Append(TableName);
            sql.Append(" (");
            sql.Append(PrimaryKey);
            // Example: TableName T, key Id INTEGER PRIMARY KEY and one column Name VARCHAR(50)
            // yield CREATE TABLE T (Id INTEGER PRIMARY KEY,Name VARCHAR(50)).
            foreach (var sql2 in ColumnList)
            {
                sql.Append(",");
                sql.Append(sql2);
            }

            sql.Append(")");
            return sql.ToString();
        }

        /// <inheritdoc />
        public string Exist()
        {
            if (TableName == null || TableName.Length < 1) throw new NullReferenceException("无法获取数据库表名");

            // The table name is inserted between the quotes as is, and the single result column
            // count is 1 when the table exists and 0 otherwise.
            var sql = new StringBuilder("SELECT COUNT(*) AS count FROM sqlite_master WHERE type='table' AND name='");
            sql.Append(TableName);
            sql.Append("'");
            return sql.ToString();
        }
    }
}
