using System.Data.Linq.Mapping;

namespace PelmeDor.P600.Entity
{
    /// <summary>
    /// CPU设备
    /// </summary>
    [Table(Name = "cpus")]
    public class CPUEntity
    {
        /// <summary>
        /// 记录Id
        /// </summary>
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        /// <summary>
        /// 类别
        /// </summary>
        [Column(Name = "category", DbType = "VARCHAR(50) NOT NULL")]
        public string Category { get; set; }

        /// <summary>
        /// 设备类型
        /// </summary>
        [Column(Name = "device_type", DbType = "VARCHAR(50) NOT NULL")]
        public string DeviceType { get; set; }

        /// <summary>
        /// 是否启用OPC UA
        /// </summary>
        [Column(Name = "opc_ua_enable", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool OPCUAEnable { get; set; }

        /// <summary>
        /// OPC UA端口
        /// </summary>
        [Column(Name = "opc_ua_port", DbType = "VARCHAR(50) NOT NULL")]
        public string OPCUAPort { get; set; }

        /// <summary>
        /// IP地址
        /// </summary>
        [Column(Name = "ip_address", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string IPAddress { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }
    }
}
