-- params: @Disposition, @Analysis1, @Analysis2
-- Stands in for the SQL Server stored procedure of the same name (SQLite, run by ../server.py).
INSERT INTO StockLevels (ItemNumber, SerialNumber, Disposition, Quantity)
SELECT ItemNumber, SerialNumber, Disposition, ActualQty FROM StockTakeBatch
WHERE Disposition LIKE :Disposition AND ANAL1 LIKE :Analysis1 AND ANAL2 LIKE :Analysis2
ON CONFLICT (ItemNumber, SerialNumber, Disposition) DO UPDATE SET Quantity = excluded.Quantity;
UPDATE StockTakeBatch SET ExpectedQty = ActualQty, ProposedAdj = 0
WHERE Disposition LIKE :Disposition AND ANAL1 LIKE :Analysis1 AND ANAL2 LIKE :Analysis2;
