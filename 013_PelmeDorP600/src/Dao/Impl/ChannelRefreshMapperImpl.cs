/*
 * Sets name and description on the channels row matched by id, and returns SqlRunner.Update's
 * result. It does not touch opc or channel_type, unlike ChannelObserverMapperImpl and
 * ChannelMapperImpl.
 */
using System.Text;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;

namespace PelmeDor.P600.Dao.Impl
{
    [AppRepository(Name = "ChannelRefreshMapper", Type = typeof(IChannelRefreshMapper))]
    public class ChannelRefreshMapperImpl : BaseDao, IChannelRefreshMapper
    {
        public int UpdateChannel(string channelId, string name, string desc)
        {
            var sql = new StringBuilder("UPDATE channels SET name = '");
            sql.Append(EscapeSql(name));
            sql.Append("', description = ");

            // A null or empty desc is stored as SQL NULL rather than ''.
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
        /// Doubles single quotes so values fit inside quoted SQL literals. Null is returned
        /// unchanged.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
