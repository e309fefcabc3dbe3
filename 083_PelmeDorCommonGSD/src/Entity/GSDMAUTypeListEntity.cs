/*
 * Maps a gsd_mau_type_lists row for LINQ to SQL with only an id and a parent id; VARCHAR(50)
 * limits both to 50 characters.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.GSD.Entity
{
    [Table(Name = "gsd_mau_type_lists")]
    public class GSDMAUTypeListEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }
    }
}
