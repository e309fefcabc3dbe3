/*
 * Sets name and description on one channel_status_variables row matched by id, and returns
 * SqlRunner.Update's result. The class is registered as ChannelStatusRefreshMapper, so lookups
 * must use that name rather than the class name.
 */
using System.Text;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;

namespace PelmeDor.P600.Dao.Impl
{
    [AppRepository(Name = "ChannelStatusRefreshMapper", Type = typeof(IChannelStatusRefreshMapper))]
    public class ChannelStatusMapperImpl : BaseDao, IChannelStatusRefreshMapper
    {
        public int UpdateVariable(string variableId, string name, string desc)
        {
            var sql = new StringBuilder("UPDATE channel_status_variables SET name = '");
            sql.Append(EscapeSql(name));
            sql.Append("', description = ");

            // Empty or null desc becomes SQL NULL, so the description is cleared instead of being
            // set to an empty string.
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
            sql.Append(EscapeSql(variableId));
            sql.Append("'");

            return SqlRunner.Update(sql.ToString());
        }

        /// <summary>
        /// Doubles single quotes, e.g. a'b becomes a''b. Null is returned unchanged.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
