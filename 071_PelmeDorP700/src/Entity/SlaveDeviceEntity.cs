using System.Data.Linq.Mapping;

namespace PelmeDor.P700.Entity
{
    /// <summary>
    /// 从站设备表实体.
    /// </summary>
    [Table(Name = "slave_devices")]
    public class SlaveDeviceEntity
    {
        /// <summary>
        /// 资源ID.
        /// </summary>
        [Column(Name = "id", IsPrimaryKey = true, DbType = "VARCHAR(50)")]
        public string Id { get; set; }

        /// <summary>
        /// 父资源ID.
        /// </summary>
        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        /// <summary>
        /// 名称.
        /// </summary>
        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        /// <summary>
        /// 类型.
        /// </summary>
        [Column(Name = "category", DbType = "VARCHAR(50) NOT NULL")]
        public string Category { get; set; }

        /// <summary>
        /// 设备ID.
        /// </summary>
        [Column(Name = "device_type", DbType = "VARCHAR(50) NOT NULL")]
        public string DeviceType { get; set; }

        /// <summary>
        /// 设备名称.
        /// </summary>
        [Column(Name = "device_type_name", DbType = "VARCHAR(50) NOT NULL")]
        public string DeviceTypeName { get; set; }

        /// <summary>
        /// 通讯协议.
        /// </summary>
        [Column(Name = "protocol", DbType = "VARCHAR(50) NOT NULL")]
        public string Protocol { get; set; }
        
        /// <summary>
        /// 延迟周期.
        /// </summary>
        [Column(Name = "delay_time", DbType = "INTEGER DEFAULT 10")]
        public int DelayTime { get; set; }
        
        /// <summary>
        /// 扫描周期.
        /// </summary>
        [Column(Name = "scan_rate", DbType = "INTEGER DEFAULT 10")]
        public int ScanRate { get; set; }

        /// <summary>
        /// 超时连接时间（ms）.
        /// </summary>
        [Column(Name = "tcp_timeout", DbType = "INTEGER DEFAULT 1000")]
        public int TCPTimeout { get; set; }

        /// <summary>
        /// TCP端口.
        /// </summary>
        [Column(Name = "tcp_port", DbType = "VARCHAR(50) DEFAULT 502")]
        public int TCPPort { get; set; }

        /// <summary>
        /// 变量映射模式（1:单一映射；0:结构体映射）.
        /// </summary>
        [Column(Name = "addr_type", DbType = "INTEGER DEFAULT 0")]
        public int AddrType { get; set; }  // 0:结构体映射;1:单一映射
        /// <summary>
        /// IP地址.
        /// </summary>
        [Column(Name = "ip_address", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string IPAddress { get; set; }

        /// <summary>
        /// 状态（1:启用;0:禁用）.
        /// </summary>
        [Column(Name = "status", DbType = "INTEGER DEFAULT 0")]
        public int Status { get; set; }  // 0:禁止;1:启用

        /// <summary>
        /// 显示顺序.
        /// </summary>
        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }

        /// <summary>
        /// 描述.
        /// </summary>
        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }

    }
}
