/*
 * Maps the gsd_project table for LINQ to SQL, with one row per project holding a name, company,
 * version and optional description.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.GSD.Entity
{
    [Table(Name = "gsd_project")]
    public class GSDProjectEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        /// <summary>
        /// Company and version carry database defaults, which apply only when an insert leaves the
        /// column out.
        /// </summary>
        [Column(Name = "company", DbType = "VARCHAR(50) NOT NULL DEFAULT 'Sytavik'")]
        public string Company { get; set; }

        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        [Column(Name = "version", DbType = "VARCHAR(50) NOT NULL DEFAULT 'v1.0'")]
        public string Version { get; set; }

        [Column(Name = "version", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }
    }
}
