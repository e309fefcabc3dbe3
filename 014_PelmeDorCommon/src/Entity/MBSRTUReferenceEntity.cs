using System;

namespace PelmeDor.Common.Entity
{
    /// <summary>
    /// MBSRTU参数
    /// </summary>
    [System.Data.Linq.Mapping.Table(Name = "mbs_rtu_references")]
    public class MBSRTUReferenceEntity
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
        /// 数据ID
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "data_id", DbType = "VARCHAR(50)", CanBeNull = true)]
        public String DataId { get; set; }
    }
}
