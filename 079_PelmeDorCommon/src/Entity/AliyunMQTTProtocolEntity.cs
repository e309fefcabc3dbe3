using System.Data.Linq.Mapping;

namespace PelmeDor.Common.Entity
{
    /**
     * 阿里云MQTT协议实体。
     */ 
    [Table(Name = "aliyun_mqtt_protocols")]
    public class AliyunMQTTProtocolEntity
    {
        /**
         * 协议标识。
         */ 
        [Column(Name = "id", IsPrimaryKey = true, DbType = "VARCHAR(50) NOT NULL")]
        public string? Id { get; set; }

        /**
         * 上级标识。
         */ 
        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string? ParentId { get; set; }

        /**
         * 保活时长。
         * 
         * 单位：秒。
         */
        [Column(Name = "keep_alive", DbType = "INTEGER DEFAULT 10")]
        public int KeepAlive { get; set; }

        /**
         * 存储数据时长（最小）。
         * 
         * 单位：秒。
         */ 
        [Column(Name = "save_data_min_timeout", DbType = "INTEGER DEFAULT 10")]
        public int SaveDataMinTimeout { get; set; }
        
        /**
         * 存储数据时长（最大）。
         * 
         * 单位：秒。
         */ 
        [Column(Name = "save_data_max_timeout", DbType = "INTEGER DEFAULT 600")]
        public int SaveDataMaxTimeout { get; set; }

        /**
         * 上传数据时长（最小）。
         * 
         * 单位：秒。
         */ 
        [Column(Name = "up_data_min_timeout", DbType = "INTEGER DEFAULT 1")]
        public int UpDataMinTimeout { get; set; }

        /**
         * 上传数据时长（最大）。
         * 
         * 单位：秒。
         */ 
        [Column(Name = "up_data_max_timeout", DbType = "INTEGER DEFAULT 600")]
        public int UpDataMaxTimeout { get; set; }

        /**
         * 产品密钥。
         */
        [Column(Name = "product_key", DbType = "VARCHAR(200) NOT NULL")]
        public string? ProductKey { get; set; }

        /**
         * 设备名称。
         */
        [Column(Name = "device_name", DbType = "VARCHAR(200) NOT NULL")]
        public string? DeviceName { get; set; }

        /**
         * 设备密钥。
         */
        [Column(Name = "device_secret", DbType = "VARCHAR(200) NOT NULL")]
        public string? DeviceSecret { get; set; }
        
        /**
         * 是否启用授权位置。
         */
        [Column(Name = "geolocation", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool Geolocation { get; set; }
    }
}
