/*
 * Maps a gsd_parameter_record_data_items row for LINQ to SQL: an index, a length and a name text
 * id under a parent row.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.GSD.Entity
{
    [Table(Name = "gsd_parameter_record_data_items")]
    public class GSDParameterRecordDataItemEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        /// <summary>
        /// Index and length are ints that start at 0, so a row saved without setting them stores
        /// index 0 and length 0.
        /// </summary>
        [Column(Name = "gsd_index", DbType = "INTEGER DEFAULT 0")]
        public int GSDIndex { get; set; }

        [Column(Name = "length", DbType = "INTEGER DEFAULT 0")]
        public int Length { get; set; }

        [Column(Name = "name_text_id", DbType = "VARCHAR(200) NOT NULL")]
        public string NameTextId { get; set; }
    }
}
