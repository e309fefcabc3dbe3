/*
 * Maps a gsd_io_config_datas row for LINQ to SQL, storing input, output and total length limits
 * for a parent row, plus application-level limits and a flag on whether application lengths
 * include IOxS.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.GSD.Entity
{
    [Table(Name = "gsd_io_config_datas")]
    public class GSDIOConfigDataEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        /// <summary>
        /// All limits are ints that start at 0 in C#, so an unset limit is inserted as 0, which a
        /// reader cannot tell apart from a stated limit of 0.
        /// </summary>
        [Column(Name = "max_input_length", DbType = "INTEGER DEFAULT 0")]
        public int MaxInputLength { get; set; }

        [Column(Name = "max_output_length", DbType = "INTEGER DEFAULT 0")]
        public int MaxOutputLength { get; set; }

        [Column(Name = "max_data_length", DbType = "INTEGER DEFAULT 0")]
        public int MaxDataLength { get; set; }

        [Column(Name = "application_length_includes_io_x_s", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool ApplicationLengthIncludesIOxS { get; set; }

        [Column(Name = "max_application_input_length", DbType = "INTEGER DEFAULT 0")]
        public int MaxApplicationInputLength { get; set; }

        [Column(Name = "max_application_output_length", DbType = "INTEGER DEFAULT 0")]
        public int MaxApplicationOutputLength { get; set; }

        [Column(Name = "max_application_data_length", DbType = "INTEGER DEFAULT 0")]
        public int MaxApplicationDataLength { get; set; }
    }
}
