/*
 * Holds two UPDATE builders for the locs table. Both set name and description in the same way and
 * differ only in the WHERE clause: UpdateLOC matches the primary key id, so at most one row
 * changes. UpdateLOCByParentId matches parent_id, so it may change many rows. Both return
 * SqlRunner.Update's result.
 */
using System.Text;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;

namespace PelmeDor.P600.Dao.Impl
{
    [AppRepository(Name = "LOCRefreshMapper", Type = typeof(ILOCRefreshMapper))]
    public class LOCRefreshMapperImpl:BaseDao,ILOCRefreshMapper
    {
        public int UpdateLOC(string locId, string name, string desc)
        {
            var sql = new StringBuilder("UPDATE locs SET name = '");
            sql.Append(EscapeSql(name));
            sql.Append("', description = ");

            // A null or empty desc is written as NULL rather than ''.
            if (string.IsNullOrEmpty(desc))
            {
                sql.Append("NULL");
            }
            else
            {
                sql.Append("'");
                sql.Append(EscapeSql(desc));
                sql.Append("'");
            }

            sql.Append(" WHERE id = '");
            sql.Append(EscapeSql(locId));
            sql.Append("'");

            return SqlRunner.Update(sql.ToString());
        }

        /// <summary>
        /// Every locs row sharing parentId receives the same name and description. For example,
        /// three children under one parent would all get an identical name.
        /// </summary>
        public int UpdateLOCByParentId(string parentId, string name, string desc)
        {
            var sql = new StringBuilder("UPDATE locs SET name = '");
            sql.Append(EscapeSql(name));
            sql.Append("', description = ");

            // This uses the same rule as UpdateLOC: an empty or null desc becomes SQL NULL.
            if (string.IsNullOrEmpty(desc))
            {
                sql.Append("NULL");
            }
            else
            {
                sql.Append("'");
                sql.Append(EscapeSql(desc));
                sql.Append("'");
            }

            sql.Append(" WHERE parent_id = '");
            sql.Append(EscapeSql(parentId));
            sql.Append("'");

            return SqlRunner.Update(sql.ToString());
        }

        /// <summary>
        /// Doubles single quotes so values fit inside quoted literals, e.g. a'b becomes a''b. Null
        /// is returned unchanged.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
