/*
 * Maps one Modbus RTU device row through LINQ to SQL mapping attributes, binding each property to
 * a named column with its SQL type and default.
 */
namespace PelmeDor.P500.Entity
{
    /// <summary>
    /// Row of table plc_modbus_rtu_devices (ModbusRTUDeviceMapperImpl), one per Modbus RTU device.
    /// </summary>
    [System.Data.Linq.Mapping.Table(Name = "plc_modbus_rtu_devices")]
    public class ModbusRTUDeviceEntity
    {
        /// <summary>
        /// Primary key, a string of up to 50 characters rather than a number.
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "id", IsPrimaryKey = true, DbType = "VARCHAR(50)")]
        public string Id { get; set; }

        /// <summary>
        /// NOT NULL with no default, so every inserted device row must name a parent.
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "brand", DbType = "VARCHAR(50) NOT NULL")]
        public string Brand { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "device_type", DbType = "VARCHAR(50) NOT NULL")]
        public string DeviceType { get; set; }

        /// <summary>
        /// Slave id, timeout, interval and scan rate are text columns that default to '0', not
        /// numbers; IModbusRTUDeviceMapper.UpdateDevice also takes them as strings.
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "slave_id", DbType = "VARCHAR(50) NOT NULL DEFAULT '0'")]
        public string SlaveId { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "timeout", DbType = "VARCHAR(50) NOT NULL DEFAULT '0'")]
        public string Timeout { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "interval", DbType = "VARCHAR(50) NOT NULL DEFAULT '0'")]
        public string Interval { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "scan_rate", DbType = "VARCHAR(50) NOT NULL DEFAULT '0'")]
        public string ScanRate { get; set; }

        /// <summary>
        /// The column defaults to false when an insert leaves it out; UpdateDevice passes it
        /// explicitly.
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "changed", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool Changed { get; set; }

        /// <summary>
        /// Creation time is kept as text, not as a date type, and must always be given.
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "createtime", DbType = "VARCHAR(50) NOT NULL")]
        public string CreateTime { get; set; }

        /// <summary>
        /// The column default is 0 when an insert leaves it out.
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }

        /// <summary>
        /// The only property marked CanBeNull, holding up to 200 characters.
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }
    }
}
