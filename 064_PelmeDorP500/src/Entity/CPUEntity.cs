/*
 * Maps a row of the cpus table to this class through LINQ to SQL attributes. Each row is one CPU
 * device with its name, category and type, an optional IP address, and the on/off switch and
 * listening port of its OPC UA server.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.P500.Entity
{
    /// <summary>
    /// The OPC UA port is a NOT NULL string, so it must hold a value even while OPCUAEnable is
    /// false, and it has to be parsed before use as a number. IPAddress and Description may be
    /// null.
    /// </summary>
    [Table(Name = "cpus")]
    public class CPUEntity
    {
        /// <summary>
        /// 编号
        /// </summary>
        [Column(Name = "id", IsPrimaryKey = true, DbType = "VARCHAR(50)")]
        public string Id { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        /// <summary>
        /// 大类
        /// </summary>
        [Column(Name = "category", DbType = "VARCHAR(50) NOT NULL")]
        public string Category { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        [Column(Name = "device_type", DbType = "VARCHAR(50) NOT NULL")]
        public string DeviceType { get; set; }

        /// <summary>
        /// opc-ua服务器的开启关闭开关
        /// </summary>
        [Column(Name = "opc_ua_enable", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool OPCUAEnable { get; set; }

        /// <summary>
        /// opc-ua服务器的监听端口
        /// </summary>
        [Column(Name = "opc_ua_port", DbType = "VARCHAR(50) NOT NULL")]
        public string OPCUAPort { get; set; }

        /// <summary>
        /// IP地址
        /// </summary>
        [Column(Name = "ip_address", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string IPAddress { get; set; }

        /// <summary>
        /// 描述信息
        /// </summary>
        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }
    }
}
