-- params:
-- Stands in for the SQL Server stored procedure of the same name (SQLite, run by ../server.py).
DELETE FROM StockTakeBatch;
INSERT INTO StockTakeBatch (ItemNumber, SerialNumber, Description, ExpectedQty, CountedQty,
    ActualQty, ProposedAdj, MultipleCounts, Disposition, TimesCounted, SeriallyTracked,
    BatchRef, ANAL1, ANAL2, RRP, AverageCostPrice, srrp)
SELECT r.ItemNumber, r.SerialNumber, i.Description, r.Expected, r.Counted,
    r.Counted, r.Counted - r.Expected,
    CASE WHEN r.Times > 1 THEN 'MULTIPLE COUNT' ELSE '' END,
    r.Disposition, r.Times, COALESCE(i.SeriallyTracked, 0),
    r.BatchRef, COALESCE(i.ANAL1, ''), COALESCE(i.ANAL2, ''), i.RRP, i.AverageCostPrice, i.srrp
FROM (SELECT h.ItemNumber, COALESCE(h.SerialNumber, '') AS SerialNumber, h.Disposition,
        SUM(h.Quantity) AS Counted, COUNT(*) AS Times, MAX(h.BatchRef) AS BatchRef,
        COALESCE((SELECT s.Quantity FROM StockLevels s WHERE s.ItemNumber = h.ItemNumber
            AND s.SerialNumber = COALESCE(h.SerialNumber, '') AND s.Disposition = h.Disposition), 0) AS Expected
    FROM HandsetStockTakeResults h
    GROUP BY h.ItemNumber, COALESCE(h.SerialNumber, ''), h.Disposition) r
LEFT JOIN Items i ON i.ItemNumber = r.ItemNumber
ORDER BY r.ItemNumber, r.SerialNumber, r.Disposition;
