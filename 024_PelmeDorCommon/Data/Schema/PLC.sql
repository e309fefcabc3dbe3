-- The PLC module's tables, for the controller plug-ins' template databases: from the entities' [Table]/[Column] attributes.
-- PLCDeviceEntity (Entity/PLCDeviceEntity.cs)
CREATE TABLE plc_devices (
    id VARCHAR(50) PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    name VARCHAR(50) NOT NULL,
    brand VARCHAR(50) NOT NULL,
    device_type VARCHAR(50) NOT NULL,
    slave_id VARCAHR(50) NOT NULL DEFAULT '0',
    timeout VARCHAR(50) NOT NULL DEFAULT '0',
    createtime VARCHAR(50) NOT NULL,
    order_number INTEGER DEFAULT 0,
    description VARCHAR(200)
);
-- PLCStorageAreaEntity (Entity/PLCStorageAreaEntity.cs)
CREATE TABLE plc_storage_areas (
    id VARCHAR(50) NOT NULL PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    name VARCHAR(50) NOT NULL,
    order_number INTEGER DEFAULT 0
);
-- PLCVariableEntity (Entity/PLCVariableEntity.cs)
CREATE TABLE plc_variables (
    id VARCHAR(50) NOT NULL PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    name VARCHAR(50) NOT NULL,
    data_type VARCHAR(20) NOT NULL,
    io_type VARCHAR(20) NOT NULL,
    opc BOOLEAN DEFAULT FALSE,
    plc_address VARCHAR(50) NOT NULL,
    storage_area VARCHAR(10) NOT NULL,
    size_prefix VARCHAR(10),
    addr_offset INTEGER DEFAULT 0,
    bit_offset INTEGER DEFAULT 0,
    order_number INTEGER DEFAULT 0,
    description VARCHAR(200)
);
-- PLCVariableGroupEntity (Entity/PLCVariableGroupEntity.cs)
CREATE TABLE plc_variable_groups (
    id VARCHAR(50) NOT NULL PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    storage_area VARCAHR(10) NOT NULL,
    addr_offset INTEGER DEFAULT 0,
    order_number INTEGER DEFAULT 0,
    description VARCAHR(200)
);
-- PLCVariableGroupRelationEntity (Entity/PLCVariableGroupRelationEntity.cs)
CREATE TABLE plc_variable_group_relations (
    id VARCHAR(50) NOT NULL PRIMARY KEY,
    group_id VARCHAR(50) NOT NULL,
    variable_id VARCHAR(50) NOT NULL
);
