/*
 * Maps the profinet_variable_group_hubs table for LINQ to SQL: a named group with a string key,
 * tied to a parent row through ParentId. Its Description column has no NOT NULL, so it may come
 * back null.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.Entity
{
    // PROFINET变量分组
    [System.Data.Linq.Mapping.Table(Name = "profinet_variable_group_hubs")]
    public class ProfiNetVariableGroupHubEntity
    {

        [System.Data.Linq.Mapping.Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "description", DbType = "VARCHAR(200)")]
        public string Description { get; set; }

    }

}
