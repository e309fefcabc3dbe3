/*
 * Maps a row of text_resources: a string Id key, a required ParentId, and an optional Category and
 * Description. It has no column for the resource's text itself.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.TRSM.Entity {

    [Table(Name = "text_resources")]
    public class TextResourceEntity {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "category", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string Category { get; set; }

        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }
    }

}
