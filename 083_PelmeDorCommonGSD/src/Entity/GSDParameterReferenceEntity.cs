/*
 * Maps a gsd_parameter_references row for LINQ to SQL, tying a parent row to a parameter target
 * string within a group, with a sort number.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.GSD.Entity
{
    [Table(Name = "gsd_parameter_references")]
    public class GSDParameterReferenceEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "group_id", DbType = "VARCHAR(50) NOT NULL")]
        public string GroupId { get; set; }

        /// <summary>
        /// As with the menu references, the target is plain text and no association is mapped to
        /// the row it names.
        /// </summary>
        [Column(Name = "parameter_target", DbType = "VARCHAR(200) NOT NULL")]
        public string ParameterTarget { get; set; }

        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }
    }
}
