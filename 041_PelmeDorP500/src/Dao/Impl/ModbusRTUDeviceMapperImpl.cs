/*
 * Builds and runs UPDATE statements on plc_modbus_rtu_devices by joining pieces of text, and
 * passes every string value through EscapeSql so that an embedded quote is doubled instead of
 * ending the literal. UpdateDevice rewrites one row, chosen by its id. UpdateDeviceType rewrites
 * device_type on every row that shares a parent_id.
 */
using System;
using System.Text;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;

namespace PelmeDor.P500.Dao.Impl
{
    /// <summary>
    /// Modbus RTU设备映射器实现
    /// </summary>
    [AppRepository(Name = "ModbusRTUDeviceMapper", Type = typeof(IModbusRTUDeviceMapper))]
    public class ModbusRTUDeviceMapperImpl : BaseDao, IModbusRTUDeviceMapper
    {
        public int UpdateDevice(string deviceId, string name, string slaveId, string timeout, string interval, string scanRate, bool changed, string description)
        {
            // Every setting here is written as a quoted literal, so a null argument becomes ''
            // because StringBuilder appends nothing for a null string.
            StringBuilder updateStr = new StringBuilder("UPDATE plc_modbus_rtu_devices SET name = '");
            updateStr.Append(EscapeSql(name));
            updateStr.Append("', slave_id = '");
            updateStr.Append(EscapeSql(slaveId));
            updateStr.Append("', timeout = '");
            updateStr.Append(EscapeSql(timeout));
            updateStr.Append("', interval = '");
            updateStr.Append(EscapeSql(interval));
            updateStr.Append("', scan_rate = '");
            updateStr.Append(EscapeSql(scanRate));
            updateStr.Append("', changed = ");
            // Append(bool) writes True or False into the statement without quotes.
            updateStr.Append(changed);
            updateStr.Append(", description = ");
            // A null or empty description stores SQL NULL, while the other columns store an empty
            // string in the same case.
            if (description != null && description.Length > 0)
            {
                updateStr.Append("'");
                updateStr.Append(EscapeSql(description));
                updateStr.Append("'");
            }
            else
            {
                updateStr.Append("NULL");
            }
            updateStr.Append(" WHERE id = '");
            updateStr.Append(EscapeSql(deviceId));
            updateStr.Append("'");
            return SqlRunner.Update(updateStr.ToString());
        }

        public int UpdateDeviceType(string parentId, string deviceType)
        {
            StringBuilder updateStr = new StringBuilder("UPDATE plc_modbus_rtu_devices SET device_type = '");
            updateStr.Append(EscapeSql(deviceType));
            // The match is on parent_id, not id, so all children of one parent get the same type
            // in a single statement.
            updateStr.Append("' WHERE parent_id = '");
            updateStr.Append(EscapeSql(parentId));
            updateStr.Append("'");
            return SqlRunner.Update(updateStr.ToString());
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
