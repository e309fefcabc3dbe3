using System;

namespace PelmeDor.Common.Entity
{
    /// <summary>
    /// MBS数据库实体
    /// </summary>
    [System.Data.Linq.Mapping.Table(Name = "mbs")]
    public class MBSEntity
    {
        /// <summary>
        /// 节点ID 主键
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public String Id { get; set; }

        /// <summary>
        /// 父节点ID
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public String ParentId { get; set; }

        /// <summary>
        /// 是否启用
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "enable", DbType = "BOOLEAN DEFAULT FALSE")]
        public Boolean Enable { get; set; }

        /// <summary>
        /// 全局名
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "global_name", DbType = "VARCHAR(50) NOT NULL")]
        public String GlobalName { get; set; }

        /// <summary>
        /// 全局描述
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "global_description", DbType = "VARCHAR(200) NOT NULL")]
        public String GlobalDescription { get; set; }
    }
}
