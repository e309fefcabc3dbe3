-- The Sytavik MQTT module's tables, for the controller plug-ins' template databases: from the entities' [Table]/[Column] attributes.
-- SytavikMQTTPUBTopicEntity (Entity/SytavikMQTTPUBTopicEntity.cs)
CREATE TABLE sytavik_mqtt_pub_topics (
    id VARCHAR(50) NOT NULL PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    name VARCHAR(50) NOT NULL,
    prefix VARCHAR(200),
    order_number INTEGER DEFAULT 0,
    description VARCHAR(200) NOT NULL
);
-- SytavikMQTTProtocolEntity (Entity/SytavikMQTTProtocolEntity.cs)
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
-- SytavikMQTTSUBTopicEntity (Entity/SytavikMQTTSUBTopicEntity.cs)
CREATE TABLE sytavik_mqtt_sub_topics (
    id VARCHAR(50) NOT NULL PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    prefix VARCHAR(200),
    order_number INTEGER DEFAULT 0
);
-- SytavikMQTTSystemTopicEntity (Entity/SytavikMQTTSystemTopicEntity.cs)
CREATE TABLE sytavik_mqtt_system_topics (
    id VARCHAR(50) NOT NULL PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    name VARCHAR(50) NOT NULL,
    prefix VARCHAR(200),
    order_number INTEGER DEFAULT 0,
    description VARCHAR(200) NOT NULL
);
-- SytavikMQTTSystemVariableEntity (Entity/SytavikMQTTSystemVariableEntity.cs)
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
-- SytavikMQTTVariableEntity (Entity/SytavikMQTTVariableEntity.cs)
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
