/*
 * Maps the default_mqtt_pub_topics table onto this class through LINQ to SQL mapping attributes,
 * one property per column along with its SQL type.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.Entity {
    [Table(Name = "default_mqtt_pub_topics")]
    public class DefaultMQTTPUBTopicEntity {

        [Column(Name = "id", IsPrimaryKey = true, DbType = "VARCHAR(50) NOT NULL")]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        /// <summary>
        /// Url is the only column here allowed to be null; description, unlike in the variables
        /// table, is NOT NULL.
        /// </summary>
        [Column(Name = "url", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Url { get; set; }

        [Column(Name = "qos", DbType = "VARCHAR(20) NOT NULL")]
        public string QoS { get; set; }

        /// <summary>
        /// The table fills order_number with 0 when an insert leaves it out.
        /// </summary>
        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }

        [Column(Name = "description", DbType = "VARCHAR(200) NOT NULL")]
        public string Description { get; set; }
    }
}
