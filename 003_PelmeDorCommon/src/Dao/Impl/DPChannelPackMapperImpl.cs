/*
 * Writes a new description for one dp_channel_packs row by building an UPDATE statement as text
 * and returning the int from SqlRunner.Update. Quoted values pass through EscapeSql first.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepositoryAttribute(Names = new[] { "DPChannelPackMapper" }, Types = new[] { typeof(IDPChannelPackMapper) })]
    public class DPChannelPackMapperImpl : BaseDao,IDPChannelPackMapper
    {
        /// <summary>
        /// 修改CHANNEL PACK 信息
        /// </summary>
        /// <param name="packId"></param>
        /// <param name="description"></param>
        /// <returns></returns>
        public int UpdatePack(string packId, string description)
        {
            StringBuilder sb = new StringBuilder("UPDATE dp_channel_packs SET description = ");

            // Null and empty descriptions are both stored as SQL NULL instead of an empty quoted
            // string.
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
            sb.Append(EscapeSql(packId));
            sb.Append("'");
            return SqlRunner.Update(sb.ToString());
        }

        private static string EscapeSql(string value)
        {
            // Doubling each single quote keeps the value inside its SQL literal, so it's becomes
            // 'it''s'; null is returned unchanged.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
