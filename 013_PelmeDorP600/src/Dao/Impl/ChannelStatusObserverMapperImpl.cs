/*
 * Updates name, opc and description of one channel_status_variables row matched by id. It uses the
 * same statement shape as ChannelObserverMapperImpl, aimed at a different table, and returns
 * SqlRunner.Update's result.
 */
using System.Text;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;

namespace PelmeDor.P600.Dao.Impl
{
    [AppRepository(Name = "ChannelStatusObserverMapper", Type = typeof(IChannelStatusObserverMapper))]
    public class ChannelStatusObserverMapperImpl : BaseDao, IChannelStatusObserverMapper
    {
        public int UpdateVariable(string variableId, string name, bool opc, string desc)
        {
            var sql = new StringBuilder("UPDATE channel_status_variables SET name = '");
            
            sql.Append(EscapeSql(name));
            sql.Append("', opc = ");
            // opc goes in as the unquoted keyword TRUE or FALSE, right after the closing quote of
            // name.
            if (opc)
            {
                sql.Append("TRUE");
            }
            else
            {
                sql.Append("FALSE");
            }

            sql.Append(", description = ");
            // The preceding ", description = " is always appended, so one of these branches must
            // finish it: NULL for null or empty, otherwise a quoted value.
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
        /// Doubles single quotes so values fit inside quoted literals. Null is returned unchanged.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
