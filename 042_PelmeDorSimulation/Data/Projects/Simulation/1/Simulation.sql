CREATE TABLE project (
    id VARCHAR(50) PRIMARY KEY,
    company VARCHAR(50) NOT NULL DEFAULT 'Sytavik',
    name VARCHAR(50) NOT NULL DEFAULT 'Simulation',
    version VARCHAR(50) NOT NULL DEFAULT 'v1.0',
    splitter_distance INTEGER DEFAULT 200,
    description VARCHAR(200)
);
CREATE TABLE simulator (
    id VARCHAR(50) PRIMARY KEY,
    name VARCHAR(50) NOT NULL,
    category VARCHAR(50) NOT NULL,
    description VARCHAR(200)
);
