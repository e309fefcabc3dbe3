/*
 * Updates rows of dp_channels by assembling UPDATE statements as text and handing them to
 * SqlRunner.Update, returning its int result. UpdateChannel sets name, opc and description, while
 * UpdateName sets only name and description and leaves the stored opc as it is. Both treat
 * descriptions the same way and route every quoted string through EscapeSql.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepositoryAttribute(Names = new[] { "DPChannelMapper" }, Types = new[] { typeof(IDPChannelMapper) })]
    public class DPChannelMapperImpl : BaseDao, IDPChannelMapper
    {
        /// <summary>
        /// 更新通道信息
        /// </summary>
        /// <param name="channelId"></param>
        /// <param name="name"></param>
        /// <param name="opc"></param>
        /// <param name="desc"></param>
        /// <returns></returns>
        public int UpdateChannel(string channelId, string name, bool opc, string desc)
        {
            // Name is always written as a quoted value, never as NULL. A null name appends
            // nothing, so the statement sets an empty quoted name.
            StringBuilder _sb = new StringBuilder("UPDATE dp_channels SET name = '");
            _sb.Append(EscapeSql(name));
            _sb.Append("', opc = ");
            // The bool is written as the bare SQL keyword TRUE or FALSE, not as a quoted value.
            if(opc)
            {
                _sb.Append("TRUE");
            }
            else
            {
                _sb.Append("FALSE");
            }
            _sb.Append(", description = ");
            // Null or empty desc becomes NULL; for example, desc "" yields description = NULL.
            if(desc != null && desc.Length > 0)
            {
                _sb.Append("'");
                _sb.Append(EscapeSql(desc));
                _sb.Append("'");
            }
            else
            {
                _sb.Append("NULL");
            }
            _sb.Append(" WHERE id = '");
            _sb.Append(EscapeSql(channelId));
            _sb.Append("'");
            return SqlRunner.Update(_sb.ToString());
        }
        /// <summary>
        /// 更新通道名称
        /// </summary>
        /// <param name="channelId"></param>
        /// <param name="name"></param>
        /// <param name="desc"></param>
        /// <returns></returns>
        public int UpdateName(string channelId, string name, string desc)
        {
            // This builds the same statement shape as UpdateChannel without the opc assignment, so
            // the row keeps its current opc value.
            StringBuilder _sb = new StringBuilder("UPDATE dp_channels SET name = '");
            _sb.Append(EscapeSql(name));
            _sb.Append("', description = ");
            if (desc != null && desc.Length > 0)
            {
                _sb.Append("'");
                _sb.Append(EscapeSql(desc));
                _sb.Append("'");
            }
            else
            {
                _sb.Append("NULL");
            }
            _sb.Append(" WHERE id = '");
            _sb.Append(EscapeSql(channelId));
            _sb.Append("'");
            return SqlRunner.Update(_sb.ToString());
        }

        // Each ' is replaced with '' so the text stays a single SQL string literal; for example,
        // it's becomes it''s. Null returns null.
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
