using System;

namespace PelmeDor.Common.Entity
{
    /// <summary>
    /// MBSRTU协议
    /// </summary>
    [System.Data.Linq.Mapping.Table(Name = "mbs_rtu_protocols")]
    public class MBSRTUProtocolEntity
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
        /// 波特率
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "baudrate", DbType = "VARCHAR(50)", CanBeNull = true)]
        public String BaudRate { get; set; }

        /// <summary>
        /// 数据位
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "databit", DbType = "VARCHAR(50)", CanBeNull = true)]
        public String DataBit { get; set; }

        /// <summary>
        /// 校验位
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "checkbit", DbType = "VARCHAR(50)", CanBeNull = true)]
        public String CheckBit { get; set; }

        /// <summary>
        /// 停止位
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "stopbit", DbType = "VARCHAR(50)", CanBeNull = true)]
        public String StopBit { get; set; }
    }
}
