-- Stands in for the SQL Server database schema (SQLite version, used by server.py).
-- Text columns use NOCASE to match SQL Server's case-insensitive collation.
CREATE TABLE Items (
    ItemNumber TEXT COLLATE NOCASE PRIMARY KEY,
    Description TEXT,
    AverageCostPrice REAL,
    RRP REAL,
    srrp REAL,
    ANAL1 TEXT COLLATE NOCASE DEFAULT '',
    ANAL2 TEXT COLLATE NOCASE DEFAULT '',
    SeriallyTracked INTEGER DEFAULT 0
);
CREATE TABLE StockLevels (
    ItemNumber TEXT COLLATE NOCASE,
    SerialNumber TEXT COLLATE NOCASE DEFAULT '',
    Disposition TEXT COLLATE NOCASE,
    Quantity INTEGER DEFAULT 0,
    UNIQUE (ItemNumber, SerialNumber, Disposition)
);
CREATE TABLE HandsetStockTakeResults (
    RowID INTEGER PRIMARY KEY,
    BatchRef TEXT COLLATE NOCASE,
    ItemNumber TEXT COLLATE NOCASE,
    SerialNumber TEXT COLLATE NOCASE DEFAULT '',
    Disposition TEXT COLLATE NOCASE,
    Quantity INTEGER
);
CREATE TABLE StockTakeBatch (
    RowID INTEGER PRIMARY KEY,
    ItemNumber TEXT COLLATE NOCASE,
    SerialNumber TEXT COLLATE NOCASE DEFAULT '',
    Description TEXT,
    ExpectedQty INTEGER,
    CountedQty INTEGER,
    ActualQty INTEGER,
    ProposedAdj INTEGER,
    MultipleCounts TEXT,
    Disposition TEXT COLLATE NOCASE,
    TimesCounted INTEGER,
    SeriallyTracked INTEGER,
    BatchRef TEXT,
    ANAL1 TEXT COLLATE NOCASE,
    ANAL2 TEXT COLLATE NOCASE,
    RRP REAL,
    AverageCostPrice REAL,
    srrp REAL
);
CREATE TABLE GoodsIn (
    ReferenceNo TEXT COLLATE NOCASE,
    ItemNumber TEXT COLLATE NOCASE,
    SerialNumber TEXT COLLATE NOCASE DEFAULT '',
    Quantity INTEGER,
    Posted INTEGER DEFAULT 0,
    LabelRequired INTEGER
);
CREATE TABLE GoodsInValues (
    ReferenceNo TEXT COLLATE NOCASE PRIMARY KEY,
    GoodsInValue REAL
);
CREATE TABLE AnalysisCodes1 (
    AnalysisCode TEXT COLLATE NOCASE PRIMARY KEY,
    AnalysisDescription TEXT
);
CREATE TABLE AnalysisCodes2 (
    Analysis1 TEXT COLLATE NOCASE,
    AnalysisCode TEXT COLLATE NOCASE,
    AnalysisDescription TEXT
);
