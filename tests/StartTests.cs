/*
 * Starts the real program against freshly made databases and checks what it loads and creates. The
 * first test seeds two academic years and one financial year, then checks which year the globals
 * end up holding. The second test builds everything through the start script, rolls a year forward
 * through the window and runs the script again to show that existing data is kept. The last test
 * calls the shared query helper directly to check how it handles a failing query.
 */
using System;
using System.Linq;
using eShiksha.CLASSES;
using Xunit;

namespace eShiksha.Tests
{
    // The program starts on the main database named in App.config and opens its window.
    public class StartTests
    {
        [Fact]
        public void StartSelectsTheNewestYearAndOpensTheWindow()
        {
            Db.Create("eShikshaMain");
            // AyCode 5 is the newest year and its row carries true in the sixth column, so it is
            // the one expected to load.
            Db.Run("eShikshaMain", "INSERT INTO AyMaster VALUES (4,'2023-24','06/01/2023','05/31/2024','School',false,'Y',false);" +
                "INSERT INTO AyMaster VALUES (5,'2024-25','06/01/2024','05/31/2025','School',true,'N',false);" +
                "INSERT INTO FyMaster VALUES (7,'2024-25','04/01/2024','03/31/2025',true,false)");
            string title = null;

            var boxes = App.Run(form => title = form.Controls["lblFormName"].Text);

            Assert.Equal("Software Update", title);
            Assert.Empty(boxes.Texts);
            Assert.Equal(5, clsGlobalVariables.AyCode);
            // The school database name joins the row's "School" column with the short year:
            // "School" + "24-25".
            Assert.Equal("School24-25", clsGlobalVariables.SchoolDatabaseName);
            Assert.Equal(new DateTime(2024, 6, 1), clsGlobalVariables.AyFromDate);
            Assert.Equal(7, clsGlobalVariables.FYCode);
            Assert.Equal("eShikshaMain", Program.objCon.Database);
        }

        [Fact]
        public void FirstStartMakesTheExampleYearAndASecondStartKeepsTheDatabase()
        {
            // Dropping the main and both year databases forces start.sh down its first-start path.
            foreach (string name in new[] { "eShikshaMain", "eShiksha26-27", "eShiksha27-28" }) Db.Drop(name);
            Db.Script("stubs/SqlServer/start.sh");

            // The password "ay@26" works only because the first start seeded the example year with
            // it.
            var boxes = App.Run(form => App.Click(form, form.btnSoftwareUpdate, "ay@26"));

            Assert.Equal("Software Updation Successfully...", boxes.Texts.Last());
            Assert.Equal("2027-28", Db.Scalar("eShikshaMain", "SELECT AyName FROM AyMaster WHERE AyCode = 2"));
            Db.Run("eShikshaMain", "INSERT INTO FyMaster (FyCode, FyName) VALUES (2, '2027-28')");
            Db.Script("stubs/SqlServer/start.sh");
            // After the second start.sh run there are still 2 academic and 2 financial years,
            // including the hand-inserted one, so the database was kept rather than rebuilt.
            Assert.Equal(new object[] { 2L, 2L }, Db.Query("eShikshaMain", "SELECT (SELECT COUNT(*) FROM AyMaster), (SELECT COUNT(*) FROM FyMaster)").Rows[0].ItemArray);
            Assert.Equal("fy@26", clsCommonClass.DecodePasswordToBase64((string)Db.Scalar("eShikshaMain", "SELECT FyP FROM PYearMaster")));
        }

        [Fact]
        public void QueryOnAMissingTableShowsTheCodesMessage()
        {
            Db.Create("eShikshaStart");
            Db.Settings();
            Program.DatabaseName = "eShikshaStart";
            Program.FyDatabaseConnection();
            using (var boxes = new MessageBoxes())
            {
                // A failing query returns null and shows the generic error once; the next, valid
                // query on the same connection still works.
                Assert.Null(clsCommonClass.fnGetQueryRecord("SELECT * FROM NoSuchTable"));
                Assert.Equal(new[] { "Error Occured....Plz Contact Software Provider" }, boxes.Texts);
            }
            Assert.Equal(1, clsCommonClass.fnGetQueryRecord("SELECT COUNT(*) AS n FROM AyMaster").Rows.Count);
        }
    }
}
