/*
 * Maps one channel row of the dp_channels table for LINQ to SQL. Each property is bound to a named
 * column, and the DbType text gives that column's SQL type, nullability and default. The column
 * set matches DPTemplateChannelEntity field for field.
 */
using System;
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.Entity
{
    /// <summary>
    /// DP实例数据通道实例表(通道)
    /// </summary>
    [Table(Name = "dp_channels")]
    public class DPChannelEntity
    {
        /// <summary>
        /// Id is the string primary key, up to 50 characters, so each row needs its own value.
        /// </summary>
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public String Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public String ParentId { get; set; }

        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public String Name { get; set; }

        [Column(Name = "signal_type", DbType = "VARCHAR(10) NOT NULL")]
        public String SignalType { get; set; }

        [Column(Name = "io_type", DbType = "VARCHAR(10) NOT NULL")]
        public String IOType { get; set; }

        [Column(Name = "data_type", DbType = "VARCHAR(50) NOT NULL")]
        public String DataType { get; set; }

        /// <summary>
        /// Int32 cannot be null, so an unset Address is written as 0 from C#; the column default
        /// only affects rows inserted by other means.
        /// </summary>
        [Column(Name = "address", DbType = "INTEGER DEFAULT 0")]
        public Int32 Address { get; set; }

        //是否关联OPC
        [Column(Name = "opc", DbType = "BOOLEAN DEFAULT FALSE")]
        public Boolean OPC { get; set; }

        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public Int32 OrderNumber { get; set; }

        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public String Description { get; set; }

        public DPChannelEntity() { }
    }
}
