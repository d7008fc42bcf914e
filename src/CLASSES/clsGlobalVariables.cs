/*
 * Static holder for session and configuration values that every form reads and writes. These
 * include the active academic and financial year codes and their date ranges, the logged-in user,
 * the server connection details, the backend type, and print, SMS, backup and language settings.
 * It also holds running collection and fee totals. Nothing here is loaded or checked. Fields
 * without initializers start as null, DateTime.MinValue or 0 until other code assigns them.
 * Several string fields start as "-", the same empty marker that clsCRUD uses.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using eShiksha;



namespace eShiksha.CLASSES
{
    public class clsGlobalVariables
    {

        public static string strApplicationName = "School";
        public static string OrgName = "School Management System";


        /// <summary>
        /// AyCode and FYCode both default to 1, so code that reads them before they are assigned
        /// works with year code 1.
        /// </summary>
        public static long AyCode = 1;
        public static bool Enterflag = true;
        public static long FillListCode = 0;
        public static string FillListName = "-";
        /// <summary>
        /// UserCode starts at 0 and UserName starts empty, which represent no logged-in user.
        /// </summary>
        public static long UserCode = 0;
        public static string UserName = String.Empty;
        public static string DatabaseName;

        public static string ServerName;
        public static string ServerUserName;
        public static string ServerPassword;

        /// <summary>
        /// clsCRUD compares this exactly with "SQL" or "Access". When it is null or any other
        /// value, DataProcessInsertQuery collects no values and returns 0 without calling the
        /// database.
        /// </summary>
        public static string BackendDatabase;
        public static string SchoolCollegeType;


        public static string VoucherType;
        public static string BankTransactionType;
        public static string BoliEntryFrom;

        public static System.DateTime AyFromDate;
        public static System.DateTime AyToDate;
        public static string DonationReceiptPrintCount;
        public static string BhojnalayBillPrintCount;
        public static string VoucherDetailPrintCount;

        /// <summary>
        /// A single static slot, so only one shared transaction can be held at a time for the whole
        /// application.
        /// </summary>
        public static SqlTransaction SqlTrans;
        public static System.DateTime TDate;
        public static long FYCode = 1;
        public static long GroupCode = 0;
        public static string GroupName = "-";
        public static System.DateTime FYFromDate;
        public static System.DateTime FYToDate;
        public static string StockSetting;
        public static string Unit = "-";
        public static string SchoolDatabaseName = "-";
        public static string OldSchoolDatabaseName = "-";
        public static string NewSchoolDatabaseName = "-";

        public static string SMSFacility;
        public static string SoftwareType;
        public static string DirectPrint;
        public static string ReportFolderName;
        public static string BackDatedAllowed;
        public static string BackDatedPassword;
        public static string DirectPrintRecord;
        public static string ShortcutReceipt;
        public static string PrintCount;
        public static string DonationGroupAndDonationSame;

        public static string SMSType;
        public static string SMSUserName;
        public static string Password;
        public static string SenderID;
        public static string GoshwaraSMS;

        public static string MaxPawti;
        public static string MinPawti;
        public static string TotalCollection;

        public static string PaymentAmount;
        public static string ReceiveAmount;
        public static string MaxPV;
        public static string MinPV;
        public static string TotalPaymentAmount;
        public static string TotalReceiveAmount;
        public static string BhojnalayAmount;
        public static string DharmshalaAmount;

        public static string BusTripCollectionAmount;

        public static string IOType;

        public static string SoftwareLanguage;
        public static string DatabaseBackupPath;
        public static string DatabaseBackupPath1;
        public static string DatabaseBackupPath2;
        public static string DatabaseBackupPath3;

        public static string WebSiteDownloadURL;
        public static string ClientBackupSQLAndReportFolder;
        public static string ClientCode;
        public static string LocalDocumentPath;

        public static string AyPassword;
        public static string FyPassword;

        /// <summary>
        /// This and the next field start as "-" rather than null, so string comparisons against
        /// them do not meet a null before they are configured.
        /// </summary>
        public static string EnquiryAutoTransferAdmission = "-";
        public static string AdmissionTimeClassAllClassDisplay = "-";
        public static string FeesMonthlyNoOfMonth;

        public static string StudentOpeningBalance;

        /// <summary>
        /// These fee totals are plain static longs that start at 0. They keep the last values
        /// written until some code resets them.
        /// </summary>
        public static long TotalRegIDFeesBalance = 0;
        public static long TotalRegIDFeesBalanceCurrMonth = 0;
        public static long TotalRegIDFeesAmount = 0;
        public static long TotalRegIDFeesOpeningAmount = 0;

        /// <summary>
        /// Holds at most one update form instance, and stays null until one is assigned.
        /// </summary>
        public static frmSoftwareUpdate SoftwareUpdate = null;
    }
}
