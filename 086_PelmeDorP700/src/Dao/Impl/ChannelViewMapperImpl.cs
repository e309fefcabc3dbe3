/*
 * Lists the channels of one group, ordered by their order_number, together with the group's
 * category and module type. It builds the SQL by concatenation, runs it with SqlRunner.Query and
 * maps the aliased columns onto ChannelViewEntity properties.
 */
using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.Db.Local;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao.Impl
{
    [AppRepository(Names = new string[] { "ChannelViewMapper" }, Types = new System.Type[] { typeof(IChannelViewMapper) })]
    public class ChannelViewMapperImpl : BaseDao, IChannelViewMapper
    {
        public List<ChannelViewEntity> SelectChannelList(string param)
        {
            StringBuilder aInsertSb = new StringBuilder("SELECT ");
            aInsertSb.Append("c.id AS Id, ");
            aInsertSb.Append("c.parent_id AS ParentId, ");
            aInsertSb.Append("c.name AS Name, ");
            // Category, ModuleType and ModuleTypeName come from the parent group, not the channel.
            // Because the join is a LEFT JOIN, a channel whose group row is missing still appears,
            // with these three null.
            aInsertSb.Append("g.category AS Category, ");
            aInsertSb.Append("g.module_type AS ModuleType, ");
            aInsertSb.Append("g.module_type_name AS ModuleTypeName, ");
            aInsertSb.Append("c.signal_type AS SignalType, ");
            aInsertSb.Append("c.io_type AS IOType, ");
            aInsertSb.Append("c.data_type AS DataType, ");
            aInsertSb.Append("c.channel_type AS ChannelType, ");
            aInsertSb.Append("c.wave_filter AS WaveFilter, ");
            aInsertSb.Append("c.lower_limit AS LowerLimit, ");
            aInsertSb.Append("c.upper_limit AS UpperLimit, ");
            aInsertSb.Append("c.opc AS OPC, ");
            // Description is not selected, so ChannelViewEntity.Description is not filled here.
            aInsertSb.Append("c.order_number AS OrderNumber ");
            aInsertSb.Append("FROM channels c ");
            aInsertSb.Append("LEFT JOIN channel_groups g ON g.id = c.parent_id ");
            // Nothing filters on the group's status, so channels of a soft-deleted group are still
            // listed when queried by that group's id.
            aInsertSb.Append("WHERE c.parent_id = '");
            aInsertSb.Append(param?.Replace("'", "''"));
            aInsertSb.Append("' ORDER BY c.order_number");
            List<ChannelViewEntity> selectResult = Mimevan.Tools.Convert.ToList<ChannelViewEntity>(SqlRunner.Query(aInsertSb.ToString()));
            // An empty result becomes null, not an empty list.
            if (selectResult != null && selectResult.Count > 0)
            {
                return selectResult;
            }
            return null;
        }
    }
}
