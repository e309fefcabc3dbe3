/*
 * Reads the devices under one parent as flat view rows. Each row combines a device with its ModBus
 * byte-order and write-code settings and with its PLC position, if it has one. Only devices with
 * status 1 are returned, so devices marked by DeleteDevice are left out.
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
            "ModBusPLCDeviceViewMapper"
        },
        Types = new Type[] {
            typeof(IModBusPLCDeviceViewMapper)
        })]
    public class ModBusPLCDeviceViewMapperImpl : BaseDao, IModBusPLCDeviceViewMapper {

        #region Methods

        public List<ModBusPLCDeviceViewEntity> SelectDeviceList(string param) {

            // The parent id is escaped once and used twice: once to pick position rows under the
            // same parent and once to filter the devices.
            var safeParam = param == null ? null : param.Replace("'", "''");

            var sql = new StringBuilder("SELECT ");
            sql.Append("d.id AS Id, ");
            sql.Append("d.parent_id AS ParentId, ");
            sql.Append("d.name AS Name, ");
            sql.Append("p.id AS PositionId, ");
            sql.Append("p.name AS PositionName, ");
            sql.Append("d.addr_type AS AddrType, ");
            sql.Append("d.changed AS Changed, ");
            sql.Append("d.status AS Status, ");
            sql.Append("d.order_number AS OrderNumber, ");
            sql.Append("d.description AS Description, ");
            sql.Append("s.byte16_order AS Byte16Order, ");
            sql.Append("s.byte32_order AS Byte32Order, ");
            sql.Append("s.byte64_order AS Byte64Order, ");
            sql.Append("s.string_order AS StringOrder, ");
            sql.Append("s.string_encode AS StringEncode, ");
            sql.Append("s.write_single_coil_code AS WriteSingleCoilCode, ");
            sql.Append("s.write_single_hold_code AS WriteSingleHoldCode ");
            sql.Append("FROM modbus_devices d ");
            // Both joins are LEFT JOINs, so a device with no properties row or no matching PLC
            // position still appears, with those columns null.
            sql.Append("LEFT JOIN modbus_properties s ON s.parent_id = d.id ");
            sql.Append("LEFT JOIN position_resources p ON p.parent_id = '");
            sql.Append(safeParam);
            sql.Append("' AND p.category = 'PLC' AND p.data_id = d.id ");
            sql.Append("WHERE d.parent_id = '");
            sql.Append(safeParam);
            // Rows are sorted by the position's order_number, not by the device's own OrderNumber
            // column.
            sql.Append("' AND d.status = 1 ORDER BY p.order_number");

            var list = Mimevan.Tools.Convert.ToList<ModBusPLCDeviceViewEntity>(this.SqlRunner.Query(sql.ToString()));

            // An empty result comes back as null rather than as an empty list, so callers must
            // check for null.
            if (list != null && list.Count > 0) {
                return list;
            }

            return null;
        }

        #endregion
    }
}
