-- The gsd_* tables of a project database (PelmeDor.Common.GSD.Project.Dao, data source "Project").
-- A controller family's project template includes them with the sqlite3 line: .read ../006_PelmeDorCommonGSDProject/Sql/GSDProject.sql
CREATE TABLE gsd_application_relations (
  id VARCHAR(50) PRIMARY KEY,
  parent_id VARCHAR(50) NOT NULL
);
CREATE TABLE gsd_assigns (
  id VARCHAR(50) PRIMARY KEY,
  parent_id VARCHAR(50) NOT NULL,
  text_id VARCHAR(200) NOT NULL,
  content VARCHAR(200) NOT NULL,
  order_number INTEGER DEFAULT 0
);
CREATE TABLE gsd_bit_datas (
  id VARCHAR(50) PRIMARY KEY,
  parent_id VARCHAR(50) NOT NULL,
  bit_offset INTEGER DEFAULT 0,
  text_id VARCHAR(200) NOT NULL
);
CREATE TABLE gsd_categorys (
  id VARCHAR(50) PRIMARY KEY,
  parent_id VARCHAR(50) NOT NULL,
  gsd_id VARCHAR(200) NOT NULL,
  text_id VARCHAR(200) NOT NULL,
  info_text_id VARCHAR(200),
  order_number INTEGER DEFAULT 0
);
CREATE TABLE gsd_category_references (
  id VARCHAR(50) PRIMARY KEY,
  parent_id VARCHAR(50) NOT NULL,
  category VARCHAR(50),
  file_id VARCHAR(50) NOT NULL,
  gsd_id VARCHAR(200) NOT NULL
);
CREATE TABLE gsd_data_items (
  id VARCHAR(50) PRIMARY KEY,
  parent_id VARCHAR(50) NOT NULL,
  data_type VARCHAR(50) NOT NULL,
  length INTEGER DEFAULT 0,
  use_as_bits BOOLEAN DEFAULT FALSE,
  text_id VARCHAR(200) NOT NULL,
  order_number INTEGER DEFAULT 0
);
CREATE TABLE gsd_data_length_references (
  id VARCHAR(50) PRIMARY KEY,
  parent_id VARCHAR(50) NOT NULL,
  data_id VARCHAR(50) NOT NULL,
  category VARCHAR(50),
  data_type VARCHAR(50),
  length INTEGER DEFAULT 0,
  order_number INTEGER DEFAULT 0
);
CREATE TABLE gsd_device_access_point_items (
  id VARCHAR(50) PRIMARY KEY,
  parent_id VARCHAR(50) NOT NULL,
  gsd_id VARCHAR(200) NOT NULL,
  module_ident_number VARCHAR(50) NOT NULL,
  pnio_version VARCHAR(200) NOT NULL,
  physical_slots VARCHAR(200),
  dns_compatible_name VARCHAR(200) NOT NULL,
  fixed_in_slots VARCHAR(200) NOT NULL,
  order_number INTEGER DEFAULT 0
);
CREATE TABLE gsd_files (
  id VARCHAR(50) PRIMARY KEY,
  name VARCHAR(200) NOT NULL
);
CREATE TABLE gsd_file_references (
  id VARCHAR(50) PRIMARY KEY,
  file_id VARCHAR(50) NOT NULL,
  data_id VARCHAR(50) NOT NULL
);
CREATE TABLE gsd_io_config_datas (
  id VARCHAR(50) PRIMARY KEY,
  parent_id VARCHAR(50) NOT NULL,
  max_input_length INTEGER DEFAULT 0,
  max_output_length INTEGER DEFAULT 0,
  max_data_length INTEGER DEFAULT 0,
  application_length_includes_io_x_s BOOLEAN DEFAULT FALSE,
  max_application_input_length INTEGER DEFAULT 0,
  max_application_output_length INTEGER DEFAULT 0,
  max_application_data_length INTEGER DEFAULT 0
);
CREATE TABLE gsd_io_datas (
  id VARCHAR(50) PRIMARY KEY,
  parent_id VARCHAR(50) NOT NULL
);
CREATE TABLE gsd_inputs (
  id VARCHAR(50) PRIMARY KEY,
  parent_id VARCHAR(50) NOT NULL
);
CREATE TABLE gsd_interface_sub_modules (
  id VARCHAR(50) PRIMARY KEY,
  parent_id VARCHAR(50) NOT NULL,
  gsd_id VARCHAR(200) NOT NULL,
  sub_module_ident_number VARCHAR(50) NOT NULL,
  text_id VARCHAR(200),
  sub_slot_number VARCHAR(50) NOT NULL DEFAULT '32768',
  supported_protocols VARCHAR(200) NOT NULL,
  order_number INTEGER DEFAULT 0
);
CREATE TABLE gsd_languages (
  id VARCHAR(50) PRIMARY KEY,
  parent_id VARCHAR(50) NOT NULL,
  is_primary BOOLEAN DEFAULT FALSE,
  category VARCHAR(50) NOT NULL,
  order_number INTEGER DEFAULT 0
);
CREATE TABLE gsd_mau_type_items (
  id VARCHAR(50) PRIMARY KEY,
  parent_id VARCHAR(50) NOT NULL,
  gsd_value VARCAHR(50) NOT NULL,
  order_number INTEGER DEFAULT 0
);
CREATE TABLE gsd_mau_type_lists (
  id VARCHAR(50) PRIMARY KEY,
  parent_id VARCHAR(50) NOT NULL
);
CREATE TABLE gsd_menus (
  id VARCHAR(50) PRIMARY KEY,
  parent_id VARCHAR(50) NOT NULL,
  gsd_id VARCHAR(200) NOT NULL,
  name_text_id VARCHAR(200) NOT NULL,
  order_number INTEGER DEFAULT 0
);
CREATE TABLE gsd_menu_references (
  id VARCHAR(50) PRIMARY KEY,
  parent_id VARCHAR(50) NOT NULL,
  group_id VARCHAR(50) NOT NULL,
  menu_target VARCHAR(200) NOT NULL,
  order_number INTEGER DEFAULT 0
);
CREATE TABLE gsd_modules (
  id VARCHAR(50) PRIMARY KEY,
  parent_id VARCHAR(50) NOT NULL,
  gsd_id VARCHAR(200) NOT NULL,
  module_ident_number VARCHAR(50) NOT NULL,
  physical_sub_slots VARCHAR(200),
  order_number INTEGER DEFAULT 0
);
CREATE TABLE gsd_module_infos (
  id VARCHAR(50) PRIMARY KEY,
  parent_id VARCHAR(50) NOT NULL,
  category_reference VARCHAR(200),
  sub_category1_reference VARCHAR(200),
  name_text_id VARCHAR(200) NOT NULL,
  info_text_id VARCHAR(200),
  main_family VARCHAR(200),
  product_family VARCHAR(200),
  vendor_name VARCHAR(200),
  order_number VARCHAR(200),
  hardware_release VARCHAR(200),
  software_release VARCHAR(200)
);
CREATE TABLE gsd_module_references (
  id VARCHAR(50) PRIMARY KEY,
  parent_id VARCHAR(50) NOT NULL,
  file_id VARCHAR(50) NOT NULL,
  module_item_target VARCHAR(200) NOT NULL,
  allowed_in_slots VARCHAR(200),
  used_in_slots VARCHAR(200),
  fixed_in_slots VARCHAR(200),
  order_number INTEGER DEFAULT 0
);
CREATE TABLE gsd_outputs (
  id VARCHAR(50) PRIMARY KEY,
  parent_id VARCHAR(50) NOT NULL
);
CREATE TABLE gsd_parameter_record_data_items (
  id VARCHAR(50) PRIMARY KEY,
  parent_id VARCHAR(50) NOT NULL,
  gsd_index INTEGER DEFAULT 0,
  length INTEGER DEFAULT 0,
  name_text_id VARCHAR(200) NOT NULL
);
CREATE TABLE gsd_parameter_references (
  id VARCHAR(50) PRIMARY KEY,
  parent_id VARCHAR(50) NOT NULL,
  group_id VARCHAR(50) NOT NULL,
  parameter_target VARCHAR(200) NOT NULL,
  order_number INTEGER DEFAULT 0
);
CREATE TABLE gsd_port_sub_modules (
  id VARCHAR(50) PRIMARY KEY,
  parent_id VARCHAR(50) NOT NULL,
  gsd_id VARCHAR(200) NOT NULL,
  sub_module_ident_number VARCHAR(50) NOT NULL,
  sub_slot_number VARCHAR(50),
  text_id VARCHAR(200),
  order_number INTEGER DEFAULT 0
);
CREATE TABLE gsd_project (
  id VARCHAR(50) PRIMARY KEY,
  company VARCHAR(50) NOT NULL DEFAULT 'Sytavik',
  name VARCHAR(50) NOT NULL,
  version VARCHAR(50) NOT NULL DEFAULT 'v1.0'
);
CREATE TABLE gsd_references (
  id VARCHAR(50) PRIMARY KEY,
  parent_id VARCHAR(50) NOT NULL,
  gsd_id VARCHAR(200),
  text_id VARCHAR(200) NOT NULL,
  value_item_target VARCHAR(200),
  byte_offset INTEGER DEFAULT 0,
  bit_offset INTEGER DEFAULT 0,
  bit_length INTEGER DEFAULT 1,
  length INTEGER DEFAULT 0,
  data_type VARCHAR(50) NOT NULL,
  default_value VARCHAR(200),
  allowed_values VARCHAR(200),
  changeable BOOLEAN DEFAULT TRUE,
  visible BOOLEAN DEFAULT TRUE,
  order_number INTEGER DEFAULT 0
);
CREATE TABLE gsd_sub_modules (
  id VARCHAR(50) PRIMARY KEY,
  parent_id VARCHAR(50) NOT NULL,
  gsd_id VARCHAR(200) NOT NULL,
  sub_module_ident_number VARCHAR(50) NOT NULL,
  fixed_in_sub_slots VARCHAR(200),
  order_number INTEGER DEFAULT 0
);
CREATE TABLE gsd_sub_module_references (
  id VARCHAR(50) PRIMARY KEY,
  parent_id VARCHAR(50) NOT NULL,
  file_id VARCHAR(50) NOT NULL,
  sub_module_item_target VARCHAR(200) NOT NULL,
  allowed_in_sub_slots VARCHAR(200),
  used_in_sub_slots VARCHAR(200),
  fixed_in_sub_slots VARCHAR(200),
  order_number INTEGER DEFAULT 0
);
CREATE TABLE gsd_sub_slot_items (
  id VARCHAR(50) PRIMARY KEY,
  parent_id VARCHAR(50) NOT NULL,
  sub_slot_number VARCHAR(50) NOT NULL,
  text_id VARCHAR(200) NOT NULL,
  order_number INTEGER DEFAULT 0
);
CREATE TABLE gsd_texts (
  id VARCHAR(50) PRIMARY KEY,
  parent_id VARCHAR(50) NOT NULL,
  gsd_id VARCHAR(200) NOT NULL,
  gsd_value VARCHAR(500) NOT NULL,
  order_number INTEGER DEFAULT 0
);
CREATE TABLE gsd_text_references (
  id VARCHAR(50) PRIMARY KEY,
  parent_id VARCHAR(50) NOT NULL,
  category VARCHAR(50),
  file_id VARCHAR(50) NOT NULL,
  text_id VARCHAR(200) NOT NULL
);
CREATE TABLE gsd_timing_properties (
  id VARCHAR(50) PRIMARY KEY,
  parent_id VARCHAR(50) NOT NULL,
  reduction_ratio VARCHAR(200)
);
CREATE TABLE gsd_values (
  id VARCHAR(50) PRIMARY KEY,
  parent_id VARCHAR(50) NOT NULL,
  gsd_id VARCHAR(200) NOT NULL,
  help_text_id VARCHAR(200)
);
CREATE TABLE gsd_value_references (
  id VARCHAR(50) PRIMARY KEY,
  parent_id VARCHAR(50) NOT NULL,
  file_id VARCHAR(50) NOT NULL,
  value_id VARCHAR(50) NOT NULL
);

