namespace PelmeDor.P500.Entity
{
    /// <summary>
    /// 通道控制器实体
    /// </summary>
    [System.Data.Linq.Mapping.Table(Name = "locs")]
    public class LOCEntity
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
        /// 模块类型
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "loc_type", DbType = "VARCHAR(50) NOT NULL")]
        public string LOCType { get; set; }

        /// <summary>
        /// 模块类型名称
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "loc_type_name", DbType = "VARCHAR(50) NOT NULL")]
        public string LOCTypeName { get; set; }

        /// <summary>
        /// 协议
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "protocol", DbType = "VARCHAR(50) NOT NULL")]
        public string Protocol { get; set; }

        /// <summary>
        /// 协议参数
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "argument", DbType = "VARCHAR(200)")]
        public string Argument { get; set; }
        /// <summary>
        /// 是否为扩展通道控制器
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "is_extend", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool IsExtend { get; set; }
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
