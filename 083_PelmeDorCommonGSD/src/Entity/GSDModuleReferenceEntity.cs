/*
 * Maps a gsd_module_references row for LINQ to SQL, pointing from a parent row to a module item
 * target in a file, with allowed, used and fixed slot lists and a sort number.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.GSD.Entity
{
    [Table(Name = "gsd_module_references")]
    public class GSDModuleReferenceEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "file_id", DbType = "VARCHAR(50) NOT NULL")]
        public string FileId { get; set; }

        [Column(Name = "module_item_target", DbType = "VARCHAR(200) NOT NULL")]
        public string ModuleItemTarget { get; set; }

        /// <summary>
        /// Each of the three slot lists is a single nullable text column of up to 200 characters;
        /// callers must parse any list syntax inside them.
        /// </summary>
        [Column(Name = "allowed_in_slots", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string AllowedInSlots { get; set; }

        [Column(Name = "used_in_slots", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string UsedInSlots { get; set; }

        [Column(Name = "fixed_in_slots", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string FixedInSlots { get; set; }

        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }
    }
}
