/*
 * Writes a new description for one dp_channel_groups row by building a single UPDATE statement as
 * text and running it through SqlRunner.Update, whose int result is returned. Each string placed
 * inside quotes first passes through EscapeSql.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepositoryAttribute(Names = new[] { "DPChannelGroupMapper" }, Types = new[] { typeof(IDPChannelGroupMapper) })]
    public class DPChannelGroupMapperImpl : BaseDao,IDPChannelGroupMapper
    {
        /// <summary>
        /// 修改分组信息
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="description"></param>
        /// <returns></returns>
        public int UpdateGroup(string groupId, string description)
        {
            StringBuilder sb = new StringBuilder("UPDATE dp_channel_groups SET description = ");

            // Null and empty descriptions are both stored as SQL NULL rather than as an empty
            // quoted string.
            if (description != null && description.Length > 0)
            {
                sb.Append("'");
                sb.Append(EscapeSql(description));
                sb.Append("'");
            }
            else
            {
                sb.Append("NULL");
            }
            sb.Append(" WHERE id = '");
            sb.Append(EscapeSql(groupId));
            sb.Append("'");
            return SqlRunner.Update(sb.ToString());
        }

        private static string EscapeSql(string value)
        {
            // Doubling each single quote keeps the value inside one SQL string literal, so it's is
            // written as 'it''s'; null passes through as null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
