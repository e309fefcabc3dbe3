/*
 * Maps the gsd_text_references table for LINQ to SQL. Each row links a parent record to a file id
 * and a text id under an optional category label.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.GSD.Entity
{
    // gsd 文本引用数据表
    [Table(Name = "gsd_text_references")]
    public class GSDTextReferenceEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        /// <summary>
        /// Category is the only nullable column; the parent, file and text ids are all required.
        /// </summary>
        [Column(Name = "category", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string Category { get; set; }

        [Column(Name = "file_id", DbType = "VARCHAR(50) NOT NULL")]
        public string FileId { get; set; }

        [Column(Name = "text_id", DbType = "VARCHAR(200) NOT NULL")]
        public string TextId { get; set; }
    }
}
