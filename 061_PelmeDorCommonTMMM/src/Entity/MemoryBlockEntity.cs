/*
 * Maps every column of the memory_blocks table through System.Data.Linq.Mapping attributes. These
 * are a VARCHAR(50) primary key id, nullable string ids for data, parent, previous, next, first
 * and last links, descriptive text fields, and four integer sizing columns. The prev_id, next_id,
 * first_id and last_id columns are the ones MemoryBlockMapperImpl rewrites, storing NULL when a
 * link is cleared.
 */
using System.Data.Linq.Mapping;


namespace PelmeDor.Common.TMMM.Entity
{
    [Table(Name = "memory_blocks")]
    public class MemoryBlockEntity
    {
        [Column(Name = "id", IsPrimaryKey = true, DbType = "VARCHAR(50)")]
        public string Id { get; set; }
        
        [Column(Name = "data_id", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string DataId { get; set; }
        
        [Column(Name = "parent_id", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string ParentId { get; set; }
        
        [Column(Name = "prev_id", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string PrevId { get; set; }
        
        [Column(Name = "next_id", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string NextId { get; set; }
        
        [Column(Name = "first_id", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string FirstId { get; set; }
        
        [Column(Name = "last_id", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string LastId { get; set; }
        
        [Column(Name = "block_type", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string BlockType { get; set; }
        
        /// <summary>
        /// storage_area is limited to 5 characters, much narrower than the other string columns at
        /// 50.
        /// </summary>
        [Column(Name = "storage_area", DbType = "VARCHAR(5)", CanBeNull = true)]
        public string StorageArea { get; set; }
        
        [Column(Name = "category", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string Category { get; set; }
        
        /// <summary>
        /// The integer columns carry DEFAULT 0 in their DbType and no CanBeNull flag, unlike the
        /// string columns; a new entity also starts at 0 because int defaults to 0.
        /// </summary>
        [Column(Name = "start_index", DbType = "INTEGER DEFAULT 0")]
        public int StartIndex { get; set; }
        
        [Column(Name = "min_size", DbType = "INTEGER DEFAULT 0")]
        public int MinSize { get; set; }
        
        [Column(Name = "size", DbType = "INTEGER DEFAULT 0")]
        public int Size { get; set; }
        
        [Column(Name = "used_size", DbType = "INTEGER DEFAULT 0")]
        public int UsedSize { get; set; }
        
        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; } 
    }
}
