/*
 * Maps one mbs_variables row through LINQ to SQL mapping attributes, with id as the primary key
 * and description explicitly marked nullable.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.Entity
{
    [Table(Name = "mbs_variables")]
    public class MBSVariableEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }
        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }
        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }
        [Column(Name = "data_type", DbType = "VARCHAR(50) NOT NULL")]
        public string DataType { get; set; }
        /// <summary>
        /// IOType is an int although the column type is VARCHAR(50); MBSVariableMapperImpl writes
        /// it as a quoted number.
        /// </summary>
        [Column(Name = "io_type", DbType = "VARCHAR(50) NOT NULL")]
        public int IOType { get; set; }
        [Column(Name = "address", DbType = "VARCHAR(50) NOT NULL")]
        public string Address { get; set; }
        [Column(Name = "addr_offset", DbType = "INTEGER DEFAULT 0")]
        public int AddrOffset { get; set; }
        [Column(Name = "bit_offset", DbType = "INTEGER DEFAULT 0")]
        public int BitOffset { get; set; }
        [Column(Name = "opc", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool OPC { get; set; }
        /// <summary>
        /// OrderNumber is not written by either update method in MBSVariableMapperImpl, so it only
        /// changes through other paths.
        /// </summary>
        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }
        /// <summary>
        /// The variable update methods store NULL here for both null and empty text.
        /// </summary>
        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }
    }
}
