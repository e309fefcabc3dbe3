/*
 * Reads enabled slave devices, those with status 1, from slave_devices, together with the
 * redundancy flag of their parent CPU, their Modbus byte-order and function-code settings and
 * their position, and maps each row to SlaveDeviceViewEntity. SelectDeviceList returns every such
 * device under one CPU id, ordered by position. SelectDevice returns one device by its own id.
 * Both build the same column list and joins by hand and differ only in the position join and the
 * WHERE clause.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Mimevan.Tools;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao.Impl
{
    /// <summary>
    /// 设备视图映射器实现类.
    /// </summary>
    [AppRepository(Names = new string[] {"SlaveDeviceViewMapper"}, Types = new Type[] { typeof(ISlaveDeviceViewMapper) })]
    public class SlaveDeviceViewMapperImpl : BaseDao, ISlaveDeviceViewMapper
    {
        // 查询从站设备列表
        public List<SlaveDeviceViewEntity> SelectDeviceList(string param)
        {
            // This column list is repeated in SelectDevice; keep the two the same so that both
            // methods fill the same properties.
            StringBuilder sb = new StringBuilder("SELECT ");
            sb.Append("d.id AS Id, ");
            sb.Append("d.parent_id AS ParentId, ");
            sb.Append("d.name AS Name, ");
            sb.Append("d.category AS Category, ");
            sb.Append("d.device_type AS DeviceType, ");
            sb.Append("d.device_type_name AS DeviceTypeName, ");
            // Redundance belongs to the parent CPU, reached through the cpus join on d.parent_id,
            // so it is NULL when that CPU row is missing.
            sb.Append("c.redundance AS Redundance, ");
            sb.Append("p.id AS PositionId, ");
            sb.Append("p.name AS PositionName, ");
            sb.Append("d.protocol AS Protocol, ");
            sb.Append("d.delay_time AS DelayTime, ");
            sb.Append("d.scan_rate AS ScanRate, ");
            sb.Append("d.tcp_timeout AS TCPTimeout, ");
            sb.Append("d.tcp_port AS TCPPort, ");
            sb.Append("d.addr_type AS AddrType, ");
            sb.Append("d.status AS Status, ");
            sb.Append("d.order_number AS OrderNumber, ");
            sb.Append("d.description AS Description, ");
            sb.Append("s.byte16_order AS Byte16Order, ");
            sb.Append("s.byte32_order AS Byte32Order, ");
            sb.Append("s.byte64_order AS Byte64Order, ");
            sb.Append("s.string_order AS StringOrder, ");
            sb.Append("s.string_encode AS StringEncode, ");
            sb.Append("s.write_single_coil_code AS WriteSingleCoilCode, ");
            sb.Append("s.write_single_hold_code AS WriteSingleHoldCode ");
            sb.Append("FROM slave_devices d ");
            sb.Append("LEFT JOIN cpus c ON c.id = d.parent_id ");
            // A device with several modbus_properties rows yields one result row for each of them.
            sb.Append("LEFT JOIN modbus_properties s ON s.parent_id = d.id ");
            // param, the CPU id, is matched against the position's parent_id as well as the
            // device's, and only positions of category Slave whose data_id is this device are
            // joined; when there is no such position, PositionId and PositionName stay NULL.
            sb.Append("LEFT JOIN position_resources p ON p.parent_id = '");
            sb.Append((param ?? string.Empty).Replace("'", "''"));
            sb.Append("' AND p.category = 'Slave' AND p.data_id = d.id ");
            sb.Append("WHERE d.parent_id = '");
            sb.Append((param ?? string.Empty).Replace("'", "''"));
            // Rows are ordered by the position's order_number; in SQLite, devices with no position
            // have NULL there and come first.
            sb.Append("' AND d.status = 1 ORDER BY p.order_number");
            var list = Mimevan.Tools.Convert.ToList<SlaveDeviceViewEntity>(SqlRunner.Query(sb.ToString()));
            // An empty result is returned as null rather than as an empty list.
            if (list != null && list.Count > 0) {
                return list;
            } else {
                return null;
            }
        }

        // 查询从站设备
        public SlaveDeviceViewEntity SelectDevice(string param) 
        {
            // Stays null when the id is unknown or when the device's status is not 1.
            SlaveDeviceViewEntity result = null;
            StringBuilder sb = new StringBuilder("SELECT ");
            sb.Append("d.id AS Id, ");
            sb.Append("d.parent_id AS ParentId, ");
            sb.Append("d.name AS Name, ");
            sb.Append("d.category AS Category, ");
            sb.Append("d.device_type AS DeviceType, ");
            sb.Append("d.device_type_name AS DeviceTypeName, ");
            sb.Append("c.redundance AS Redundance, ");
            sb.Append("p.id AS PositionId, ");
            sb.Append("p.name AS PositionName, ");
            sb.Append("d.protocol AS Protocol, ");
            sb.Append("d.delay_time AS DelayTime, ");
            sb.Append("d.scan_rate AS ScanRate, ");
            sb.Append("d.tcp_timeout AS TCPTimeout, ");
            sb.Append("d.tcp_port AS TCPPort, ");
            sb.Append("d.addr_type AS AddrType, ");
            sb.Append("d.status AS Status, ");
            sb.Append("d.order_number AS OrderNumber, ");
            sb.Append("d.description AS Description, ");
            sb.Append("s.byte16_order AS Byte16Order, ");
            sb.Append("s.byte32_order AS Byte32Order, ");
            sb.Append("s.byte64_order AS Byte64Order, ");
            sb.Append("s.string_order AS StringOrder, ");
            sb.Append("s.string_encode AS StringEncode, ");
            sb.Append("s.write_single_coil_code AS WriteSingleCoilCode, ");
            sb.Append("s.write_single_hold_code AS WriteSingleHoldCode ");
            sb.Append("FROM slave_devices d ");
            sb.Append("LEFT JOIN cpus c ON c.id = d.parent_id ");
            sb.Append("LEFT JOIN modbus_properties s ON s.parent_id = d.id ");
            // param is the device id here; the position is matched on the device's CPU id as parent_id;
            // PositionId and PositionName are filled only if that row exists.
            sb.Append("LEFT JOIN position_resources p ON p.parent_id = d.parent_id ");
            sb.Append("AND p.category = 'Slave' AND p.data_id = d.id ");
            // Selects by the device's own id, unlike SelectDeviceList, which selects by the CPU
            // id.
            sb.Append("WHERE d.id = '");
            sb.Append((param ?? string.Empty).Replace("'", "''"));
            sb.Append("' AND d.status = 1");
            var list = Mimevan.Tools.Convert.ToList<SlaveDeviceViewEntity>(SqlRunner.Query(sb.ToString()));
            if (list != null && list.Count > 0) {
                // Only the first row is kept, which matters when the modbus_properties join yields
                // more than one row.
                result = list[0];
            }
            return result;
        }
    }
}
