/*
 * Maps a gsd_sub_module_references row for LINQ to SQL, the sub-slot counterpart of
 * gsd_module_references: a parent row points to a sub-module item target in a file, with allowed,
 * used and fixed sub-slot lists and a sort number.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.GSD.Entity
{
    [Table(Name = "gsd_sub_module_references")]
    public class GSDSubModuleReferenceEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        /// <summary>
        /// FileId is VARCHAR(50), the same width as the gsd_files id, but no association attribute
        /// ties the two.
        /// </summary>
        [Column(Name = "file_id", DbType = "VARCHAR(50) NOT NULL")]
        public string FileId { get; set; }

        [Column(Name = "sub_module_item_target", DbType = "VARCHAR(200) NOT NULL")]
        public string SubModuleItemTarget { get; set; }

        [Column(Name = "allowed_in_sub_slots", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string AllowedInSubSlots { get; set; }

        [Column(Name = "used_in_sub_slots", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string UsedInSubSlots { get; set; }

        [Column(Name = "fixed_in_sub_slots", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string FixedInSubSlots { get; set; }

        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }
    }
}
