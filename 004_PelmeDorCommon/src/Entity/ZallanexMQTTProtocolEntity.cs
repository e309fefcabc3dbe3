using System.Data.Linq.Mapping;

namespace PelmeDor.Common.Entity
{
    /// <summary>
    /// 施耐德MQTT协议实体类.
    /// </summary>
    [Table(Name = "zallanex_mqtt_protocols")]
    public class ZallanexMQTTProtocolEntity
    {
        /// <summary>
        /// 获取或设置ID.
        /// </summary>
        [Column(Name = "id", DbType = "VARCHAR(50) NOT NULL", IsPrimaryKey = true)]
        public string Id { get; set; }

        /// <summary>
        /// 获取或设置父ID.
        /// </summary>
        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        /// <summary>
        /// 获取或设置存活时间.
        /// </summary>
        [Column(Name = "keep_alive", DbType = "INTEGER DEFAULT 10")]
        public int KeepAlive { get; set; }

        /// <summary>
        /// 获取或设置上传数据最小超时时间.
        /// </summary>
        [Column(Name = "up_data_min_timeout", DbType = "INTEGER DEFAULT 1")]
        public int UpDataMinTimeout { get; set; }

        /// <summary>
        /// 获取或设置上传数据最大超时时间.
        /// </summary>
        [Column(Name = "up_data_max_timeout", DbType = "INTEGER DEFAULT 600")]
        public int UpDataMaxTimeout { get; set; }

        /// <summary>
        /// 获取或设置客户端ID.
        /// </summary>
        [Column(Name = "client_id", DbType = "VARCHAR(200) NOT NULL")]
        public string ClientId { get; set; }

        /// <summary>
        /// 获取或设置用户名.
        /// </summary>
        [Column(Name = "username", DbType = "VARCHAR(200) NOT NULL")]
        public string UserName { get; set; }

        /// <summary>
        /// 获取或设置密码.
        /// </summary>
        [Column(Name = "password", DbType = "VARCHAR(200) NOT NULL")]
        public string Password { get; set; }
    }
}
