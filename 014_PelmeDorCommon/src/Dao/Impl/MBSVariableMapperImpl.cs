/*
 * Runs two UPDATE statements over mbs_variables, keyed by id. UpdateVariable writes every editable
 * column from an MBSVariableEntity, and UpdateVariable0 writes only name, opc and description.
 * Both store a null or empty description as NULL and turn the bool into TRUE or FALSE.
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
    [AppRepository(Name = "MBSVariableMapper", Type = typeof(IMBSVariableMapper))]
    public class MBSVariableMapperImpl : BaseDao, IMBSVariableMapper
    {
        //update
        public int UpdateVariable(MBSVariableEntity param)
        {
            // parent_id and order_number are not part of this statement, so a variable keeps its
            // owner and position.
            StringBuilder sql = new StringBuilder("UPDATE mbs_variables SET name = '");
            sql.Append(SqlText.Escape(param.Name));
            sql.Append("', data_type = '");
            sql.Append(SqlText.Escape(param.DataType));
            sql.Append("', io_type = '");
            // IOType is an int, so it is appended without escaping, but it still sits inside
            // quotes for the VARCHAR io_type column.
            sql.Append(param.IOType);
            sql.Append("', address = '");
            sql.Append(SqlText.Escape(param.Address));
            // The offsets are written as bare integers; AddrOffset 4 and BitOffset 0 give
            // addr_offset = 4, bit_offset = 0.
            sql.Append("', addr_offset = ");
            sql.Append(param.AddrOffset.ToString());
            sql.Append(", bit_offset = ");
            sql.Append(param.BitOffset.ToString());
            sql.Append(", opc = ");
            if (param.OPC)
            {
                sql.Append("TRUE");
            }
            else
            {
                sql.Append("FALSE");
            }
            sql.Append(", description = ");
            // An empty and a null description both end up as NULL, so this path never stores an
            // empty string in that column.
            if (param.Description != null && param.Description.Length > 0)
            {
                sql.Append("'");
                sql.Append(SqlText.Escape(param.Description));
                sql.Append("'");
            }
            else
            {
                sql.Append("NULL");
            }
            sql.Append(" WHERE id = '");
            sql.Append(SqlText.Escape(param.Id));
            sql.Append("'");
            return SqlRunner.Update(sql.ToString());
        }

        /// <summary>
        /// Builds the same statement as MBSVariableObserverMapperImpl.UpdateVariable, leaving
        /// data_type, io_type, address and the offsets as they are.
        /// </summary>
        public int UpdateVariable0(string variableId, string name, bool opc, string desc)
        {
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
            if (desc != null && desc.Length > 0)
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
