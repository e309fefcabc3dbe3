/*
 * Maps a row of the text_references table: a string Id key, a required ParentId and Name, and an
 * optional Category and Description.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.TRSM.Entity {

    [Table(Name = "text_references")]
    public class TextReferenceEntity {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "category", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string Category { get; set; }

        /// <summary>
        /// Name is capped at 200 characters and is the column that TextReferenceMapperImpl rewrites
        /// by id.
        /// </summary>
        [Column(Name = "name", DbType = "VARCHAR(200) NOT NULL")]
        public string Name { get; set; }

        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }
    }

}
