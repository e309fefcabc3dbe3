/*
 * Maps one row of the memory_block_pointers table, the record the service creates, queries and
 * converts to and from JSON by these property names.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.TMMM.Entity
{
    [Table(Name = "memory_block_pointers")]
    public class MemoryBlockPointerEntity
    {
        /// <summary>
        /// Filled with a new GUID string by the service on add, overwriting any value sent in.
        /// </summary>
        [Column(Name = "id", IsPrimaryKey = true, DbType = "VARCHAR(50)")]
        public string Id { get; set; }

        [Column(Name = "data_id", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string DataId { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "storage_area", DbType = "VARCHAR(20)", CanBeNull = true)]
        public string StorageArea { get; set; }

        [Column(Name = "pointer_type", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string PointerType { get; set; }

        /// <summary>
        /// Free pointers are handed out lowest value first.
        /// </summary>
        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }

        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }
    }
}
