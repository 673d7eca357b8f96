-- params: @Reference
-- Stands in for the SQL Server stored procedure of the same name (SQLite, run by ../server.py).
DELETE FROM HandsetStockTakeResults WHERE BatchRef = :Reference;
