/*
 * Maps rows of the gsd_application_relations table for LINQ to SQL. Each row holds only its own
 * key and a required parent key.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.GSD.Entity
{
    // gsd ApplicationRelations下的子属性数据表
    [Table(Name = "gsd_application_relations")]
    public class GSDApplicationRelationsEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }
    }
}
