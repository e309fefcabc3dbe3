/*
 * Maps a gsd_sub_modules row for LINQ to SQL: a sub-module under a parent row, with a GSD-side id,
 * a sub-module ident number, an optional fixed sub-slot list and a sort number.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.GSD.Entity
{
    [Table(Name = "gsd_sub_modules")]
    public class GSDSubModuleEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "gsd_id", DbType = "VARCHAR(200) NOT NULL")]
        public string GSDId { get; set; }

        [Column(Name = "sub_module_ident_number", DbType = "VARCHAR(50) NOT NULL")]
        public string SubModuleIdentNumber { get; set; }

        /// <summary>
        /// A null here is stored as NULL, which is distinct from an empty string.
        /// </summary>
        [Column(Name = "fixed_in_sub_slots", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string FixedInSubSlots { get; set; }

        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }
    }
}
