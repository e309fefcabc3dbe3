/*
 * Lists the variable groups whose parent is one storage area. Each group comes with the area's
 * name, IO type and storage area, and the list is sorted by the group's address offset, lowest
 * first.
 */
using System;
using System.Collections.Generic;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao.Impl {

    [AppRepository(
        Names = new string[] {
            "ModBusVariableGroupViewMapper"
        },
        Types = new Type[] {
            typeof(IModBusVariableGroupViewMapper)
        })]
    public class ModBusVariableGroupViewMapperImpl : BaseDao, IModBusVariableGroupViewMapper {

        #region Methods

        public List<ModBusVariableGroupViewEntity> SelectGroupList(string param) {

            var sql = new StringBuilder("SELECT ");
            sql.Append("g.id AS Id, ");
            sql.Append("g.parent_id AS ParentId, ");
            sql.Append("a.name AS Name, ");
            sql.Append("a.io_type AS IOType, ");
            sql.Append("a.storage_area AS StorageArea, ");
            sql.Append("g.addr_offset AS AddrOffset ");
            sql.Append("FROM modbus_variable_groups g ");
            // A group's parent_id is its storage area's id. Because this is a LEFT JOIN, a group
            // whose area row is missing still appears, with Name, IOType and StorageArea null.
            sql.Append("LEFT JOIN modbus_storage_areas a ON a.id = g.parent_id ");
            sql.Append("WHERE g.parent_id = '");
            sql.Append(param == null ? null : param.Replace("'", "''"));
            sql.Append("' ORDER BY g.addr_offset");

            var list = Mimevan.Tools.Convert.ToList<ModBusVariableGroupViewEntity>(this.SqlRunner.Query(sql.ToString()));

            // No rows gives null, not an empty list.
            if (list != null && list.Count > 0) {
                return list;
            }

            return null;
        }

        #endregion
    }
}
