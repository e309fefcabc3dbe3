/*
 * Maps one row of the mqtts table: the string primary key id, plus parent_id, mqtt_type and name.
 * All four are declared VARCHAR(50) NOT NULL, so none of them may be null when a row is written.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.Entity
{

    [Table(Name = "mqtts")]
    public class MQTTEntity
    {

        // MQTT主键
        [Column(Name = "id", IsPrimaryKey = true, DbType = "VARCHAR(50) NOT NULL")]
        public string Id { get; set; }

        // 父管理器主键
        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        // MQTT类型
        [Column(Name = "mqtt_type", DbType = "VARCHAR(50) NOT NULL")]
        public string MQTTType { get; set; }

        // MQTT名称
        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

    }

}
