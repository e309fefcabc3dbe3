/*
 * Maps only id, data_id, parent_id, start_index and size of memory_blocks onto a lighter class.
 * Its column attributes match those in MemoryBlockEntity, so both classes read the same rows.
 */
using System.Data.Linq.Mapping;


namespace PelmeDor.Common.TMMM.Entity
{
    [Table(Name = "memory_blocks")]
    public class MemoryBlockViewEntity
    {
        [Column(Name = "id", IsPrimaryKey = true, DbType = "VARCHAR(50)")]
        public string Id { get; set; }
        
        [Column(Name = "data_id", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string DataId { get; set; }
        
        [Column(Name = "parent_id", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string ParentId { get; set; }
        
        [Column(Name = "start_index", DbType = "INTEGER DEFAULT 0")]
        public int StartIndex { get; set; }
        
        [Column(Name = "size", DbType = "INTEGER DEFAULT 0")]
        public int Size { get; set; }
    }
}
