/*
 * Maps a gsd_device_identitys row for LINQ to SQL, recording vendor and device ids as strings,
 * with an optional info text id and vendor name, under a parent row.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.GSD.Entity
{
    [Table(Name = "gsd_device_identitys")]
    public class GSDDeviceIdentityEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        /// <summary>
        /// Vendor and device ids are kept as strings, so they are stored and compared exactly as
        /// written, not as numbers.
        /// </summary>
        [Column(Name = "vendor_id", DbType = "VARCHAR(50) NOT NULL")]
        public string VendorId { get; set; }

        [Column(Name = "device_id", DbType = "VARCHAR(50) NOT NULL")]
        public string DeviceId { get; set; }

        [Column(Name = "info_text_id", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string InfoTextId { get; set; }

        [Column(Name = "vendor_name", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string VendorName { get; set; }
    }
}
