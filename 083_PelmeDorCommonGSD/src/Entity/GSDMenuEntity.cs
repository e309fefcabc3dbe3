/*
 * Maps a gsd_menus row for LINQ to SQL: a menu under a parent row, with its own GSD-side id, a
 * name text id and a sort number.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.GSD.Entity
{
    [Table(Name = "gsd_menus")]
    public class GSDMenuEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        /// <summary>
        /// GSDId is separate from the primary key Id and holds up to 200 characters; the mapping
        /// puts no uniqueness on it.
        /// </summary>
        [Column(Name = "gsd_id", DbType = "VARCHAR(200) NOT NULL")]
        public string GSDId { get; set; }

        [Column(Name = "name_text_id", DbType = "VARCHAR(200) NOT NULL")]
        public string NameTextId { get; set; }

        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }
    }
}
