/*
 * Maps one row of the system_variables table to an object through LINQ to SQL mapping attributes.
 * Each Column's DbType text carries the SQL type, the default and the NOT NULL rule.
 */
using System;
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.Entity
{
    [Table(Name = "system_variables")]
    public class SystemVariableEntity
    {
        [Column(Name = "id", IsPrimaryKey = true, DbType = "VARCHAR(50) NOT NULL")]
        public String Id { get; set; }
        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public String ParentId { get; set; }
        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public String Name { get; set; }
        [Column(Name = "data_type", DbType = "VARCHAR(50) NOT NULL")]
        public String DataType { get; set; }
        /// <summary>
        /// The storage area code is limited to 10 characters. The variable observer treats the
        /// value M2 as a fixed area whose address may not change.
        /// </summary>
        [Column(Name = "storage_area", DbType = "VARCHAR(10) NOT NULL")]
        public String StorageArea { get; set; }
        [Column(Name = "addr_offset", DbType = "INTEGER DEFAULT 0")]
        public int AddrOffset { get; set; }
        [Column(Name = "bit_offset", DbType = "INTEGER DEFAULT 0")]
        public int BitOffset { get; set; }
        /// <summary>
        /// Declared as BOOLEAN DEFAULT FALSE; the mappers write it with the TRUE and FALSE
        /// keywords.
        /// </summary>
        [Column(Name = "opc", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool OPC { get; set; }
        /// <summary>
        /// DefaultValue and Description are the only nullable columns here, up to 200 characters
        /// each.
        /// </summary>
        [Column(Name = "default_value", DbType = "VARCHAR(200)", CanBeNull = true)]
        public String DefaultValue { get; set; }
        /// <summary>
        /// The creation time is kept as text, not as a date type.
        /// </summary>
        [Column(Name = "createtime", DbType = "VARCHAR(50) NOT NULL")]
        public String CreateTime { get; set; }
        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }
        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }
    }
}
