-- The example year that a first start puts in a new main database (stubs/SqlServer/start.sh):
-- academic and financial year 2026-27, whose school database is eShiksha26-27. Its passwords,
-- stored base64 as the program decodes them: academic year ay@26, financial year fy@26.
INSERT INTO AyMaster (AyCode, AyName, FromDate, ToDate, DatabaseName, DatabaseOpenStatus, TCAndAdmissionLock, DeleteFlag)
    VALUES (1, '2026-27', '06/01/2026', '05/31/2027', 'eShiksha', true, 'N', false);
INSERT INTO FyMaster (FyCode, FyName, FromDate, ToDate, DatabaseOpenStatus, DeleteFlag)
    VALUES (1, '2026-27', '04/01/2026', '03/31/2027', true, false);
INSERT INTO PYearMaster (AyFyName, AyP, FyP)
    VALUES ('2026-27', encode(convert_to('ay@26', 'UTF8'), 'base64'), encode(convert_to('fy@26', 'UTF8'), 'base64'));
