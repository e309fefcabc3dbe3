/*
 * Maps plc_variable_groups, the groups of variables under one parent. Groups are listed by the
 * order_number of the storage area named in StorageArea and then by AddrOffset. Group membership
 * is kept separately in plc_variable_group_relations.
 */
namespace PelmeDor.Common.Entity
{
    [System.Data.Linq.Mapping.Table(Name = "plc_variable_groups")]
    public class PLCVariableGroupEntity
    {
        [System.Data.Linq.Mapping.Column(Name = "id", IsPrimaryKey = true, DbType = "VARCHAR(50) NOT NULL")]
        public string Id { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "storage_area", DbType = "VARCAHR(10) NOT NULL")]
        public string StorageArea { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "addr_offset", DbType = "INTEGER DEFAULT 0")]
        public int AddrOffset { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "description", DbType = "VARCAHR(200)", CanBeNull = true)]
        public string Description { get; set; }
    }
}
