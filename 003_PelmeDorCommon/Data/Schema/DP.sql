-- The DP module's tables, for the controller plug-ins' template databases: from the entities' [Table]/[Column] attributes.
-- DPChannelEntity (Entity/DPChannelEntity.cs)
CREATE TABLE dp_channels (
    id VARCHAR(50) PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    name VARCHAR(50) NOT NULL,
    signal_type VARCHAR(10) NOT NULL,
    io_type VARCHAR(10) NOT NULL,
    data_type VARCHAR(50) NOT NULL,
    address INTEGER DEFAULT 0,
    opc BOOLEAN DEFAULT FALSE,
    order_number INTEGER DEFAULT 0,
    description VARCHAR(200)
);
-- DPChannelGroupEntity (Entity/DPChannelGroupEntity.cs)
CREATE TABLE dp_channel_groups (
    id VARCHAR(50) PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    name VARCHAR(200) NOT NULL,
    category VARCHAR(50) NOT NULL,
    module_type VARCHAR(50) NOT NULL,
    module_type_name VARCHAR(200) NOT NULL,
    position INTEGER DEFAULT 0,
    signal_type VARCHAR(10) NOT NULL,
    io_type VARCHAR(10) NOT NULL,
    data_type VARCHAR(50) NOT NULL,
    channel_count INTEGER DEFAULT 0,
    do_count INTEGER DEFAULT 0,
    di_count INTEGER DEFAULT 0,
    ao_count INTEGER DEFAULT 0,
    ai_count INTEGER DEFAULT 0,
    input_address INTEGER DEFAULT 0,
    output_address INTEGER DEFAULT 0,
    order_number INTEGER DEFAULT 0,
    description VARCHAR(200)
);
-- DPChannelPackEntity (Entity/DPChannelPackEntity.cs)
CREATE TABLE dp_channel_packs (
    id VARCHAR(50) PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    name VARCHAR(200) NOT NULL,
    module_type VARCHAR(50) NOT NULL,
    module_type_name VARCHAR(200) NOT NULL,
    position INTEGER DEFAULT 0,
    io_type VARCHAR(10) NOT NULL,
    output_address INTEGER DEFAULT 0,
    input_address INTEGER DEFAULT 0,
    order_number INTEGER DEFAULT 0,
    description VARCHAR(200)
);
-- DPConfigEntity (Entity/DPConfigEntity.cs)
CREATE TABLE dp_configs (
    id VARCHAR(50) PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    config_template_id VARCHAR(50) NOT NULL,
    name VARCHAR(50) NOT NULL,
    device_count INTEGER DEFAULT 0
);
-- DPDeviceEntity (Entity/DPDeviceEntity.cs)
CREATE TABLE dp_devices (
    id VARCHAR(50) PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    name VARCHAR(50) NOT NULL,
    device_type VARCHAR(50) NOT NULL,
    position INTEGER DEFAULT 0,
    module_count INTEGER DEFAULT 0,
    order_number INTEGER DEFAULT 0,
    description VARCHAR(200)
);
-- DPTemplateChannelEntity (Entity/DPTemplateChannelEntity.cs)
CREATE TABLE dp_template_channels (
    id VARCHAR(50) PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    name VARCHAR(50) NOT NULL,
    signal_type VARCHAR(10) NOT NULL,
    io_type VARCHAR(10) NOT NULL,
    data_type VARCHAR(50) NOT NULL,
    address INTEGER DEFAULT 0,
    opc BOOLEAN DEFAULT FALSE,
    order_number INTEGER DEFAULT 0,
    description VARCHAR(200)
);
-- DPTemplateChannelGroupEntity (Entity/DPTemplateChannelGroupEntity.cs)
CREATE TABLE dp_template_channel_groups (
    id VARCHAR(50) PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    name VARCHAR(200) NOT NULL,
    category VARCHAR(50) NOT NULL,
    module_type VARCHAR(50) NOT NULL,
    module_type_name VARCHAR(200) NOT NULL,
    position INTEGER DEFAULT 0,
    signal_type VARCHAR(10) NOT NULL,
    io_type VARCHAR(10) NOT NULL,
    data_type VARCHAR(50) NOT NULL,
    channel_count INTEGER DEFAULT 0,
    do_count INTEGER DEFAULT 0,
    di_count INTEGER DEFAULT 0,
    ao_count INTEGER DEFAULT 0,
    ai_count INTEGER DEFAULT 0,
    input_address INTEGER DEFAULT 0,
    output_address INTEGER DEFAULT 0,
    order_number INTEGER DEFAULT 0,
    description VARCHAR(200)
);
-- DPTemplateChannelPackEntity (Entity/DPTemplateChannelPackEntity.cs)
CREATE TABLE dp_template_channel_packs (
    id VARCHAR(50) PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    name VARCHAR(200) NOT NULL,
    module_type VARCHAR(50) NOT NULL,
    module_type_name VARCHAR(200) NOT NULL,
    position INTEGER DEFAULT 0,
    io_type VARCHAR(10) NOT NULL,
    output_address INTEGER DEFAULT 0,
    input_address INTEGER DEFAULT 0,
    order_number INTEGER DEFAULT 0,
    description VARCHAR(200)
);
-- DPTemplateConfigEntity (Entity/DPTemplateConfigEntity.cs)
CREATE TABLE dp_template_configs (
    id VARCHAR(50) PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    name VARCHAR(50) NOT NULL,
    source_file_path VARCHAR(500),
    targe_file_path VARCHAR(500),
    targe_file_name VARCHAR(50),
    device_count INTEGER DEFAULT 0,
    order_number INTEGER DEFAULT 0,
    description VARCHAR(200)
);
-- DPTemplateDeviceEntity (Entity/DPTemplateDeviceEntity.cs)
CREATE TABLE dp_template_devices (
    id VARCHAR(50) PRIMARY KEY,
    parent_id VARCHAR(50) NOT NULL,
    name VARCHAR(50) NOT NULL,
    device_type VARCHAR(50) NOT NULL,
    position INTEGER DEFAULT 0,
    module_count INTEGER DEFAULT 0,
    order_number INTEGER DEFAULT 0,
    description VARCHAR(200)
);
