-- The tables of the global variables (087) and memory maps (061, 066) in a controller family's
-- project database (the P600 template of 022 and the like), as their entities declare them.
CREATE TABLE global_groups (
  data_id VARCHAR(50) PRIMARY KEY,
  name VARCHAR(50) NOT NULL,
  category VARCHAR(50),
  description VARCHAR(200)
);
CREATE TABLE global_variables (
  data_id VARCHAR(50) PRIMARY KEY,
  variable_id INTEGER DEFAULT 0,
  name VARCHAR(50) NOT NULL,
  group_id VARCHAR(50) NOT NULL,
  group_name VARCHAR(50) NOT NULL,
  data_type VARCHAR(50) NOT NULL,
  default_value VARCHAR(50),
  storage_area VARCHAR(5) NOT NULL,
  addr_offset INTEGER DEFAULT 0,
  bit_offset INTEGER DEFAULT 0,
  opc BOOLEAN DEFAULT FALSE,
  category VARCHAR(50),
  description VARCHAR(200)
);
CREATE TABLE memory_blocks (
  id VARCHAR(50) PRIMARY KEY,
  data_id VARCHAR(50),
  parent_id VARCHAR(50),
  prev_id VARCHAR(50),
  next_id VARCHAR(50),
  first_id VARCHAR(50),
  last_id VARCHAR(50),
  block_type VARCHAR(50),
  storage_area VARCHAR(5),
  category VARCHAR(50),
  start_index INTEGER DEFAULT 0,
  min_size INTEGER DEFAULT 0,
  size INTEGER DEFAULT 0,
  used_size INTEGER DEFAULT 0,
  description VARCHAR(200)
);
CREATE TABLE memory_block_pointers (
  id VARCHAR(50) PRIMARY KEY,
  data_id VARCHAR(50),
  parent_id VARCHAR(50) NOT NULL,
  storage_area VARCHAR(20),
  pointer_type VARCHAR(50),
  order_number INTEGER DEFAULT 0,
  description VARCHAR(200)
);
