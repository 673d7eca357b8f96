-- params: @ItemNumber, @SerialNumber, @Disposition, @ActualAdj
-- Stands in for the SQL Server stored procedure of the same name (SQLite, run by ../server.py).
UPDATE StockTakeBatch SET ActualQty = :ActualAdj, ProposedAdj = :ActualAdj - ExpectedQty
WHERE ItemNumber = :ItemNumber AND SerialNumber = :SerialNumber AND Disposition = :Disposition;
