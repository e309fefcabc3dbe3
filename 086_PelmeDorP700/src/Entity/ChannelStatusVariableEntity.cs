using System.Data.Linq.Mapping;

namespace PelmeDor.P700.Entity
{
    /// <summary>
    /// 通道状态变量视图模型
    /// </summary>
    [Table(Name = "channel_status_variables")]
    public class ChannelStatusVariableEntity
    {
        /// <summary>
        /// 主键
        /// </summary>
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { set; get; }

        /// <summary>
        /// 所属通道
        /// </summary>
        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { set; get; }

        /// <summary>
        /// 名称
        /// </summary>
        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { set; get; }

        /// <summary>
        /// 数据类型
        /// </summary>
        [Column(Name = "data_type", DbType = "VARCHAR(50) NOT NULL")]
        public string DataType { set; get; }

        /// <summary>
        /// 输入输出类型
        /// </summary>
        [Column(Name = "io_type", DbType = "VARCHAR(50) NOT NULL")]
        public string IOType { set; get; }

        /// <summary>
        /// 是否发布
        /// </summary>
        [Column(Name = "opc", DbType = "VARCHAR(50) NOT NULL")]
        public bool OPC { set; get; }

        /// <summary>
        /// 描述
        /// </summary>
        [Column(Name = "description", DbType = "VARCHAR(50) NOT NULL")]
        public string Description { set; get; }
    }
}
