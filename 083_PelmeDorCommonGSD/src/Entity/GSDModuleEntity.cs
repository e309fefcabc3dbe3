/*
 * Maps a gsd_modules row for LINQ to SQL: a module under a parent row, with its GSD-side id, a
 * module ident number, an optional physical sub-slot list and a sort number.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.GSD.Entity
{
    [Table(Name = "gsd_modules")]
    public class GSDModuleEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "gsd_id", DbType = "VARCHAR(200) NOT NULL")]
        public string GSDId { get; set; }

        /// <summary>
        /// The ident number is a string of up to 50 characters, so it is stored as written rather
        /// than parsed as a number.
        /// </summary>
        [Column(Name = "module_ident_number", DbType = "VARCHAR(50) NOT NULL")]
        public string ModuleIdentNumber { get; set; }

        [Column(Name = "physical_sub_slots", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string PhysicalSubSlots { get; set; }

        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }
    }
}
