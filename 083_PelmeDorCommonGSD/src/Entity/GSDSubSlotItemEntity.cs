/*
 * Maps a gsd_sub_slot_items row for LINQ to SQL, attaching a required text id to a sub-slot number
 * under a parent row, with a sort number.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.GSD.Entity
{
    [Table(Name = "gsd_sub_slot_items")]
    public class GSDSubSlotItemEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        /// <summary>
        /// Here the sub-slot number is required, while the column of the same name in
        /// gsd_port_sub_modules may be null.
        /// </summary>
        [Column(Name = "sub_slot_number", DbType = "VARCHAR(50) NOT NULL")]
        public string SubSlotNumber { get; set; }

        [Column(Name = "text_id", DbType = "VARCHAR(200) NOT NULL")]
        public string TextId { get; set; }

        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }
    }
}
