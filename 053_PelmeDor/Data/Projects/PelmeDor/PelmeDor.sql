-- Template of the add-in's database (PelmeDor.db), from the entities' [Table]/[Column] attributes:
-- 053 PelmeDor.Entity.ProjectEntity and 021 TorvoLin.Entity.LanguageEntity.
CREATE TABLE project (
    id VARCHAR(50) PRIMARY KEY,
    company VARCHAR(50) NOT NULL DEFAULT 'Sytavik',
    name VARCHAR(50) NOT NULL DEFAULT 'PelmeDor',
    version VARCHAR(50) NOT NULL DEFAULT 'v0.2',
    description VARCHAR(200)
);
CREATE TABLE languages (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    language VARCHAR(50) NOT NULL,
    name VARCHAR(500) NOT NULL,
    value VARCHAR(1000) NOT NULL
);
