using System;

namespace PelmeDor.Common.Entity
{
    /// <summary>
    /// MBSTCP协议
    /// </summary>
    [System.Data.Linq.Mapping.Table(Name = "mbs_tcp_protocols")]
    public class MBSTCPProtocolEntity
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
        /// 端口号
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "port", DbType = "VARCHAR(50) NOT NULL")]
        public String Port { get; set; }
    }
}
