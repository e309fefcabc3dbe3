/*
 * Maps a locs row through LINQ to SQL mapping attributes. Name and description are the fields that
 * LOCRefreshMapperImpl rewrites by id or by parent_id.
 */
using System;
using System.Data.Linq.Mapping;

namespace PelmeDor.P600.Entity
{
    [Table(Name = "locs")]
    public class LOCEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public String Id { get; set; }

        /// <summary>
        /// UpdateLOCByParentId matches on this value, updating every row that shares it.
        /// </summary>
        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        [Column(Name = "loc_type", DbType = "VARCHAR(50) NOT NULL")]
        public string LOCType { get; set; }

        [Column(Name = "loc_type_name", DbType = "VARCHAR(50) NOT NULL")]
        public string LOCTypeName { get; set; }

        /// <summary>
        /// The protocol column is nullable, so a row may have no protocol value set.
        /// </summary>
        [Column(Name = "protocol", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string Protocol { get; set; }

        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }

        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public String Description { get; set; }
    }
}
