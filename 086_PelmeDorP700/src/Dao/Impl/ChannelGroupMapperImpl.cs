/*
 * Soft-deletes a channel group by setting its status to 0 instead of removing the row.
 * ChannelGroupViewMapperImpl lists only groups with status = 1, so a deleted group drops out of
 * that list.
 */
using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.Db.Local;
using System;
using System.Linq;
using System.Text;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao.Impl
{
    [AppRepository(Names = new string[] { "ChannelGroupMapper" }, Types = new Type[] { typeof(IChannelGroupMapper) })]
    public class ChannelGroupMapperImpl : BaseDao, IChannelGroupMapper
    {

        public void DeleteGroup(string param)
        {
            StringBuilder aInsertSb = new StringBuilder("UPDATE channel_groups SET status = 0 WHERE id = '");
            // Doubling single quotes keeps the id inside the SQL string literal, so O'Neil is sent
            // as O''Neil. A null id appends nothing, which leaves the literal empty.
            aInsertSb.Append(param?.Replace("'", "''"));
            aInsertSb.Append("'");
            SqlRunner.Update(aInsertSb.ToString());
        }
    }
}
