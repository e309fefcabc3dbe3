/*
 * Edits a variable's name, OPC flag and description in mbs_variables by id, leaving its type,
 * address and offsets untouched.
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
    [AppRepository(Name = "MBSVariableObserverMapper", Type = typeof(IMBSVariableObserverMapper))]
    public class MBSVariableObserverMapperImpl : BaseDao, IMBSVariableObserverMapper
    {
        //update
        public int UpdateVariable(string variableId, string name, bool opc, string desc)
        {
            // The name is quoted with its single quotes doubled; a null name appends nothing and
            // is stored as ''.
            StringBuilder sql = new StringBuilder("UPDATE mbs_variables SET name = '");
            sql.Append(SqlText.Escape(name));
            sql.Append("', opc = ");
            if (opc)
            {
                sql.Append("TRUE");
            }
            else
            {
                sql.Append("FALSE");
            }
            sql.Append(", description = ");
            // A null or empty desc clears the column to NULL; other text is quoted with its single
            // quotes doubled, so it's becomes 'it''s'.
            if ( desc != null && desc.Length > 0 )
            {
                sql.Append("'");
                sql.Append(SqlText.Escape(desc));
                sql.Append("'");
            }
            else
            {
                sql.Append("NULL");
            }
            sql.Append(" WHERE id = '");
            sql.Append(SqlText.Escape(variableId));
            sql.Append("'");
            return SqlRunner.Update(sql.ToString());
        }
    }
}
