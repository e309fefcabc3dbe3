/*
 * Loads ModBus variables into view rows through one of two links: the storage-area relation table
 * or the group relation table. Both methods start from the relation rows for the given id and pull
 * in the variable each row points to. They sort the result by the variable's address offset and
 * return null when nothing is found. The group variant also carries the group's own offset as
 * GroupAddrOffset.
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
            "ModBusVariableViewMapper"
        },
        Types = new Type[] {
            typeof(IModBusVariableViewMapper)
        })]
    public class ModBusVariableViewMapperImpl : BaseDao, IModBusVariableViewMapper {

        #region Methods

        // Selects the variables related to one storage area id. GroupAddrOffset is not among the
        // selected columns here.
        public List<ModBusVariableViewEntity> SelectVariableListByAreaId(string param) {

            var sql = new StringBuilder("SELECT ");
            sql.Append("v.id AS Id, ");
            sql.Append("v.parent_id AS ParentId, ");
            sql.Append("v.name AS Name, ");
            sql.Append("v.global_variable_name AS GlobalVariableName, ");
            sql.Append("v.data_type AS DataType, ");
            sql.Append("v.io_type AS IOType, ");
            sql.Append("v.opc AS OPC, ");
            sql.Append("v.modbus_storage_area AS ModBusStorageArea, ");
            sql.Append("v.storage_area AS StorageArea, ");
            sql.Append("v.addr_offset AS AddrOffset, ");
            sql.Append("v.order_number AS OrderNumber, ");
            sql.Append("v.description AS Description ");
            sql.Append("FROM modbus_storage_area_relations r ");
            // Because the query starts from the relation table with a LEFT JOIN, a relation row
            // whose variable is gone still yields a row, with all variable columns null.
            sql.Append("LEFT JOIN modbus_variables v ON v.id = r.variable_id ");
            sql.Append("WHERE r.area_id = '");
            sql.Append(Escape(param));
            sql.Append("' ORDER BY v.addr_offset");

            var list = Mimevan.Tools.Convert.ToList<ModBusVariableViewEntity>(this.SqlRunner.Query(sql.ToString()));

            if (list != null && list.Count > 0) {
                return list;
            }

            return null;
        }

        // Selects the variables of one group through modbus_variable_group_relations. It adds the
        // group's own addr_offset beside each variable's offset as GroupAddrOffset.
        public List<ModBusVariableViewEntity> SelectVariableListByGroupId(string param) {

            var sql = new StringBuilder("SELECT ");
            sql.Append("v.id AS Id, ");
            sql.Append("v.parent_id AS ParentId, ");
            sql.Append("v.name AS Name, ");
            sql.Append("v.global_variable_name AS GlobalVariableName, ");
            sql.Append("v.data_type AS DataType, ");
            sql.Append("v.io_type AS IOType, ");
            sql.Append("v.opc AS OPC, ");
            sql.Append("v.modbus_storage_area AS ModBusStorageArea, ");
            sql.Append("v.storage_area AS StorageArea, ");
            sql.Append("g.addr_offset AS GroupAddrOffset, ");
            sql.Append("v.addr_offset AS AddrOffset, ");
            sql.Append("v.order_number AS OrderNumber, ");
            sql.Append("v.description AS Description ");
            sql.Append("FROM modbus_variable_group_relations gr ");
            sql.Append("LEFT JOIN modbus_variables v ON v.id = gr.variable_id ");
            sql.Append("LEFT JOIN modbus_variable_groups g ON g.id = gr.group_id ");
            sql.Append("WHERE gr.group_id = '");
            sql.Append(Escape(param));
            // Rows are sorted by the variable's offset only. Every row shares the one group, so
            // the group offset does not affect the order.
            sql.Append("' ORDER BY v.addr_offset");

            var list = Mimevan.Tools.Convert.ToList<ModBusVariableViewEntity>(this.SqlRunner.Query(sql.ToString()));

            if (list != null && list.Count > 0) {
                return list;
            }

            return null;
        }

        private static string Escape(string value) {

            return value == null ? null : value.Replace("'", "''");
        }

        #endregion
    }
}
