-- The ModBus module's tables, for the controller plug-ins' template databases: from the entities' [Table]/[Column] attributes.
-- ModBusPropertyEntity (Entity/ModBusTable.cs)
CREATE TABLE modbus_properties (
    id VARCHAR(50) PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    byte16_order VARCHAR(50) NOT NULL,
    byte32_order VARCHAR(50) NOT NULL,
    byte64_order VARCHAR(50) NOT NULL,
    string_order VARCHAR(50) NOT NULL,
    string_encode VARCHAR(50) NOT NULL,
    write_single_coil_code VARCHAR(50) NOT NULL,
    write_single_hold_code VARCHAR(50) NOT NULL
);
-- ModBusCOMPortEntity (Entity/ModBusTable.cs)
CREATE TABLE modbus_com_ports (
    id VARCHAR(50) PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    name VARCHAR(50) NOT NULL,
    port_type VARCHAR(50) NOT NULL,
    port_type_name VARCHAR(50) NOT NULL,
    path VARCHAR(50) NOT NULL,
    baudrate VARCHAR(50) NOT NULL,
    databit VARCHAR(50) NOT NULL,
    checkbit VARCHAR(50) NOT NULL,
    stopbit VARCHAR(50) NOT NULL,
    timeout VARCHAR(50) NOT NULL,
    interval VARCHAR(50) NOT NULL,
    enable VARCHAR(50) NOT NULL,
    order_number VARCHAR(50) NOT NULL
);
-- ModBusDeviceEntity (Entity/ModBusTable.cs)
CREATE TABLE modbus_devices (
    id VARCHAR(50) PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    name VARCHAR(50) NOT NULL,
    addr_type VARCHAR(50) NOT NULL,
    changed BOOLEAN DEFAULT FALSE,
    status INTEGER DEFAULT 0,
    order_number INTEGER DEFAULT 0,
    description VARCHAR(200)
);
-- ModBusStorageAreaEntity (Entity/ModBusTable.cs)
CREATE TABLE modbus_storage_areas (
    id VARCHAR(50) PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    name VARCHAR(50) NOT NULL,
    io_type VARCHAR(5) NOT NULL,
    storage_area VARCHAR(10)
);
-- ModBusStorageAreaRelationEntity (Entity/ModBusTable.cs)
CREATE TABLE modbus_storage_area_relations (
    variable_id VARCHAR(50) PRIMARY KEY,
    area_id VARCHAR(50) NOT NULL
);
-- ModBusVariableEntity (Entity/ModBusTable.cs)
CREATE TABLE modbus_variables (
    id VARCHAR(50) PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    name VARCHAR(50) NOT NULL,
    global_variable_name VARCHAR(50),
    data_type VARCHAR(50) NOT NULL,
    io_type VARCHAR(50) NOT NULL,
    opc BOOLEAN DEFAULT FALSE,
    modbus_storage_area VARCHAR(10) NOT NULL,
    storage_area VARCHAR(5),
    addr_offset INTEGER DEFAULT 0,
    order_number INTEGER DEFAULT 0,
    description VARCHAR(50) NOT NULL
);
-- ModBusVariableGroupEntity (Entity/ModBusTable.cs)
CREATE TABLE modbus_variable_groups (
    id VARCHAR(50) PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    addr_offset INTEGER DEFAULT 0
);
-- ModBusVariableGroupRelationEntity (Entity/ModBusTable.cs)
CREATE TABLE modbus_variable_group_relations (
    variable_id VARCHAR(50) PRIMARY KEY,
    group_id VARCHAR(50) NOT NULL
);
