using System;

namespace PelmeDor.Common.Entity
{
    /// <summary>
    /// MBS协议数据库实体
    /// </summary>
    [System.Data.Linq.Mapping.Table(Name = "mbs_protocols")]
    public class MBSProtocolEntity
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
        /// 位置
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "position", DbType = "VARCHAR(50) NOT NULL")]
        public String Position { get; set; }

        /// <summary>
        /// 延时
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "delay_time", DbType = "INTEGER DEFAULT 0")]
        public Int32 DelayTime { get; set; }

        /// <summary>
        /// 超时
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "timeout", DbType = "INTEGER DEFAULT 1000")]
        public Int32 Timeout { get; set; }

        /// <summary>
        /// 协议类型
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "protocol", DbType = "VARCHAR(50) NOT NULL")]
        public String Protocol { get; set; }
    }
}
