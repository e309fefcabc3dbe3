/*
 * Maps one row of plc_variables, a variable that belongs to the parent in ParentId. StorageArea,
 * AddrOffset and BitOffset give its location, and the list queries sort on them. StorageArea holds
 * the name of a plc_storage_areas row with the same parent.
 */
namespace PelmeDor.Common.Entity
{
    [System.Data.Linq.Mapping.Table(Name = "plc_variables")]
    public class PLCVariableEntity
    {
        [System.Data.Linq.Mapping.Column(Name = "id", IsPrimaryKey = true, DbType = "VARCHAR(50) NOT NULL")]
        public string Id { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "data_type", DbType = "VARCHAR(20) NOT NULL")]
        public string DataType { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "io_type", DbType = "VARCHAR(20) NOT NULL")]
        public string IOType { get; set; }

        /// <summary>
        /// The mappers read and write this column as the keyword TRUE or FALSE.
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "opc", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool OPC { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "plc_address", DbType = "VARCHAR(50) NOT NULL")]
        public string PLCAddress { get; set; }

        /// <summary>
        /// When variables are listed, this value is matched against plc_storage_areas.name together
        /// with parent_id.
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "storage_area", DbType = "VARCHAR(10) NOT NULL")]
        public string StorageArea { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "size_prefix", DbType = "VARCHAR(10)", CanBeNull = true)]
        public string SizePrefix { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "addr_offset", DbType = "INTEGER DEFAULT 0")]
        public int AddrOffset { get; set; }

        /// <summary>
        /// The sort key used after AddrOffset in both list queries.
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "bit_offset", DbType = "INTEGER DEFAULT 0")]
        public int BitOffset { get; set; }

        /// <summary>
        /// UpdateVariable does not change this value.
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }

        /// <summary>
        /// Set to NULL whenever an update supplies null or empty text.
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }
    }
}
