/*
 * Hard-deletes every status variable whose parent_id matches the given id, in one DELETE. Unlike
 * the group soft delete, the rows are physically removed.
 */
using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.Db.Local;
using System;
using System.Linq;
using System.Text;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao.Impl
{
    [AppRepository(Names = new string[] { "ChannelStatusVariableMapper" }, Types = new Type[] { typeof(IChannelStatusVariableMapper) })]
    public class ChannelStatusVariableMapperImpl : BaseDao, IChannelStatusVariableMapper
    {

        public void DeleteVariableByParentId(string param)
        {
            StringBuilder aInsertSb = new StringBuilder("DELETE FROM channel_status_variables WHERE parent_id = '");
            // Quotes are doubled so the id stays one SQL literal. A null id appends nothing.
            aInsertSb.Append(param?.Replace("'", "''"));
            aInsertSb.Append("'");
            SqlRunner.Update(aInsertSb.ToString());
        }
    }
}
