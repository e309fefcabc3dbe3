/*
 * Builds a DELETE statement for the table mapped to a type: Delete stores the type, Where stores
 * the condition, and Build combines them.
 */
using System;
using System.Data.Linq.Mapping;
using System.Text;

namespace Mimevan.Tools.DataBase.SQLite
{
    public class DeleteSqlBuilder : IDeleteSqlBuilder
    {
        /// <inheritdoc />
        ///  <summary>
        /// 获取或设置要删除元素的数据类型
        /// </summary>
        public Type DataType { get; set; }

        /// <inheritdoc />
        ///  <summary>
        /// 获取或设置条件语句
        /// </summary>
        public string WhereSql { get; set; }


        /// <inheritdoc />
        public IDeleteSqlBuilder Delete(Type type)
        {
            if (type == null) throw new ArgumentNullException("无法获取数据类型");

            DataType = type;
            return this;
        }

        /// <inheritdoc />
        public ISqlBuilder Where(string whereSql)
        {
            // A null or empty condition is ignored, which leaves any earlier WhereSql in place.
            if (whereSql != null && whereSql.Length > 0) WhereSql = whereSql;


            return this;
        }

        /// <inheritdoc />
        public string Build()
        {
            // A missing condition throws instead of producing an unconditional DELETE that would
            // empty the table.
            if (WhereSql != null && WhereSql.Length > 0)
            {
                var sb = new StringBuilder("DELETE FROM ");
                // Build assumes Delete was called first; the table name comes from TableAttribute
                // or falls back to the type name.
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

                sb.Append(" WHERE ");
                // The condition text is appended after WHERE exactly as given.
                sb.Append(WhereSql);

                return sb.ToString();
            }

            throw new NullReferenceException("删除条件不允许为空");
        }
    }
}
