using System.Data.Linq.Mapping;

namespace PelmeDor.P600.Entity
{
    /// <summary>
    /// COM口
    /// </summary>
    [Table(Name = "com_ports")]
    public class COMPortEntity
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
        /// 串口号
        /// </summary>
        [Column(Name = "path", DbType = "VARCHAR(50) NOT NULL")]
        public string Path { get; set; }

        /// <summary>
        /// 波特率
        /// </summary>
        [Column(Name = "baudrate", DbType = "VARCHAR(50) NOT NULL")]
        public string BaudRate { get; set; }

        /// <summary>
        /// 数据位数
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
        /// 超时时间
        /// </summary>
        [Column(Name = "timeout", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string Timeout { get; set; }

        /// <summary>
        /// 时间间隔
        /// </summary>
        [Column(Name = "interval", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string Interval { get; set; }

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
        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }
    }
}
