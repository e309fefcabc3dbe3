/*
 * Maps the gsd_data_length_references table for LINQ to SQL. Each row records, under a required
 * parent, a data id with an optional category and data type, its length and an ordering position.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.GSD.Entity
{
    // gsd dataLengthReference下的子属性数据表
    [Table(Name = "gsd_data_length_references")]
    public class GSDDataLengthReferenceEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "data_id", DbType = "VARCHAR(50) NOT NULL")]
        public string DataId { get; set; }

        [Column(Name = "category", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string Category { get; set; }

        [Column(Name = "data_type", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string DataType { get; set; }

        /// <summary>
        /// Length and OrderNumber are non-nullable ints, so a row never carries a missing length;
        /// an unset property is 0, the same as the column default.
        /// </summary>
        [Column(Name = "length", DbType = "INTEGER DEFAULT 0")]
        public int Length { get; set; }

        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }
    }
}
