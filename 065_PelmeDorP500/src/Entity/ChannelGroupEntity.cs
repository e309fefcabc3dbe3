namespace PelmeDor.P500.Entity
{
    /// <summary>
    /// 通道分组实体
    /// </summary>
    [System.Data.Linq.Mapping.Table(Name = "channel_groups")]
    public class ChannelGroupEntity
    {
        /// <summary>
        /// 分组标识
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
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
        /// 分组类别
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "category", DbType = "VARCHAR(50) NOT NULL")]
        public string Category { get; set; }

        /// <summary>
        /// 模块类型
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "module_type", DbType = "VARCHAR(50) NOT NULL")]
        public string ModuleType { get; set; }

        /// <summary>
        /// 模块类型名称
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "module_type_name", DbType = "VARCHAR(50) NOT NULL")]
        public string ModuleTypeName { get; set; }

        /// <summary>
        /// 数字量输出数目
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "do_count", DbType = "INTEGER DEFAULT 0")]
        public int DOCount { get; set; }

        /// <summary>
        /// 数字量输入数目
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "di_count", DbType = "INTEGER DEFAULT 0")]
        public int DICount { get; set; }

        /// <summary>
        /// 模拟量输出数目
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "ao_count", DbType = "INTEGER DEFAULT 0")]
        public int AOCount { get; set; }

        /// <summary>
        /// 模拟量输入数目
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "ai_count", DbType = "INTEGER DEFAULT 0")]
        public int AICount { get; set; }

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
