/*
 * Switches an mbs row on or off by writing a TRUE or FALSE literal into its enable column, matched
 * by id.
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
    [AppRepository(Name = "MBSMapper", Type = typeof(IMBSMapper))]
    public class MBSMapperImpl : BaseDao, IMBSMapper
    {
        //update
        public int UpdateEnable(string mbsId, bool enable)
        {
            StringBuilder sql = new StringBuilder("UPDATE mbs SET enable = ");
            // The bool becomes an SQL keyword in the text; the method returns whatever
            // SqlRunner.Update reports for the statement.
            if( enable )
            {
                sql.Append("TRUE");
            }
            else
            {
                sql.Append("FALSE");
            }
            sql.Append(" WHERE id = '");
            sql.Append(SqlText.Escape(mbsId));
            sql.Append("'");
            return SqlRunner.Update(sql.ToString());
        }
    }
}
