CREATE TABLE project (
    id VARCHAR(50) PRIMARY KEY,
    company VARCHAR(50) NOT NULL DEFAULT 'Sytavik',
    name VARCHAR(50) NOT NULL DEFAULT 'ValriNia',
    version VARCHAR(50) NOT NULL DEFAULT 'v0.1',
    description VARCHAR(200)
);
CREATE TABLE languages (
    id INTEGER PRIMARY KEY,
    language VARCHAR(50) NOT NULL,
    name VARCHAR(500) NOT NULL,
    value VARCHAR(1000) NOT NULL
);
