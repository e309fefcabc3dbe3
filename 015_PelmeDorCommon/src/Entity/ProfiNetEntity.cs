/*
 * Maps three PROFINET CPU configuration tables to classes for LINQ to SQL: the CPU itself, the
 * addressing of its Ethernet port, and the settings of its interface module. Each class is a flat
 * set of auto-properties, one per column, keyed by a string Id. The port and interface rows also
 * carry a ParentId string, and the mapping declares no foreign key for it. The DbType text, with
 * its NOT NULL and DEFAULT clauses, describes the SQL column only; on a new object in C#, the
 * properties start at null, false or 0.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.Entity
{
    // PROFINET CPU实体类
    [System.Data.Linq.Mapping.Table(Name = "profinet_cpus")]
    public class ProfiNetCPUEntity
    {

        /// <summary>
        /// The key is a caller-supplied string of up to 50 characters. Nothing here generates it,
        /// so every new row needs its Id set before insert.
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "id", DbType = "VARCHAR(50) PRIMARY KEY", IsPrimaryKey = true)]
        public string Id { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "device_type", DbType = "VARCHAR(50) NOT NULL")]
        public string DeviceType { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "pn_id", DbType = "VARCHAR(50) NOT NULL")]
        public string PNId { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "pn_name", DbType = "VARCHAR(50) NOT NULL")]
        public string PNName { get; set; }

        /// <summary>
        /// The 'v2.2' default exists only in the column definition. A CPU object created in code
        /// has PNVersion null until it is assigned, and the column is declared NOT NULL.
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "pn_version", DbType = "VARCHAR(50) NOT NULL DEFAULT 'v2.2'")]
        public string PNVersion { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }

    }

    // PROFINET CPU以太网端口实体类
    [System.Data.Linq.Mapping.Table(Name = "profinet_cpu_eth_ports")]
    public class ProfiNetCPUETHPortEntity
    {

        [System.Data.Linq.Mapping.Column(Name = "id", DbType = "VARCHAR(50) PRIMARY KEY", IsPrimaryKey = true)]
        public string Id { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        /// <summary>
        /// A new object starts with SyncNetCardAddr false, even though the column's DEFAULT is
        /// TRUE. The three address columns below may be null.
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "sync_net_card_addr", DbType = "BOOLEAN DEFAULT TRUE")]
        public bool SyncNetCardAddr { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "ip_address", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string IPAddress { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "sub_net_mask", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string SubNetMask { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "gateway", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string Gateway { get; set; }

    }

    // PROFINET CPU接口模块实体类
    [System.Data.Linq.Mapping.Table(Name = "profinet_cpu_interfaces")]
    public class ProfiNetCPUInterfaceEntity
    {

        [System.Data.Linq.Mapping.Column(Name = "id", DbType = "VARCHAR(50) PRIMARY KEY", IsPrimaryKey = true)]
        public string Id { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "pn_id", DbType = "VARCHAR(50) NOT NULL")]
        public string PNId { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "pn_name", DbType = "VARCHAR(50) NOT NULL")]
        public string PNName { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "pn_type", DbType = "VARCHAR(50) NOT NULL DEFAULT 'Linux Native'")]
        public string PNType { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "support_device_replacement_without_exchangeable_medium", DbType = "BOOLEAN DEFAULT TRUE")]
        public bool SupportDeviceReplacementWithoutExchangeableMedium { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "permit_overwriting_of_device_names_of_all_assigned_io_devices", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool PermitOverwritingOfDeviceNamesOfAllAssignedIODevices { get; set; }

        /// <summary>
        /// Raw SQL must use the column name written here, which is spelled differently from the
        /// property name. LINQ queries go through the property.
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "use_iec_v2_2_llpd_mode", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool UseIECV22LLDPMode { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }

    }

}
