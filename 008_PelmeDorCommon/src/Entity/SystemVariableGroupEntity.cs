/*
 * Maps a row of system_variable_groups: a group with its parent id, a name and a description.
 */
using System;
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.Entity
{
    [Table(Name = "system_variable_groups")]
    public class SystemVariableGroupEntity
    {
        /// <summary>
        /// Unlike the other columns, id carries no NOT NULL in its DbType.
        /// </summary>
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public String Id { get; set; }
        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public String ParentId { get; set; }
        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public String Name { get; set; }
        /// <summary>
        /// Description is NOT NULL and limited to 50 characters.
        /// </summary>
        [Column(Name = "description", DbType = "VARCHAR(50) NOT NULL")]
        public String Description { get; set; }
    }
}
