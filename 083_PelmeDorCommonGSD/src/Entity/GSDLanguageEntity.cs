/*
 * Maps a gsd_languages row for LINQ to SQL: a category under a parent row, with a primary flag and
 * a sort number.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.GSD.Entity
{
    [Table(Name = "gsd_languages")]
    public class GSDLanguageEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        /// <summary>
        /// Nothing in this mapping keeps IsPrimary true on only one row per parent; if that rule is
        /// needed, callers must keep it.
        /// </summary>
        [Column(Name = "is_primary", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool IsPrimary { get; set; }

        [Column(Name = "category", DbType = "VARCHAR(50) NOT NULL")]
        public string Category { get; set; }

        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }
    }
}
