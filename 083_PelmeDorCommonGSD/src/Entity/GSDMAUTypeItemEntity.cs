/*
 * Maps a gsd_mau_type_items row for LINQ to SQL, storing one value as text under a parent row with
 * a sort number.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.GSD.Entity
{
    [Table(Name = "gsd_mau_type_items")]
    public class GSDMAUTypeItemEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }


        [Column(Name = "gsd_value", DbType = "VARCAHR(50) NOT NULL")]
        public string GSDValue { get; set; }

        /// <summary>
        /// Stored as an integer, so ordering by it is numeric: 2 sorts before 10.
        /// </summary>
        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }
    }
}
