/*
 * Points an MBS entry's RTU reference in mbs_rtu_references at a port id, or clears it.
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
    [AppRepository(Name = "MBSRTUReferenceMapper", Type = typeof(IMBSRTUReferenceMapper))]
    public class MBSRTUReferenceMapperImpl : BaseDao, IMBSRTUReferenceMapper
    {
        //update
        public int UpdateReferenceByParentId(string parentId, string dataId)
        {
            StringBuilder sql = new StringBuilder("UPDATE mbs_rtu_references SET data_id = ");
            // A null or empty dataId stores NULL, so the com_ports LEFT JOIN in MBSViewMapperImpl
            // then finds no port and yields null port columns.
            if (string.IsNullOrEmpty(dataId))
            {
                sql.Append("NULL");
            }
            else
            {
                sql.Append("'");
                sql.Append(SqlText.Escape(dataId));
                sql.Append("'");
            }
            sql.Append(" WHERE parent_id = '");
            sql.Append(SqlText.Escape(parentId));
            sql.Append("'");
            return SqlRunner.Update(sql.ToString());
        }
    }
}
