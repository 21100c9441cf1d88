-- Schema of the PerfTest database, run by the SQL Server stand-in on each new database file.
CREATE TABLE TestData (
    TestID INTEGER PRIMARY KEY,
    firstValue varchar(50),
    secondValue varchar(50),
    timeStamp datetime CHECK (timeStamp IS NULL OR julianday(timeStamp) IS NOT NULL)
);

-- Stored procedures, by name, with the SQL that each runs.
CREATE TABLE Procedures (name TEXT PRIMARY KEY, body TEXT);

INSERT INTO Procedures VALUES ('spInsertData',
    'INSERT INTO TestData (firstValue, secondValue, timeStamp) VALUES (@firstValue, @secondValue, @timeStamp)');
