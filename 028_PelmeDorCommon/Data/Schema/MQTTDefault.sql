-- The default MQTT module (OneNet, Azure, Zallanex topics and variables)'s tables, for the controller plug-ins' template databases: from the entities' [Table]/[Column] attributes.
-- DefaultMQTTPUBTopicEntity (Entity/DefaultMQTTPUBTopicEntity.cs)
CREATE TABLE default_mqtt_pub_topics (
    id VARCHAR(50) NOT NULL PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    name VARCHAR(50) NOT NULL,
    url VARCHAR(200),
    qos VARCHAR(20) NOT NULL,
    order_number INTEGER DEFAULT 0,
    description VARCHAR(200) NOT NULL
);
-- DefaultMQTTSUBTopicEntity (Entity/DefaultMQTTSUBTopicEntity.cs)
CREATE TABLE default_mqtt_sub_topics (
    id VARCHAR(50) NOT NULL PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    url VARCHAR(200),
    qos VARCHAR(20) NOT NULL,
    order_number INTEGER DEFAULT 0
);
-- DefaultMQTTVariableEntity (Entity/DefaultMQTTVariableEntity.cs)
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
