-- Stands in for SQL Server data: a small sample data set loaded by server.py --sample.
INSERT INTO AnalysisCodes1 VALUES ('PHON', 'Phones'), ('ACCS', 'Accessories');
INSERT INTO AnalysisCodes2 VALUES ('PHON', 'MOB', 'Mobile Handsets'), ('PHON', 'DESK', 'Desk Phones'),
    ('ACCS', 'CHRG', 'Chargers'), ('ACCS', 'CASE', 'Cases');
INSERT INTO Items VALUES
    ('HS1001', 'Mobile Handset X1', 45.5, 99.99, 89.99, 'PHON', 'MOB', 1),
    ('HS1002', 'Desk Phone D2', 12.25, 29.99, 24.99, 'PHON', 'DESK', 0),
    ('AC2001', 'Mains Charger', 2.5, 9.99, 7.99, 'ACCS', 'CHRG', 0),
    ('AC2002', 'Flip Case', 1.75, 6.99, 5.99, 'ACCS', 'CASE', 0),
    ('MI3001', 'Gift Card', 0.1, 1.0, 1.0, '', '', 0),
    ('MI3002', 'Carrier Bag', 0.05, 0.1, 0.1, '', '', 0);
INSERT INTO StockLevels VALUES
    ('HS1001', '100001', 'S', 1), ('HS1002', '', 'S', 4), ('AC2001', '', 'S', 10),
    ('AC2002', '', 'S', 6), ('AC2002', '', 'D', 2), ('MI3001', '', 'S', 20), ('MI3002', '', 'S', 50);
INSERT INTO GoodsIn (ReferenceNo, ItemNumber, SerialNumber, Quantity, Posted, LabelRequired) VALUES
    ('GRN0001', 'AC2001', '', 5, 0, 0), ('GRN0001', 'HS1001', '100002', 1, 0, 1),
    ('GRN0000', 'HS1002', '', 2, 1, 0);
INSERT INTO HandsetStockTakeResults (BatchRef, ItemNumber, SerialNumber, Disposition, Quantity) VALUES
    ('BATCH01', 'HS1001', '100001', 'S', 1), ('BATCH01', 'AC2001', '', 'S', 8),
    ('BATCH01', 'MI3001', '', 'S', 12), ('BATCH01', 'AC2002', '', 'D', 1),
    ('BATCH02', 'MI3001', '', 'S', 7), ('BATCH02', 'MI3002', '', 'S', 48);
