/*
 * Maps one template channel row of dp_template_channels for LINQ to SQL, using the same columns as
 * DPChannelEntity. A row holds its parent link, name, signal, I/O and data type, address, an OPC
 * flag, order number and optional description.
 */
using System;
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.Entity
{
    /// <summary>
    /// DP模板数据通道模板表(通道)
    /// </summary>
    [Table(Name = "dp_template_channels")]
    public class DPTemplateChannelEntity
    {
        /// <summary>
        /// Id is the string primary key, so each template channel needs a distinct value.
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
        /// Address and OrderNumber are non-nullable Int32, so unset values are saved as 0; the
        /// Boolean OPC flag likewise saves as false when unset.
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

        public DPTemplateChannelEntity() { }
    }
}
