/*
 * Maps a gsd_references row for LINQ to SQL, describing one value under a parent row: its byte
 * offset, bit offset, bit length and length, its data type, its default and allowed values,
 * whether it is changeable and visible, and a sort number.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.GSD.Entity
{
    [Table(Name = "gsd_references")]
    public class GSDReferenceEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "gsd_id", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string GSDId { get; set; }

        [Column(Name = "text_id", DbType = "VARCHAR(200) NOT NULL")]
        public string TextId { get; set; }

        [Column(Name = "value_item_target", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string ValueItemTarget { get; set; }

        [Column(Name = "byte_offset", DbType = "INTEGER DEFAULT 0")]
        public int ByteOffset { get; set; }

        [Column(Name = "bit_offset", DbType = "INTEGER DEFAULT 0")]
        public int BitOffset { get; set; }

        /// <summary>
        /// DEFAULT 1 applies only to rows inserted without this column; an insert through this
        /// mapping writes the property, which is 0 until set, so set it explicitly when 1 is meant.
        /// </summary>
        [Column(Name = "bit_length", DbType = "INTEGER DEFAULT 1")]
        public int BitLength { get; set; }

        [Column(Name = "length", DbType = "INTEGER DEFAULT 0")]
        public int Length { get; set; }

        [Column(Name = "data_type", DbType = "VARCHAR(50) NOT NULL")]
        public string DataType { get; set; }

        [Column(Name = "default_value", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string DefaultValue { get; set; }

        [Column(Name = "allowed_values", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string AllowedValues { get; set; }

        /// <summary>
        /// The same holds for Changeable and Visible: the database defaults are TRUE, but a new
        /// object's bools are false and are written as false unless assigned.
        /// </summary>
        [Column(Name = "changeable", DbType = "BOOLEAN DEFAULT TRUE")]
        public bool Changeable { get; set; }

        [Column(Name = "visible", DbType = "BOOLEAN DEFAULT TRUE")]
        public bool Visible { get; set; }

        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }
    }
}
