/*
 * Sets channel_type and opc on one channels row. The values come from a JSON token read for its
 * ChannelId, ChannelType and OPC properties, and the statement's result from SqlRunner.Update is
 * returned.
 */
using System.Text;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Dao.Impl
{
    [AppRepository(Name = "ChannelMapper", Type = typeof(IChannelMapper))]
    public class ChannelMapperImpl : BaseDao, IChannelMapper
    {
        public int UpdateChannel(JToken param)
        {
            string channelId = param.Value<string>("ChannelId");
            string channelType = param.Value<string>("ChannelType");
            bool opc = param.Value<bool>("OPC");

            var sql = new StringBuilder("UPDATE channels SET channel_type = '");
            // A null or empty ChannelType is stored as the quoted text '0', so this path never
            // writes an empty channel_type.
            if (string.IsNullOrEmpty(channelType))
            {
                sql.Append("0");
            }
            else
            {
                sql.Append(EscapeSql(channelType));
            }
            // opc is emitted as the bare keyword TRUE or FALSE, with no quotes, e.g. "opc = TRUE".
            sql.Append("', opc = ");
            if (opc)
            {
                sql.Append("TRUE");
            }
            else
            {
                sql.Append("FALSE");
            }
            sql.Append(" WHERE id = '");
            sql.Append(EscapeSql(channelId));
            sql.Append("'");

            return SqlRunner.Update(sql.ToString());
        }

        /// <summary>
        /// Doubles single quotes so ChannelType and ChannelId fit inside quoted literals. Null is
        /// returned unchanged.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
