/*
 * Maps one row of sytavik_mqtt_protocols to an object through LINQ to SQL attributes. The row
 * holds the MQTT connection settings of one client, and ParentId ties it to its owner. The object
 * holds no logic, and Port and QoS are kept as strings rather than numbers. OnCompile in the
 * compile extension reads boolean keys named CAEnable and MutAuth from the Protocol part of the
 * builder's JSON. It copies certificates into ResourcePath only when those keys are true.
 */
using System;
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.Entity
{
    /// <summary>
    /// The DEFAULT clauses in DbType describe the table, not the object. A new instance starts with
    /// false for AutoGetAddress, Session, Reconnect, UserEnable and Retain, and with 0 for Timeout,
    /// KeepAlive, Inflight and SingleTabMax, although the table defaults are TRUE, 30, 20 and 100.
    /// Only UserName, Password, Protocol, CAFile, CertFile and KeyFile are marked CanBeNull.
    /// HistoryTopic defaults to a composite format string with {0} and {1} placeholders, so code
    /// that formats it must pass two arguments.
    /// </summary>
    [Table(Name = "sytavik_mqtt_protocols")]
    public class SytavikMQTTProtocolEntity
    {
        /// <summary>
        /// 主键
        /// </summary>
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public String Id { get; set; }

        /// <summary>
        /// 所属服务ID
        /// </summary>
        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public String ParentId { get; set; }

        /// <summary>
        /// 设备类型
        /// </summary>
        [Column(Name = "device_type", DbType = "VARCHAR(50) NOT NULL")]
        public String DeviceType { get; set; }

        /// <summary>
        /// 服务器IP
        /// </summary>
        [Column(Name = "address", DbType = "VARCHAR(50) NOT NULL")]
        public String Address { get; set; }

        /// <summary>
        /// 自动获取IP
        /// </summary>
        [Column(Name = "auto_get_address", DbType = "BOOLEAN DEFAULT TRUE")]
        public Boolean AutoGetAddress { get; set; }

        /// <summary>
        /// 端口
        /// </summary>
        [Column(Name = "port", DbType = "VARCHAR(50) NOT NULL")]
        public String Port { get; set; }

        /// <summary>
        /// Client Id
        /// </summary>
        [Column(Name = "device_id", DbType = "VARCHAR(50) NOT NULL")]
        public String DeviceId { get; set; }

        /// <summary>
        /// 超时时间
        /// </summary>
        [Column(Name = "timeout", DbType = "INTEGER DEFAULT 30")]
        public Int32 Timeout { get; set; }

        /// <summary>
        /// 保活时间
        /// </summary>
        [Column(Name = "keep_alive", DbType = "INTEGER DEFAULT 30")]
        public Int32 KeepAlive { get; set; }

        /// <summary>
        /// 是否持续会话
        /// </summary>
        [Column(Name = "session", DbType = "BOOLEAN DEFAULT TRUE")]
        public Boolean Session { get; set; }

        /// <summary>
        /// 是否自动重连
        /// </summary>
        [Column(Name = "reconnect", DbType = "BOOLEAN DEFAULT TRUE")]
        public Boolean Reconnect { get; set; }

        /// <summary>
        /// 最大并发量
        /// </summary>
        [Column(Name = "inflight", DbType = "INTEGER DEFAULT 20")]
        public Int32 Inflight { get; set; }

        /// <summary>
        /// MQTT版本
        /// </summary>
        [Column(Name = "version", DbType = "VARCHAR(50) NOT NULL")]
        public String Version { get; set; }
        
        /// <summary>
        /// 用户名密码
        /// </summary>
        [Column(Name = "user_enable", DbType = "BOOLEAN DEFAULT TRUE")]
        public Boolean UserEnable { get; set; }

        /// <summary>
        /// 用户名
        /// </summary>
        [Column(Name = "user_name", DbType = "VARCHAR(50)", CanBeNull = true)]
        public String UserName { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        [Column(Name = "password", DbType = "VARCHAR(50)", CanBeNull = true)]
        public String Password { get; set; }

        /// <summary>
        /// CA认证
        /// </summary>
        [Column(Name = "ca_enable", DbType = "BOOLEAN DEFAULT FALSE")]
        public Boolean CAEnable { get; set; }

        /// <summary>
        /// 客户端认证
        /// </summary>
        [Column(Name = "mut_auth", DbType = "BOOLEAN DEFAULT FALSE")]
        public Boolean MutAuth { get; set; }

        /// <summary>
        /// 认证协议
        /// </summary>
        [Column(Name = "protocol", DbType = "VARCHAR(50)", CanBeNull = true)]
        public String Protocol { get; set; }

        /// <summary>
        /// CA文件
        /// </summary>
        [Column(Name = "ca_file", DbType = "VARCHAR(50)", CanBeNull = true)]
        public String CAFile { get; set; }

        /// <summary>
        /// 客户端证书文件
        /// </summary>
        [Column(Name = "cert_file", DbType = "VARCHAR(50)", CanBeNull = true)]
        public String CertFile { get; set; }

        /// <summary>
        /// 客户端密钥文件
        /// </summary>
        [Column(Name = "key_file", DbType = "VARCHAR(50)", CanBeNull = true)]
        public String KeyFile { get; set; }

        /// <summary>
        /// 数据历史发布主题
        /// </summary>
        [Column(Name = "history_topic", DbType = "VARCHAR(200) NOT NULL DEFAULT '/sytavik/{0}/{1}/history_data'")]
        public String HistoryTopic { get; set; }

        /// <summary>
        /// 单条历史消息发布最大值
        /// </summary>
        [Column(Name = "single_tab_max", DbType = "INTEGER DEFAULT 100")]
        public Int32 SingleTabMax { get; set; }

        /// <summary>
        /// QoS
        /// </summary>
        [Column(Name = "qos", DbType = "VARCHAR(20) NOT NULL DEFAULT '2'")]
        public String QoS { get; set; }

        /// <summary>
        /// Retain
        /// </summary>
        [Column(Name = "retain", DbType = "BOOLEAN DEFAULT TRUE")]
        public Boolean Retain { get; set; }
    }
}
