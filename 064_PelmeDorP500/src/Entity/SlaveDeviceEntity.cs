/*
 * Maps a row of the slave_devices table to this class through LINQ to SQL attributes: one slave
 * device with its name, category, type, type name, protocol, status and order number. The same row
 * carries both a TCP group (interval, timeout, two IP addresses and port) and an RTU group (COM
 * port id, interval, timeout and serial settings). The table itself does not mark which group
 * applies to a given device.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.P500.Entity
{
    /// <summary>
    /// ParentId, Name, Category, DeviceType, DeviceTypeName and Protocol are required strings. The
    /// TCP and RTU intervals and timeouts are integers with column defaults of 10 and 1000; the
    /// mapping gives them no unit. The TCP port is a string with a default of 502, so it must be
    /// parsed before it is used as a number. All serial settings, both IP addresses, ComPortId and
    /// Description may be null, which lets a row leave either group unset. OrderNumber defaults to
    /// 0.
    /// </summary>
    [Table(Name = "slave_devices")]
    public class SlaveDeviceEntity
    {
        /// <summary>
        /// 编号
        /// </summary>
        [Column(Name = "id", IsPrimaryKey = true, DbType = "VARCHAR(50)")]
        public string Id { get; set; }

        /// <summary>
        /// ID，外键。关联至 slave_rtus 或者 slave_tcps
        /// </summary>
        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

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
        /// 类型名
        /// </summary>
        [Column(Name = "device_type_name", DbType = "VARCHAR(50) NOT NULL")]
        public string DeviceTypeName { get; set; }

        /// <summary>
        /// 通讯协议名称
        /// </summary>
        [Column(Name = "protocol", DbType = "VARCHAR(50) NOT NULL")]
        public string Protocol { get; set; }

        /// <summary>
        /// TCP传输间隔
        /// </summary>
        [Column(Name = "tcp_interval", DbType = "INTEGER DEFAULT 10")]
        public int TCPInterval { get; set; }

        /// <summary>
        /// TCP传输超时
        /// </summary>
        [Column(Name = "tcp_timeout", DbType = "INTEGER DEFAULT 1000")]
        public int TCPTimeout { get; set; }

        /// <summary>
        /// IP地址
        /// </summary>
        [Column(Name = "ip_address", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string IPAddress { get; set; }

        /// <summary>
        /// IP地址2
        /// </summary>
        [Column(Name = "ip_address2", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string IPAddress2 { get; set; }

        /// <summary>
        /// TCP端口
        /// </summary>
        [Column(Name = "tcp_port", DbType = "VARCHAR(50) DEFAULT 502")]
        public string TCPPort { get; set; }

        /// <summary>
        /// COM端口
        /// </summary>
        [Column(Name = "com_port_id", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string ComPortId { get; set; }

        /// <summary>
        /// RTU传输间隔
        /// </summary>
        [Column(Name = "rtu_interval", DbType = "INTEGER DEFAULT 10")]
        public int RTUInterval { get; set; }

        /// <summary>
        /// RTU传输超时
        /// </summary>
        [Column(Name = "rtu_timeout", DbType = "INTEGER DEFAULT 1000")]
        public int RTUTimeout { get; set; }

        /// <summary>
        /// 波特率
        /// </summary>
        [Column(Name = "baudrate", DbType = "VARCHAR(50)", CanBeNull = true)]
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
        /// 状态
        /// </summary>
        [Column(Name = "status", DbType = "INTEGER DEFALUT 0")]
        public int Status { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }

        /// <summary>
        /// 描述信息
        /// </summary>
        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }
    }
}
