/*
 * Updates name, opc and description of the channels row with the given id in one hand-built
 * UPDATE, and returns SqlRunner.Update's result. Unlike ChannelMapperImpl, it leaves channel_type
 * untouched.
 */
using System.Text;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;

namespace PelmeDor.P600.Dao.Impl
{
    [AppRepository(Name = "ChannelObserverMapper", Type = typeof(IChannelObserverMapper))]
    public class ChannelObserverMapperImpl : BaseDao, IChannelObserverMapper
    {
        public int UpdateChannel(string channelId, string name, bool opc, string desc)
        {
            var sql = new StringBuilder("UPDATE channels SET name = '");
            
            sql.Append(EscapeSql(name));
            sql.Append("', opc = ");
            // The flag is written unquoted as TRUE or FALSE, so the fragment reads "', opc =
            // TRUE".
            if (opc)
            {
                sql.Append("TRUE");
            }
            else
            {
                sql.Append("FALSE");
            }

            sql.Append(", description = ");
            // The comma before description was already appended, so either branch completes the
            // SET list. An empty or null desc writes NULL.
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
            sql.Append(EscapeSql(channelId));
            sql.Append("'");
            
            return SqlRunner.Update(sql.ToString());
        }

        /// <summary>
        /// Doubles single quotes, e.g. a'b becomes a''b. Null is returned unchanged, and a null
        /// name then adds nothing between the quotes.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
