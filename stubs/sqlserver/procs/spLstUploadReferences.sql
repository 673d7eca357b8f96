-- params:
-- Stands in for the SQL Server stored procedure of the same name (SQLite, run by ../server.py).
SELECT DISTINCT BatchRef FROM HandsetStockTakeResults ORDER BY BatchRef;
