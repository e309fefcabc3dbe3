/*
 * Maps one protocol row of onenet_mqtt_protocols through LINQ to SQL mapping attributes, with the
 * DbType strings carrying the column definitions; the property names are also the JSON keys used
 * by ToObject and JObject.FromObject in the services.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.Entity {

    /// <summary>
    /// The SQL defaults 10, 1 and 600 match the fallbacks used by the XML reader, but the int
    /// properties start at 0, so a view lacking a value deserializes to 0 rather than to the column
    /// default.
    /// </summary>
    [Table(Name = "onenet_mqtt_protocols")]
    public class OneNetMQTTProtocolEntity {

        /// <summary>
        /// 协议Id
        /// </summary>
        [Column(Name = "id", IsPrimaryKey = true, DbType = "VARCHAR(50) NOT NULL")]
        public string Id { get; set; }

        /// <summary>
        /// 协议父Id
        /// </summary>
        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        /// <summary>
        /// keepalive
        /// </summary>
        [Column(Name = "keep_alive", DbType = "INTEGER DEFAULT 10")]
        public int KeepAlive { get; set; }

        /// <summary>
        /// 最小上传超时时间
        /// </summary>
        [Column(Name = "up_data_min_timeout", DbType = "INTEGER DEFAULT 1")]
        public int UpDataMinTimeout { get; set; }

        /// <summary>
        /// 最大上传超时时间
        /// </summary>
        [Column(Name = "up_data_max_timeout", DbType = "INTEGER DEFAULT 600")]
        public int UpDataMaxTimeout { get; set; }

        /// <summary>
        /// 产品Key
        /// </summary>
        [Column(Name = "product_key", DbType = "VARCHAR(200) NOT NULL")]
        public string ProductKey { get; set; }

        /// <summary>
        /// 设备名称
        /// </summary>
        [Column(Name = "device_name", DbType = "VARCHAR(200) NOT NULL")]
        public string DeviceName { get; set; }

        /// <summary>
        /// 设备密钥
        /// </summary>
        [Column(Name = "device_secret", DbType = "VARCHAR(200) NOT NULL")]
        public string DeviceSecret { get; set; }

        /// <summary>
        /// 签名超时时间
        /// </summary>
        [Column(Name = "expire_time", DbType = "VARCHAR(200) NOT NULL")]
        public string ExpireTime { get; set; }
    }
}
