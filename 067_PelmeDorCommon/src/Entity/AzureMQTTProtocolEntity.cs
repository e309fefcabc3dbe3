/*
 * Maps one row of azure_mqtt_protocols: a string key, the parent the protocol belongs to, the
 * keep-alive and upload timeout settings, and the upload connection string.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.Entity
{
    /// <summary>
    /// The defaults of 10, 1 and 600 exist only in the column DbType; the int properties of a new
    /// object start at 0.
    /// </summary>
    [Table(Name = "azure_mqtt_protocols")]
    public class AzureMQTTProtocolEntity
    {
        // 主键Id
        [Column(Name = "id", IsPrimaryKey = true, DbType = "VARCHAR(50) NOT NULL")]
        public string Id { get; set; }

        // 协议主Id
        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        // 存活时间，默认10
        [Column(Name = "keep_alive", DbType = "INTEGER DEFAULT 10")]
        public int KeepAlive { get; set; }

        // 最小上传数据超时，默认1
        [Column(Name = "up_data_min_timeout", DbType = "INTEGER DEFAULT 1")]
        public int UpDataMinTimeout { get; set; }

        // 最大上传数据超时，默认600
        [Column(Name = "up_data_max_timeout", DbType = "INTEGER DEFAULT 600")]
        public int UpDataMaxTimeout { get; set; }

        // 上传数据连接字符串
        [Column(Name = "connection_string", DbType = "VARCHAR(200) NOT NULL")]
        public string ConnectionString { get; set; }
    }
}
