/*
 * Exercises the data helpers of clsCommonClass and clsCRUD on the HelperDb database. Before each
 * fact, the constructor passes that name to Db.Create and to Db.Run with inserts for two classes,
 * three SMS rows and two language rows, then calls SchoolDatabase so Program.objCon points at it.
 * The facts compare helper results with those seeded rows, and the backup fact restores its
 * monthly copy under a second name.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using eShiksha.CLASSES;
using Xunit;

namespace eShiksha.Tests
{
    // The data-access helpers, CRUD, customer master and database backup.
    public class DataHelperTests
    {
        const string Database = "HelperDb";

        public DataHelperTests()
        {
            Db.Create(Database);
            Db.Run(Database, "INSERT INTO MainClassMaster VALUES (1,'First'),(2,'Second');" +
                "INSERT INTO SMSSending VALUES (4,'Fees','Paid','9800000000','Y'),(9,'Exam','Result','9800000001','Y'),(2,'Fees','Due','9800000002','Y');" +
                "INSERT INTO LanMaster VALUES ('Fees',6),('Exam',1)");
            Db.Settings();
            clsGlobalVariables.SchoolDatabaseName = Database;
            Program.SchoolDatabase();
        }

        static SqlParameter[] ClassList() => new[] {
            new SqlParameter("@SQLQuery", "-"), new SqlParameter("@TableName", "MainClassMaster"), new SqlParameter("@FieldCode", "MainClassCode"),
            new SqlParameter("@FieldName", "MainClassName"), new SqlParameter("@FieldNameOrderBy", "MainClassName") };

        [Fact]
        public void FillHelpersGiveTheRowsOfAProcedure()
        {
            var combo = new ComboBox();
            Assert.True(clsCommonClass.fnFillComboList("SP_CRUDFillList", combo, ClassList()));
            Assert.Equal(new object[] { "First", "Second" }, combo.Items.Cast<object>());

            var list = new ListView();
            clsCommonClass.fnFillListView("SP_CRUDFillList", list, ClassList());
            Assert.Equal("Second", list.Items[1].SubItems[1].Text);

            var grid = clsCommonClass.fnfillGrid("SP_CRUDFillList", ClassList(), new DataGridView());
            Assert.Equal(2, ((DataTable)grid.DataSource).Rows.Count);
            Assert.Equal(2, clsCommonClass.fnfillData("SP_CRUDFillList", ClassList()).Rows.Count);

            Db.Run(Database, "CREATE PROCEDURE SP_ClassCount AS SELECT COUNT(*) AS Classes FROM MainClassMaster");
            // COUNT(*) comes back as bigint, whose long field type is sent as an 8-byte integer,
            // hence 2L rather than 2.
            Assert.Equal(2L, clsCommonClass.fnGetValueWithoutParameter("SP_ClassCount").Rows[0]["Classes"]);

            Db.Run(Database, "INSERT INTO StudInfoAll (RegID, StudentName) VALUES (1, 'Asha')");
            Assert.Equal("Asha", clsCommonClass.fnGetValueForReport("StudInfoReport").Rows[0]["StudentName"]);

            // The N'' prefix checks that national literals reach the table as plain text.
            clsCommonClass.fnQueryInsertUpdateDelete("UPDATE MainClassMaster SET MainClassName = N'Pahili' WHERE MainClassCode = 1");
            Assert.Equal("Pahili", clsCommonClass.fnGetQueryRecord("SELECT MainClassName FROM MainClassMaster WHERE MainClassCode = 1").Rows[0][0]);
        }

        [Fact]
        public void NextCodesAreTheHighestPlusOne()
        {
            // An empty table gives 1, so numbering starts at one when no rows exist.
            Assert.Equal(1, clsCommonClass.fnMaxCode("CustomerMaster", "TID"));
            Assert.Equal(3, clsCommonClass.fnMaxCode("MainClassMaster", "MainClassCode"));
            // Only the First row, code 1, meets the condition, so the next code is 2.
            Assert.Equal(2, clsCommonClass.fnMaxCodeWithCondition("MainClassMaster", "MainClassCode", "MainClassName = 'First'"));
            // The expected 5 is the highest Fees TID, 4, plus one; the Exam row's 9 would give 10
            // if it counted.
            Assert.Equal(5, clsCommonClass.fnMaxCodeSMS("SMSSending", "Fees", "TID"));
            // LanMaster holds Fees with 6, giving 7, while Library has no row and starts at 1.
            Assert.Equal(7, clsCommonClass.fnLanMaxCode("Fees"));
            Assert.Equal(1, clsCommonClass.fnLanMaxCode("Library"));
            Assert.Equal(2, clsCommonClass.fnGetCode("MainClassMaster", "Second"));
        }

        [Fact]
        public void FailingProceduresReachTheCallersCatch()
        {
            using (var boxes = new MessageBoxes())
            {
                Assert.Equal(0, clsCommonClass.fnMaxCode("NoSuchTable", "Code"));
                Assert.False(clsCommonClass.fnFillComboList("SP_NoSuchProcedure", new ComboBox(), new SqlParameter[0]));
                var dt = new DataTable();
                dt.Columns.Add("Code", typeof(long));
                dt.Columns.Add("Name");
                dt.Rows.Add(0L, "x");
                Assert.Equal(0, clsCRUD.DataProcessInsertQuery(dt, "NoSuchTable", "Code", 0, "N"));
                // boxes.Texts is expected in call order: fnMaxCode's fixed text first, then the
                // two Error: messages.
                Assert.Equal("Error Occured....Plz Contact Software Provider", boxes.Texts[0]);
                Assert.StartsWith("Error:", boxes.Texts[1]);
                Assert.StartsWith("Error:", boxes.Texts[2]);
            }
            // These calls come after the using block and are expected to report failure by
            // returning null and 0.
            Assert.Null(clsCommonClass.fnGetValueWithParameter("SP_FillList", new SqlParameter[0]));
            Assert.Equal(0, clsCommonClass.fnGetCode("NoSuchTable", "x"));
        }

        [Fact]
        public void CrudInsertsReplacesAndFillsLists()
        {
            var dt = new DataTable();
            dt.Columns.Add("MainClassCode", typeof(long));
            dt.Columns.Add("MainClassName");
            dt.Rows.Add(0L, "Third's");
            // Mode N with code 0 inserts the row and returns 3, the next after 1 and 2; the
            // apostrophe in Third's checks quoting.
            Assert.Equal(3, clsCRUD.DataProcessInsertQuery(dt, "MainClassMaster", "MainClassCode", 0, "N"));
            dt.Rows[0]["MainClassName"] = "Tisari";
            // Mode E with code 2 rewrites row 2 to Tisari and returns that same code.
            Assert.Equal(2, clsCRUD.DataProcessInsertQuery(dt, "MainClassMaster", "MainClassCode", 2, "E"));
            Assert.Equal(new[] { "1 First", "2 Tisari", "3 Third's" },
                Db.Query(Database, "SELECT MainClassCode, MainClassName FROM MainClassMaster ORDER BY 1").Rows.Cast<DataRow>().Select(r => r[0] + " " + r[1]));
            var year = new DataTable();
            year.Columns.Add("AyCode", typeof(long));
            year.Columns.Add("FromDate", typeof(DateTime));
            year.Rows.Add(0L, new DateTime(2025, 6, 1));
            // The empty AyMaster gives code 1, and the date must survive the round trip unchanged.
            Assert.Equal(1, clsCRUD.DataProcessInsertQuery(year, "AyMaster", "AyCode", 0, "N"));
            Assert.Equal(new DateTime(2025, 6, 1), Db.Scalar(Database, "SELECT FromDate FROM AyMaster"));

            var form = new Form();
            var text = new TextBox();
            form.Controls.Add(text);
            clsCRUD.FillList("", "MainClassMaster", "MainClassCode", "MainClassName", "MainClassCode", text, 0);
            Assert.Equal(3, text.AutoCompleteCustomSource.Count);
            // Rows ordered by code are First, Tisari and Third's, so index 1 is Tisari.
            Assert.Equal("Tisari", text.AutoCompleteCustomSource[1]);

            var combo = new ComboBox();
            // The query is passed whole in the first argument, and only code 3 matches.
            clsCRUD.FillComboList("SELECT MainClassCode, MainClassName FROM MainClassMaster WHERE MainClassCode > 2", "", "", "", "", combo, 0);
            Assert.Equal(new object[] { "Third's" }, combo.Items.Cast<object>());
            Assert.Equal(3, clsCRUD.FillListDT(" ", "MainClassMaster", "MainClassCode", "MainClassName", "MainClassName", text).Rows.Count);

            clsCRUD.SearchDefaultSetting(new Label(), new Label());
            var search = new ComboBox();
            form.Controls.Add(search);
            clsCRUD.SearchDataSetting(search);
            // The second call must leave the same placeholder text as the first.
            clsCRUD.SearchDataSetting(search);
            Assert.Equal("--Select Search by --", search.Text);

            clsCRUD.fnQueryInsertUpdateDelete("DELETE FROM MainClassMaster WHERE MainClassCode = 3");
            Assert.Equal(2L, Db.Scalar(Database, "SELECT COUNT(*) FROM MainClassMaster"));
        }

        [Fact]
        public void CustomerMasterSavesEnglishDigitsAndReturnsTheNewCode()
        {
            // Both calls pass -1 first and get 1 then 2, the next codes in an empty
            // CustomerMaster.
            Assert.Equal(1, clsCommonClass.fnCustomerMaster(-1, new DateTime(2025, 1, 2), "Ramesh", "Main Road", "Pune", "९८७६५४३२१०", "N", "C", 1, "Suresh", "020", "-", "ABCDE1234F"));
            Assert.Equal(2, clsCommonClass.fnCustomerMaster(-1, new DateTime(2025, 1, 3), "Sita", "-", "Nashik", "9800000000", "N", "C", 1, "-", "-", "-", "-"));
            var row = Db.Query(Database, "SELECT MobNo, Nationality, CityName, RegDate FROM CustomerMaster WHERE TID = 1").Rows[0];
            // The Devanagari mobile digits are expected back as ASCII 9876543210.
            Assert.Equal(new object[] { "9876543210", "इंडियन", "Pune", new DateTime(2025, 1, 2) }, row.ItemArray);
        }

        [Fact]
        public void AutoDatabaseBackupWritesADailyAndAMonthlyBackupOnce()
        {
            // The trailing slash is needed because the backup paths below are built by plain
            // string concatenation.
            string folder = Path.Combine(Path.GetTempPath(), "eShikshaBackup-" + Guid.NewGuid().ToString("N")) + "/";
            clsGlobalVariables.DatabaseBackupPath = folder;
            string daily = folder + Database + "-" + DateTime.Now.ToString("yyyy-MM-dd") + ".bak";
            string monthly = folder + "MonthlyBackup/" + Database + "-" + DateTime.Now.ToString("yyyy-MM") + ".bak";

            var boxes = App.InLoop(clsCommonClass.AutoDatabaseBackup);

            // Only the first run, which has to create the folder, shows a message.
            Assert.Equal(new[] { "Directory Created" }, boxes.Texts);
            Assert.True(File.Exists(daily));
            Assert.True(File.Exists(monthly));
            var written = File.GetLastWriteTimeUtc(daily);
            App.InLoop(clsCommonClass.AutoDatabaseBackup);
            // A second run on the same day must leave the daily file untouched, and two .bak files
            // must remain in all.
            Assert.Equal(written, File.GetLastWriteTimeUtc(daily));
            Assert.Equal(2, Directory.GetFiles(folder, "*.bak", SearchOption.AllDirectories).Length);

            // Dropped first because RESTORE creates the database and fails if it already exists.
            Db.Drop("HelperCopy");
            Db.Run("postgres", "RESTORE DATABASE [HelperCopy] FROM DISK = '" + monthly + "'");
            // The restored copy must hold the three seeded SMSSending rows.
            Assert.Equal(3L, Db.Scalar("HelperCopy", "SELECT COUNT(*) FROM SMSSending"));
            Directory.Delete(folder, true);
        }
    }
}
