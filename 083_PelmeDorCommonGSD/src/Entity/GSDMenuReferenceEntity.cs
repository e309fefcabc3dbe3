/*
 * Maps a gsd_menu_references row for LINQ to SQL, linking a parent row to a menu target string
 * within a group, with a sort number.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.GSD.Entity
{
    [Table(Name = "gsd_menu_references")]
    public class GSDMenuReferenceEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "group_id", DbType = "VARCHAR(50) NOT NULL")]
        public string GroupId { get; set; }

        /// <summary>
        /// The target is kept as text and no association attribute is mapped, so matching it to a
        /// menu row depends on callers comparing strings.
        /// </summary>
        [Column(Name = "menu_target", DbType = "VARCHAR(200) NOT NULL")]
        public string MenuTarget { get; set; }

        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }
    }
}
