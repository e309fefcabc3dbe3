namespace PelmeDor.P500.Entity
{
    /// <summary>
    /// 通道实体
    /// </summary>
    [System.Data.Linq.Mapping.Table(Name = "channels")]
    public class ChannelEntity
    {
        /// <summary>
        /// 配置标识
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "id", IsPrimaryKey = true, DbType = "VARCHAR(50) NOT NULL")]
        public string Id { get; set; }

        /// <summary>
        /// 所属父节点的标识
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        /// <summary>
        /// 信号类型
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "signal_type", DbType = "VARCHAR(10) NOT NULL")]
        public string SignalType { get; set; }

        /// <summary>
        /// IO类型
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "io_type", DbType = "VARCHAR(10) NOT NULL")]
        public string IOType { get; set; }

        /// <summary>
        /// 数据类型
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "data_type", DbType = "VARCHAR(50) NOT NULL")]
        public string DataType { get; set; }
        /// <summary>
        /// 通道类型
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "channel_type", DbType = "VARCHAR(50) NOT NULL DEFAULT 0")]
        public string ChannelType { get; set; }

        /// <summary>
        /// 是否发布到OPC
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "opc", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool OPC { get; set; }

        /// <summary>
        /// 排序编号
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }
    }
}
