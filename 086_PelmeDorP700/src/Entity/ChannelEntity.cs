using System.Data.Linq.Mapping;

namespace PelmeDor.P700.Entity
{
    /// <summary>
    /// 信号点视图模型
    /// </summary>
    [Table(Name = "channels")]
    public class ChannelEntity
    {
        /// <summary>
        /// 主键
        /// </summary>
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { set; get; }

        /// <summary>
        /// 所属信号点组id
        /// </summary>
        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { set; get; }

        /// <summary>
        /// 名称
        /// </summary>
        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { set; get; }

        /// <summary>
        /// 信号类型
        /// </summary>
        [Column(Name = "signal_type", DbType = "INTEGER DEFAULT 0")]
        public int SignalType { set; get; }

        /// <summary>
        /// 输入输出类型
        /// </summary>
        [Column(Name = "io_type", DbType = "INTEGER DEFAULT 0")]
        public int IOType { set; get; }

        /// <summary>
        /// 数据类型
        /// </summary>
        [Column(Name = "data_type", DbType = "VARCHAR(50) NOT NULL")]
        public string DataType { set; get; }

        /// <summary>
        /// 内型类型
        /// </summary>
        [Column(Name = "channel_type", DbType = "VARCHAR(50) NOT NULL")]
        public int ChannelType { set; get; }

        /// <summary>
        /// 滤波时间
        /// </summary>
        [Column(Name = "wave_filter", DbType = "VARCHAR(30)", CanBeNull = true)]
        public string WaveFilter { set; get; }

        /// <summary>
        /// 范围下限
        /// </summary>
        [Column(Name = "lower_limit", DbType = "VARCHAR(30)", CanBeNull = true)]
        public string LowerLimit { set; get; }

        /// <summary>
        /// 范围上限
        /// </summary>
        [Column(Name = "upper_limit", DbType = "VARCHAR(30)", CanBeNull = true)]
        public string UpperLimit { set; get; }

        /// <summary>
        /// 是否发布
        /// </summary>
        [Column(Name = "opc", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool OPC { set; get; }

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
