/*
 * Maps a gsd_familys row for LINQ to SQL, giving a parent row a required main family and a product
 * family.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.GSD.Entity
{
    [Table(Name = "gsd_familys")]
    public class GSDFamilyEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "main_family", DbType = "VARCHAR(50) NOT NULL")]
        public string MainFamily { get; set; }

        /// <summary>
        /// ProductFamily's DbType has no NOT NULL, so a generated column accepts null here, unlike
        /// MainFamily.
        /// </summary>
        [Column(Name = "product_family", DbType = "VARCHAR(200)")]
        public string ProductFamily { get; set; }
    }
}
