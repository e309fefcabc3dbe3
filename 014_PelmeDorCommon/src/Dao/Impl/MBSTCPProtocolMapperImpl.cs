/*
 * Sets the port column of every mbs_tcp_protocols row with the given parent.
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
    [AppRepository(Name = "MBSTCPProtocolMapper", Type = typeof(IMBSTCPProtocolMapper))]
    public class MBSTCPProtocolMapperImpl : BaseDao, IMBSTCPProtocolMapper
    {
        //update
        //通过父节点修改协议
        public int UpdateProtocolByParentId(string parentId, string port)
        {
            // The port is stored as a quoted string rather than a number, so a null port is
            // written as '' instead of NULL.
            StringBuilder sql = new StringBuilder("UPDATE mbs_tcp_protocols SET port = '");
            sql.Append(SqlText.Escape(port));
            sql.Append("' WHERE parent_id = '");
            sql.Append(SqlText.Escape(parentId));
            sql.Append("'");
            return SqlRunner.Update(sql.ToString());
        }
    }
}
