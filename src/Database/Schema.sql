-- The program's database, for the SQL Server stand-in's engine (PostgreSQL). One script serves
-- the main database and each school database. The stored procedures are functions of the same
-- names; those that return rows return a refcursor, which the stand-in hands on as the result.

CREATE TABLE AyMaster (AyCode bigint, AyName text, FromDate timestamp, ToDate timestamp, DatabaseName text,
    DatabaseOpenStatus boolean, TCAndAdmissionLock text, DeleteFlag boolean);
CREATE TABLE FyMaster (FyCode bigint, FyName text, FromDate timestamp, ToDate timestamp,
    DatabaseOpenStatus boolean, DeleteFlag boolean);
CREATE TABLE PYearMaster (AyFyName text, AyP text, FyP text);

CREATE TABLE SoftwareSetting (Title text, Condition text);
INSERT INTO SoftwareSetting VALUES ('EnquiryAutoTransferAdmission', 'Y'), ('AdmissionTimeClassAllClassDisplay', 'N'),
    ('FeesMonthlyNoOfMonth', '12'), ('StudentOpeningBalance', 'H');

CREATE TABLE MainClassMaster (MainClassCode bigint, MainClassName text);
CREATE TABLE ClassMaster (ClassCode bigint, ClassName text, MainClassCode bigint, RenewClassCode bigint);

-- Admitted students (StudInfoAll) and admission enquiries (StudInfo): the same columns in the same order.
CREATE TABLE StudInfoAll (RegID bigint, RegNo bigint, AyCode bigint, ClassCode bigint, ClassCodeAT bigint,
    MainClassCode bigint, PSCode bigint, PSClassCode bigint, EntryFrom text, AdmittionDate timestamp,
    AdmissionType text, CloseFlag text, OpeningBalance bigint DEFAULT 0, StudentName text);
CREATE TABLE StudInfo (LIKE StudInfoAll INCLUDING DEFAULTS);
CREATE VIEW StudInfoReport AS SELECT * FROM StudInfoAll;

-- Fees: FeeInstallementCode 1 annual, 2 term, 3 monthly.
CREATE TABLE FeeTitleMaster (FeeTitleCode bigint, FeeTitleName text, FeeInstallementCode bigint);
CREATE TABLE ClassFeesMaster (ClassCode bigint, FeeTitleCode bigint, FeesAmount bigint);
CREATE TABLE FeesCollection (ReceiptTID bigint, RegID bigint, FeeTitleCode bigint, PaidAmount bigint, DiscountAmount bigint);
CREATE TABLE StudentFeesOpeningBalance (RegID bigint, FeeTitleCode bigint, FeesAmount bigint, AyCode bigint, FyCode bigint);

-- The tables blanked for a new year and for a new client; a Description other than '-' is run instead.
CREATE TABLE TableDataDelete (RecordSelection text, BlankTableName text, Description text, OrderNo int);
INSERT INTO TableDataDelete VALUES
    ('ReNewSoftwareTableDataDelete', 'FeesCollection', '-', 1),
    ('ReNewSoftwareTableDataDelete', 'StudInfo', '-', 2),
    ('ReNewSoftwareTableDataDelete', 'SMSSending', '-', 3),
    ('NewSoftwareTableDataDelete', 'FeesCollection', '-', 1),
    ('NewSoftwareTableDataDelete', 'StudentFeesOpeningBalance', '-', 2),
    ('NewSoftwareTableDataDelete', 'StudInfo', '-', 3),
    ('NewSoftwareTableDataDelete', 'StudInfoAll', '-', 4),
    ('NewSoftwareTableDataDelete', 'SMSSending', '-', 5),
    ('NewSoftwareTableDataDelete', 'CustomerMaster', '-', 6);

CREATE TABLE SMSSending (TID bigint, FormName text, Message text, MobileNo text, SendFlag text DEFAULT 'N');
CREATE TABLE CustomerMaster (TID bigint, RegDate timestamp, CustomerName text, Address text, CityName text, MobNo text,
    UserCode bigint, CurrentFlag text, DataType text, Nationality text, SupplierType bigint, FatherHusbandName text,
    PhoneNo text, Photo text, PanCardNo text);
CREATE TABLE LanMaster (FormName text, LanCode bigint);

CREATE FUNCTION SP_EditRecord(RecordSelection text, FieldCode bigint DEFAULT NULL) RETURNS refcursor AS $$
DECLARE c refcursor;
BEGIN
    IF RecordSelection = 'SoftwareSetting' THEN
        OPEN c FOR SELECT Title, Condition FROM SoftwareSetting;
    ELSIF RecordSelection = 'FeesCollectionDetail' THEN
        OPEN c FOR
            SELECT t.FeeTitleCode, f.FeesAmount, t.FeeInstallementCode, t.FeeTitleName, s.AdmissionType
            FROM StudInfoAll s JOIN ClassFeesMaster f ON f.ClassCode = s.ClassCode
            JOIN FeeTitleMaster t ON t.FeeTitleCode = f.FeeTitleCode
            WHERE s.RegID = FieldCode
            UNION ALL
            SELECT -1, s.OpeningBalance, 0, 'Opening Balance', s.AdmissionType
            FROM StudInfoAll s WHERE s.RegID = FieldCode AND s.OpeningBalance <> 0
            ORDER BY 1;
    ELSIF RecordSelection = 'SMSSending' THEN
        OPEN c FOR SELECT TID, FormName, Message, MobileNo, SendFlag FROM SMSSending WHERE SendFlag = 'N' ORDER BY TID;
    END IF;
    RETURN c;
END $$ LANGUAGE plpgsql;

-- Paid and discount of a student's fee title; with a receipt, that receipt's own amounts too.
CREATE FUNCTION SP_GetFeesBalance(RecordSelection text, RegID bigint, FeeTitleCode bigint, ReceiptTID bigint DEFAULT NULL)
RETURNS refcursor AS $$
DECLARE c refcursor;
BEGIN
    OPEN c FOR
        SELECT COALESCE(SUM(f.PaidAmount), 0)::bigint AS TotalPaidAmount,
               COALESCE(SUM(f.DiscountAmount), 0)::bigint AS TotalDiscount,
               COALESCE(SUM(f.PaidAmount) FILTER (WHERE f.ReceiptTID = SP_GetFeesBalance.ReceiptTID), 0)::bigint AS ReceiptPaidAmt,
               COALESCE(SUM(f.DiscountAmount) FILTER (WHERE f.ReceiptTID = SP_GetFeesBalance.ReceiptTID), 0)::bigint AS ReceiptDisAmt
        FROM FeesCollection f
        WHERE f.RegID = SP_GetFeesBalance.RegID AND f.FeeTitleCode = SP_GetFeesBalance.FeeTitleCode;
    RETURN c;
END $$ LANGUAGE plpgsql;

CREATE FUNCTION SP_FillList(RecordSelection text) RETURNS refcursor AS $$
DECLARE c refcursor;
BEGIN
    OPEN c FOR SELECT BlankTableName, Description FROM TableDataDelete t
        WHERE t.RecordSelection = SP_FillList.RecordSelection ORDER BY OrderNo;
    RETURN c;
END $$ LANGUAGE plpgsql;

CREATE FUNCTION SP_FillListWithCondition(TableName text, WhereCondition text DEFAULT NULL, AyCode bigint DEFAULT NULL)
RETURNS refcursor AS $$
DECLARE c refcursor;
BEGIN
    IF TableName = 'MainClassMasterWithoutMax' THEN
        OPEN c FOR SELECT MainClassCode, MainClassName FROM MainClassMaster
            WHERE MainClassCode < (SELECT MAX(MainClassCode) FROM MainClassMaster) ORDER BY MainClassCode;
    ELSIF TableName = 'MaxClassCode' THEN
        OPEN c FOR SELECT MAX(k.ClassCode) AS MaxClassCode FROM ClassMaster k
            JOIN MainClassMaster m ON m.MainClassCode = k.MainClassCode WHERE m.MainClassName = WhereCondition;
    ELSIF TableName = 'RenewClassCode' THEN
        OPEN c FOR SELECT k.RenewClassCode, r.MainClassCode AS RenewMainClassCode FROM ClassMaster k
            JOIN ClassMaster r ON r.ClassCode = k.RenewClassCode WHERE k.ClassCode = WhereCondition::bigint;
    ELSIF TableName = 'ClassWiseRegID' THEN
        OPEN c FOR SELECT s.RegID FROM StudInfo s
            WHERE s.ClassCode = WhereCondition::bigint AND s.AyCode = SP_FillListWithCondition.AyCode ORDER BY s.RegID;
    END IF;
    RETURN c;
END $$ LANGUAGE plpgsql;

-- The next code of a table: the highest + 1, 1 when it is empty.
CREATE FUNCTION SP_GetMaxCode(TableName text, FieldName text, WhereCondition text DEFAULT NULL) RETURNS bigint AS $$
DECLARE code bigint;
BEGIN
    EXECUTE format('SELECT COALESCE(MAX(%I), 0) + 1 FROM %I', lower(FieldName), lower(TableName))
        || COALESCE(' WHERE ' || NULLIF(WhereCondition, ''), '') INTO code;
    RETURN code;
END $$ LANGUAGE plpgsql;

CREATE FUNCTION SP_GetMaxCodeSMS(TableName text, FieldName text, FormName text) RETURNS bigint AS $$
DECLARE code bigint;
BEGIN
    EXECUTE format('SELECT COALESCE(MAX(%I), 0) + 1 FROM %I WHERE FormName = $1', lower(FieldName), lower(TableName))
        INTO code USING FormName;
    RETURN code;
END $$ LANGUAGE plpgsql;

CREATE FUNCTION SP_GetLanMaxCode(FormName text) RETURNS bigint AS $$
    SELECT COALESCE(MAX(l.LanCode), 0) + 1 FROM LanMaster l WHERE l.FormName = SP_GetLanMaxCode.FormName;
$$ LANGUAGE sql;

-- The code (first column) of the record of a table whose name (second column) is FieldName.
CREATE FUNCTION SP_GetRecordCode(RecordSelection text, FieldName text) RETURNS bigint AS $$
DECLARE code_column text; name_column text; code bigint;
BEGIN
    SELECT column_name INTO code_column FROM information_schema.columns
        WHERE table_name = lower(RecordSelection) AND ordinal_position = 1;
    SELECT column_name INTO name_column FROM information_schema.columns
        WHERE table_name = lower(RecordSelection) AND ordinal_position = 2;
    EXECUTE format('SELECT %I FROM %I WHERE %I = $1', code_column, lower(RecordSelection), name_column)
        INTO code USING FieldName;
    RETURN code;
END $$ LANGUAGE plpgsql;

-- A master record from its column list and value list (the code column's value left out): a new
-- code when MaxCode is 0, else the record of that code is replaced. Returns the code.
CREATE FUNCTION SP_CRUDInsertMasters(TableName text, FieldName text, MaxCode bigint, FieldNameAll text,
    FieldValueAll text, CurrentFlag text DEFAULT NULL) RETURNS bigint AS $$
DECLARE code bigint := MaxCode;
BEGIN
    IF code IS NULL OR code <= 0 THEN
        EXECUTE format('SELECT COALESCE(MAX(%I), 0) + 1 FROM %I', lower(FieldName), lower(TableName)) INTO code;
    ELSE
        EXECUTE format('DELETE FROM %I WHERE %I = $1', lower(TableName), lower(FieldName)) USING code;
    END IF;
    EXECUTE format('INSERT INTO %I (%s) VALUES (%s, %s)', lower(TableName), FieldNameAll, code,
        regexp_replace(FieldValueAll, '(^|,)N''', '\1''', 'g'));
    RETURN code;
END $$ LANGUAGE plpgsql;

-- Code and name of each record of a table, or the rows of SQLQuery when it is not '-'.
CREATE FUNCTION SP_CRUDFillList(SQLQuery text, TableName text, FieldCode text, FieldName text,
    FieldNameOrderBy text, OrgCode bigint DEFAULT NULL) RETURNS refcursor AS $$
DECLARE c refcursor;
BEGIN
    IF SQLQuery = '-' THEN
        OPEN c FOR EXECUTE format('SELECT %I, %I FROM %I ORDER BY %I', lower(FieldCode), lower(FieldName),
            lower(TableName), lower(FieldNameOrderBy));
    ELSE
        OPEN c FOR EXECUTE SQLQuery;
    END IF;
    RETURN c;
END $$ LANGUAGE plpgsql;

CREATE FUNCTION SP_CRUDInsertUpdateDeleteRecord(Query text) RETURNS void AS $$
BEGIN
    EXECUTE Query;
END $$ LANGUAGE plpgsql;

CREATE FUNCTION SP_SaveCustomerMaster(TID bigint, RegDate timestamp, CustomerName text, Address text, CityName text,
    MobNo text, UserCode bigint, CurrentFlag text, DataType text, Nationality text, SupplierType bigint,
    FatherHusbandName text, PhoneNo text, Photo text, PanCardNo text) RETURNS bigint AS $$
DECLARE code bigint;
BEGIN
    SELECT COALESCE(MAX(c.TID), 0) + 1 INTO code FROM CustomerMaster c;
    INSERT INTO CustomerMaster VALUES (code, RegDate, CustomerName, Address, CityName, MobNo, UserCode, CurrentFlag,
        DataType, Nationality, SupplierType, FatherHusbandName, PhoneNo, Photo, PanCardNo);
    RETURN code;
END $$ LANGUAGE plpgsql;

CREATE FUNCTION SP_UpdateSMSSending(TID bigint) RETURNS void AS $$
    UPDATE SMSSending s SET SendFlag = 'Y' WHERE s.TID = SP_UpdateSMSSending.TID;
$$ LANGUAGE sql;
