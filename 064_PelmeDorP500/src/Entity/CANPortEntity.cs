/*
 * Maps a row of the can_ports table to this class through LINQ to SQL mapping attributes, with one
 * property per column. Each row belongs to a port list through ParentId and is placed inside that
 * list by OrderNumber.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.P500.Entity
{
    /// <summary>
    /// The text columns other than description are declared NOT NULL with a 50-character limit, so
    /// a row cannot be saved with any of them null. Description may be null and allows 200
    /// characters. Enable and order_number carry column defaults of FALSE and 0, which match what a
    /// new object holds in C#.
    /// </summary>
    [Table(Name = "can_ports")]
    public class CANPortEntity
    {
        /// <summary>
        /// ID
        /// </summary>
        [Column(Name = "id", IsPrimaryKey = true, DbType = "VARCHAR(50) NOT NULL")]
        public string Id { get; set; }

        /// <summary>
        /// 父ID，是一个外键，指向端口列表的主键，标识该端口属于哪一个端口列表
        /// </summary>
        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        /// <summary>
        /// 端口名称
        /// </summary>
        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        /// <summary>
        /// 端口类型
        /// </summary>
        [Column(Name = "port_type", DbType = "VARCHAR(50) NOT NULL")]
        public string PortType { get; set; }

        /// <summary>
        /// 端口类型名
        /// </summary>
        [Column(Name = "port_type_name", DbType = "VARCHAR(50) NOT NULL")]
        public string PortTypeName { get; set; }

        /// <summary>
        /// 路径端口
        /// </summary>
        [Column(Name = "path", DbType = "VARCHAR(50) NOT NULL")]
        public string Path { get; set; }

        /// <summary>
        /// 端口状态
        /// </summary>
        [Column(Name = "enable", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool Enable { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }

        /// <summary>
        /// 描述信息
        /// </summary>
        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }
    }
}
