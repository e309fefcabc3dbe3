/*
 * Maps a loc_eth_protocols row (name, path, optional IP address, enable flag and order) through
 * LINQ to SQL mapping attributes.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.P600.Entity
{
    [Table(Name = "loc_eth_protocols")]
    public class LOCETHProtocolEntity
    {
        [Column(Name = "id", IsPrimaryKey = true, DbType = "VARCHAR(50)")]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        [Column(Name = "path", DbType = "VARCHAR(50) NOT NULL")]
        public string Path { get; set; }

        /// <summary>
        /// This is nullable, so a row may exist without an address.
        /// </summary>
        [Column(Name = "ip_address", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string IPAddress { get; set; }

        /// <summary>
        /// The column definition defaults to TRUE, so rows inserted without this value are enabled.
        /// </summary>
        [Column(Name = "enable", DbType = "BOOLEAN DEFAULT TRUE")]
        public bool Enable { get; set; }

        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }
    }
}
