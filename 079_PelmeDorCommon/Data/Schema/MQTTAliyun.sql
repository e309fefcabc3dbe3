-- The Aliyun MQTT module's tables, for the controller plug-ins' template databases: from the entities' [Table]/[Column] attributes.
-- AliyunMQTTProtocolEntity (Entity/AliyunMQTTProtocolEntity.cs)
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
