-- params: @ReferenceNumber
-- Stands in for the SQL Server stored procedure of the same name (SQLite, run by ../server.py).
SELECT g.ReferenceNo, g.ItemNumber, i.Description, g.SerialNumber, g.Quantity
FROM GoodsIn g LEFT JOIN Items i ON i.ItemNumber = g.ItemNumber
WHERE g.ReferenceNo = :ReferenceNumber AND g.Posted = 0
ORDER BY g.ItemNumber, g.SerialNumber;
