/*
 * Builds a single-row INSERT from an object's public properties, mapping the table name through
 * TableAttribute and column names through ColumnAttribute. Insert skips properties whose value is
 * null, while InsertAndNULL writes them as NULL. Build walks the properties once, filling a column
 * list and a value list in step. Text-like values are quoted with apostrophes doubled, and other
 * values are written as their invariant-culture strings.
 */
using System;
using System.Data.Linq.Mapping;
using System.Globalization;
using System.Text;

namespace Mimevan.Tools.DataBase.SQLite
{
    public class InsertSqlBuilder : IInsertSqlBuilder
    {
        /// <inheritdoc />
        ///  <summary>
        /// 获取或设置要插入的数据类型
        /// </summary>
        public Type DataType { get; set; }

        /// <inheritdoc />
        ///  <summary>
        /// 获取或设置要插入的数据
        /// </summary>
        public object DataObj { get; set; }

        /// <inheritdoc />
        ///  <summary>
        /// 获取或设置是否允许<see cref="DataObj" />中的<see langword="null" />值
        /// </summary>
        public bool WriteNULL { get; set; }


        /// <inheritdoc />
        public IInsertSqlBuilder Insert<T>(T t) where T : class
        {
            if (t == null) throw new ArgumentNullException("无法获取需要插入的数据");

            // The runtime type is used rather than T, so a derived class's properties are included
            // even when T is a base type.
            DataType = t.GetType();
            DataObj = t;
            WriteNULL = false;
            return this;
        }

        /// <inheritdoc />
        public IInsertSqlBuilder InsertAndNULL<T>(T t) where T : class
        {
            if (t == null) throw new ArgumentNullException("无法获取需要插入的数据");

            DataType = t.GetType();
            DataObj = t;
            WriteNULL = true;
            return this;
        }

        /// <inheritdoc />
        public string Build()
        {
            var sb = new StringBuilder("INSERT INTO ");

            // DataType must have been set by Insert or InsertAndNULL before Build runs.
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

            sb.Append(" ");

            var properties = DataType.GetProperties();
            if (properties != null && properties.Length > 0)
            {
                var fieldSb = new StringBuilder();
                var valueSb = new StringBuilder();

                foreach (var property in properties)
                {
                    var type = property.PropertyType;
                    var val = property.GetValue(DataObj, null);
                    string valStr = null;

                    // DateTime values use a fixed invariant format with milliseconds, so the text
                    // does not depend on the current culture.
                    if (val is DateTime dateVal)
                        valStr = dateVal.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
                    else if (val != null)
                        valStr = System.Convert.ToString(val, CultureInfo.InvariantCulture);
                    else
                        valStr = "NULL";

                    // The skip happens before any separator is written, so omitted properties
                    // leave no empty slots in either list.
                    if (val == null && !WriteNULL) continue;

                    if (fieldSb.Length > 0) fieldSb.Append(",");

                    if (valueSb.Length > 0) valueSb.Append(",");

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

                    // Null values reach this point only in InsertAndNULL mode and are written as
                    // the bare word NULL.
                    if (val == null)
                    {
                        valueSb.Append(valStr);
                    }
                    else
                    {
                        // Only string, DateTime, Guid and char values are wrapped in quotes, with
                        // each apostrophe doubled; for example, it's becomes 'it''s'. Numbers and
                        // other values go in unquoted.
                        if (val is string || val is DateTime || val is Guid || val is char)
                        {
                            valueSb.Append("'");
                            valueSb.Append(valStr.Replace("'", "''"));
                            valueSb.Append("'");
                        }
                        else
                        {
                            valueSb.Append(valStr);
                        }
                    }
                }

                // When every property was null and skipped, Build returns null instead of an
                // INSERT with no columns.
                if (valueSb.Length > 0)
                {
                    sb.Append("(");
                    sb.Append(fieldSb.ToString());
                    sb.Append(") values (");
                    sb.Append(valueSb.ToString());
                    sb.Append(")");
                    return sb.ToString();
                }

                return null;
            }

            // A type with no public properties also makes Build return null.
            return null;
        }
    }
}
