-- The P500 project template (P500DataSourceFactoryImpl installs it as <ResourcePath>\Sytavik\P500\1\P500.db):
-- the project row and the tables of the P500 parts' entities, then the shared tables of the common parts it scans, read
-- from the files those parts ship.
CREATE TABLE project (
    id VARCHAR(50) PRIMARY KEY,
    company VARCHAR(50) NOT NULL DEFAULT 'Sytavik',
    name VARCHAR(50) NOT NULL DEFAULT 'P500',
    version VARCHAR(50) NOT NULL DEFAULT 'v1.0',
    splitter_distance INTEGER DEFAULT 200,
    is_simulation BOOLEAN DEFAULT FALSE,
    description VARCHAR(200)
);
-- 064_PelmeDorP500/src/Entity/CANPortEntity.cs
CREATE TABLE can_ports (
    id VARCHAR(50) NOT NULL PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    name VARCHAR(50) NOT NULL,
    port_type VARCHAR(50) NOT NULL,
    port_type_name VARCHAR(50) NOT NULL,
    path VARCHAR(50) NOT NULL,
    enable BOOLEAN DEFAULT FALSE,
    order_number INTEGER DEFAULT 0,
    description VARCHAR(200)
);
-- 064_PelmeDorP500/src/Entity/COMPortEntity.cs
CREATE TABLE com_ports (
    id VARCHAR(50) NOT NULL PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    name VARCHAR(50) NOT NULL,
    port_type VARCHAR(50) NOT NULL,
    port_type_name VARCHAR(50) NOT NULL,
    path VARCHAR(50) NOT NULL,
    baudrate VARCHAR(50) NOT NULL,
    databit VARCHAR(50) NOT NULL,
    checkbit VARCHAR(50) NOT NULL,
    stopbit VARCHAR(50) NOT NULL,
    brand VARCHAR(50),
    device_type VARCHAR(50),
    master_id VARCHAR(50) NOT NULL DEFAULT '0',
    enable BOOLEAN DEFAULT FALSE,
    order_number INTEGER DEFAULT 0,
    description VARCHAR(200)
);
-- 064_PelmeDorP500/src/Entity/CPUEntity.cs
CREATE TABLE cpus (
    id VARCHAR(50) PRIMARY KEY,
    name VARCHAR(50) NOT NULL,
    category VARCHAR(50) NOT NULL,
    device_type VARCHAR(50) NOT NULL,
    opc_ua_enable BOOLEAN DEFAULT FALSE,
    opc_ua_port VARCHAR(50) NOT NULL,
    ip_address VARCHAR(50),
    description VARCHAR(200)
);
-- 064_PelmeDorP500/src/Entity/ETHPortEntity.cs
CREATE TABLE eth_ports (
    id VARCHAR(50) NOT NULL PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    name VARCHAR(50) NOT NULL,
    port_type VARCHAR(50) NOT NULL,
    port_type_name VARCHAR(50) NOT NULL,
    path VARCHAR(50) NOT NULL,
    ip_address VARCHAR(50),
    is_checked BOOLEAN DEFAULT FALSE,
    time VARCHAR(50),
    intvl VARCHAR(50),
    probes VARCHAR(50),
    enable BOOLEAN DEFAULT FALSE,
    order_number INTEGER DEFAULT 0,
    description VARCHAR(200)
);
-- 064_PelmeDorP500/src/Entity/SlaveCOMProtocolEntity.cs
CREATE TABLE slave_com_protocols (
    id VARCHAR(50) PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    data_id VARCHAR(50) NOT NULL,
    name VARCHAR(50) NOT NULL,
    port_type VARCHAR(50) NOT NULL,
    port_type_name VARCHAR(50) NOT NULL,
    path VARCHAR(50) NOT NULL,
    baudrate VARCHAR(50) NOT NULL,
    databit VARCHAR(50),
    checkbit VARCHAR(50),
    stopbit VARCHAR(50),
    timeout VARCHAR(50) NOT NULL,
    enable BOOLEAN DEFAULT TRUE,
    order_number INTEGER DEFAULT 0
);
-- 064_PelmeDorP500/src/Entity/SlaveDeviceEntity.cs
CREATE TABLE slave_devices (
    id VARCHAR(50) PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    name VARCHAR(50) NOT NULL,
    category VARCHAR(50) NOT NULL,
    device_type VARCHAR(50) NOT NULL,
    device_type_name VARCHAR(50) NOT NULL,
    protocol VARCHAR(50) NOT NULL,
    tcp_interval INTEGER DEFAULT 10,
    tcp_timeout INTEGER DEFAULT 1000,
    ip_address VARCHAR(50),
    ip_address2 VARCHAR(50),
    tcp_port VARCHAR(50) DEFAULT 502,
    com_port_id VARCHAR(50),
    rtu_interval INTEGER DEFAULT 10,
    rtu_timeout INTEGER DEFAULT 1000,
    baudrate VARCHAR(50),
    databit VARCHAR(50),
    checkbit VARCHAR(50),
    stopbit VARCHAR(50),
    status INTEGER DEFAULT 0,
    order_number INTEGER DEFAULT 0,
    description VARCHAR(200)
);
-- 065_PelmeDorP500/src/Entity/ChannelEntity.cs
CREATE TABLE channels (
    id VARCHAR(50) NOT NULL PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    name VARCHAR(50) NOT NULL,
    signal_type VARCHAR(10) NOT NULL,
    io_type VARCHAR(10) NOT NULL,
    data_type VARCHAR(50) NOT NULL,
    channel_type VARCHAR(50) NOT NULL DEFAULT 0,
    opc BOOLEAN DEFAULT FALSE,
    order_number INTEGER DEFAULT 0,
    description VARCHAR(200)
);
-- 065_PelmeDorP500/src/Entity/ChannelGroupEntity.cs
CREATE TABLE channel_groups (
    id VARCHAR(50) PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    name VARCHAR(50) NOT NULL,
    category VARCHAR(50) NOT NULL,
    module_type VARCHAR(50) NOT NULL,
    module_type_name VARCHAR(50) NOT NULL,
    do_count INTEGER DEFAULT 0,
    di_count INTEGER DEFAULT 0,
    ao_count INTEGER DEFAULT 0,
    ai_count INTEGER DEFAULT 0,
    order_number INTEGER DEFAULT 0,
    description VARCHAR(200)
);
-- 065_PelmeDorP500/src/Entity/ChannelVariableEntity.cs
CREATE TABLE channel_variables (
    id VARCHAR(50) PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    tab_name VARCHAR(50) NOT NULL,
    pre_name VARCHAR(50) NOT NULL,
    name VARCHAR(50) NOT NULL,
    data_type VARCHAR(50) NOT NULL,
    opc BOOLEAN DEFAULT FALSE,
    order_number INTEGER DEFAULT 0,
    description VARCHAR(200)
);
-- 065_PelmeDorP500/src/Entity/LOCEntity.cs
CREATE TABLE locs (
    id VARCHAR(50) NOT NULL PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    name VARCHAR(50) NOT NULL,
    loc_type VARCHAR(50) NOT NULL,
    loc_type_name VARCHAR(50) NOT NULL,
    protocol VARCHAR(50) NOT NULL,
    argument VARCHAR(200),
    is_extend BOOLEAN DEFAULT FALSE,
    do_count INTEGER DEFAULT 0,
    di_count INTEGER DEFAULT 0,
    ao_count INTEGER DEFAULT 0,
    ai_count INTEGER DEFAULT 0,
    order_number INTEGER DEFAULT 0,
    description VARCHAR(200)
);
-- 065_PelmeDorP500/src/Entity/LOCHubEntity.cs
CREATE TABLE loc_hubs (
    id VARCHAR(50) NOT NULL PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    name VARCHAR(50),
    description VARCHAR(200)
);
-- 041_PelmeDorP500/src/Entity/ModbusRTUDeviceEntity.cs
CREATE TABLE plc_modbus_rtu_devices (
    id VARCHAR(50) PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    name VARCHAR(50) NOT NULL,
    brand VARCHAR(50) NOT NULL,
    device_type VARCHAR(50) NOT NULL,
    slave_id VARCHAR(50) NOT NULL DEFAULT '0',
    timeout VARCHAR(50) NOT NULL DEFAULT '0',
    interval VARCHAR(50) NOT NULL DEFAULT '0',
    scan_rate VARCHAR(50) NOT NULL DEFAULT '0',
    changed BOOLEAN DEFAULT FALSE,
    createtime VARCHAR(50) NOT NULL,
    order_number INTEGER DEFAULT 0,
    description VARCHAR(200)
);
.read ../076_PelmeDorCommon/Data/Schema/MQTT.sql
.read ../028_PelmeDorCommon/Data/Schema/MQTTDefault.sql
.read ../019_PelmeDorCommon/Data/Schema/MQTTOneNet.sql
.read ../067_PelmeDorCommon/Data/Schema/MQTTAzure.sql
.read ../004_PelmeDorCommon/Data/Schema/MQTTZallanex.sql
.read ../054_PelmeDorCommon/Data/Schema/MQTTSytavik.sql
.read ../079_PelmeDorCommon/Data/Schema/MQTTAliyun.sql
.read ../027_PelmeDorCommonTRSM/Data/Schema/TRSM.sql
.read ../087_PelmeDorCommonCALVOMEX/Data/Schema/CALVOMEX.TMMM.sql
.read ../014_PelmeDorCommon/Data/Schema/MBS.sql
.read ../084_PelmeDorCommon/Data/Schema/ModBus.sql
.read ../024_PelmeDorCommon/Data/Schema/PLC.sql
