-- params:
-- Stands in for the SQL Server stored procedure of the same name (SQLite, run by ../server.py).
SELECT DISTINCT ReferenceNo FROM GoodsIn WHERE Posted = 0 ORDER BY ReferenceNo;
