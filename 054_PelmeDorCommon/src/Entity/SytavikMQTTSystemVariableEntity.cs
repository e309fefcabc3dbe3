/*
 * Maps one row of sytavik_mqtt_system_variables to an object through LINQ to SQL attributes. Each
 * row is one variable under the owner in ParentId, with its data type, QoS, retain, publish
 * interval, history and enable flags, and a display order.
 */
using System;
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.Entity
{
    /// <summary>
    /// Description is the only column marked CanBeNull. The DbType defaults apply to the table, not
    /// the object. A new instance starts with false for Retain and Enable, though the table
    /// defaults both to TRUE, and with 0 for Interval and OrderNumber. QoS and DataType are stored
    /// as text, so anything reading them must parse the strings itself.
    /// </summary>
    [Table(Name = "sytavik_mqtt_system_variables")]
    public class SytavikMQTTSystemVariableEntity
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
        /// 变量英文名
        /// </summary>
        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public String Name { get; set; }

        /// <summary>
        /// 变量数据类型JSON格式
        /// </summary>
        [Column(Name = "data_type", DbType = "VARCHAR(20) NOT NULL")]
        public String DataType { get; set; }

        /// <summary>
        /// qos选项
        /// </summary>
        [Column(Name = "qos", DbType = "VARCHAR(20) NOT NULL")]
        public String QoS { get; set; }

        /// <summary>
        /// opc设备地址
        /// </summary>
        [Column(Name = "opc", DbType = "BOOLEAN DEFAULT FALSE")]
        public Boolean OPC { get; set; }

        /// <summary>
        /// retain选项
        /// </summary>
        [Column(Name = "retain", DbType = "BOOLEAN DEFAULT TRUE")]
        public Boolean Retain { get; set; }

        /// <summary>
        /// 发布间隔
        /// </summary>
        [Column(Name = "interval", DbType = "INTEGER DEFAULT 0")]
        public Int32 Interval { get; set; }

        /// <summary>
        /// 历史记录
        /// </summary>
        [Column(Name = "history", DbType = "BOOLEAN DEFAULT FALSE")]
        public Boolean History { get; set; }

        /// <summary>
        /// 激活
        /// </summary>
        [Column(Name = "enable", DbType = "BOOLEAN DEFAULT TRUE")]
        public Boolean Enable { get; set; }

        /// <summary>
        /// 显示顺序
        /// </summary>
        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public Int32 OrderNumber { get; set; }

        /// <summary>
        /// 说明
        /// </summary>
        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public String Description { get; set; }
    }
}
