-- The P500 project template (P500DataSourceFactoryImpl installs it as <ResourcePath>\Sytavik\P500\1\P500.db):
-- the project row, the tables of the P500 parts' and the MQTT parts' entities, then the shared tables.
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
-- 076_PelmeDorCommon/src/Entity/MQTTEntity.cs
CREATE TABLE mqtts (
    id VARCHAR(50) NOT NULL PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    mqtt_type VARCHAR(50) NOT NULL,
    name VARCHAR(50) NOT NULL
);
-- 028_PelmeDorCommon/src/Entity/DefaultMQTTPUBTopicEntity.cs
CREATE TABLE default_mqtt_pub_topics (
    id VARCHAR(50) NOT NULL PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    name VARCHAR(50) NOT NULL,
    url VARCHAR(200),
    qos VARCHAR(20) NOT NULL,
    order_number INTEGER DEFAULT 0,
    description VARCHAR(200) NOT NULL
);
-- 028_PelmeDorCommon/src/Entity/DefaultMQTTSUBTopicEntity.cs
CREATE TABLE default_mqtt_sub_topics (
    id VARCHAR(50) NOT NULL PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    url VARCHAR(200),
    qos VARCHAR(20) NOT NULL,
    order_number INTEGER DEFAULT 0
);
-- 028_PelmeDorCommon/src/Entity/DefaultMQTTVariableEntity.cs
CREATE TABLE default_mqtt_variables (
    id VARCHAR(50) NOT NULL PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    name VARCHAR(50) NOT NULL,
    data_type VARCHAR(20) NOT NULL,
    io_type VARCHAR(20) NOT NULL,
    opc BOOLEAN DEFAULT FALSE,
    createtime VARCHAR(50) NOT NULL,
    order_number INTEGER DEFAULT 0,
    description VARCHAR(200)
);
-- 019_PelmeDorCommon/src/Entity/OneNetMQTTProtocolEntity.cs
CREATE TABLE onenet_mqtt_protocols (
    id VARCHAR(50) NOT NULL PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    keep_alive INTEGER DEFAULT 10,
    up_data_min_timeout INTEGER DEFAULT 1,
    up_data_max_timeout INTEGER DEFAULT 600,
    product_key VARCHAR(200) NOT NULL,
    device_name VARCHAR(200) NOT NULL,
    device_secret VARCHAR(200) NOT NULL,
    expire_time VARCHAR(200) NOT NULL
);
-- 067_PelmeDorCommon/src/Entity/AzureMQTTProtocolEntity.cs
CREATE TABLE azure_mqtt_protocols (
    id VARCHAR(50) NOT NULL PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    keep_alive INTEGER DEFAULT 10,
    up_data_min_timeout INTEGER DEFAULT 1,
    up_data_max_timeout INTEGER DEFAULT 600,
    connection_string VARCHAR(200) NOT NULL
);
-- 004_PelmeDorCommon/src/Entity/ZallanexMQTTProtocolEntity.cs
CREATE TABLE zallanex_mqtt_protocols (
    id VARCHAR(50) NOT NULL PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    keep_alive INTEGER DEFAULT 10,
    up_data_min_timeout INTEGER DEFAULT 1,
    up_data_max_timeout INTEGER DEFAULT 600,
    client_id VARCHAR(200) NOT NULL,
    username VARCHAR(200) NOT NULL,
    password VARCHAR(200) NOT NULL
);
-- 054_PelmeDorCommon/src/Entity/SytavikMQTTPUBTopicEntity.cs
CREATE TABLE sytavik_mqtt_pub_topics (
    id VARCHAR(50) NOT NULL PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    name VARCHAR(50) NOT NULL,
    prefix VARCHAR(200),
    order_number INTEGER DEFAULT 0,
    description VARCHAR(200) NOT NULL
);
-- 054_PelmeDorCommon/src/Entity/SytavikMQTTProtocolEntity.cs
CREATE TABLE sytavik_mqtt_protocols (
    id VARCHAR(50) PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    device_type VARCHAR(50) NOT NULL,
    address VARCHAR(50) NOT NULL,
    auto_get_address BOOLEAN DEFAULT TRUE,
    port VARCHAR(50) NOT NULL,
    device_id VARCHAR(50) NOT NULL,
    timeout INTEGER DEFAULT 30,
    keep_alive INTEGER DEFAULT 30,
    session BOOLEAN DEFAULT TRUE,
    reconnect BOOLEAN DEFAULT TRUE,
    inflight INTEGER DEFAULT 20,
    version VARCHAR(50) NOT NULL,
    user_enable BOOLEAN DEFAULT TRUE,
    user_name VARCHAR(50),
    password VARCHAR(50),
    ca_enable BOOLEAN DEFAULT FALSE,
    mut_auth BOOLEAN DEFAULT FALSE,
    protocol VARCHAR(50),
    ca_file VARCHAR(50),
    cert_file VARCHAR(50),
    key_file VARCHAR(50),
    history_topic VARCHAR(200) NOT NULL DEFAULT '/sytavik/{0}/{1}/history_data',
    single_tab_max INTEGER DEFAULT 100,
    qos VARCHAR(20) NOT NULL DEFAULT '2',
    retain BOOLEAN DEFAULT TRUE
);
-- 054_PelmeDorCommon/src/Entity/SytavikMQTTSUBTopicEntity.cs
CREATE TABLE sytavik_mqtt_sub_topics (
    id VARCHAR(50) NOT NULL PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    prefix VARCHAR(200),
    order_number INTEGER DEFAULT 0
);
-- 054_PelmeDorCommon/src/Entity/SytavikMQTTSystemTopicEntity.cs
CREATE TABLE sytavik_mqtt_system_topics (
    id VARCHAR(50) NOT NULL PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    name VARCHAR(50) NOT NULL,
    prefix VARCHAR(200),
    order_number INTEGER DEFAULT 0,
    description VARCHAR(200) NOT NULL
);
-- 054_PelmeDorCommon/src/Entity/SytavikMQTTSystemVariableEntity.cs
CREATE TABLE sytavik_mqtt_system_variables (
    id VARCHAR(50) NOT NULL PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    name VARCHAR(50) NOT NULL,
    data_type VARCHAR(20) NOT NULL,
    qos VARCHAR(20) NOT NULL,
    opc BOOLEAN DEFAULT FALSE,
    retain BOOLEAN DEFAULT TRUE,
    interval INTEGER DEFAULT 0,
    history BOOLEAN DEFAULT FALSE,
    enable BOOLEAN DEFAULT TRUE,
    order_number INTEGER DEFAULT 0,
    description VARCHAR(200)
);
-- 054_PelmeDorCommon/src/Entity/SytavikMQTTVariableEntity.cs
CREATE TABLE sytavik_mqtt_variables (
    id VARCHAR(50) NOT NULL PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    name VARCHAR(50) NOT NULL,
    data_type VARCHAR(20) NOT NULL,
    io_type VARCHAR(20) NOT NULL,
    qos VARCHAR(20) NOT NULL,
    opc BOOLEAN DEFAULT FALSE,
    retain BOOLEAN DEFAULT TRUE,
    options BOOLEAN DEFAULT TRUE,
    interval INTEGER DEFAULT 0,
    history BOOLEAN DEFAULT FALSE,
    createtime VARCHAR(50) NOT NULL,
    order_number INTEGER DEFAULT 0,
    description VARCHAR(200)
);
-- 079_PelmeDorCommon/src/Entity/AliyunMQTTProtocolEntity.cs
CREATE TABLE aliyun_mqtt_protocols (
    id VARCHAR(50) NOT NULL PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    keep_alive INTEGER DEFAULT 10,
    save_data_min_timeout INTEGER DEFAULT 10,
    save_data_max_timeout INTEGER DEFAULT 600,
    up_data_min_timeout INTEGER DEFAULT 1,
    up_data_max_timeout INTEGER DEFAULT 600,
    product_key VARCHAR(200) NOT NULL,
    device_name VARCHAR(200) NOT NULL,
    device_secret VARCHAR(200) NOT NULL,
    geolocation BOOLEAN DEFAULT FALSE
);
-- The tables of positions (033), system variables (008) and binary, JSON and text resources
-- (001, 034, 035) in a controller family's project database (the P600 template of 022 and the
-- like), as their entities declare them.
CREATE TABLE position_resources (id VARCHAR(50) PRIMARY KEY, parent_id VARCHAR(50) NOT NULL, category VARCHAR(50), name VARCHAR(30) NOT NULL, data_id VARCHAR(50), order_number INTEGER DEFAULT 0, description VARCHAR(200));
CREATE TABLE system_variable_groups (id VARCHAR(50) PRIMARY KEY, parent_id VARCHAR(50) NOT NULL, name VARCHAR(50) NOT NULL, description VARCHAR(50) NOT NULL);
CREATE TABLE system_variables (id VARCHAR(50) NOT NULL PRIMARY KEY, parent_id VARCHAR(50) NOT NULL, name VARCHAR(50) NOT NULL, data_type VARCHAR(50) NOT NULL, storage_area VARCHAR(10) NOT NULL, addr_offset INTEGER DEFAULT 0, bit_offset INTEGER DEFAULT 0, opc BOOLEAN DEFAULT FALSE, default_value VARCHAR(200), createtime VARCHAR(50) NOT NULL, order_number INTEGER DEFAULT 0, description VARCHAR(200));
CREATE TABLE system_variable_references (id VARCHAR(50) PRIMARY KEY, parent_id VARCHAR(50) NOT NULL, data_id VARCHAR(50) NOT NULL);
CREATE TABLE binary_resources (id VARCHAR(50) PRIMARY KEY, parent_id VARCHAR(50) NOT NULL, category VARCHAR(50), description VARCHAR(200));
CREATE TABLE json_resources (id VARCHAR(50) PRIMARY KEY, parent_id VARCHAR(50) NOT NULL, category VARCHAR(50), description VARCHAR(200));
CREATE TABLE text_resources (id VARCHAR(50) PRIMARY KEY, parent_id VARCHAR(50) NOT NULL, category VARCHAR(50), description VARCHAR(200));
CREATE TABLE text_references (id VARCHAR(50) PRIMARY KEY, parent_id VARCHAR(50) NOT NULL, category VARCHAR(50), name VARCHAR(200) NOT NULL, description VARCHAR(200));
-- The tables of the global variables (087) and memory maps (061, 066) in a controller family's
-- project database (the P600 template of 022 and the like), as their entities declare them.
CREATE TABLE global_groups (
  data_id VARCHAR(50) PRIMARY KEY,
  name VARCHAR(50) NOT NULL,
  category VARCHAR(50),
  description VARCHAR(200)
);
CREATE TABLE global_variables (
  data_id VARCHAR(50) PRIMARY KEY,
  variable_id INTEGER DEFAULT 0,
  name VARCHAR(50) NOT NULL,
  group_id VARCHAR(50) NOT NULL,
  group_name VARCHAR(50) NOT NULL,
  data_type VARCHAR(50) NOT NULL,
  default_value VARCHAR(50),
  storage_area VARCHAR(5) NOT NULL,
  addr_offset INTEGER DEFAULT 0,
  bit_offset INTEGER DEFAULT 0,
  opc BOOLEAN DEFAULT FALSE,
  category VARCHAR(50),
  description VARCHAR(200)
);
CREATE TABLE memory_blocks (
  id VARCHAR(50) PRIMARY KEY,
  data_id VARCHAR(50),
  parent_id VARCHAR(50),
  prev_id VARCHAR(50),
  next_id VARCHAR(50),
  first_id VARCHAR(50),
  last_id VARCHAR(50),
  block_type VARCHAR(50),
  storage_area VARCHAR(5),
  category VARCHAR(50),
  start_index INTEGER DEFAULT 0,
  min_size INTEGER DEFAULT 0,
  size INTEGER DEFAULT 0,
  used_size INTEGER DEFAULT 0,
  description VARCHAR(200)
);
CREATE TABLE memory_block_pointers (
  id VARCHAR(50) PRIMARY KEY,
  data_id VARCHAR(50),
  parent_id VARCHAR(50) NOT NULL,
  storage_area VARCHAR(20),
  pointer_type VARCHAR(50),
  order_number INTEGER DEFAULT 0,
  description VARCHAR(200)
);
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
