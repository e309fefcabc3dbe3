namespace PelmeDor.P700.Entity
{
    /// <summary>
    /// CPU视图实体.
    /// </summary>
    public class CPUViewEntity
    {
        /// <summary>
        /// 设备ID.
        /// </summary>
        public string Id { get; set; }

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
        /// 是否支持冗余.
        /// </summary>
        public bool Redundance { get; set; }

        /// <summary>
        /// 是否启用OpcUa.
        /// </summary>
        public bool OPCUAEnable { get; set; }

        /// <summary>
        /// OpcUa端口.
        /// </summary>
        public string OPCUAPort { get; set; } 

        /// <summary>
        /// IOC配置.
        /// </summary>
        public string IOCType { get; set; }

        /// <summary>
        /// IOC配置名称.
        /// </summary>
        public string IOCTypeName { get; set; }

        /// <summary>
        /// 通讯协议.
        /// </summary>
        public string Protocol { get; set; }

        /// <summary>
        /// 是否将Slave输入区映射到P700磁盘.
        /// </summary>
        public bool SlaveEnable { get; set; }

        /// <summary>
        /// Slave输入区映射到P700磁盘偏移.
        /// </summary>
        public string SlavePosition { get; set; }

        /// <summary>
        /// DR（Data Receive）.
        /// </summary>
        public int DRCount { get; set; }

        /// <summary>
        /// DRW（Data Receive Write）.
        /// </summary>
        public int DRWCount { get; set; }

        /// <summary>
        /// AR（Alarm Receive）.
        /// </summary>
        public int ARCount { get; set; }

        /// <summary>
        /// ARW（Alarm Receive Write）.
        /// </summary>
        public int ARWCount { get; set; }

        /// <summary>
        /// 状态（0：禁用；1：启用）.
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 描述.
        /// </summary>
        public string Description { get; set; }
    }
}
