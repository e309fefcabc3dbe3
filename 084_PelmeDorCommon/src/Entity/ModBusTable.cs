/*
 * Maps the ModBus configuration tables to classes through System.Data.Linq Table and Column
 * attributes. It also defines three plain view classes for the rows the mapper queries return.
 * Rows link by parent_id: a properties row points to its device, and a group points to its storage
 * area. The two relation tables tie a variable to an area or to a group. The DbType text on each
 * column gives the SQL type and constraints, such as NOT NULL or a default. The view classes have
 * no attributes, and their property names equal the AS aliases in the mapper SELECTs.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.Entity {

    /// <summary>
    /// Settings rows join to a device through parent_id = modbus_devices.id.
    /// UpdatePropertyByParentId rewrites all seven settings of the rows with a given parent_id.
    /// </summary>
    [Table(Name = "modbus_properties")]
    public class ModBusPropertyEntity {

        #region Getter/Setter

        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        /// <summary>
        /// This column is not the primary key, so nothing in the mapping stops two rows from having
        /// the same parent_id. The device query would then return that device once for each such
        /// row.
        /// </summary>
        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "byte16_order", DbType = "VARCHAR(50) NOT NULL")]
        public string Byte16Order { get; set; }

        [Column(Name = "byte32_order", DbType = "VARCHAR(50) NOT NULL")]
        public string Byte32Order { get; set; }

        [Column(Name = "byte64_order", DbType = "VARCHAR(50) NOT NULL")]
        public string Byte64Order { get; set; }

        [Column(Name = "string_order", DbType = "VARCHAR(50) NOT NULL")]
        public string StringOrder { get; set; }

        [Column(Name = "string_encode", DbType = "VARCHAR(50) NOT NULL")]
        public string StringEncode { get; set; }

        [Column(Name = "write_single_coil_code", DbType = "VARCHAR(50) NOT NULL")]
        public string WriteSingleCoilCode { get; set; }

        [Column(Name = "write_single_hold_code", DbType = "VARCHAR(50) NOT NULL")]
        public string WriteSingleHoldCode { get; set; }

        #endregion
    }

    /// <summary>
    /// A serial port entry. UpdateEnableStatus changes only its enable column and finds the row by
    /// id.
    /// </summary>
    [Table(Name = "modbus_com_ports")]
    public class ModBusCOMPortEntity {

        #region Getter/Setter

        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        [Column(Name = "port_type", DbType = "VARCHAR(50) NOT NULL")]
        public string PortType { get; set; }

        [Column(Name = "port_type_name", DbType = "VARCHAR(50) NOT NULL")]
        public string PortTypeName { get; set; }

        [Column(Name = "path", DbType = "VARCHAR(50) NOT NULL")]
        public string Path { get; set; }

        /// <summary>
        /// The baud rate, data bit, check bit, stop bit, timeout and interval properties are all
        /// typed as strings here.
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

        [Column(Name = "interval", DbType = "VARCHAR(50) NOT NULL")]
        public string Interval { get; set; }

        [Column(Name = "enable", DbType = "VARCHAR(50) NOT NULL")]
        public bool Enable { get; set; }

        [Column(Name = "order_number", DbType = "VARCHAR(50) NOT NULL")]
        public int OrderNumber { get; set; }

        #endregion
    }

    /// <summary>
    /// A device row. The device list query keeps only status 1, and DeleteDevice sets 0 instead of
    /// removing the row.
    /// </summary>
    [Table(Name = "modbus_devices")]
    public class ModBusDeviceEntity {

        #region Getter/Setter

        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        [Column(Name = "addr_type", DbType = "VARCHAR(50) NOT NULL")]
        public string AddrType { get; set; }

        [Column(Name = "changed", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool Changed { get; set; }

        /// <summary>
        /// The column default and an unset int property both give 0, the value DeleteDevice writes.
        /// A new device is therefore left out of the device list until Status is set to 1.
        /// </summary>
        [Column(Name = "status", DbType = "INTEGER DEFAULT 0")]
        public int Status { get; set; }

        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }

        [Column(Name = "description", DbType = "VARCHAR(200)")]
        public string Description { get; set; }

        #endregion
    }

    /// <summary>
    /// A storage area. Its id is the parent_id of variable groups and the area_id of storage-area
    /// relations.
    /// </summary>
    [Table(Name = "modbus_storage_areas")]
    public class ModBusStorageAreaEntity {

        #region Getter/Setter

        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        [Column(Name = "io_type", DbType = "VARCHAR(5) NOT NULL")]
        public string IOType { get; set; }

        [Column(Name = "storage_area", DbType = "VARCHAR(10)", CanBeNull = true)]
        public string StorageArea { get; set; }

        #endregion
    }

    /// <summary>
    /// Links a variable to a storage area. variable_id is the primary key, so each variable can be
    /// linked to at most one area.
    /// </summary>
    [Table(Name = "modbus_storage_area_relations")]
    public class ModBusStorageAreaRelationEntity {

        #region Getter/Setter

        [Column(Name = "variable_id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string VariableId { get; set; }

        [Column(Name = "area_id", DbType = "VARCHAR(50) NOT NULL")]
        public string AreaId { get; set; }

        #endregion
    }

    /// <summary>
    /// A variable definition, read through either relation table by ModBusVariableViewMapperImpl.
    /// Its addr_offset sets the order of those reads.
    /// </summary>
    [Table(Name = "modbus_variables")]
    public class ModBusVariableEntity {

        #region Getter/Setter

        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        [Column(Name = "global_variable_name", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string GlobalVariableName { get; set; }

        [Column(Name = "data_type", DbType = "VARCHAR(50) NOT NULL")]
        public string DataType { get; set; }

        [Column(Name = "io_type", DbType = "VARCHAR(50) NOT NULL")]
        public string IOType { get; set; }

        [Column(Name = "opc", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool OPC { get; set; }

        /// <summary>
        /// ModBusStorageArea is required, while StorageArea may be null. Both are copied unchanged
        /// into the variable view.
        /// </summary>
        [Column(Name = "modbus_storage_area", DbType = "VARCHAR(10) NOT NULL")]
        public string ModBusStorageArea { get; set; }

        [Column(Name = "storage_area", DbType = "VARCHAR(5)", CanBeNull = true)]
        public string StorageArea { get; set; }

        [Column(Name = "addr_offset", DbType = "INTEGER DEFAULT 0")]
        public int AddrOffset { get; set; }

        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }

        [Column(Name = "description", DbType = "VARCHAR(50) NOT NULL")]
        public string Description { get; set; }

        #endregion
    }

    /// <summary>
    /// A group under a storage area, which parent_id names. Its addr_offset orders the group list
    /// and is copied into each member's GroupAddrOffset.
    /// </summary>
    [Table(Name = "modbus_variable_groups")]
    public class ModBusVariableGroupEntity {

        #region Getter/Setter

        [Column(Name = "id", IsPrimaryKey = true, DbType = "VARCHAR(50)")]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "addr_offset", DbType = "INTEGER DEFAULT 0")]
        public int AddrOffset { get; set; }

        #endregion
    }

    /// <summary>
    /// Links a variable to a group. With variable_id as the primary key, a variable belongs to at
    /// most one group.
    /// </summary>
    [Table(Name = "modbus_variable_group_relations")]
    public class ModBusVariableGroupRelationEntity {

        #region Getter/Setter

        [Column(Name = "variable_id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string VariableId { get; set; }

        [Column(Name = "group_id", DbType = "VARCHAR(50) NOT NULL")]
        public string GroupId { get; set; }

        #endregion
    }

    /// <summary>
    /// The row shape of SelectDeviceList: the device columns, the PLC position id and name, and the
    /// seven settings from modbus_properties. The position and settings strings are null when a
    /// join found no row.
    /// </summary>
    public class ModBusPLCDeviceViewEntity {

        #region Getter/Setter

        public string Id { get; set; }

        public string ParentId { get; set; }

        public string Name { get; set; }

        public string PositionId { get; set; }

        public string PositionName { get; set; }

        public string AddrType { get; set; }

        public bool Changed { get; set; }

        public int Status { get; set; }

        public int OrderNumber { get; set; }

        public string Description { get; set; }

        public string Byte16Order { get; set; }

        public string Byte32Order { get; set; }

        public string Byte64Order { get; set; }

        public string StringOrder { get; set; }

        public string StringEncode { get; set; }

        public string WriteSingleCoilCode { get; set; }

        public string WriteSingleHoldCode { get; set; }

        #endregion
    }

    /// <summary>
    /// The row shape of SelectGroupList. Name, IOType and StorageArea come from the storage area,
    /// while Id, ParentId and AddrOffset come from the group.
    /// </summary>
    public class ModBusVariableGroupViewEntity {

        #region Getter/Setter

        public string Id { get; set; }

        public string ParentId { get; set; }

        public string Name { get; set; }

        public string IOType { get; set; }

        public string StorageArea { get; set; }

        public int AddrOffset { get; set; }

        #endregion
    }

    /// <summary>
    /// The row shape of both variable list queries. Only the group query fills GroupAddrOffset,
    /// selecting g.addr_offset for it.
    /// </summary>
    public class ModBusVariableViewEntity {

        #region Getter/Setter

        public string Id { get; set; }

        public string ParentId { get; set; }

        public string Name { get; set; }

        public string GlobalVariableName { get; set; }

        public string DataType { get; set; }

        public string IOType { get; set; }

        public bool OPC { get; set; }

        public string ModBusStorageArea { get; set; }

        public string StorageArea { get; set; }

        public ulong GroupAddrOffset { get; set; }

        public ulong AddrOffset { get; set; }

        public int OrderNumber { get; set; }

        public string Description { get; set; }

        #endregion
    }
}
