/*
 * Maps a gsd_device_access_point_items row for LINQ to SQL, holding identifiers, a version string,
 * slot lists and a DNS-compatible name under a parent row, with a sort number.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.GSD.Entity
{
    [Table(Name = "gsd_device_access_point_items")]
    public class GSDDeviceAccessPointItemEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "gsd_id", DbType = "VARCHAR(200) NOT NULL")]
        public string GSDId { get; set; }

        [Column(Name = "module_ident_number", DbType = "VARCHAR(50) NOT NULL")]
        public string ModuleIdentNumber { get; set; }

        [Column(Name = "pnio_version", DbType = "VARCHAR(200) NOT NULL")]
        public string PNIOVersion { get; set; }

        /// <summary>
        /// Slot fields are stored as text rather than as separate rows; PhysicalSlots may be null,
        /// while FixedInSlots is declared NOT NULL, so a generated table refuses a null there.
        /// </summary>
        [Column(Name = "physical_slots", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string PhysicalSlots { get; set; }

        [Column(Name = "dns_compatible_name", DbType = "VARCHAR(200) NOT NULL")]
        public string DNSCompatibleName { get; set; }

        [Column(Name = "fixed_in_slots", DbType = "VARCHAR(200) NOT NULL")]
        public string FixedInSlots { get; set; }

        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }
    }
}
