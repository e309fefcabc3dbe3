/*
 * Reads active slave devices together with their port, Modbus and position details, mapped onto
 * SlaveDeviceViewEntity. Both methods run the same SELECT. slave_devices is left-joined to
 * modbus_properties by device id, to com_ports by com_port_id, and to position_resources rows of
 * category Slave whose data_id is the device. A device with no matching row on a side still
 * appears, with null columns for that side. Only rows with status = 1 are returned, which hides
 * devices that SlaveDeviceMapperImpl.DeleteDevice has set to 0.
 */
using Mimevan.Tools;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Collections.Generic;
using System.Text;
using PelmeDor.P500.Entity;

namespace PelmeDor.P500.Dao.Impl
{
    [AppRepository(Names = new string[] { "SlaveDeviceViewMapper" }, Types = new System.Type[] { typeof(ISlaveDeviceViewMapper) })]
    public class SlaveDeviceViewMapperImpl : BaseDao, ISlaveDeviceViewMapper
    {
        // Lists the active devices under one parent id. They are ordered by the order number of
        // each device's position record, not by the device's own order_number.
        public List<SlaveDeviceViewEntity> SelectDeviceList(string param)
        {

            StringBuilder builder = new StringBuilder("SELECT ");
            builder.Append("d.id AS Id, ");
            builder.Append("d.parent_id AS ParentId, ");
            builder.Append("d.name AS Name, ");
            builder.Append("d.category AS Category, ");
            builder.Append("d.device_type AS DeviceType, ");
            builder.Append("d.device_type_name AS DeviceTypeName, ");
            builder.Append("p.id AS PositionId, ");
            builder.Append("p.name AS PositionName, ");
            builder.Append("d.protocol AS Protocol, ");
            builder.Append("d.tcp_interval AS TCPInterval, ");
            builder.Append("d.tcp_timeout AS TCPTimeout, ");
            builder.Append("d.ip_address AS IPAddress, ");
            builder.Append("d.ip_address2 AS IPAddress2, ");
            builder.Append("d.tcp_port AS TCPPort, ");
            builder.Append("d.com_port_id AS COMPortId, ");
            // Port type, type name and path come from the joined com_ports row, so they are null
            // when com_port_id matches no port.
            builder.Append("m.port_type AS PortType, ");
            builder.Append("m.port_type_name AS PortTypeName, ");
            builder.Append("m.path AS Path, ");
            builder.Append("d.rtu_interval AS RTUInterval, ");
            builder.Append("d.rtu_timeout AS RTUTimeout, ");
            builder.Append("d.baudrate AS BaudRate, ");
            builder.Append("d.databit AS DataBit, ");
            builder.Append("d.checkbit AS CheckBit, ");
            builder.Append("d.stopbit AS StopBit, ");
            builder.Append("d.status AS Status, ");
            builder.Append("d.order_number AS OrderNumber, ");
            builder.Append("d.description AS Description, ");
            // The byte order, string encoding and write code columns come from modbus_properties.
            // If a device has several such rows, the left join returns the device once per row.
            builder.Append("s.byte16_order AS Byte16Order, ");
            builder.Append("s.byte32_order AS Byte32Order, ");
            builder.Append("s.byte64_order AS Byte64Order, ");
            builder.Append("s.string_order AS StringOrder, ");
            builder.Append("s.string_encode AS StringEncode, ");
            builder.Append("s.write_single_coil_code AS WriteSingleCoilCode, ");
            builder.Append("s.write_single_hold_code AS WriteSingleHoldCode ");
            builder.Append("FROM slave_devices d ");
            builder.Append("LEFT JOIN cpus c ON c.id = d.parent_id ");
            builder.Append("LEFT JOIN modbus_properties s ON s.parent_id = d.id ");
            builder.Append("LEFT JOIN com_ports m ON m.id = d.com_port_id ");
            // The parent id is inserted twice. Because the WHERE clause also requires d.parent_id
            // to equal it, this join matches the device's own parent, as in SelectDevice.
            builder.Append("LEFT JOIN position_resources p ON p.parent_id = '");
            builder.Append(SqlText.Escape(param));
            builder.Append("' AND p.category = 'Slave' AND p.data_id = d.id ");
            builder.Append("WHERE d.parent_id = '");
            builder.Append(SqlText.Escape(param));
            // Example: a device with status 0 under this parent is excluded. A device with status
            // 1 but no position row is still listed, with null PositionId and PositionName.
            builder.Append("' AND d.status = 1 ORDER BY p.order_number");

            List<SlaveDeviceViewEntity> list = Convert.ToList<SlaveDeviceViewEntity>
                                (SqlRunner.Query(builder.ToString()));
            // An empty result is returned as null, not as an empty list, so callers must check for
            // null before iterating.
            if (list != null && list.Count > 0)
            {
                return list;
            }

            return null;

        }

        // Joins position_resources on p.parent_id = the device's parent id, as the list query joins on
        // the parent id.
        public SlaveDeviceViewEntity SelectDevice(string param)
        {

            SlaveDeviceViewEntity ret = null;

            StringBuilder builder = new StringBuilder("SELECT ");
            builder.Append("d.id AS Id, ");
            builder.Append("d.parent_id AS ParentId, ");
            builder.Append("d.name AS Name, ");
            builder.Append("d.category AS Category, ");
            builder.Append("d.device_type AS DeviceType, ");
            builder.Append("d.device_type_name AS DeviceTypeName, ");
            builder.Append("p.id AS PositionId, ");
            builder.Append("p.name AS PositionName, ");
            builder.Append("d.protocol AS Protocol, ");
            builder.Append("d.tcp_interval AS TCPInterval, ");
            builder.Append("d.tcp_timeout AS TCPTimeout, ");
            builder.Append("d.ip_address AS IPAddress, ");
            builder.Append("d.ip_address2 AS IPAddress2, ");
            builder.Append("d.tcp_port AS TCPPort, ");
            builder.Append("d.com_port_id AS COMPortId, ");
            builder.Append("m.port_type AS PortType, ");
            builder.Append("m.port_type_name AS PortTypeName, ");
            builder.Append("m.path AS Path, ");
            builder.Append("d.rtu_interval AS RTUInterval, ");
            builder.Append("d.rtu_timeout AS RTUTimeout, ");
            builder.Append("d.baudrate AS BaudRate, ");
            builder.Append("d.databit AS DataBit, ");
            builder.Append("d.checkbit AS CheckBit, ");
            builder.Append("d.stopbit AS StopBit, ");
            builder.Append("d.status AS Status, ");
            builder.Append("d.order_number AS OrderNumber, ");
            builder.Append("d.description AS Description, ");
            builder.Append("s.byte16_order AS Byte16Order, ");
            builder.Append("s.byte32_order AS Byte32Order, ");
            builder.Append("s.byte64_order AS Byte64Order, ");
            builder.Append("s.string_order AS StringOrder, ");
            builder.Append("s.string_encode AS StringEncode, ");
            builder.Append("s.write_single_coil_code AS WriteSingleCoilCode, ");
            builder.Append("s.write_single_hold_code AS WriteSingleHoldCode ");
            builder.Append("FROM slave_devices d ");
            builder.Append("LEFT JOIN cpus c ON c.id = d.parent_id ");
            builder.Append("LEFT JOIN modbus_properties s ON s.parent_id = d.id ");
            builder.Append("LEFT JOIN com_ports m ON m.id = d.com_port_id ");
            builder.Append("LEFT JOIN position_resources p ON p.parent_id = d.parent_id ");
            builder.Append("AND p.category = 'Slave' AND p.data_id = d.id ");
            // The lookup is by device id, but a status of 0 still yields no row, so a soft-deleted
            // device reads as not found.
            builder.Append("WHERE d.id = '");
            builder.Append(SqlText.Escape(param));
            builder.Append("' AND d.status = 1");

            List<SlaveDeviceViewEntity> list = Convert.ToList<SlaveDeviceViewEntity>
                                (SqlRunner.Query(builder.ToString()));
            // When the joins produce more than one row, only the first is returned; no rows gives
            // null.
            if (list != null && list.Count > 0)
            {
                ret = list[0];
            }

            return ret;

        }

    }
}
