/*
 * Maps a gsd_port_sub_modules row for LINQ to SQL: a sub-module under a parent row, with a
 * GSD-side id, a sub-module ident number, an optional sub-slot number and text id, and a sort
 * number.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.GSD.Entity
{
    [Table(Name = "gsd_port_sub_modules")]
    public class GSDPortSubModuleEntity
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
        /// The sub-slot number is nullable text, so a missing one reads back as null rather than as
        /// 0.
        /// </summary>
        [Column(Name = "sub_slot_number", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string SubSlotNumber { get; set; }

        [Column(Name = "text_id", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string TextId { get; set; }

        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }
    }
}
