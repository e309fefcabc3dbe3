/*
 * Maps PROFINET configuration records to SQLite tables through LINQ to SQL Table and Column
 * attributes, and defines plain view classes alongside them. Each mapped class names its table and
 * gives every column its SQL type, nullability and default in the DbType text. All mapped rows
 * share one shape: a VARCHAR(50) string Id as primary key and a NOT NULL ParentId, and many also
 * carry GSD identifiers and an OrderNumber. The view classes have no mapping attributes; they
 * repeat table fields and add ones such as PositionId, PositionName, FileName and Gateway that no
 * mapped class here holds.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.Entity
{
    /// <summary>
    /// Variable group row; TabName, Name and IOType are all NOT NULL, so each must be set before a
    /// write, while Size and OrderNumber default to 0 in the column text.
    /// </summary>
    [Table(Name = "profinet_variable_groups")]
    public class ProfiNetVariableGroupEntity
    {
        /// <summary>
        /// Keys are strings of up to 50 characters with no generated value, so the caller must
        /// supply a unique Id for every new row.
        /// </summary>
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        /// <summary>
        /// ParentId is NOT NULL in this and every other mapped class in this file, so no row can be
        /// stored without one.
        /// </summary>
        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "tab_name", DbType = "VARCHAR(50) NOT NULL")]
        public string TabName { get; set; }

        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        [Column(Name = "io_type", DbType = "VARCHAR(50) NOT NULL")]
        public string IOType { get; set; }

        [Column(Name = "size", DbType = "INTEGER DEFAULT 0")]
        public int Size { get; set; }

        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }

        /// <summary>
        /// The DbType text carries no NOT NULL here, so unlike several other description columns
        /// this one accepts null.
        /// </summary>
        [Column(Name = "description", DbType = "VARCHAR(200)")]
        public string Description { get; set; }
    }

    /// <summary>
    /// Variable row; OPC is a boolean flag stored with a FALSE default, and Description is
    /// explicitly marked CanBeNull.
    /// </summary>
    [Table(Name = "profinet_variables")]
    public class ProfiNetVariableEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        /// <summary>
        /// DataType and IOType are free text of up to 50 characters; the mapping places no check on
        /// which values are allowed.
        /// </summary>
        [Column(Name = "data_type", DbType = "VARCHAR(50) NOT NULL")]
        public string DataType { get; set; }

        [Column(Name = "io_type", DbType = "VARCHAR(50) NOT NULL")]
        public string IOType { get; set; }

        [Column(Name = "size", DbType = "INTEGER DEFAULT 0")]
        public int Size { get; set; }

        [Column(Name = "opc", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool OPC { get; set; }

        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }

        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }
    }

    /// <summary>
    /// Interface submodule row, carrying both a TGSDId of up to 50 characters and a longer GSDId of
    /// up to 200.
    /// </summary>
    [Table(Name = "profinet_interface_sub_modules")]
    public class ProfiNetInterfaceSubModuleEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "t_gsd_id", DbType = "VARCHAR(50) NOT NULL")]
        public string TGSDId { get; set; }

        [Column(Name = "gsd_id", DbType = "VARCHAR(200) NOT NULL")]
        public string GSDId { get; set; }

        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        /// <summary>
        /// SendClock, UpdateTimeMode and UpdateTimeValue are all stored as text with the text
        /// defaults '2', 'Manual' and '3', so any numeric use needs parsing by the reader.
        /// </summary>
        [Column(Name = "send_clock", DbType = "VARCHAR(50) NOT NULL DEFAULT '2'")]
        public string SendClock { get; set; }

        [Column(Name = "update_time_mode", DbType = "VARCHAR(50) NOT NULL DEFAULT 'Manual'")]
        public string UpdateTimeMode { get; set; }

        [Column(Name = "update_time_value", DbType = "VARCHAR(50) NOT NULL DEFAULT '3'")]
        public string UpdateTimeValue { get; set; }

        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }

        /// <summary>
        /// Description is NOT NULL here, so an empty string rather than null must be written when
        /// there is no text.
        /// </summary>
        [Column(Name = "description", DbType = "VARCHAR(200) NOT NULL")]
        public string Description { get; set; }
    }

    /// <summary>
    /// Argument row that places a Value at a ByteOffset and BitOffset within its parent, both
    /// offsets defaulting to 0.
    /// </summary>
    [Table(Name = "profinet_arguments")]
    public class ProfiNetArgumentEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "t_gsd_id", DbType = "VARCHAR(50) NOT NULL")]
        public string TGSDId { get; set; }

        [Column(Name = "byte_offset", DbType = "INTEGER DEFAULT 0")]
        public int ByteOffset { get; set; }

        [Column(Name = "bit_offset", DbType = "INTEGER DEFAULT 0")]
        public int BitOffset { get; set; }

        /// <summary>
        /// Value is marked CanBeNull, so readers must handle a row whose value is missing.
        /// </summary>
        [Column(Name = "value", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string Value { get; set; }
    }

    /// <summary>
    /// Argument group row pairing a TGSDId with an integer GSDIndex, which defaults to 0.
    /// </summary>
    [Table(Name = "profinet_argument_groups")]
    public class ProfiNetArgumentGroupEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "t_gsd_id", DbType = "VARCHAR(50) NOT NULL")]
        public string TGSDId { get; set; }

        [Column(Name = "gsd_index", DbType = "INTEGER DEFAULT 0")]
        public int GSDIndex { get; set; }
    }

    /// <summary>
    /// Module row; IsFixed is a boolean with a FALSE default, and Description is NOT NULL, so it
    /// needs at least an empty string.
    /// </summary>
    [Table(Name = "profinet_modules")]
    public class ProfiNetModuleEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "t_gsd_id", DbType = "VARCHAR(50) NOT NULL")]
        public string TGSDId { get; set; }

        [Column(Name = "gsd_id", DbType = "VARCHAR(200) NOT NULL")]
        public string GSDId { get; set; }

        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        [Column(Name = "is_fixed", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool IsFixed { get; set; }

        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }
        [Column(Name = "description", DbType = "VARCHAR(200) NOT NULL")]
        public string Description { get; set; }
    }

    /// <summary>
    /// Port submodule row; its gsd_id is limited to 50 characters, where the module and interface
    /// submodule rows allow 200.
    /// </summary>
    [Table(Name = "profinet_port_sub_modules")]
    public class ProfiNetPortSubModuleEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "t_gsd_id", DbType = "VARCHAR(50) NOT NULL")]
        public string TGSDId { get; set; }

        [Column(Name = "gsd_id", DbType = "VARCHAR(50) NOT NULL")]
        public string GSDId { get; set; }

        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        /// <summary>
        /// MAUType may be null, while TransmissionRate is NOT NULL with the text default
        /// 'Automatic'.
        /// </summary>
        [Column(Name = "mau_type", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string MAUType { get; set; }

        [Column(Name = "transmission_rate", DbType = "VARCHAR(50) NOT NULL DEFAULT 'Automatic'")]
        public string TransmissionRate { get; set; }

        [Column(Name = "monitor", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool Monitor { get; set; }

        /// <summary>
        /// The column default is TRUE, but a newly constructed entity object starts at false as
        /// every C# bool does, so code that wants autonegotiation on must set it.
        /// </summary>
        [Column(Name = "enable_autonegotiation", DbType = "BOOLEAN DEFAULT TRUE")]
        public bool EnableAutonegotiation { get; set; }

        [Column(Name = "is_virtual", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool IsVirtual { get; set; }

        [Column(Name = "is_fixed", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool IsFixed { get; set; }

        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }

        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }
    }

    /// <summary>
    /// Slave device row tied to a FileId, carrying the GSD identifiers and the PNId and PNName
    /// pair, all NOT NULL.
    /// </summary>
    [Table(Name = "profinet_slave_devices")]
    public class ProfiNetSlaveDeviceEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "file_id", DbType = "VARCHAR(50) NOT NULL")]
        public string FileId { get; set; }

        [Column(Name = "gsd_id", DbType = "VARCHAR(200) NOT NULL")]
        public string GSDId { get; set; }

        [Column(Name = "t_gsd_id", DbType = "VARCHAR(50) NOT NULL")]
        public string TGSDId { get; set; }

        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        [Column(Name = "pn_id", DbType = "VARCHAR(50) NOT NULL")]
        public string PNId { get; set; }

        [Column(Name = "pn_name", DbType = "VARCHAR(50) NOT NULL")]
        public string PNName { get; set; }

        [Column(Name = "description", DbType = "VARCHAR(200) NOT NULL")]
        public string Description { get; set; }
    }

    /// <summary>
    /// Slave Ethernet port row; IPAddress and SubNetMask are both nullable text, so a port row can
    /// exist without an address.
    /// </summary>
    [Table(Name = "profinet_slave_eth_ports")]
    public class ProfiNetSlaveETHPortEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "ip_address", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string IPAddress { get; set; }

        [Column(Name = "sub_net_mask", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string SubNetMask { get; set; }
    }

    /// <summary>
    /// Slave interface row; PNName has the text default 'PN-IO', and Description is NOT NULL.
    /// </summary>
    [Table(Name = "profinet_slave_interfaces")]
    public class ProfiNetSlaveInterfaceEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "pn_id", DbType = "VARCHAR(50) NOT NULL")]
        public string PNId { get; set; }

        [Column(Name = "pn_name", DbType = "VARCHAR(50) NOT NULL DEFAULT 'PN-IO'")]
        public string PNName { get; set; }

        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        [Column(Name = "description", DbType = "VARCHAR(200) NOT NULL")]
        public string Description { get; set; }
    }

    /// <summary>
    /// Submodule row with IsVirtual and IsFixed flags, both FALSE by default, and a nullable
    /// Description.
    /// </summary>
    [Table(Name = "profinet_sub_modules")]
    public class ProfiNetSubModuleEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "t_gsd_id", DbType = "VARCHAR(50) NOT NULL")]
        public string TGSDId { get; set; }

        [Column(Name = "gsd_id", DbType = "VARCHAR(50) NOT NULL")]
        public string GSDId { get; set; }

        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        [Column(Name = "is_virtual", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool IsVirtual { get; set; }

        [Column(Name = "is_fixed", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool IsFixed { get; set; }

        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }

        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }
    }

    /// <summary>
    /// System submodule hub row; besides the columns it shares with ProfiNetSubModuleHubEntity it
    /// holds three boolean options, each FALSE by default.
    /// </summary>
    [Table(Name = "profinet_system_sub_module_hubs")]
    public class ProfiNetSystemSubModuleHubEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "file_id", DbType = "VARCHAR(50) NOT NULL")]
        public string FileId { get; set; }

        [Column(Name = "gsd_id", DbType = "VARCHAR(200) NOT NULL")]
        public string GSDId { get; set; }

        [Column(Name = "t_gsd_id", DbType = "VARCHAR(50) NOT NULL")]
        public string TGSDId { get; set; }

        [Column(Name = "prioritized_startup", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool PrioritizedStartup { get; set; }

        /// <summary>
        /// Column and property spell this mode differently, use_iecv2_2lldp_mode against
        /// UseIECV22LLDPMode, so raw SQL against the table must use the column name.
        /// </summary>
        [Column(Name = "use_iecv2_2lldp_mode", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool UseIECV22LLDPMode { get; set; }

        [Column(Name = "optional_io_device", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool OptionalIODevice { get; set; }

        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }
    }

    /// <summary>
    /// Submodule hub row with the same FileId, GSDId, TGSDId, Name and Description columns as the
    /// system hub, without its boolean options.
    /// </summary>
    [Table(Name = "profinet_sub_module_hubs")]
    public class ProfiNetSubModuleHubEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "file_id", DbType = "VARCHAR(50) NOT NULL")]
        public string FileId { get; set; }

        [Column(Name = "gsd_id", DbType = "VARCHAR(200) NOT NULL")]
        public string GSDId { get; set; }

        [Column(Name = "t_gsd_id", DbType = "VARCHAR(50) NOT NULL")]
        public string TGSDId { get; set; }

        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }
    }

    /// <summary>
    /// CPU view with no Table or Column attributes, so it is not a mapped table; every field is
    /// text, including IPAddress, SubNetMask and Gateway.
    /// </summary>
    public class ProfiNetCPUViewEntity
    {
        public string Id { get; set; }
        public string DeviceType { get; set; }
        public string PNName { get; set; }
        public string SyncNetCardAddr { get; set; }
        public string IPAddress { get; set; }
        public string SubNetMask { get; set; }
        public string Gateway { get; set; }
    }

    /// <summary>
    /// ETH port view; it holds the CPU view's name and address fields except DeviceType, and adds
    /// ParentId.
    /// </summary>
    public class ProfiNetCPUETHPortViewEntity
    {
        public string Id { get; set; }
        public string ParentId { get; set; }
        public string SyncNetCardAddr { get; set; }
        public string IPAddress { get; set; }
        public string SubNetMask { get; set; }
        public string Gateway { get; set; }
        public string PNName { get; set; }
    }

    /// <summary>
    /// Interface submodule view: the fields of ProfiNetInterfaceSubModuleEntity plus PositionId and
    /// PositionName, which no mapped class in this file stores.
    /// </summary>
    public class ProfiNetInterfaceSubModuleViewEntity
    {
        public string Id { get; set; }
        public string ParentId { get; set; }
        public string TGSDId { get; set; }
        public string GSDId { get; set; }
        public string Name { get; set; }
        public string SendClock { get; set; }
        public string UpdateTimeMode { get; set; }
        public string UpdateTimeValue { get; set; }
        public string PositionId { get; set; }
        public string PositionName { get; set; }
        public int OrderNumber { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// Module view: the fields of ProfiNetModuleEntity plus PositionId and PositionName.
    /// </summary>
    public class ProfiNetModuleViewEntity
    {
        public string Id { get; set; }
        public string ParentId { get; set; }
        public string TGSDId { get; set; }
        public string GSDId { get; set; }
        public string Name { get; set; }
        public bool IsFixed { get; set; }
        public string PositionId { get; set; }
        public string PositionName { get; set; }
        public int OrderNumber { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// Port submodule view, mirroring ProfiNetPortSubModuleEntity field for field and adding the
    /// two position fields.
    /// </summary>
    public class ProfiNetPortSubModuleViewEntity
    {
        public string Id { get; set; }
        public string ParentId { get; set; }
        public string TGSDId { get; set; }
        public string GSDId { get; set; }
        public string Name { get; set; }
        public string MAUType { get; set; }
        public string TransmissionRate { get; set; }
        public bool Monitor { get; set; }
        public bool EnableAutonegotiation { get; set; }
        public bool IsVirtual { get; set; }
        public bool IsFixed { get; set; }
        public string PositionId { get; set; }
        public string PositionName { get; set; }
        public int OrderNumber { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// Slave device view; it adds FileName next to FileId, the two position fields, and IPAddress
    /// and SubNetMask, which the mapped device row lacks but ProfiNetSlaveETHPortEntity holds.
    /// </summary>
    public class ProfiNetSlaveDeviceViewEntity
    {
        public string Id { get; set; }
        public string ParentId { get; set; }
        public string FileId { get; set; }
        public string FileName { get; set; }
        public string GSDId { get; set; }
        public string TGSDId { get; set; }
        public string Name { get; set; }
        public string PNId { get; set; }
        public string PNName { get; set; }
        public string PositionId { get; set; }
        public string PositionName { get; set; }
        public string IPAddress { get; set; }
        public string SubNetMask { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// Slave ETH port view; beyond the port row's Id, ParentId and address fields it adds PNName
    /// and the position pair.
    /// </summary>
    public class ProfiNetSlaveETHPortViewEntity
    {
        public string Id { get; set; }
        public string ParentId { get; set; }
        public string IPAddress { get; set; }
        public string SubNetMask { get; set; }
        public string PNName { get; set; }
        public string PositionId { get; set; }
        public string PositionName { get; set; }
    }

    /// <summary>
    /// Submodule view: the fields of ProfiNetSubModuleEntity plus PositionId and PositionName.
    /// </summary>
    public class ProfiNetSubModuleViewEntity
    {
        public string Id { get; set; }
        public string ParentId { get; set; }
        public string TGSDId { get; set; }
        public string GSDId { get; set; }
        public string Name { get; set; }
        public bool IsVirtual { get; set; }
        public bool IsFixed { get; set; }
        public string PositionId { get; set; }
        public string PositionName { get; set; }
        public int OrderNumber { get; set; }
        public string Description { get; set; }
    }
}
