namespace PelmeDor.P700.Entity
{
    /// <summary>
    /// 从站设备视图实体.
    /// </summary>
    public class SlaveDeviceViewEntity
    {
        /// <summary>
        /// 设备ID.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 父ID.
        /// </summary>
        public string ParentId { get; set; }

        /// <summary>
        /// 名称.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 类型.
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// 设备ID.
        /// </summary>
        public string DeviceType { get; set; }

        /// <summary>
        /// 设备名称.
        /// </summary>
        public string DeviceTypeName { get; set; }

        /// <summary>
        /// CPU是否支持冗余.
        /// </summary>
        public bool Redundance { get; set; }

        /// <summary>
        /// 位置ID.
        /// </summary>
        public string PositionId { get; set; }

        /// <summary>
        /// 位置名称.
        /// </summary>
        public string PositionName { get; set; }

        /// <summary>
        /// 通讯协议.
        /// </summary>
        public string Protocol { get; set; }

        /// <summary>
        /// 延迟周期.
        /// </summary>
        public int DelayTime { get; set; }
        
        /// <summary>
        /// 扫描周期.
        /// </summary>
        public int ScanRate { get; set; }

        /// <summary>
        /// 超时连接时间（ms）.
        /// </summary>
        public int TCPTimeout { get; set; }

        /// <summary>
        /// TCP端口.
        /// </summary>
        public int TCPPort { get; set; }
        
        /// <summary>
        /// 变量映射模式（1:单一映射；0:结构体映射）.
        /// </summary>
        public int AddrType { get; set; }  // 0:结构体映射;1:单一映射

        /// <summary>
        /// 状态（1:启用;0:禁用）.
        /// </summary>
        public int Status { get; set; }  // 0:禁止;1:启用

        /// <summary>
        /// 显示顺序.
        /// </summary>
        public int OrderNumber { get; set; }
        
        /// <summary>
        /// 描述.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 16位寄存器字节排序.
        /// </summary>
        public string Byte16Order { get; set; }

        /// <summary>
        /// 32位寄存器字节排序.
        /// </summary>
        public string Byte32Order { get; set; }

        /// <summary>
        /// 64位寄存器字节排序.
        /// </summary>
        public string Byte64Order { get; set; }

        /// <summary>
        /// 字符串顺序.
        /// </summary>
        public string StringOrder { get; set; }

        /// <summary>
        /// 字符串编码.
        /// </summary>
        public string StringEncode { get; set; }

        /// <summary>
        /// 单个线圈设定功能代码.
        /// </summary>
        public string WriteSingleCoilCode {get;set;}

        /// <summary>
        /// 单个寄存器功能代码.
        /// </summary>
        public string WriteSingleHoldCode {get;set;}
    }
}
