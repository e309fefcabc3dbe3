/*
 * Maps one row of sytavik_mqtt_sub_topics to an object through LINQ to SQL attributes. Unlike the
 * publish and system topic tables, it carries no name or description, only a key, an owner, a
 * prefix and a display order.
 */
using System;
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.Entity
{
    /// <summary>
    /// Prefix is the only column marked CanBeNull.
    /// </summary>
    [Table(Name = "sytavik_mqtt_sub_topics")]
    public class SytavikMQTTSUBTopicEntity
    {
        /// <summary>
        /// 主键
        /// </summary>
        [Column(Name = "id", IsPrimaryKey = true, DbType = "VARCHAR(50) NOT NULL")]
        public String Id { get; set; }

        /// <summary>
        /// 所属服务器ID
        /// </summary>
        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public String ParentId { get; set; }

        /// <summary>
        /// 主题前缀
        /// </summary>
        [Column(Name = "prefix", DbType = "VARCHAR(200)", CanBeNull = true)]
        public String Prefix { get; set; }

        /// <summary>
        /// 显示顺序
        /// </summary>
        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public Int32 OrderNumber { get; set; }
    }
}
