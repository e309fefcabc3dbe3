using System.Data.Linq.Mapping;

namespace PelmeDor.P700.Entity
{
    /// <summary>
    /// 信号点组视图模型
    /// </summary>
    [Table(Name = "channel_groups")]
    public class ChannelGroupEntity
    {
        /// <summary>
        /// 主键
        /// </summary>
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { set; get; }

        /// <summary>
        /// 所属本地通道控制器
        /// </summary>
        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { set; get; }

        /// <summary>
        /// 名称 
        /// </summary>
        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { set; get; }

        /// <summary>
        /// 类型
        /// </summary>
        [Column(Name = "category", DbType = "VARCHAR(50) NOT NULL")]
        public string Category { set; get; }

        /// <summary>
        /// 模块类型
        /// </summary>
        [Column(Name = "module_type", DbType = "VARCHAR(50) NOT NULL")]
        public string ModuleType { set; get; }

        /// <summary>
        /// 模块类型名称
        /// </summary>
        [Column(Name = "module_type_name", DbType = "VARCHAR(50) NOT NULL")]
        public string ModuleTypeName { set; get; }

        /// <summary>
        /// 开关量输出信号点数
        /// </summary>
        [Column(Name = "do_count", DbType = "INTEGER DEFAULT 0")]
        public int DOCount { set; get; }

        /// <summary>
        /// 开关量输入信号点数
        /// </summary>
        [Column(Name = "di_count", DbType = "INTEGER DEFAULT 0")]
        public int DICount { set; get; }

        /// <summary>
        /// 模拟量输出信号点数
        /// </summary>
        [Column(Name = "ao_count", DbType = "INTEGER DEFAULT 0")]
        public int AOCount { set; get; }

        /// <summary>
        /// 模拟量输入信号点数
        /// </summary>
        [Column(Name = "ai_count", DbType = "INTEGER DEFAULT 0")]
        public int AICount { set; get; }

        /// <summary>
        /// 状态
        /// </summary>
        [Column(Name = "status", DbType = "INTEGER DEFAULT 0")]
        public int Status { set; get; }

        /// <summary>
        /// 排序号
        /// </summary>
        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { set; get; }

        /// <summary>
        /// 备注
        /// </summary>
        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { set; get; }
    }
}
