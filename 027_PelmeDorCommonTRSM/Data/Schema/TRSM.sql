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
