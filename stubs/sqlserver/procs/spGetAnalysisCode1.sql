-- params:
-- Stands in for the SQL Server stored procedure of the same name (SQLite, run by ../server.py).
SELECT AnalysisCode, AnalysisDescription FROM AnalysisCodes1 ORDER BY AnalysisCode;
