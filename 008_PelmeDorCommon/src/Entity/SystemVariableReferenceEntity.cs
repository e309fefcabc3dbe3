/*
 * Maps a row of system_variable_references, which ties a parent id to a data_id, both required.
 */
using System;
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.Entity
{
    [Table(Name = "system_variable_references")]
    public class SystemVariableReferenceEntity
    {
        [Column(Name = "id", IsPrimaryKey = true, DbType = "VARCHAR(50)")]
        public String Id { get; set; }
        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public String ParentId { get; set; }
        [Column(Name = "data_id", DbType = "VARCHAR(50) NOT NULL")]
        public String DataId { get; set; }
    }
}
