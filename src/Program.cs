/*
 * Starts the desktop program by copying server, login and database names from the app settings
 * into clsGlobalVariables and pointing Program.objCon at the configured database. It then reads
 * the newest academic and financial year dates and runs the software-update form as the main
 * window. objCon is one shared SqlConnection that FyDatabaseConnection and SchoolDatabase each
 * replace with a new, unopened object for their own database, so any code reading it gets
 * whichever was set last.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using eShiksha.CLASSES;

namespace eShiksha
{
    static class Program
    {
        public static SqlConnection objCon;
        public static string DatabaseName;

        public static void FyDatabaseConnection()
        {
            objCon = new SqlConnection(ConnectionString(Program.DatabaseName));
        }

        public static void SchoolDatabase()
        {
            objCon = new SqlConnection(ConnectionString(clsGlobalVariables.SchoolDatabaseName));
        }

        static string ConnectionString(string Database)
        {
            // The values are joined as they stand; for Database "School" the text is Data
            // Source=<ServerName>;Initial Catalog=School;User
            // ID=<ServerUserName>;Password=<ServerPassword>.
            return "Data Source=" + clsGlobalVariables.ServerName + ";Initial Catalog=" + Database +
                ";User ID=" + clsGlobalVariables.ServerUserName + ";Password=" + clsGlobalVariables.ServerPassword;
        }

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            clsGlobalVariables.ServerName = ConfigurationManager.AppSettings["ServerName"];
            clsGlobalVariables.ServerUserName = ConfigurationManager.AppSettings["ServerUserName"];
            clsGlobalVariables.ServerPassword = ConfigurationManager.AppSettings["ServerPassword"];
            clsGlobalVariables.DatabaseName = ConfigurationManager.AppSettings["DatabaseName"];
            clsGlobalVariables.BackendDatabase = ConfigurationManager.AppSettings["BackendDatabase"];
            // Must be set before FyDatabaseConnection, which takes the catalog from
            // Program.DatabaseName.
            Program.DatabaseName = clsGlobalVariables.DatabaseName;
            FyDatabaseConnection();

            // The current year, as the login sets it.
            clsGlobalVariables.SoftwareUpdate = new frmSoftwareUpdate();
            clsGlobalVariables.SoftwareUpdate.SchoolDatabaseName();
            DataTable dt = clsCommonClass.fnGetQueryRecord("SELECT  AyCode, FromDate, ToDate FROM AyMaster ORDER BY AyCode DESC");
            // The DESC order puts the highest AyCode in row 0; a null or empty result leaves the
            // year dates unset.
            if (dt != null && dt.Rows.Count > 0)
            {
                clsGlobalVariables.AyFromDate = Convert.ToDateTime(dt.Rows[0]["FromDate"]);
                clsGlobalVariables.AyToDate = Convert.ToDateTime(dt.Rows[0]["ToDate"]);
            }
            dt = clsCommonClass.fnGetQueryRecord("SELECT  FyCode, FromDate, ToDate FROM FyMaster ORDER BY FyCode DESC");
            if (dt != null && dt.Rows.Count > 0)
            {
                clsGlobalVariables.FYCode = Convert.ToInt64(dt.Rows[0]["FyCode"]);
                clsGlobalVariables.FYFromDate = Convert.ToDateTime(dt.Rows[0]["FromDate"]);
                clsGlobalVariables.FYToDate = Convert.ToDateTime(dt.Rows[0]["ToDate"]);
            }
            Application.Run(clsGlobalVariables.SoftwareUpdate);
        }
    }
}
