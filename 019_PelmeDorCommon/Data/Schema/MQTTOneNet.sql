-- The OneNet MQTT module's tables, for the controller plug-ins' template databases: from the entities' [Table]/[Column] attributes.
-- OneNetMQTTProtocolEntity (Entity/OneNetMQTTProtocolEntity.cs)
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
