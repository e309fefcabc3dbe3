/*
 * Maps a loc_com_protocols row of serial port settings through LINQ to SQL mapping attributes.
 * Port type, path and the line settings are all held as strings. Enable and order_number map to
 * bool and int properties.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.P600.Entity
{
    [Table(Name = "loc_com_protocols")]
    public class LOCCOMProtocolEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        /// <summary>
        /// This links the protocol row to its parent record by id.
        /// </summary>
        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "port_type", DbType = "VARCHAR(50) NOT NULL")]
        public string PortType { get; set; }

        [Column(Name = "port_type_name", DbType = "VARCHAR(50) NOT NULL")]
        public string PortTypeName { get; set; }

        [Column(Name = "path", DbType = "VARCHAR(50) NOT NULL")]
        public string Path { get; set; }

        /// <summary>
        /// The baud rate and the other line settings through timeout are kept as text. Code using
        /// them must parse the values itself.
        /// </summary>
        [Column(Name = "baudrate", DbType = "VARCHAR(50) NOT NULL")]
        public string BaudRate { get; set; }

        [Column(Name = "databit", DbType = "VARCHAR(50) NOT NULL")]
        public string DataBit { get; set; }

        [Column(Name = "checkbit", DbType = "VARCHAR(50) NOT NULL")]
        public string CheckBit { get; set; }

        [Column(Name = "stopbit", DbType = "VARCHAR(50) NOT NULL")]
        public string StopBit { get; set; }

        [Column(Name = "timeout", DbType = "VARCHAR(50) NOT NULL")]
        public string Timeout { get; set; }

        [Column(Name = "enable", DbType = "VARCHAR(50) NOT NULL")]
        public bool Enable { get; set; }

        [Column(Name = "order_number", DbType = "VARCHAR(50) NOT NULL")]
        public int OrderNumber { get; set; }
    }
}
