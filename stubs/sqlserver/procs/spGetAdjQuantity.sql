-- params: @ItemNumber, @SerialNumber, @Disposition
-- Stands in for the SQL Server stored procedure of the same name (SQLite, run by ../server.py).
SELECT ActualQty FROM StockTakeBatch
WHERE ItemNumber = :ItemNumber AND SerialNumber = :SerialNumber AND Disposition = :Disposition;
