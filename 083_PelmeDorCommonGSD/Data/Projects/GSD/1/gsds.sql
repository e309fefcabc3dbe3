-- The system GSD library's template database (gsds.db): the tables of the entities that PelmeDor.Common.GSD.Dao stores (src/Entity/GSD.cs).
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
CREATE TABLE gsd_device_identitys (
  id VARCHAR(50) PRIMARY KEY,
  parent_id VARCHAR(50) NOT NULL,
  vendor_id VARCHAR(50) NOT NULL,
  device_id VARCHAR(50) NOT NULL,
  info_text_id VARCHAR(200),
  vendor_name VARCHAR(200)
);
CREATE TABLE gsd_familys (
  id VARCHAR(50) PRIMARY KEY,
  parent_id VARCHAR(50) NOT NULL,
  main_family VARCHAR(50) NOT NULL,
  product_family VARCHAR(200)
);
CREATE TABLE gsd_files (
  id VARCHAR(50) PRIMARY KEY,
  name VARCHAR(200) NOT NULL
);
CREATE TABLE gsd_languages (
  id VARCHAR(50) PRIMARY KEY,
  parent_id VARCHAR(50) NOT NULL,
  is_primary BOOLEAN DEFAULT FALSE,
  category VARCHAR(50) NOT NULL,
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
CREATE TABLE gsd_project (
  id VARCHAR(50) PRIMARY KEY,
  company VARCHAR(50) NOT NULL DEFAULT 'Sytavik',
  name VARCHAR(50) NOT NULL,
  version VARCHAR(50) NOT NULL DEFAULT 'v1.0'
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

