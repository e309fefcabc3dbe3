namespace PelmeDor.P700.Entity
{
    /// <summary>
    /// 通讯协议视图实体.
    /// </summary>
    public class SlaveCOMProtocolViewEntity
    {
        /// <summary>
        /// 资源ID.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 父资源ID.
        /// </summary>
        public string ParentId { get; set; }

        /// <summary>
        /// 数据ID.
        /// </summary>
        public string DataId { get; set; }

        /// <summary>
        /// 名称.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 端口类型: COM(串行端口);ETH(以太网端口);BLT(蓝牙).
        /// </summary>
        public string PortType { get; set; }

        /// <summary>
        /// 端口类型名称: COM(串行端口);ETH(以太网端口);BLT(蓝牙).
        /// </summary>
        public string PortTypeName { get; set; }

        /// <summary>
        /// 连接路径: Win(COM1;COM3;COM4;COM5;COM6;COM7);Linux(/dev/ttyS0;/dev/ttyS1;/dev/ttyS4;/dev/ttyS5;/dev/ttyS6;/dev/ttyS7).
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// 波特率.
        /// </summary>
        public string BaudRate { get; set; }

        /// <summary>
        /// 数据位.
        /// </summary>
        public string DataBit { get; set; }

        /// <summary>
        /// 奇偶校验.
        /// </summary>
        public string CheckBit { get; set; }

        /// <summary>
        /// 停止位.
        /// </summary>
        public string StopBit { get; set; }

        /// <summary>
        /// 超时时间.
        /// </summary>
        public string Timeout { get; set; }

        /// <summary>
        /// 状态(1:启用;0:禁用).
        /// </summary>
        public bool Enable { get; set; }

        /// <summary>
        /// 显示顺序.
        /// </summary>
        public int OrderNumber { get; set; }
    }
}
