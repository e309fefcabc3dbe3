/*
 * Rewrites the byte-order and string settings of every mbs_properties row with the given parent in
 * one UPDATE.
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
    [AppRepository(Name = "MBSPropertyMapper", Type = typeof(IMBSPropertyMapper))]
    public class MBSPropertyMapperImpl : BaseDao, IMBSPropertyMapper
    {
        //update
        public int UpdatePropertyByParentId(string parentId, string byte16Order, string byte32Order, string byte64Order, string stringOrder, string stringEncode)
        {
            // All five settings are stored as quoted strings and are always written together, so a
            // caller changing one must pass the current values of the rest; a null argument
            // appends nothing and is stored as an empty literal ''.
            StringBuilder sql = new StringBuilder("UPDATE mbs_properties SET byte16_order = '");
            sql.Append(SqlText.Escape(byte16Order));
            sql.Append("', byte32_order ='");
            sql.Append(SqlText.Escape(byte32Order));
            sql.Append("', byte64_order = '");
            sql.Append(SqlText.Escape(byte64Order));
            sql.Append("', string_order = '");
            sql.Append(SqlText.Escape(stringOrder));
            sql.Append("', string_encode = '");
            sql.Append(SqlText.Escape(stringEncode));
            sql.Append("' WHERE parent_id = '");
            sql.Append(SqlText.Escape(parentId));
            sql.Append("'");
            return SqlRunner.Update(sql.ToString());
        }
    }
}
