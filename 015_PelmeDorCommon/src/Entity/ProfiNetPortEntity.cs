/*
 * Maps more PROFINET CPU child tables for LINQ to SQL: per-port link settings, real-time timing
 * settings, and two data-length tables. The presets table holds input and output limits, and the
 * references table ties a data id to a parent. Every class keys on a string Id and names its owner
 * through a ParentId string, with no foreign key in the mapping. Transmission rate, send clock and
 * synchronization role are stored as text. Their defaults 'Automatic', '1.000' and
 * 'Unsynchronized' apply only on the database side.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.Entity
{
    // PROFINET端口实体类
    [System.Data.Linq.Mapping.Table(Name = "profinet_cpu_ports")]
    public class ProfiNetCPUPortEntity
    {

        [System.Data.Linq.Mapping.Column(Name = "id", DbType = "VARCHAR(50) PRIMARY KEY", IsPrimaryKey = true)]
        public string Id { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        /// <summary>
        /// PortNumber is text, not an integer. Sorting by it in SQL compares characters, so '10'
        /// comes before '2'.
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "port_number", DbType = "VARCHAR(50) NOT NULL")]
        public string PortNumber { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "transmission_rate", DbType = "VARCHAR(50) NOT NULL DEFAULT 'Automatic'")]
        public string TransmissionRate { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "monitor", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool Monitor { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "enable_autonegotiation", DbType = "BOOLEAN DEFAULT TRUE")]
        public bool EnableAutonegotiation { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }

    }

    // PROFINET实时性设置实体类
    [System.Data.Linq.Mapping.Table(Name = "profinet_cpu_real_time_settings")]
    public class ProfiNetCPURealTimeSettingEntity
    {

        [System.Data.Linq.Mapping.Column(Name = "id", DbType = "VARCHAR(50) PRIMARY KEY", IsPrimaryKey = true)]
        public string Id { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        /// <summary>
        /// SendClock is stored as the text '1.000' by default rather than as a number. Code that
        /// compares or calculates with it has to parse it first.
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "send_clock", DbType = "VARCHAR(50) NOT NULL DEFAULT '1.000'")]
        public string SendClock { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "synchronization_role", DbType = "VARCHAR(50) NOT NULL DEFAULT 'Unsynchronized'")]
        public string SynchronizationRole { get; set; }

    }

    // 数据大小预设实体类
    [System.Data.Linq.Mapping.Table(Name = "profinet_data_length_presets")]
    public class ProfiNetDataLengthPresetEntity
    {

        /// <summary>
        /// Unlike the CPU and port tables, this key's DbType has no PRIMARY KEY clause.
        /// IsPrimaryKey still marks it as the identity LINQ to SQL uses for updates and deletes.
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        /// <summary>
        /// All four counts default to 0 in both SQL and C#. A preset that was never filled in
        /// therefore reads as zero limits and zero counts, not null.
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "max_input_length", DbType = "INTEGER DEFAULT 0")]
        public int MaxInputLength { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "max_output_length", DbType = "INTEGER DEFAULT 0")]
        public int MaxOutputLength { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "input_length_count", DbType = "INTEGER DEFAULT 0")]
        public int InputLengthCount { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "output_length_count", DbType = "INTEGER DEFAULT 0")]
        public int OutputLengthCount { get; set; }

    }

    // 数据大小参考实体类
    [System.Data.Linq.Mapping.Table(Name = "profinet_data_length_references")]
    public class ProfiNetDataLengthReferenceEntity
    {

        [System.Data.Linq.Mapping.Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "data_id", DbType = "VARCHAR(50) NOT NULL")]
        public string DataId { get; set; }

    }

}
