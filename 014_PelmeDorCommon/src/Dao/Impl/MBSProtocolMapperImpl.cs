/*
 * Updates position, delay_time, timeout and protocol of every mbs_protocols row with the given
 * parent.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System;
using System.Linq;
using System.Text;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(Name = "MBSProtocolMapper", Type = typeof(IMBSProtocolMapper))]
    public class MBSProtocolMapperImpl : BaseDao, IMBSProtocolMapper
    {
        //update
        //通过父节点修改协议
        public int UpdateProtocolByParentId(string parentId, string position, int delayTime, int timeout, string protocol)
        {
            // delayTime and timeout go in as bare numbers via int.ToString, while position and
            // protocol are quoted and escaped; delayTime 100 and timeout 3000 produce delay_time
            // =100, timeout = 3000.
            StringBuilder sql = new StringBuilder("UPDATE mbs_protocols SET position = '");
            sql.Append(SqlText.Escape(position));
            sql.Append("', delay_time =");
            sql.Append(delayTime.ToString());
            sql.Append(", timeout = ");
            sql.Append(timeout.ToString());
            sql.Append(", protocol = '");
            sql.Append(SqlText.Escape(protocol));
            sql.Append("' WHERE parent_id = '");
            sql.Append(SqlText.Escape(parentId));
            sql.Append("'");
            return SqlRunner.Update(sql.ToString());
        }
    }
}
