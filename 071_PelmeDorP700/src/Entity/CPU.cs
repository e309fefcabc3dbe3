using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace PelmeDor.P700.Entity
{
    /// <summary>
    /// COM端口实体
    /// </summary>
    [Table(Name = "com_ports")]
    public class COMPortEntity
    {
        /// <summary>
        /// Id
        /// </summary>
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        /// <summary>
        /// ParentId
        /// </summary>
        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        /// <summary>
        /// 接口类型
        /// </summary>
        [Column(Name = "port_type", DbType = "VARCHAR(50) NOT NULL")]
        public int PortType { get; set; }

        /// <summary>
        /// PortTypeName
        /// </summary>
        [Column(Name = "port_type_name", DbType = "VARCHAR(50) NOT NULL")]
        public string PortTypeName { get; set; }

        /// <summary>
        /// Path
        /// </summary>
        [Column(Name = "path", DbType = "VARCHAR(50) NOT NULL")]
        public string Path { get; set; }

        /// <summary>
        /// 波特率
        /// </summary>
        [Column(Name = "baudrate", DbType = "VARCHAR(50) NOT NULL")]
        public string BaudRate { get; set; }

        /// <summary>
        /// 数据位
        /// </summary>
        [Column(Name = "databit", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string DataBit { get; set; }

        /// <summary>
        /// 校验位
        /// </summary>
        [Column(Name = "checkbit", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string CheckBit { get; set; }

        /// <summary>
        /// 停止位
        /// </summary>
        [Column(Name = "stopbit", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string StopBit { get; set; }

        /// <summary>
        /// 是否启用
        /// </summary>
        [Column(Name = "enable", DbType = "BOOLEAN DEFAULT TRUE")]
        public bool Enable { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }
    }

    /// <summary>
    /// CPU实体
    /// </summary>
    [Table(Name = "cpus")]
    public class CPUEntity
    {
        /// <summary>
        /// Id
        /// </summary>
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        /// <summary>
        /// Category
        /// </summary>
        [Column(Name = "category", DbType = "VARCHAR(50) NOT NULL")]
        public string Category { get; set; }

        /// <summary>
        /// DeviceType
        /// </summary>
        [Column(Name = "device_type", DbType = "VARCHAR(50) NOT NULL")]
        public string DeviceType { get; set; }

        /// <summary>
        /// Redundance
        /// </summary>
        [Column(Name = "redundance", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool Redundance { get; set; }

        /// <summary>
        /// OPCUAEnable
        /// </summary>
        [Column(Name = "opc_ua_enable", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool OPCUAEnable { get; set; }

        /// <summary>
        /// OPCUAPort
        /// </summary>
        [Column(Name = "opc_ua_port", DbType = "VARCHAR(50) NOT NULL")]
        public string OPCUAPort { get; set; }

        /// <summary>
        /// IPAddress
        /// </summary>
        [Column(Name = "ip_address", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string IPAddress { get; set; }

        /// <summary>
        /// Status
        /// </summary>
        [Column(Name = "status", DbType = "INTEGER DEFAULT 0")]
        public int Status { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }
    }

    /// <summary>
    /// 以太网端口实体
    /// </summary>
    [Table(Name = "eth_ports")]
    public class ETHPortEntity
    {
        /// <summary>
        /// Id
        /// </summary>
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        /// <summary>
        /// ParentId
        /// </summary>
        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        /// <summary>
        /// 接口类型
        /// </summary>
        [Column(Name = "port_type", DbType = "VARCHAR(50) NOT NULL")]
        public int PortType { get; set; }

        /// <summary>
        /// PortTypeName
        /// </summary>
        [Column(Name = "port_type_name", DbType = "VARCHAR(50) NOT NULL")]
        public string PortTypeName { get; set; }

        /// <summary>
        /// Path
        /// </summary>
        [Column(Name = "path", DbType = "VARCHAR(50) NOT NULL")]
        public string Path { get; set; }

        /// <summary>
        /// IPAddress
        /// </summary>
        [Column(Name = "ip_address", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string IPAddress { get; set; }

        /// <summary>
        /// IsChecked
        /// </summary>
        [Column(Name = "is_checked", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool IsChecked { get; set; }

        /// <summary>
        /// 是否启用
        /// </summary>
        [Column(Name = "enable", DbType = "BOOLEAN DEFAULT TRUE")]
        public bool Enable { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        [Column(Name = "description", DbType = "VARCHAR(200)")]
        public string Description { get; set; }
    }

    /// <summary>
    /// 以太网协议实体
    /// </summary>
    [Table(Name = "eth_protocols")]
    public class ETHProtocolEntity
    {
        /// <summary>
        /// ID
        /// </summary>
        [Column(Name = "id", IsPrimaryKey = true, DbType = "VARCHAR(50)")]
        public string Id { get; set; }

        /// <summary>
        /// ParentId
        /// </summary>
        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        /// <summary>
        /// 接口路径
        /// </summary>
        [Column(Name = "path", DbType = "VARCHAR(50) NOT NULL")]
        public string Path { get; set; }

        /// <summary>
        /// IP地址
        /// </summary>
        [Column(Name = "ip_address", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string IPAddress { get; set; }

        /// <summary>
        /// 是否启用
        /// </summary>
        [Column(Name = "enable", DbType = "BOOLEAN DEFAULT TRUE")]
        public bool Enable { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }
    }

    /// <summary>
    /// 从站 COM端口协议实体
    /// </summary>
    [Table(Name = "slave_com_protocols")]
    public class SlaveCOMProtocolEntity
    {
        /// <summary>
        /// Id
        /// </summary>
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        /// <summary>
        /// ParentId
        /// </summary>
        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        /// <summary>
        /// DataId
        /// </summary>
        [Column(Name = "data_id", DbType = "VARCHAR(50) NOT NULL")]
        public string DataId { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        /// <summary>
        /// 接口类型
        /// </summary>
        [Column(Name = "port_type", DbType = "VARCHAR(50) NOT NULL")]
        public string PortType { get; set; }

        /// <summary>
        /// PortTypeName
        /// </summary>
        [Column(Name = "port_type_name", DbType = "VARCHAR(50) NOT NULL")]
        public string PortTypeName { get; set; }

        /// <summary>
        /// Path
        /// </summary>
        [Column(Name = "path", DbType = "VARCHAR(50) NOT NULL")]
        public string Path { get; set; }

        /// <summary>
        /// BaudRate
        /// </summary>
        [Column(Name = "baudrate", DbType = "VARCHAR(50) NOT NULL")]
        public string BaudRate { get; set; }

        /// <summary>
        /// DataBit
        /// </summary>
        [Column(Name = "databit", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string DataBit { get; set; }

        /// <summary>
        /// CheckBit
        /// </summary>
        [Column(Name = "checkbit", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string CheckBit { get; set; }

        /// <summary>
        /// StopBit
        /// </summary>
        [Column(Name = "stopbit", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string StopBit { get; set; }

        /// <summary>
        /// 通讯超时
        /// </summary>
        [Column(Name = "timeout", DbType = "VARCHAR(50) NOT NULL")]
        public string Timeout { get; set; }

        /// <summary>
        /// 是否启用
        /// </summary>
        [Column(Name = "enable", DbType = "BOOLEAN DEFAULT TRUE")]
        public bool Enable { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }
    }
}
