/*
 * Maps one row of plc_devices: a device placed under the parent in ParentId, with its connection
 * settings, a creation stamp and an optional description.
 */
namespace PelmeDor.Common.Entity
{
    [System.Data.Linq.Mapping.Table(Name = "plc_devices")]
    public class PLCDeviceEntity
    {
        [System.Data.Linq.Mapping.Column(Name = "id", IsPrimaryKey = true, DbType = "VARCHAR(50)")]
        public string Id { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "brand", DbType = "VARCHAR(50) NOT NULL")]
        public string Brand { get; set; }

        /// <summary>
        /// UpdateDeviceType changes this column for all devices that share a ParentId.
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "device_type", DbType = "VARCHAR(50) NOT NULL")]
        public string DeviceType { get; set; }

        /// <summary>
        /// Slave id and timeout are stored as text that defaults to '0', and the mapper writes them
        /// back as quoted strings.
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "slave_id", DbType = "VARCAHR(50) NOT NULL DEFAULT '0'")]
        public string SlaveId { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "timeout", DbType = "VARCHAR(50) NOT NULL DEFAULT '0'")]
        public string Timeout { get; set; }

        /// <summary>
        /// The business services fill this with DateTime.Now formatted as yyyyMMddHHmmssfff. That
        /// is seventeen fixed-width digits, so ordering the strings orders the devices by creation
        /// time.
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "createtime", DbType = "VARCHAR(50) NOT NULL")]
        public string CreateTime { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }

        /// <summary>
        /// Nullable. The update methods write NULL here whenever the new text is null or empty.
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }
    }
}
