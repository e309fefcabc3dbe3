/*
 * Maps one row of the "project" table to a class of string columns. id is the primary key;
 * company, name and version are NOT NULL with column defaults; description may be null and holds
 * at most 200 characters.
 */
using System;
using System.Data.Linq.Mapping;

namespace ValriNia.Entity
{
    [Table(Name = "project")]
    public class ProjectEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { set; get; }

        [Column(Name = "company", DbType = "VARCHAR(50) NOT NULL DEFAULT 'Sytavik'")]
        public string Company { set; get; }

        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL DEFAULT 'ValriNia'")]
        public string Name { set; get; }

        [Column(Name = "version", DbType = "VARCHAR(50) NOT NULL DEFAULT 'v0.1'")]
        public string Version { set; get; }

        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { set; get; }
    }
}
