/*
 * Maps the project table's five columns onto a LINQ to SQL entity; Id is the primary key and
 * Description is the only nullable column.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Entity
{
    [Table(Name = "project")]
    public class ProjectEntity
    {
        /// <summary>
        /// Id has no database default, so the add path fills it with a new GUID string before the
        /// insert.
        /// </summary>
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "company", DbType = "VARCHAR(50) NOT NULL DEFAULT 'Sytavik'")]
        public string Company { get; set; }

        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL DEFAULT 'PelmeDor'")]
        public string Name { get; set; }

        [Column(Name = "version", DbType = "VARCHAR(50) NOT NULL DEFAULT 'v0.2'")]
        public string Version { get; set; }

        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }
    }
}
