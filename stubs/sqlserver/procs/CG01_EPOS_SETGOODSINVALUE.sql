-- params: @ReferenceNo
-- Stands in for the SQL Server stored procedure of the same name (SQLite, run by ../server.py).
INSERT OR REPLACE INTO GoodsInValues (ReferenceNo, GoodsInValue)
SELECT :ReferenceNo, TOTAL(g.Quantity * i.AverageCostPrice)
FROM GoodsIn g LEFT JOIN Items i ON i.ItemNumber = g.ItemNumber
WHERE g.ReferenceNo = :ReferenceNo AND g.Posted = 0;
SELECT GoodsInValue FROM GoodsInValues WHERE ReferenceNo = :ReferenceNo;
