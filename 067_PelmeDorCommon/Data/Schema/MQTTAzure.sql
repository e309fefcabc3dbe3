-- The Azure MQTT module's tables, for the controller plug-ins' template databases: from the entities' [Table]/[Column] attributes.
-- AzureMQTTProtocolEntity (Entity/AzureMQTTProtocolEntity.cs)
CREATE TABLE azure_mqtt_protocols (
    id VARCHAR(50) NOT NULL PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    keep_alive INTEGER DEFAULT 10,
    up_data_min_timeout INTEGER DEFAULT 1,
    up_data_max_timeout INTEGER DEFAULT 600,
    connection_string VARCHAR(200) NOT NULL
);
