-- params: @Analysis1
-- Stands in for the SQL Server stored procedure of the same name (SQLite, run by ../server.py).
SELECT DISTINCT AnalysisCode, AnalysisDescription FROM AnalysisCodes2
WHERE Analysis1 LIKE :Analysis1
ORDER BY AnalysisCode;
