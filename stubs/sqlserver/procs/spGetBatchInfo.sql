-- params: @Disposition, @Analysis1, @Analysis2
-- Stands in for the SQL Server stored procedure of the same name (SQLite, run by ../server.py).
SELECT ItemNumber, SerialNumber, Description, ExpectedQty, CountedQty, ActualQty, ProposedAdj,
    MultipleCounts, Disposition, TimesCounted, SeriallyTracked, BatchRef, ANAL1, ANAL2,
    RRP, AverageCostPrice, srrp
FROM StockTakeBatch
WHERE Disposition LIKE :Disposition AND ANAL1 LIKE :Analysis1 AND ANAL2 LIKE :Analysis2
ORDER BY ItemNumber, SerialNumber;
