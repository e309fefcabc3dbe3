/*
 * Maps one row of sytavik_mqtt_pub_topics to an object through LINQ to SQL attributes, one
 * property per column, with ParentId tying each row to its owner.
 */
using System;
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.Entity
{
    /// <summary>
    /// Id is the only key, and Prefix is the only column marked CanBeNull. The DbType text gives
    /// each column's SQL type and default. A new object still starts with the C# defaults, such as
    /// 0 for OrderNumber and null for every string.
    /// </summary>
    [Table(Name = "sytavik_mqtt_pub_topics")]
    public class SytavikMQTTPUBTopicEntity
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
        /// 发布主题名
        /// </summary>
        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public String Name { get; set; }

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

        /// <summary>
        /// 说明
        /// </summary>
        [Column(Name = "description", DbType = "VARCHAR(200) NOT NULL")]
        public String Description { get; set; }
    }
}
