/*
 * Maps default_mqtt_sub_topics through LINQ to SQL attributes; unlike the publish-topic table, it
 * has no name or description column.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.Entity {
    [Table(Name = "default_mqtt_sub_topics")]
    public class DefaultMQTTSUBTopicEntity {

        [Column(Name = "id", IsPrimaryKey = true, DbType = "VARCHAR(50) NOT NULL")]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        /// <summary>
        /// Url is the only column allowed to hold null.
        /// </summary>
        [Column(Name = "url", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Url { get; set; }

        [Column(Name = "qos", DbType = "VARCHAR(20) NOT NULL")]
        public string QoS { get; set; }

        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }

    }
}
