/*
 * Maps a row of the slave_com_protocols table to this class through LINQ to SQL attributes. Each
 * row is a serial protocol entry that belongs to a port list through ParentId and points at a data
 * channel through DataId. It repeats the port and serial fields of com_ports and adds a timeout.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.P500.Entity
{
    /// <summary>
    /// Unlike com_ports, only the baud rate among the serial settings is NOT NULL here; data bits,
    /// check bit and stop bit may be null, so readers must handle a missing value. Timeout is a
    /// required string, not a number. The enable column defaults to TRUE in the database, but a new
    /// object's Enable starts as false in C#. Callers therefore set it explicitly when the row
    /// should be enabled.
    /// </summary>
    [Table(Name = "slave_com_protocols")]
    public class SlaveCOMProtocolEntity
    {
        /// <summary>
        /// ID
        /// </summary>
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        /// <summary>
        /// 父ID，是一个外键，指向端口列表的主键，标识该端口属于哪一个端口列表
        /// </summary>
        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        /// <summary>
        /// 数据通道的ID，是一个外键，指向数据通道的主键，标识该端口使用的是哪一个数据通道
        /// </summary>
        [Column(Name = "data_id", DbType = "VARCHAR(50) NOT NULL")]
        public string DataId { get; set; }

        /// <summary>
        /// 端口名称
        /// </summary>
        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        /// <summary>
        /// 端口类型
        /// </summary>
        [Column(Name = "port_type", DbType = "VARCHAR(50) NOT NULL")]
        public string PortType { get; set; }

        /// <summary>
        /// 端口类型名
        /// </summary>
        [Column(Name = "port_type_name", DbType = "VARCHAR(50) NOT NULL")]
        public string PortTypeName { get; set; }

        /// <summary>
        /// 路径端口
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
        /// 检验位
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
        [Column(Name = "timeout", DbType = "VARCHAR(50) NOT NULL")]
        public string Timeout { get; set; }

        /// <summary>
        /// 端口状态
        /// </summary>
        [Column(Name = "enable", DbType = "BOOLEAN DEFAULT TRUE")]
        public bool Enable { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }
    }
}
