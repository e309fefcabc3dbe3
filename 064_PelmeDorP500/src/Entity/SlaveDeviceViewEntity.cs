namespace PelmeDor.P500.Entity
{
    /// <summary>
    /// Joined shape of a slave and its COM port, with no table mapping; filled by queries, not read
    /// or written as a table.
    /// </summary>
    public class CI510SlaveDeviceCOMPortViewEntity
    {
        /// <summary>
        /// 编号
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// ID，外键。关联至 slave_rtus 或者 slave_tcps
        /// </summary>
        public string ParentId { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 类型名
        /// </summary>
        public string PortTypeName { get; set; }

        /// <summary>
        /// 路径
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int OrderNumber { get; set; }
    }

    /// <summary>
    /// Flattened query result that merges the slave, its port and the position fields; it is not
    /// mapped to a table.
    /// </summary>
    public class SlaveDeviceViewEntity
    {
        /// <summary>
        /// 编号
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 父ID，是一个外键，指向端口列表的主键，标识该端口属于哪一个端口列表
        /// </summary>
        public string ParentId { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 大类
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public string DeviceType { get; set; }

        /// <summary>
        /// 类型名
        /// </summary>
        public string DeviceTypeName { get; set; }

        /// <summary>
        /// 虚拟工位数
        /// </summary>
        public string PositionId { get; set; }

        /// <summary>
        /// 虚拟工位名字
        /// </summary>
        public string PositionName { get; set; }

        /// <summary>
        /// 通讯协议名称
        /// </summary>
        public string Protocol { get; set; }

        /// <summary>
        /// TCP传输间隔
        /// </summary>
        public int TCPInterval { get; set; }

        /// <summary>
        /// TCP传输超时
        /// </summary>
        public int TCPTimeout { get; set; }

        /// <summary>
        /// IP地址
        /// </summary>
        public string IPAddress { get; set; }

        /// <summary>
        /// IP地址2
        /// </summary>
        public string IPAddress2 { get; set; }

        /// <summary>
        /// TCP端口
        /// </summary>
        public string TCPPort { get; set; }

        /// <summary>
        /// COM端口
        /// </summary>
        public string COMPortId { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public string PortType { get; set; }

        /// <summary>
        /// 类型名
        /// </summary>
        public string PortTypeName { get; set; }

        /// <summary>
        /// 路径
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// RTU传输间隔
        /// </summary>
        public int RTUInterval { get; set; }

        /// <summary>
        /// RTU传输超时
        /// </summary>
        public int RTUTimeout { get; set; }

        /// <summary>
        /// 波特率
        /// </summary>
        public string BaudRate { get; set; }

        /// <summary>
        /// 数据位
        /// </summary>
        public string DataBit { get; set; }

        /// <summary>
        /// 检验位
        /// </summary>
        public string CheckBit { get; set; }

        /// <summary>
        /// 停止位
        /// </summary>
        public string StopBit { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int OrderNumber { get; set; }

        /// <summary>
        /// 描述信息
        /// </summary>
        public string Description { get; set; }


        /// <summary>
        /// These order, encode and function-code fields have no column in slave_devices, so they
        /// must be filled from another source.
        /// </summary>
        public string Byte16Order { get; set; }

        public string Byte32Order { get; set; }

        public string Byte64Order { get; set; }

        public string StringOrder { get; set; }

        public string StringEncode { get; set; }

        public string WriteSingleCoilCode { get; set; }

        public string WriteSingleHoldCode { get; set; }
    }
}
