/*
 * Reads Modbus RTU device rows joined with their protocol properties and turns the query results
 * into ModbusRTUDeviceViewEntity objects through Mimevan.Tools.Convert.ToList. Both queries select
 * the same columns and rename the snake_case names to PascalCase aliases. They differ only in the
 * WHERE column: SelectDevice filters by the device's own id and keeps one row, while
 * SelectDeviceListByParentId filters by parent_id and keeps all rows. The lookup value is
 * quote-escaped by the local EscapeSql before it is placed inside the literal.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Mimevan.Tools;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using PelmeDor.P500.Entity;

namespace PelmeDor.P500.Dao.Impl
{
    /// <summary>
    /// Modbus RTU设备视图映射器
    /// </summary>
    [AppRepository(Name = "ModbusRTUDeviceViewMapper", Type = typeof(IModbusRTUDeviceViewMapper))]
    public class ModbusRTUDeviceViewMapperImpl : BaseDao, IModbusRTUDeviceViewMapper
    {
        public ModbusRTUDeviceViewEntity SelectDevice(string param)
        {
            ModbusRTUDeviceViewEntity result = null;

            // This column list is repeated word for word in SelectDeviceListByParentId, so a
            // column added to one query must also be added to the other if both methods are to
            // return the same shape.
            StringBuilder sqlStr = new StringBuilder("SELECT m.id AS Id, ");
            //父节点Id
            sqlStr.Append("m.parent_id AS ParentId, ");
            //设备名称
            sqlStr.Append("m.name AS Name, ");
            //品牌
            sqlStr.Append("m.brand AS Brand, ");
            //设备类型
            sqlStr.Append("m.device_type AS DeviceType, ");
            //从站Id
            sqlStr.Append("m.slave_id AS SlaveId, ");
            //连接超时时长
            sqlStr.Append("m.timeout AS Timeout, ");
            //最大等待时间
            sqlStr.Append("m.interval AS Interval, ");
            //扫描速率
            sqlStr.Append("m.scan_rate AS ScanRate, ");
            //状态是否改变
            sqlStr.Append("m.changed AS Changed, ");
            //创建时间
            sqlStr.Append("m.createtime AS CreateTime, ");
            //排序号
            sqlStr.Append("m.order_number AS OrderNumber, ");
            //描述
            sqlStr.Append("m.description AS Description, ");
            //16位读取顺序
            sqlStr.Append("s.byte16_order AS Byte16Order, ");
            //32位读取顺序
            sqlStr.Append("s.byte32_order AS Byte32Order, ");
            //64位读取顺序
            sqlStr.Append("s.byte64_order AS Byte64Order, ");
            //字符串读取顺序
            sqlStr.Append("s.string_order AS StringOrder, ");
            //编码方式
            sqlStr.Append("s.string_encode AS StringEncode, ");
            //单线圈写入功能码
            sqlStr.Append("s.write_single_coil_code AS WriteSingleCoilCode, ");
            //单保持寄存器写入功能码
            sqlStr.Append("s.write_single_hold_code AS WriteSingleHoldCode ");
            sqlStr.Append("FROM plc_modbus_rtu_devices m ");
            // The LEFT JOIN keeps devices that have no modbus_properties row, and for them the
            // byte order, encoding and function code columns come back as NULL. A device with
            // several property rows appears once per row.
            sqlStr.Append("LEFT JOIN modbus_properties s ON s.parent_id = m.id ");
            sqlStr.Append("WHERE m.id = '");
            sqlStr.Append(EscapeSql(param));
            sqlStr.Append("'");

            // SqlRunner.Query runs the finished text and its result is converted to entities; the
            // null check below also covers a null list coming back from the conversion.
            List<ModbusRTUDeviceViewEntity> resultList = Mimevan.Tools.Convert.ToList<ModbusRTUDeviceViewEntity>(SqlRunner.Query(sqlStr.ToString()));
            // A missing id gives null rather than an exception, and when the join yields several
            // rows only the first one is returned.
            if (resultList != null && resultList.Count > 0)
            {
                result = resultList[0];
            }
            return result;
        }

        public List<ModbusRTUDeviceViewEntity> SelectDeviceListByParentId(string param)
        {
            List<ModbusRTUDeviceViewEntity> result = null;

            StringBuilder sqlStr = new StringBuilder("SELECT m.id AS Id, ");
            //父节点Id
            sqlStr.Append("m.parent_id AS ParentId, ");
            //设备名称
            sqlStr.Append("m.name AS Name, ");
            //品牌
            sqlStr.Append("m.brand AS Brand, ");
            //设备类型
            sqlStr.Append("m.device_type AS DeviceType, ");
            //从站Id
            sqlStr.Append("m.slave_id AS SlaveId, ");
            //连接超时时长
            sqlStr.Append("m.timeout AS Timeout, ");
            //最大等待时间
            sqlStr.Append("m.interval AS Interval, ");
            //扫描速率
            sqlStr.Append("m.scan_rate AS ScanRate, ");
            //状态是否改变
            sqlStr.Append("m.changed AS Changed, ");
            //创建时间
            sqlStr.Append("m.createtime AS CreateTime, ");
            //排序号
            sqlStr.Append("m.order_number AS OrderNumber, ");
            //描述
            sqlStr.Append("m.description AS Description, ");
            //16位读取顺序
            sqlStr.Append("s.byte16_order AS Byte16Order, ");
            //32位读取顺序
            sqlStr.Append("s.byte32_order AS Byte32Order, ");
            //64位读取顺序
            sqlStr.Append("s.byte64_order AS Byte64Order, ");
            //字符串读取顺序
            sqlStr.Append("s.string_order AS StringOrder, ");
            //编码方式
            sqlStr.Append("s.string_encode AS StringEncode, ");
            //单线圈写入功能码
            sqlStr.Append("s.write_single_coil_code AS WriteSingleCoilCode, ");
            //单保持寄存器写入功能码
            sqlStr.Append("s.write_single_hold_code AS WriteSingleHoldCode ");
            sqlStr.Append("FROM plc_modbus_rtu_devices m ");
            sqlStr.Append("LEFT JOIN modbus_properties s ON s.parent_id = m.id ");
            // This filters on parent_id, so it lists every device under one parent node rather
            // than a single device.
            sqlStr.Append("WHERE m.parent_id = '");
            sqlStr.Append(EscapeSql(param));
            sqlStr.Append("'");

            List<ModbusRTUDeviceViewEntity> resultList = Mimevan.Tools.Convert.ToList<ModbusRTUDeviceViewEntity>(SqlRunner.Query(sqlStr.ToString()));
            // An empty result is returned as null, not as an empty list, so callers must test for
            // null before iterating.
            if (resultList != null && resultList.Count > 0)
            {
                result = resultList;
            }
            return result;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value stays inside its quoted literal; for example
            // a'b becomes a''b, and null is returned unchanged.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
