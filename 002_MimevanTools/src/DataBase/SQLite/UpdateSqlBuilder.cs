/*
 * Builds an UPDATE statement that sets every public property of an object on the table mapped to
 * its type, limited by a required WHERE condition. Update skips null properties, while
 * UpdateAndNULL writes them as NULL. Where stores the condition, and Build walks the properties
 * into one comma-separated SET list. Column and table names follow ColumnAttribute and
 * TableAttribute, falling back to the property and type names.
 */
using System;
using System.Data.Linq.Mapping;
using System.Globalization;
using System.Text;

namespace Mimevan.Tools.DataBase.SQLite
{
    public class UpdateSqlBuilder : IUpdateSqlBuilder
    {
        /// <inheritdoc />
        ///  <summary>
        /// 获取或设置要更新的对象所属的数据类型
        /// </summary>
        public Type DataType { get; set; }

        /// <inheritdoc />
        ///  <summary>
        /// 获取或设置要更新的对象
        /// </summary>
        public object DataObj { get; set; }

        /// <inheritdoc />
        ///  <summary>
        /// 获取或设置是否允许<see cref="DataObj" />中的<see langword="null" />值
        /// </summary>
        public bool WriteNULL { get; set; }

        /// <inheritdoc />
        ///  <summary>
        /// 获取或设置要更新的条件
        /// </summary>
        public string WhereSql { get; set; }


        /// <inheritdoc />
        public IUpdateSqlBuilder Update<T>(T t) where T : class
        {
            if (t == null) throw new ArgumentNullException("无法获取需要生成SQL语句的对象");

            // The runtime type is used, so a derived object's extra properties are set as well.
            DataType = t.GetType();
            DataObj = t;
            WriteNULL = false;


            return this;
        }

        /// <inheritdoc />
        public IUpdateSqlBuilder UpdateAndNULL<T>(T t) where T : class
        {
            if (t == null) throw new ArgumentNullException("无法获取需要生成SQL语句的对象");

            DataType = t.GetType();
            DataObj = t;
            WriteNULL = true;


            return this;
        }

        /// <inheritdoc />
        public ISqlBuilder Where(string whereSql)
        {
            // Empty conditions are ignored, so an earlier condition stays in place.
            if (whereSql != null && whereSql.Length > 0) WhereSql = whereSql;


            return this;
        }

        /// <inheritdoc />
        public string Build()
        {
            // Without a condition Build throws rather than produce an UPDATE that touches every
            // row.
            if (WhereSql != null && WhereSql.Length > 0)
            {
                var sb = new StringBuilder();
                sb.Append("UPDATE ");
                if (Attribute.GetCustomAttribute(DataType, typeof(TableAttribute)) is TableAttribute tbAtt)
                {
                    var tableName = tbAtt.Name;
                    if (tableName != null && tableName.Length > 0)
                        sb.Append(tableName);
                    else
                        sb.Append(DataType.Name);
                }
                else
                {
                    sb.Append(DataType.Name);
                }

                sb.Append(" SET ");

                // Every property is written, including any mapped as primary key, so the key
                // column is also set to its current value.
                var properties = DataType.GetProperties();
                if (properties != null && properties.Length > 0)
                {
                    var fieldSb = new StringBuilder();

                    foreach (var property in properties)
                    {
                        var type = property.PropertyType;
                        var val = property.GetValue(DataObj, null);
                        string valStr = null;

                        // Non-null values are first turned into invariant-culture strings, so a
                        // double such as 1.5 is written with a dot in any culture.
                        if (val != null)
                            valStr = System.Convert.ToString(val, CultureInfo.InvariantCulture);
                        else
                            valStr = "NULL";

                        // In Update mode a null property is dropped entirely, which leaves that
                        // column unchanged in the table.
                        if (val == null && !WriteNULL) continue;

                        if (fieldSb.Length > 0) fieldSb.Append(",");

                        if (Attribute.GetCustomAttribute(property, typeof(ColumnAttribute)) is ColumnAttribute column)
                        {
                            var columnName = column.Name;
                            if (columnName != null && columnName.Length > 0)
                                fieldSb.Append(columnName);
                            else
                                fieldSb.Append(property.Name);
                        }
                        else
                        {
                            fieldSb.Append(property.Name);
                        }

                        fieldSb.Append("=");

                        if (val == null)
                        {
                            fieldSb.Append(valStr);
                        }
                        else
                        {
                            // The string check uses the declared property type, while the others
                            // test the value; strings, chars and Guids are quoted with apostrophes
                            // doubled, so it's becomes 'it''s'.
                            if (type.Equals(typeof(string)) || val is char || val is Guid)
                            {
                                fieldSb.Append("'");
                                fieldSb.Append(valStr.Replace("'", "''"));
                                fieldSb.Append("'");
                            }
                            else if (val is DateTime dateVal)
                            {
                                fieldSb.Append("'");
                                // DateTime values are reformatted here with milliseconds instead
                                // of using valStr, matching the format InsertSqlBuilder writes.
                                fieldSb.Append(dateVal.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture));
                                fieldSb.Append("'");
                            }
                            else
                            {
                                // Numbers and other values go in unquoted as their invariant text.
                                fieldSb.Append(valStr);
                            }
                        }
                    }

                    // Example: Id=1, Name=null and condition Id=1 in Update mode give UPDATE T SET
                    // Id=1 WHERE Id=1; if every property is null and skipped, Build returns null.
                    if (fieldSb.Length > 0)
                    {
                        sb.Append(fieldSb.ToString());
                        sb.Append(" WHERE ");
                        sb.Append(WhereSql);

                        return sb.ToString();
                    }

                    return null;
                }

                return null;
            }

            throw new NullReferenceException("不允许Where语句为空");
        }
    }
}
