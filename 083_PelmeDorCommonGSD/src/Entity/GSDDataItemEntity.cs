/*
 * Maps a gsd_data_items row for LINQ to SQL: a typed data item of a given length under a parent
 * row, with a flag for reading it as bits and a sort number.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.GSD.Entity
{
    [Table(Name = "gsd_data_items")]
    public class GSDDataItemEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        /// <summary>
        /// The data type is kept as free text up to 50 characters, not an enum, so this mapping
        /// accepts whatever string the caller stores.
        /// </summary>
        [Column(Name = "data_type", DbType = "VARCHAR(50) NOT NULL")]
        public string DataType { get; set; }

        [Column(Name = "length", DbType = "INTEGER DEFAULT 0")]
        public int Length { get; set; }

        [Column(Name = "use_as_bits", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool UseAsBits { get; set; }

        [Column(Name = "text_id", DbType = "VARCHAR(200) NOT NULL")]
        public string TextId { get; set; }

        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }
    }
}
