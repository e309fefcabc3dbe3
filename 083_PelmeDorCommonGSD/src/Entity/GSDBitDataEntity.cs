/*
 * Maps a gsd_bit_datas row for LINQ to SQL, attaching a text id to one bit offset under a parent
 * row.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.GSD.Entity
{
    [Table(Name = "gsd_bit_datas")]
    public class GSDBitDataEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        /// <summary>
        /// Bit positions are stored as plain integers; nothing in this mapping bounds them to a
        /// byte or word width.
        /// </summary>
        [Column(Name = "bit_offset", DbType = "INTEGER DEFAULT 0")]
        public int BitOffset { get; set; }

        [Column(Name = "text_id", DbType = "VARCHAR(200) NOT NULL")]
        public string TextId { get; set; }
    }
}
