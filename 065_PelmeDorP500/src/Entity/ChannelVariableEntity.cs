namespace PelmeDor.P500.Entity
{
    /// <summary>
    /// 通道变量实体
    /// </summary>
    [System.Data.Linq.Mapping.Table(Name = "channel_variables")]
    public class ChannelVariableEntity
    {
        /// <summary>
        /// 配置标识
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        /// <summary>
        /// 所属父节点的标识
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        /// <summary>
        /// 变量标签名
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "tab_name", DbType = "VARCHAR(50) NOT NULL")]
        public string TabName { get; set; }

        /// <summary>
        /// 前缀名
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "pre_name", DbType = "VARCHAR(50) NOT NULL")]
        public string PreName { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        /// <summary>
        /// 数据类型
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "data_type", DbType = "VARCHAR(50) NOT NULL")]
        public string DataType { get; set; }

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
        [System.Data.Linq.Mapping.Column(Name = "description", DbType = "VARCHAR(200)")]
        public string Description { get; set; }
    }
}
