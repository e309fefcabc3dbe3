/*
 * Maps a gsd_assigns row for LINQ to SQL: a child of some parent row that pairs a text id with
 * content and carries a sort number.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.GSD.Entity
{
    [Table(Name = "gsd_assigns")]
    public class GSDAssignEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "text_id", DbType = "VARCHAR(200) NOT NULL")]
        public string TextId { get; set; }

        [Column(Name = "content", DbType = "VARCHAR(200) NOT NULL")]
        public string Content { get; set; }

        /// <summary>
        /// The DEFAULT 0 only shapes a generated schema; an insert through this mapping writes the
        /// property, which is 0 unless set.
        /// </summary>
        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }
    }
}
