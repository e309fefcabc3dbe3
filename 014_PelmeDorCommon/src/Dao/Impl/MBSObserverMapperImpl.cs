/*
 * Renames an MBS entry by writing its global_name, matching the mbs row by id.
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
    [AppRepository(Name = "MBSObserverMapper", Type = typeof(IMBSObserverMapper))]
    public class MBSObserverMapperImpl : BaseDao, IMBSObserverMapper
    {
        //update
        public int UpdateMBS(string mbsId, string name)
        {
            // Both name and id are embedded as quoted literals with single quotes doubled;
            // global_description is left unchanged.
            StringBuilder sql = new StringBuilder("UPDATE mbs SET global_name = '");
            sql.Append(SqlText.Escape(name));
            sql.Append("' WHERE id = '");
            sql.Append(SqlText.Escape(mbsId));
            sql.Append("'");
            return SqlRunner.Update(sql.ToString());
        }
    }
}
