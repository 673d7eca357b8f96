-- params: @DeliveryReference, @itemnumber, @serialnumber, @Quantity, @LabelRequired
-- Stands in for the SQL Server stored procedure of the same name (SQLite, run by ../server.py).
INSERT INTO StockLevels (ItemNumber, SerialNumber, Disposition, Quantity)
VALUES (:itemnumber, COALESCE(:serialnumber, ''), 'S', :Quantity)
ON CONFLICT (ItemNumber, SerialNumber, Disposition) DO UPDATE SET Quantity = Quantity + excluded.Quantity;
UPDATE GoodsIn SET Posted = 1, LabelRequired = :LabelRequired
WHERE ReferenceNo = :DeliveryReference AND ItemNumber = :itemnumber
    AND SerialNumber = COALESCE(:serialnumber, '') AND Posted = 0;
