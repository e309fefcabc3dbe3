using System;

namespace PelmeDor.Common.Entity
{
    /// <summary>
    /// MBS属性数据库实体
    /// </summary>
    [System.Data.Linq.Mapping.Table(Name = "mbs_properties")]
    public class MBSPropertyEntity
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
        /// 16位字节顺序
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "byte16_order", DbType = "VARCHAR(50) NOT NULL")]
        public String Byte16Order { get; set; }

        /// <summary>
        /// 32位字节顺序
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "byte32_order", DbType = "VARCHAR(50) NOT NULL")]
        public String Byte32Order { get; set; }

        /// <summary>
        /// 64位字节顺序
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "byte64_order", DbType = "VARCHAR(50) NOT NULL")]
        public String Byte64Order { get; set; }

        /// <summary>
        /// 字符串字节顺序
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "string_order", DbType = "VARCHAR(50) NOT NULL")]
        public String StringOrder { get; set; }

        /// <summary>
        /// 字符串编码
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "string_encode", DbType = "VARCHAR(50) NOT NULL")]
        public String StringEncode { get; set; }
    }
}
