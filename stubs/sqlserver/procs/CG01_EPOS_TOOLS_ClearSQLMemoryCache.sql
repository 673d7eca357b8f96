-- params:
-- Stands in for the SQL Server stored procedure of the same name (SQLite, run by ../server.py).
PRAGMA shrink_memory;
