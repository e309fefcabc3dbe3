/*
 * Maps the gsd_categorys table for LINQ to SQL. Each row is a category keyed by id and tied to a
 * required parent id and GSD id, with a text id, an optional info text id and a sort position.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.GSD.Entity
{
    // gsd类别表
    [Table(Name = "gsd_categorys")]
    public class GSDCategoryEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "gsd_id", DbType = "VARCHAR(200) NOT NULL")]
        public string GSDId { get; set; }

        [Column(Name = "text_id", DbType = "VARCHAR(200) NOT NULL")]
        public string TextId { get; set; }

        /// <summary>
        /// This is the only nullable text reference in the row; TextId above is declared NOT NULL.
        /// </summary>
        [Column(Name = "info_text_id", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string InfoTextId { get; set; }

        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }
    }
}
