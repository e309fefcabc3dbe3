/*
 * Maps one DP device row of dp_devices for LINQ to SQL. A row holds its parent link, name, device
 * type, position, module count, order number and optional description, each bound to the named
 * column whose DbType gives its SQL type and default.
 */
using System;
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.Entity
{
    /// <summary>
    /// DP设备实例
    /// </summary>
  [Table(Name = "dp_devices")]
    public class DPDeviceEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public String Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public String ParentId { get; set; }

        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public String Name { get; set; }

        [Column(Name = "device_type", DbType = "VARCHAR(50) NOT NULL")]
        public String DeviceType { get; set; }

        [Column(Name = "position", DbType = "INTEGER DEFAULT 0")]
        public Int32 Position { get; set; }

        /// <summary>
        /// ModuleCount is a stored column; this class does not count related module rows itself.
        /// </summary>
        [Column(Name = "module_count", DbType = "INTEGER DEFAULT 0")]
        public Int32 ModuleCount { get; set; }

        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public Int32 OrderNumber { get; set; }

        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public String Description { get; set; }

        public DPDeviceEntity() { }
    }
}
