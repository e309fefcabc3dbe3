/*
 * Maps one row of the channels table for LINQ to SQL. Id is the primary key and ParentId links the
 * channel to its parent record. The column attributes carry each SQL type, the NOT NULL
 * constraints and the defaults: 0 for the three integer columns and FALSE for OPC.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace PelmeDor.P600.Entity {
    [Table(Name = "channels")]
    public class ChannelEntity {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; } //文档标识符
        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; } //父文档标识符
        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; } //名称
        [Column(Name = "signal_type", DbType = "INTEGER DEFAULT 0")]
        public int SignalType { get; set; } //信号类型
        [Column(Name = "io_type", DbType = "INTEGER DEFAULT 0")]
        public int IOType { get; set; } //IO类型
        [Column(Name = "data_type", DbType = "VARCHAR(50) NOT NULL")]
        public string DataType { get; set; } //数据类型
        [Column(Name = "channel_type", DbType = "VARCHAR(50) NOT NULL")]
        public string ChannelType { get; set; } //通道类型
        [Column(Name = "opc", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool OPC { get; set; } //是否开启OPC
        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; } //排序号
        /// <summary>
        /// Description is the only column marked CanBeNull, so it is the only value the mapping
        /// expects to be null.
        /// </summary>
        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; } //描述
    }
}
