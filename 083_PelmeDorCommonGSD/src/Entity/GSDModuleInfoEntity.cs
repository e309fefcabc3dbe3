/*
 * Maps a gsd_module_infos row for LINQ to SQL, gathering descriptive data for a parent row:
 * category references, name and info text ids, family names, vendor, order number, and hardware
 * and software releases. Besides the key and the parent id, only the name text id is required;
 * every other column is declared nullable.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.GSD.Entity
{
    [Table(Name = "gsd_module_infos")]
    public class GSDModuleInfoEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "category_reference", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string CategoryReference { get; set; }

        [Column(Name = "sub_category1_reference", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string SubCategory1Reference { get; set; }

        [Column(Name = "name_text_id", DbType = "VARCHAR(200) NOT NULL")]
        public string NameTextId { get; set; }

        [Column(Name = "info_text_id", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string InfoTextId { get; set; }

        [Column(Name = "main_family", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string MainFamily { get; set; }

        [Column(Name = "product_family", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string ProductFamily { get; set; }

        [Column(Name = "vendor_name", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string VendorName { get; set; }

        /// <summary>
        /// Unlike the order_number columns of the other tables here, this one is nullable text, so
        /// the value is held as a string; compared as text, "10" sorts before "2".
        /// </summary>
        [Column(Name = "order_number", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string OrderNumber { get; set; }

        [Column(Name = "hardware_release", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string HardwareRelease { get; set; }

        [Column(Name = "software_release", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string SoftwareRelease { get; set; }
    }
}
