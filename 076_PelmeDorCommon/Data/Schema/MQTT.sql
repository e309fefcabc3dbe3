-- The MQTT module's tables, for the controller plug-ins' template databases: from the entities' [Table]/[Column] attributes.
-- MQTTEntity (Entity/MQTTEntity.cs)
CREATE TABLE mqtts (
    id VARCHAR(50) NOT NULL PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    mqtt_type VARCHAR(50) NOT NULL,
    name VARCHAR(50) NOT NULL
);
