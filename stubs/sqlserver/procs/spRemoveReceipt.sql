-- params: @ReferenceNumber
-- Stands in for the SQL Server stored procedure of the same name (SQLite, run by ../server.py).
DELETE FROM GoodsIn WHERE ReferenceNo = :ReferenceNumber AND Posted = 0;
