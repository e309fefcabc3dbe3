-- The MBS module's tables, for the controller plug-ins' template databases: from the entities' [Table]/[Column] attributes.
-- MBSEntity (Entity/MBSEntity.cs)
CREATE TABLE mbs (
    id VARCHAR(50) PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    enable BOOLEAN DEFAULT FALSE,
    global_name VARCHAR(50) NOT NULL,
    global_description VARCHAR(200) NOT NULL
);
-- MBSPropertyEntity (Entity/MBSPropertyEntity.cs)
CREATE TABLE mbs_properties (
    id VARCHAR(50) PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    byte16_order VARCHAR(50) NOT NULL,
    byte32_order VARCHAR(50) NOT NULL,
    byte64_order VARCHAR(50) NOT NULL,
    string_order VARCHAR(50) NOT NULL,
    string_encode VARCHAR(50) NOT NULL
);
-- MBSProtocolEntity (Entity/MBSProtocolEntity.cs)
CREATE TABLE mbs_protocols (
    id VARCHAR(50) PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    position VARCHAR(50) NOT NULL,
    delay_time INTEGER DEFAULT 0,
    timeout INTEGER DEFAULT 1000,
    protocol VARCHAR(50) NOT NULL
);
-- MBSRTUProtocolEntity (Entity/MBSRTUProtocolEntity.cs)
CREATE TABLE mbs_rtu_protocols (
    id VARCHAR(50) PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    baudrate VARCHAR(50),
    databit VARCHAR(50),
    checkbit VARCHAR(50),
    stopbit VARCHAR(50)
);
-- MBSRTUReferenceEntity (Entity/MBSRTUReferenceEntity.cs)
CREATE TABLE mbs_rtu_references (
    id VARCHAR(50) PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    data_id VARCHAR(50)
);
-- MBSTCPProtocolEntity (Entity/MBSTCPProtocolEntity.cs)
CREATE TABLE mbs_tcp_protocols (
    id VARCHAR(50) PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    port VARCHAR(50) NOT NULL
);
-- MBSVariableEntity (Entity/MBSVariableEntity.cs)
CREATE TABLE mbs_variables (
    id VARCHAR(50) PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    name VARCHAR(50) NOT NULL,
    data_type VARCHAR(50) NOT NULL,
    io_type VARCHAR(50) NOT NULL,
    address VARCHAR(50) NOT NULL,
    addr_offset INTEGER DEFAULT 0,
    bit_offset INTEGER DEFAULT 0,
    opc BOOLEAN DEFAULT FALSE,
    order_number INTEGER DEFAULT 0,
    description VARCHAR(200)
);
