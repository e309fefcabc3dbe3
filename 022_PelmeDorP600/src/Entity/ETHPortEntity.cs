using System.Data.Linq.Mapping;

namespace PelmeDor.P600.Entity
{
    /// <summary>
    /// ETH端口
    /// </summary>
    [Table(Name = "eth_ports")]
    public class ETHPortEntity
    {
        /// <summary>
        /// 记录Id
        /// </summary>
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        /// <summary>
        /// 父级Id
        /// </summary>
        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        /// <summary>
        /// 端口类型
        /// </summary>
        [Column(Name = "port_type", DbType = "VARCHAR(50) NOT NULL")]
        public int PortType { get; set; }

        /// <summary>
        /// 端口类型名称
        /// </summary>
        [Column(Name = "port_type_name", DbType = "VARCHAR(50) NOT NULL")]
        public string PortTypeName { get; set; }

        /// <summary>
        /// 以太网卡号
        /// </summary>
        [Column(Name = "path", DbType = "VARCHAR(50) NOT NULL")]
        public string Path { get; set; }

        /// <summary>
        /// IP地址
        /// </summary>
        [Column(Name = "ip_address", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string IPAddress { get; set; }

        /// <summary>
        /// 是否激活
        /// </summary>
        [Column(Name = "active", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool Active { get; set; }

        /// <summary>
        /// 是否启用
        /// </summary>
        [Column(Name = "enable", DbType = "BOOLEAN DEFAULT TRUE")]
        public bool Enable { get; set; }

        /// <summary>
        /// 排序号
        /// </summary>
        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        [Column(Name = "description", DbType = "VARCHAR(200)")]
        public string Description { get; set; }
    }
}
