/*
 * Maps plc_variable_group_relations, where each row links one group id to one variable id.
 * SelectVariableListByGroup joins through this table to list the variables of a group.
 */
namespace PelmeDor.Common.Entity
{
    [System.Data.Linq.Mapping.Table(Name = "plc_variable_group_relations")]
    public class PLCVariableGroupRelationEntity
    {
        [System.Data.Linq.Mapping.Column(Name = "id", IsPrimaryKey = true, DbType = "VARCHAR(50) NOT NULL")]
        public string Id { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "group_id", DbType = "VARCHAR(50) NOT NULL")]
        public string GroupId { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "variable_id", DbType = "VARCHAR(50) NOT NULL")]
        public string VariableId { get; set; }
    }
}
