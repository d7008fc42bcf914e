/*
 * Runs the window's year jobs end to end through App.Run, clicking a button and then entering a
 * password in the password panel. Year() rebuilds the main database and the school database before
 * each test, so every test starts from the same seed: 2 financial and 1 academic year, 3 classes,
 * 4 students, 2 fee titles and 2 payments. The last two tests call form methods directly, after
 * Db.Settings and a database connect, to reach paths that the buttons cannot isolate. Results are
 * compared as space-joined rows, with booleans shown as True or False.
 */
using System;
using System.IO;
using System.Linq;
using eShiksha.CLASSES;
using Xunit;

namespace eShiksha.Tests
{
    // The window's buttons, the password panel and their actions.
    public class YearJobTests
    {
        /// <summary>
        /// NewSchool is the name the academic-year job is expected to give the next year's school
        /// database.
        /// </summary>
        const string Main = "eShikshaMain", School = "Sch24-25", NewSchool = "Sch25-26";
        const string Enquiries = "SELECT RegID, RegNo, AyCode, ClassCode, ClassCodeAT, MainClassCode, PSCode, PSClassCode, EntryFrom, StudentName FROM StudInfoAll WHERE EntryFrom = 'E' ORDER BY RegID";
        static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>A main database with the year 2024-25 and its school database with classes, students and fees.</summary>
        static void Year(string settings = "")
        {
            // The next year's database is dropped first, so the rollover tests create it from
            // scratch.
            Db.Drop(NewSchool);
            Db.Create(Main);
            Db.Create(School);
            Db.Run(Main, "INSERT INTO AyMaster VALUES (1,'2024-25','06/01/2024','05/31/2025','Sch',true,'N',false);" +
                "INSERT INTO FyMaster VALUES (3,'2024-25','04/01/2024','03/31/2025',true,false);" +
                "INSERT INTO PYearMaster VALUES ('2024-25','" + clsCommonClass.EncodePasswordToBase64("ay@24") + "','" + clsCommonClass.EncodePasswordToBase64("fy@24") + "')");
            Db.Run(School, "INSERT INTO AyMaster (AyCode, FromDate, ToDate, DeleteFlag) VALUES (1,'06/01/2024','05/31/2025',false);" +
                "INSERT INTO FyMaster (FyCode, FromDate, ToDate, DeleteFlag) VALUES (3,'04/01/2024','03/31/2025',false);" +
                "INSERT INTO MainClassMaster VALUES (1,'First'),(2,'Second'),(3,'Third');" +
                "INSERT INTO ClassMaster VALUES (11,'1-A',1,21),(21,'2-A',2,31),(31,'3-A',3,NULL);" +
                "INSERT INTO StudInfoAll (RegID, RegNo, AyCode, ClassCode, ClassCodeAT, MainClassCode, PSCode, PSClassCode, EntryFrom, AdmissionType, CloseFlag, StudentName) VALUES " +
                "(1,101,1,11,11,1,0,0,'A','N','N','Asha'),(2,102,1,11,11,1,0,0,'A','N','Y','Bala'),(3,103,1,21,21,2,0,0,'A','O','N','Chetan'),(4,104,1,31,31,3,0,0,'A','N','N','Deepa');" +
                "INSERT INTO FeeTitleMaster VALUES (1,'Tuition',1),(2,'Bus',3);" +
                "INSERT INTO ClassFeesMaster VALUES (11,1,6000),(11,2,500),(21,1,7000),(21,2,400);" +
                "INSERT INTO FeesCollection VALUES (1,1,1,4000,500),(2,1,2,6000,0);" + settings);
        }

        /// <summary>
        /// Joins each row's values with spaces in column order, so whole rows can be compared as
        /// strings.
        /// </summary>
        static string[] Rows(string database, string sql) =>
            Db.Query(database, sql).Rows.Cast<System.Data.DataRow>().Select(r => string.Join(" ", r.ItemArray)).ToArray();

        [Fact]
        public void AcademicYearRollsTheSchoolIntoANewYear()
        {
            Year();
            foreach (string year in new[] { "School2024-25", "School2025-26" })
                if (Directory.Exists(Path.Combine(Folder, year))) Directory.Delete(Path.Combine(Folder, year), true);
            Directory.CreateDirectory(Path.Combine(Folder, "School2024-25"));
            File.WriteAllText(Path.Combine(Folder, "School2024-25", "Fee.rpt"), "report");
            // The backup is deleted first, so its existence afterwards proves the rollover made
            // it.
            File.Delete(Path.Combine(Folder, "Database", School + ".bak"));

            // "AY@24" succeeds against the stored "ay@24", so the password check ignores case.
            var boxes = App.Run(form => App.Click(form, form.btnSoftwareUpdate, "AY@24"));

            Assert.Equal("Software Updation Successfully...", boxes.Texts.Last());
            var years = Db.Query(Main, "SELECT AyCode, AyName, FromDate, ToDate, DatabaseName, TCAndAdmissionLock FROM AyMaster ORDER BY AyCode");
            // The new year copies the "Sch" database prefix with the lock set to 'N', while the
            // old year is locked with 'Y'.
            Assert.Equal(new object[] { 2L, "2025-26", new DateTime(2025, 6, 1), new DateTime(2026, 5, 31), "Sch", "N" }, years.Rows[1].ItemArray);
            Assert.Equal("Y", years.Rows[0]["TCAndAdmissionLock"]);
            Assert.Equal("report", File.ReadAllText(Path.Combine(Folder, "School2025-26", "Fee.rpt")));
            Assert.True(File.Exists(Path.Combine(Folder, "Database", School + ".bak")));

            // Traced balances: RegID 1 Tuition 6000 - 4000 - 500 = 1500; RegID 1 Bus 500 × 12 -
            // 6000 = 0, so no row is written; RegID 2, though closed, gets Tuition 6000 and Bus
            // 6000; RegID 3 gets Bus 400 × 12 = 4800; RegID 4's class has no fees.
            Assert.Equal(2L, Db.Scalar(NewSchool, "SELECT MAX(AyCode) FROM AyMaster"));
            // Annual fee of a non-new admission (RegID 3) counts 0; a monthly fee is 12 months; paid and
            // discount are taken off; nothing is written when nothing is due (RegID 1, Bus).
            Assert.Equal(new[] { "1 1 1500 2 3", "2 1 6000 2 3", "2 2 6000 2 3", "3 2 4800 2 3" },
                Rows(NewSchool, "SELECT RegID, FeeTitleCode, FeesAmount, AyCode, FyCode FROM StudentFeesOpeningBalance ORDER BY RegID, FeeTitleCode"));
            // Payments stay in the old database, and the new year starts with none.
            Assert.Equal(0L, Db.Scalar(NewSchool, "SELECT COUNT(*) FROM FeesCollection"));
            Assert.Equal(2L, Db.Scalar(School, "SELECT COUNT(*) FROM FeesCollection"));

            // Open students of each class but the last, into the renewed class, with PSClassCode the old class.
            Assert.Equal(new[] { "5 0 2 21 21 2 1 11 E Asha", "6 0 2 31 31 3 1 21 E Chetan" }, Rows(NewSchool, Enquiries));
            // Asha (class 11 to 21) and Chetan (21 to 31) are carried as RegIDs 5 and 6, after the
            // old maximum of 4. Closed Bala and last-class Deepa are not carried.
            Assert.Equal(2L, Db.Scalar(NewSchool, "SELECT COUNT(*) FROM StudInfo WHERE RegNo = 0"));
        }

        [Fact]
        public void WrongOrEmptyPasswordChangesNothing()
        {
            Year();
            var boxes = App.Run(form =>
            {
                // Three refusals: an empty password, the academic-year password on the
                // financial-year button, and the import password on the new-client button.
                App.Click(form, form.btnSoftwareUpdate, "");
                App.Click(form, form.btnFinancialYear, "ay@24");
                App.Click(form, form.cmbNewClientSoftware, "lr#import@");
            });

            Assert.Equal(Enumerable.Repeat("Please Enter Password...", 3), boxes.Texts);
            Assert.Equal(1L, Db.Scalar(Main, "SELECT COUNT(*) FROM AyMaster"));
            Assert.Equal(1L, Db.Scalar(Main, "SELECT COUNT(*) FROM FyMaster"));
            Assert.Equal(4L, Db.Scalar(School, "SELECT COUNT(*) FROM StudInfoAll"));
        }

        [Fact]
        public void FinancialYearAddsTheNextYear()
        {
            Year();
            // Only the financial-year password opens this job.
            var boxes = App.Run(form => App.Click(form, form.btnFinancialYear, "fy@24"));

            Assert.Equal("Financial Year Generation Successfully...", boxes.Texts.Last());
            // The new FyCode is the old one plus 1, and both rows have DatabaseOpenStatus False.
            Assert.Equal(new[] { "3 2024-25 False", "4 2025-26 False" }, Rows(Main, "SELECT FyCode, FyName, DatabaseOpenStatus FROM FyMaster ORDER BY FyCode"));
            Assert.Equal(new DateTime(2026, 3, 31), Db.Scalar(Main, "SELECT ToDate FROM FyMaster WHERE FyCode = 4"));
            Assert.Equal(new[] { "3", "4" }, Rows(School, "SELECT FyCode FROM FyMaster ORDER BY FyCode"));
        }

        [Fact]
        public void AdmissionEnquiryImportKeepsTheAdmissionClassWhenAllClassesShow()
        {
            Year("UPDATE SoftwareSetting SET Condition = 'Y' WHERE Title = 'AdmissionTimeClassAllClassDisplay'");
            // Moving the main year to AyCode 2 makes the imported enquiries carry AyCode 2 without
            // a rollover.
            Db.Run(Main, "UPDATE AyMaster SET AyCode = 2");

            var boxes = App.Run(form => App.Click(form, form.btnAdmissionInquiryImport, "LR#IMPORT@"));

            // The import writes into the current school database, and its only message is this
            // notice.
            Assert.Equal(new[] { "Last Year Student Import In Admission Enquiry Form..." }, boxes.Texts);
            // Closed students come too; ClassCodeAT, PSCode and PSClassCode stay as they were.
            Assert.Equal(new[] { "5 0 2 21 11 2 0 0 E Asha", "6 0 2 21 11 2 0 0 E Bala", "7 0 2 31 21 3 0 0 E Chetan" }, Rows(School, Enquiries));
        }

        [Fact]
        public void NewClientSoftwareBlanksTheListedTables()
        {
            // Each TableDataDelete row names a table and a statement to run; here SoftwareSetting
            // is reset through its UPDATE instead of being emptied.
            Year("INSERT INTO TableDataDelete VALUES ('NewSoftwareTableDataDelete', 'SoftwareSetting', " +
                "'UPDATE SoftwareSetting SET Condition = ''N'' WHERE Title = ''EnquiryAutoTransferAdmission''', 7)");

            var boxes = App.Run(form => App.Click(form, form.cmbNewClientSoftware, "lr#new@"));

            Assert.Equal("New Client Wise Table Blank Set Successfully...", boxes.Texts.Last());
            // Student and fee tables are emptied, while ClassMaster keeps its 3 rows.
            Assert.Equal(0L, Db.Scalar(School, "SELECT COUNT(*) FROM StudInfoAll"));
            Assert.Equal(0L, Db.Scalar(School, "SELECT COUNT(*) FROM FeesCollection"));
            Assert.Equal("N", Db.Scalar(School, "SELECT Condition FROM SoftwareSetting WHERE Title = 'EnquiryAutoTransferAdmission'"));
            Assert.Equal(3L, Db.Scalar(School, "SELECT COUNT(*) FROM ClassMaster"));
        }

        [Fact]
        public void AcademicYearWithoutARenewedClassSkipsThatClass()
        {
            // With class 21's renew code removed, Chetan is skipped and a message names that
            // class; Asha is still carried.
            Year("UPDATE ClassMaster SET RenewClassCode = NULL WHERE ClassCode = 21");

            var boxes = App.Run(form => App.Click(form, form.btnSoftwareUpdate, "ay@24"));

            Assert.Contains("Class Code = 21 Class Master Table Renew Class Code Not Set Proper", boxes.Texts);
            Assert.Equal(new[] { "5 0 2 21 21 2 1 11 E Asha" }, Rows(NewSchool, Enquiries));
        }

        [Fact]
        public void OpeningBalanceGoesToStudInfoAllOutsideTheHMode()
        {
            // Setting 'T' sends balances to StudInfoAll.OpeningBalance. RegID 4, with no class
            // fees, should keep the 300 seeded here.
            Year("UPDATE SoftwareSetting SET Condition = 'T' WHERE Title = 'StudentOpeningBalance';" +
                "UPDATE StudInfoAll SET OpeningBalance = 300 WHERE RegID = 4");
            Db.Settings();
            clsGlobalVariables.SchoolDatabaseName = School;
            Program.SchoolDatabase();
            clsGlobalVariables.AyCode = 2;
            var form = new frmSoftwareUpdate();
            form.GetSoftwareSettings();

            form.FeesOutstanding();

            // RegID 2 shows 12000, the 6000 tuition plus 6000 bus summed into one figure;
            // StudentFeesOpeningBalance gets no rows.
            Assert.Equal(new[] { "1 1500", "2 12000", "3 4800", "4 300" }, Rows(School, "SELECT RegID, OpeningBalance FROM StudInfoAll ORDER BY RegID"));
            Assert.Equal(0L, Db.Scalar(School, "SELECT COUNT(*) FROM StudentFeesOpeningBalance"));

            // The monthly fee due so far counts June to March across the new calendar year: 10 months of 400.
            clsGlobalVariables.AyFromDate = new DateTime(2024, 6, 1);
            // RegID 3's tuition is not counted here, since it is not a new admission, so only the
            // bus fee remains.
            clsCommonClass.GetStudentOutstanding(3, new DateTime(2025, 3, 10));
            Assert.Equal(4000, clsGlobalVariables.TotalRegIDFeesBalanceCurrMonth);
        }

        [Fact]
        public void AcademicYearStopsWhenTheYearCannotBeRead()
        {
            Year();
            // With FromDate null, AYCreate cannot read the year and must stop before creating
            // anything.
            Db.Run(Main, "UPDATE AyMaster SET FromDate = NULL");
            Db.Settings();
            Program.DatabaseName = Main;
            Program.FyDatabaseConnection();
            clsGlobalVariables.OldSchoolDatabaseName = School;
            clsGlobalVariables.NewSchoolDatabaseName = NewSchool;
            var form = new frmSoftwareUpdate();

            // AYCreate runs inside a message loop so its message box has one to run in; ExitThread
            // then ends that loop.
            var boxes = App.InLoop(() => { form.AYCreate(); System.Windows.Forms.Application.ExitThread(); });

            Assert.Equal(new[] { "Failed To Create New Year Database ..! " }, boxes.Texts);
            Assert.Equal(1L, Db.Scalar(Main, "SELECT COUNT(*) FROM AyMaster"));
            // The server catalog shows the new database was never created, and the main database
            // still has 1 year.
            Assert.Equal(0L, Db.Scalar("postgres", "SELECT COUNT(*) FROM pg_database WHERE datname = '" + NewSchool + "'"));
        }
    }
}
