/*
 * Maps a gsd_files row for LINQ to SQL: a record with an id and a required name, and unlike the
 * other tables no parent id.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.GSD.Entity
{
    [Table(Name = "gsd_files")]
    public class GSDFileEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "name", DbType = "VARCHAR(200) NOT NULL")]
        public string Name { get; set; }
    }
}
