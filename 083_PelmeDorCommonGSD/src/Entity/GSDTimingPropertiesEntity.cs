/*
 * Maps the gsd_timing_properties table for LINQ to SQL. Each row attaches an optional reduction
 * ratio, stored as text, to a required parent id.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.GSD.Entity
{
    [Table(Name = "gsd_timing_properties")]
    public class GSDTimingPropertiesEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "reduction_ratio", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string ReductionRatio { get; set; }
    }
}
