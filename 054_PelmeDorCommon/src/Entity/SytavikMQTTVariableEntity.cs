/*
 * Declares the LINQ to SQL mapping for variable rows: each property carries its column name and
 * SQL type text, and Id is the primary key.
 */
namespace PelmeDor.Common.Entity
{
    using System.Data.Linq.Mapping;

    /// <summary>
    /// Maps one data point of a topic to the sytavik_mqtt_variables table. The column names here
    /// must match the hand-written UPDATE in SytavikMQTTVariableMapperImpl and
    /// SytavikMQTTVariableObserverMapperImpl.
    /// </summary>
    [Table(Name = "sytavik_mqtt_variables")]
    public class SytavikMQTTVariableEntity
    {
        /// <summary>
        /// Id is the value both update mappers put in their WHERE clause.
        /// </summary>
        [Column(Name = "id", IsPrimaryKey = true, DbType = "VARCHAR(50) NOT NULL")]
        public string Id { get; set; }

        /// <summary>
        /// Neither update mapper writes ParentId, Retain, Options, CreateTime or OrderNumber.
        /// </summary>
        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        [Column(Name = "data_type", DbType = "VARCHAR(20) NOT NULL")]
        public string DataType { get; set; }

        [Column(Name = "io_type", DbType = "VARCHAR(20) NOT NULL")]
        public string IOType { get; set; }

        /// <summary>
        /// QoS is stored as text, and the mappers write it as a quoted string.
        /// </summary>
        [Column(Name = "qos", DbType = "VARCHAR(20) NOT NULL")]
        public string QoS { get; set; }

        [Column(Name = "opc", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool OPC { get; set; }

        [Column(Name = "retain", DbType = "BOOLEAN DEFAULT TRUE")]
        public bool Retain { get; set; }

        [Column(Name = "options", DbType = "BOOLEAN DEFAULT TRUE")]
        public bool Options { get; set; }

        /// <summary>
        /// Interval is an integer column, and the mappers append it unquoted.
        /// </summary>
        [Column(Name = "interval", DbType = "INTEGER DEFAULT 0")]
        public int Interval { get; set; }

        [Column(Name = "history", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool History { get; set; }

        [Column(Name = "createtime", DbType = "VARCHAR(50) NOT NULL")]
        public string CreateTime { get; set; }

        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }

        /// <summary>
        /// This is the only column declared nullable. The mappers store NULL here when Description
        /// is null or empty.
        /// </summary>
        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }
    }
}
