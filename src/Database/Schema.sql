-- The program's database, for the SQL Server stand-in's engine (PostgreSQL). One script serves
-- the main database and each school database.

CREATE TABLE AyMaster (AyCode bigint, AyName text, FromDate timestamp, ToDate timestamp, DatabaseName text,
    DatabaseOpenStatus boolean, TCAndAdmissionLock text, DeleteFlag boolean);
CREATE TABLE FyMaster (FyCode bigint, FyName text, FromDate timestamp, ToDate timestamp,
    DatabaseOpenStatus boolean, DeleteFlag boolean);
CREATE TABLE PYearMaster (AyFyName text, AyP text, FyP text);
