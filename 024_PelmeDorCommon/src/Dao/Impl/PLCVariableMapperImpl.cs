/*
 * Reads and rewrites rows of plc_variables. UpdateVariable writes most columns of one variable
 * from an entity. The two select methods return variables either by parent, ordered by
 * storage-area position and offsets, or by group through the relation table. Strings are quoted
 * after EscapeSql doubles their single quotes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PelmeDor.Common.Entity;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase;
using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(Name = "PLCVariableMapper", Type = typeof(IPLCVariableMapper))]
    public class PLCVariableMapperImpl : BaseDao, IPLCVariableMapper
    {
        /// <summary>
        /// Rewrites every column except id, parent_id and order_number on the row whose id is
        /// param.Id, and returns SqlRunner.Update's result. param is dereferenced without a check,
        /// so a null param throws.
        /// </summary>
        public int UpdateVariable(PelmeDor.Common.Entity.PLCVariableEntity param)
        {
            StringBuilder sb = new StringBuilder("UPDATE plc_variables SET name = '");
            sb.Append(EscapeSql(param.Name));
            sb.Append("', data_type = '");
            sb.Append(EscapeSql(param.DataType));
            sb.Append("', io_type = '");
            sb.Append(EscapeSql(param.IOType));
            sb.Append("', opc = ");
            // The flag goes in as the unquoted keyword TRUE or FALSE, not as a quoted string.
            if (param.OPC)
            {
                sb.Append("TRUE");
            }
            else
            {
                sb.Append("FALSE");
            }
            sb.Append(", plc_address = '");
            sb.Append(EscapeSql(param.PLCAddress));
            sb.Append("', storage_area = '");
            sb.Append(EscapeSql(param.StorageArea));
            sb.Append("', size_prefix = '");
            sb.Append(EscapeSql(param.SizePrefix));
            // The integer offsets are appended unquoted. For example, AddrOffset 12 and BitOffset
            // 3 produce addr_offset = 12, bit_offset = 3.
            sb.Append("', addr_offset = ");
            sb.Append(param.AddrOffset.ToString());
            sb.Append(", bit_offset = ");
            sb.Append(param.BitOffset.ToString());
            sb.Append(", description = ");
            // A null or empty Description becomes SQL NULL.
            if (param.Description != null && param.Description.Length > 0)
            {
                sb.Append("'");
                sb.Append(EscapeSql(param.Description));
                sb.Append("'");
            }
            else
            {
                sb.Append("NULL");
            }
            sb.Append(" WHERE id = '");
            sb.Append(EscapeSql(param.Id));
            sb.Append("'");
            return SqlRunner.Update(sb.ToString());
        }

        public List<PelmeDor.Common.Entity.PLCVariableEntity> SelectVariableList(string param)
        {
            // Storage areas are joined on both parent_id and name, so the first sort key is the
            // area's order_number. A variable whose storage_area matches no area gets a null key,
            // which SQLite sorts first. Inside one area, rows go by addr_offset and then
            // bit_offset, e.g. (4,1) before (4,7) before (5,0).
            ISqlBuilder builder = new QuerySqlBuilder().Select(typeof(PelmeDor.Common.Entity.PLCVariableEntity), "v")
                .Join("LEFT JOIN plc_storage_areas s ON s.parent_id = v.parent_id AND s.name = v.storage_area ")
                .Where("v.parent_id = '" + EscapeSql(param) + "' ")
                .OrderBy("s.order_number, v.addr_offset, v.bit_offset ");
            string sql = builder.Build();
            return Mimevan.Tools.Convert.ToList<PLCVariableEntity>(SqlRunner.Query(sql));
        }

        /// <summary>
        /// Returns the variables linked to one group id through plc_variable_group_relations. They
        /// are sorted by address and bit offset only, without the storage-area ordering that
        /// SelectVariableList uses.
        /// </summary>
        public List<PelmeDor.Common.Entity.PLCVariableEntity> SelectVariableListByGroup(string param)
        {
            StringBuilder sb = new StringBuilder("SELECT ");
            // Each alias is spelled exactly like the matching PLCVariableEntity property. This
            // column list is written by hand rather than generated from the entity type, so a new
            // column must be added here too.
            sb.Append("v.id AS Id, ");
            sb.Append("v.parent_id AS ParentId, ");
            sb.Append("v.name AS Name, ");
            sb.Append("v.data_type AS DataType, ");
            sb.Append("v.io_type AS IOType, ");
            sb.Append("v.opc AS OPC, ");
            sb.Append("v.plc_address AS PLCAddress, ");
            sb.Append("v.storage_area AS StorageArea, ");
            sb.Append("v.size_prefix AS SizePrefix, ");
            sb.Append("v.addr_offset AS AddrOffset, ");
            sb.Append("v.bit_offset AS BitOffset, ");
            sb.Append("v.order_number AS OrderNumber, ");
            sb.Append("v.description AS Description ");
            sb.Append("FROM plc_variable_group_relations r ");
            // The join starts from the relation table. A relation whose variable_id has no
            // matching variable therefore still yields a row, with every v column null.
            sb.Append("LEFT JOIN plc_variables v ON r.variable_id = v.id ");
            sb.Append("WHERE r.group_id = '");
            sb.Append(EscapeSql(param));
            sb.Append("' ORDER BY v.addr_offset, v.bit_offset ");
            return Mimevan.Tools.Convert.ToList<PLCVariableEntity>(SqlRunner.Query(sb.ToString()));
        }

        /// <summary>
        /// Doubles single quotes; a null input stays null and is appended as nothing.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
