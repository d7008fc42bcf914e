/*
 * Moves the school system into a new academic or financial year, imports last year's students as
 * admission enquiries, or clears tables for a new client, depending on which button the operator
 * picked. Each of the four button handlers stores a key in ButtonClickName and shows the password
 * panel; btnOkPassword_Click checks the typed password for that key and then calls AYCreate,
 * FYCreate, AEImport or NewYear. The methods pass data through the form's fields and through
 * clsGlobalVariables (year codes, names, dates, database names, settings), so their call order
 * matters: AYCreate depends on NewYearAYRecordInsertMainDatabase having filled those values before
 * the folder copy, database restore and data transfer run. When an operation finishes, the whole
 * application exits through Application.Exit instead of returning to the form.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlClient;
using eShiksha.CLASSES;
using System.IO;

namespace eShiksha
{
    public partial class frmSoftwareUpdate : Form
    {
        #region Global Declaration
        /// <summary>
        /// Scratch table shared by the query methods; each query replaces it, so its contents are
        /// only valid until the next query runs.
        /// </summary>
        DataTable dt1;
        /// <summary>
        /// Start and end of the next year, filled in by the AY insert or the FY insert. Both paths
        /// write these same two fields, so they hold whichever path ran last.
        /// </summary>
        DateTime NewFromDate;
        DateTime NewToDate;
        DateTime AYFromDate;
        DateTime AYToDate;
        /// <summary>
        /// Code of the newest existing academic year; NewAyCode is that code plus one.
        /// </summary>
        Int64 AyCode;
        Int64 NewAyCode;
        DateTime FYFromDate;
        DateTime FYToDate;
        Int64 FyCode;
        Int64 NewFyCode;
        /// <summary>
        /// Holds "AY", "FY", "NC" or "AEImport" once a button is clicked, and btnOkPassword_Click
        /// chooses the password and the action from it. Its starting value "-" matches none of
        /// these branches.
        /// </summary>
        string ButtonClickName = "-";
        /// <summary>
        /// Shared query text. AYCreate, FeesOutstanding, NewYear and AEImport each declare a local
        /// strQuery that hides this field.
        /// </summary>
        string strQuery = "-";
        /// <summary>
        /// Base database name read from AyMaster; a year suffix such as "23-24" is added to it to
        /// build the old and new database names.
        /// </summary>
        string DatabaseName = "-";
        /// <summary>
        /// Used in the folder names "School" + AyName and "School" + NewAyName.
        /// </summary>
        string AyName = "-";
        string NewAyName = "-";
        /// <summary>
        /// These strings first hold the old year's digits, which go into the old database name, and
        /// are then overwritten with the new year's digits.
        /// </summary>
        string AYFromDateTwoDigit = "-"; string AYToDateTwoDigit = "-"; string AYFromDateFourDigit = "-";
        string FyName = "-";
        string NewFyName = "-";
        string FYFromDateTwoDigit = "-"; string FYToDateTwoDigit = "-"; string FYFromDateFourDigit = "-";
        #endregion
        /// <summary>
        /// Builds the controls from the designer code and then moves the hidden password panel.
        /// </summary>
        public frmSoftwareUpdate()
        {
            InitializeComponent();
            // Overrides the panel position set by the designer, so the panel opens at this point
            // when a button makes it visible.
            pnlPassword.Location = new Point(124, 84);
        }
        #region FormLoad

       
        /// <summary>
        /// Runs when the form loads and does nothing; settings and year data are read only once an
        /// action is confirmed.
        /// </summary>
        private void frmSoftwareUpdate_Load(object sender, EventArgs e)
        {
        }
        #endregion

        #region Software Update Function

        /// <summary>
        /// Confirms the password for the action chosen by ButtonClickName and runs it. A wrong or
        /// empty password clears the box and leaves the panel open so the user can try again.
        /// </summary>
        private void btnOkPassword_Click(object sender, EventArgs e)
        {
            // Stops before any database query when the box is empty.
            if (txtSecondPassword.Text == "")
            {
                MessageBox.Show("Please Enter Password...", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                txtSecondPassword.Text = string.Empty;
                txtSecondPassword.Tag = string.Empty;
                txtSecondPassword.Focus();
                return;
            }
            // Sorted by AyCode descending, and the loop breaks after the first row, so AyPassword
            // gets the password linked to the newest academic year. With no rows the loop does not
            // run and AyPassword keeps its earlier value.
            strQuery = "SELECT     AyMaster.AyCode, PYearMaster.AyP FROM AyMaster INNER JOIN PYearMaster ON AyMaster.AyName = PYearMaster.AyFyName ORDER BY AyMaster.AyCode DESC";
            dt1 = clsCommonClass.fnGetQueryRecord(strQuery);
            DataRow[] dr = dt1.Select("");
            foreach (DataRow dr1 in dr)
            {
                clsGlobalVariables.AyPassword = dr1["AyP"].ToString();
                break;
            }  
            // This query sorts FyCode ascending, so the one row kept is the financial year with
            // the lowest FyCode.
            strQuery = "SELECT     FyMaster.FyCode, PYearMaster.FyP FROM PYearMaster INNER JOIN FyMaster ON PYearMaster.AyFyName = FyMaster.FyName ORDER BY FyMaster.FyCode";
            dt1 = clsCommonClass.fnGetQueryRecord(strQuery);
            dr = dt1.Select("");
            foreach (DataRow dr1 in dr)
            {
                clsGlobalVariables.FyPassword = dr1["FyP"].ToString();
                break;
            }  
            // Stays "-" if ButtonClickName matches no branch.
            string PasswordCheck="-";
            if (ButtonClickName == "AY")
            {
                // AY and FY compare against the stored value after it passes through
                // clsCommonClass.DecodePasswordToBase64; AEImport and NC compare against fixed
                // strings in the code.
                PasswordCheck = clsCommonClass.DecodePasswordToBase64(clsGlobalVariables.AyPassword);
            }
            else if (ButtonClickName == "FY")
            {
                PasswordCheck = clsCommonClass.DecodePasswordToBase64(clsGlobalVariables.FyPassword);
            }
            else if (ButtonClickName == "AEImport")
                PasswordCheck = "lr#Import@";
            else if (ButtonClickName == "NC")
                PasswordCheck = "lr#new@";


            // Both sides are lowercased, so the comparison ignores case: "ABC" matches a stored
            // "abc".
            if (txtSecondPassword.Text == "" || txtSecondPassword.Text.ToLower() != PasswordCheck.ToLower())
            {
                MessageBox.Show("Please Enter Password...", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                txtSecondPassword.Text = string.Empty;
                txtSecondPassword.Tag = string.Empty;
                txtSecondPassword.Focus();
            }
            else
            {
                // Only one branch runs. Every target except a failed AY or FY insert, and AEImport
                // when enquiry transfer is off, ends by closing the application.
                if (ButtonClickName=="AY")
                AYCreate();
                else if (ButtonClickName == "FY")
                FYCreate();
                else if (ButtonClickName == "AEImport")
                AEImport();
                else if (ButtonClickName == "NC")
                    NewYear();
            }

        }

        /// <summary>
        /// Reads the newest AyMaster row from the main database and works out the next year's code,
        /// dates, name and database names. It stores them in fields and clsGlobalVariables, locks
        /// all earlier years and inserts the new year row. Returns true after the insert; returns
        /// false when there is no row or a step throws.
        /// </summary>
        public bool NewYearAYRecordInsertMainDatabase()
        {
            #region Main Database
            strQuery = "SELECT  AyCode, AyName, FromDate, ToDate, DatabaseName FROM AyMaster ORDER BY AyCode DESC";
            dt1 = clsCommonClass.fnGetQueryRecord(strQuery);
            DataRow[] dr = dt1.Select("");
            try
            {
                // Rows come newest first and the loop returns after one, so only the latest year is
                // read. With no rows, nothing is inserted, the fields keep "-" and false is returned.
                foreach (DataRow dr1 in dr)
                {
                    #region Database
                    // AyCode
                    AyCode = Convert.ToInt32(dr1["AyCode"].ToString());
                    // The new code is the old one plus one, for example 7 becomes 8.
                    // FeesOutstanding and the student transfer later use clsGlobalVariables.AyCode
                    // - 1 to reach the year that is ending.
                    NewAyCode = AyCode + 1;
                    clsGlobalVariables.AyCode = NewAyCode;
                    //AyName
                    AyName = dr1["AyName"].ToString();
                    //Old Year
                    AYFromDate = Convert.ToDateTime(dr1["FromDate"].ToString());
                    // Goes through ToString and Convert.ToDateTime, so the parse uses the current
                    // culture.
                    AYToDate = Convert.ToDateTime(dr1["ToDate"].ToString());
                    //Old School Database Name
                    DatabaseName = dr1["DatabaseName"].ToString();
                    AYFromDateTwoDigit = AYFromDate.ToString("yy");
                    AYToDateTwoDigit = AYToDate.ToString("yy");
                    // With base "Sch", a FromDate in 2023 and a ToDate in 2024, this gives
                    // "Sch23-24", the database that BackupandRestore backs up.
                    clsGlobalVariables.OldSchoolDatabaseName = DatabaseName + AYFromDateTwoDigit + "-" + AYToDateTwoDigit;
                    //New Year
                    NewFromDate = AYFromDate.AddYears(1);
                    NewToDate = AYToDate.AddYears(1);
                    AYFromDateFourDigit = NewFromDate.ToString("yyyy");
                    AYFromDateTwoDigit = NewFromDate.ToString("yy");
                    // Continuing the example, the new database becomes "Sch24-25" and NewAyName
                    // becomes "2024-25".
                    AYToDateTwoDigit = NewToDate.ToString("yy");
                    //New Database
                    clsGlobalVariables.NewSchoolDatabaseName = DatabaseName + AYFromDateTwoDigit + "-" + AYToDateTwoDigit;
                    //New Academic Year
                    NewAyName = AYFromDateFourDigit + "-" + AYToDateTwoDigit;
                    #endregion
                    // Has no WHERE clause, so every existing year row is set to 'Y'. The row
                    // inserted next gets 'N', which leaves only the new year unlocked.
                    strQuery = "UPDATE AyMaster SET TCAndAdmissionLock = N'Y'";
                    clsCommonClass.fnQueryInsertUpdateDelete(strQuery);
                    // The dates are written as MM/dd/yyyy text literals. The new row keeps the
                    // base DatabaseName without a year suffix, matching how the suffixed names are
                    // built from that column plus the dates.
                    strQuery = "INSERT INTO AyMaster (AyCode, AyName,FromDate,ToDate,DatabaseName,DatabaseOpenStatus,TCAndAdmissionLock,DeleteFlag) VALUES (" + NewAyCode + ",'" + NewAyName + "','" + NewFromDate.Date.ToString("MM/dd/yyyy") + "','" + NewToDate.Date.ToString("MM/dd/yyyy") + "','" + DatabaseName + "','false','N','false')";
                    clsCommonClass.fnQueryInsertUpdateDelete(strQuery);
                    MessageBox.Show("School Main Database AyMaster Table New Year Record Insert Successfully", "AY Year Insert Record", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // Returns inside the loop, so at most one new year is added per call.
                    return true;
                }
            }
            catch (Exception ex)
            {
                // The message is shown and the method falls through to return false, which makes
                // AYCreate stop before the folder copy and the restore.
                MessageBox.Show("Failed To Create New Year Database ..! ", "AY Year Creation", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            #endregion  
            return false;
        }
        /// <summary>
        /// Copies the folder "School" + AyName under the startup path into "School" + NewAyName,
        /// for example School2023-24 into School2024-25. It needs AyName and NewAyName from
        /// NewYearAYRecordInsertMainDatabase. Any exception only shows a message, so AYCreate goes
        /// on to the database restore either way.
        /// </summary>
        public void NewYearFolderCreate()
        {
            string sourceDirectory;
            string FullFileName;
            try
            {
                #region File Copy

                sourceDirectory = Application.StartupPath + "\\School" + AyName;
                FullFileName = Application.StartupPath + "\\School" + NewAyName;
                CopyFilesRecursively(sourceDirectory, FullFileName);
                MessageBox.Show("New Year Folder Created Successfully", "AY Year Creation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                #endregion
            }
            catch (Exception ex)
            {
                MessageBox.Show("Backup Database Path Not Define Proper", "New Folder Create", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Mirrors a folder tree: it creates the target, then every subfolder, then copies every
        /// file. Each target path is made by replacing sourcePath inside the source path with
        /// targetPath.
        /// </summary>
        private static void CopyFilesRecursively(string sourcePath, string targetPath)
        {
            // Creating the root first lets an empty source still produce the target folder.
            Directory.CreateDirectory(targetPath);
            //Now Create all of the directories
            foreach (string dirPath in Directory.GetDirectories(sourcePath, "*",
                SearchOption.AllDirectories))
            {
                // Folders are created before files are copied, so every file's destination folder
                // already exists when File.Copy runs.
                Directory.CreateDirectory(dirPath.Replace(sourcePath, targetPath));
            }

            //Copy all the files & Replaces any files with the same name
            foreach (string newPath in Directory.GetFiles(sourcePath, "*",
                SearchOption.AllDirectories))
            {
                // The true argument overwrites files already in the target, so running the copy
                // again refreshes them instead of throwing.
                File.Copy(newPath, newPath.Replace(sourcePath, targetPath), true);
            }
        }
        /// <summary>
        /// Runs the whole academic-year rollover. It inserts the year in the main database, copies
        /// the year folder, restores the old year's database under the new name and switches to it.
        /// It then loads settings, writes fee opening balances, inserts the year row, clears the
        /// tables on the renewal list, optionally moves last year's enquiry students into the new
        /// year, and exits the application.
        /// </summary>
        public void AYCreate()
        {
            #region AY Year Create & Database Connection
            //Old School Database Name
            //New Database
            if (!NewYearAYRecordInsertMainDatabase())
                return;
            // Folder copy, backup and restore all use names set by the insert above, and the
            // restore has to finish before the connection is switched to the new database.
            NewYearFolderCreate();
            BackupandRestore();
            // The queries after this point go to the newly restored database. Opening and closing
            // at once makes an unreachable database throw here, before any data in it is changed.
            Program.DatabaseName = clsGlobalVariables.NewSchoolDatabaseName;
            Program.FyDatabaseConnection();
            Program.objCon.Open();
            Program.objCon.Close();
            
            // Loads from the new database the four settings read below: FeesMonthlyNoOfMonth and
            // StudentOpeningBalance for FeesOutstanding, and EnquiryAutoTransferAdmission and
            // AdmissionTimeClassAllClassDisplay for the transfer.
            GetSoftwareSettings();
            #endregion
            #region AY Data Transfer
            DataView DvCheckDetailIn = new DataView();
            DataTable dt = new DataTable();
            DataTable dtclass = new DataTable();
            DataTable dtRecord = new DataTable();
            Int64 ClassCode;
            string ClassName;
            Int64 RenewMainClassCode;
            string strQuery = "-";
            Int64 NewRegId = 0;
            Int64 OldRegId = 0;

            // Runs before the tables are cleared, reading previous-year students from the restored
            // copy of last year's data.
            FeesOutstanding();
           
            // Adds the year row to the new database's own AyMaster table, using the same code and
            // dates as the main database row.
            strQuery = "INSERT INTO AyMaster (AyCode, FromDate, ToDate, DeleteFlag) VALUES (" + NewAyCode + ",'" + NewFromDate.Date.ToString("MM/dd/yyyy") + "','" + NewToDate.Date.ToString("MM/dd/yyyy") + "','false')";
            clsCommonClass.fnQueryInsertUpdateDelete(strQuery);
            #endregion
            #region Table Blank
            // The stored procedure returns the cleanup list. In each row, a Description of "-"
            // means delete every row of BlankTableName; any other Description is run as a
            // statement. Rows run in the order they are returned.
            SqlParameter[] PickList = new SqlParameter[1]{
                                                        new SqlParameter("@RecordSelection", "ReNewSoftwareTableDataDelete")
                                                        };
            dtRecord = clsCommonClass.fnGetValueWithParameter("SP_FillList", PickList);
            DataRow[] dr = dtRecord.Select();
            foreach (DataRow dr1 in dr)
            {
                if (dr1["Description"].ToString() == "-")
                {
                    string BlankTableName = dr1["BlankTableName"].ToString();
                    strQuery = "Delete From " + BlankTableName + "";
                }
                else
                {
                    strQuery = dr1["Description"].ToString();
                }

                clsCommonClass.fnQueryInsertUpdateDelete(strQuery);
            }
            #endregion

            #region New Student Data Transfer From Admission Enquiry to Admission

            #region Copy Data

            // Student transfer runs only when the setting is exactly "Y"; otherwise AYCreate goes
            // straight to the success message.
            if (clsGlobalVariables.EnquiryAutoTransferAdmission == "Y")
            {
                #region Student Transfer

                SqlParameter[] MainClass = new SqlParameter[1]{
                                                                new SqlParameter("@TableName", "MainClassMasterWithoutMax")
                                                                };
                dtRecord = clsCommonClass.fnGetValueWithParameter("SP_FillListWithCondition", MainClass);
                //Main Class Coding
                DataRow[] drClass = dtRecord.Select();
                // Handles each main class in turn, moving the students of the class code that
                // SP_FillListWithCondition returns for that class name.
                foreach (DataRow drMainClass in drClass)
                {
                    ClassCode = Convert.ToInt64(drMainClass["MainClassCode"].ToString());
                    ClassName = drMainClass["MainClassName"].ToString();

                    #region Renew Details Set
                    SqlParameter[] MaxClassCode1 = new SqlParameter[2]{
                                                                   new SqlParameter("@TableName", "MaxClassCode"),
                                                                   new SqlParameter("@WhereCondition", ClassName)
                                                                   };
                    dt = clsCommonClass.fnGetValueWithParameter("SP_FillListWithCondition", MaxClassCode1);
                    DvCheckDetailIn = dt.DefaultView;
                    // An empty result throws here. This line is outside the inner try, so the
                    // exception leaves AYCreate.
                    Int64 MaxClassCode = Convert.ToInt64(DvCheckDetailIn.ToTable().Rows[0]["MaxClassCode"].ToString());
                    // Copies only last year's rows with CloseFlag 'N' for that class from
                    // StudInfoAll into StudInfo, where they are renumbered below.
                    strQuery = "Insert Into StudInfo Select * from StudInfoAll Where ClassCode = " + MaxClassCode + " and CloseFlag = N'N' and AyCode = " + (clsGlobalVariables.AyCode - 1);
                    clsCommonClass.fnQueryInsertUpdateDelete(strQuery);

                    SqlParameter[] RenewClassCode1 = new SqlParameter[2]{
                                                                    new SqlParameter("@TableName", "RenewClassCode"),
                                                                    new SqlParameter("@WhereCondition", MaxClassCode)
                                                                    };
                    dt = clsCommonClass.fnGetValueWithParameter("SP_FillListWithCondition", RenewClassCode1);
                    DvCheckDetailIn = dt.DefaultView;
                    try
                    {
                        // A missing renew row throws inside this try; the catch shows the class
                        // code and skips renumbering, but the StudInfoAll refresh below still runs
                        // for that class.
                        Int64 RenewClassCode = Convert.ToInt64(DvCheckDetailIn.ToTable().Rows[0]["RenewClassCode"].ToString());
                        RenewMainClassCode = Convert.ToInt64(DvCheckDetailIn.ToTable().Rows[0]["RenewMainClassCode"].ToString());

                        // Numbering starts from the value fnMaxCode returns for StudInfoAll.RegID.
                        NewRegId = clsCommonClass.fnMaxCode("StudInfoAll", "RegID");

                        SqlParameter[] ClassWiseRegID = new SqlParameter[3]{
                                                                        new SqlParameter("@TableName", "ClassWiseRegID"),
                                                                        new SqlParameter("@WhereCondition", MaxClassCode),
                                                                        new SqlParameter("@AyCode", (clsGlobalVariables.AyCode - 1)),
                                                                        };
                        dtclass = clsCommonClass.fnGetValueWithParameter("SP_FillListWithCondition", ClassWiseRegID);
                        DataRow[] drClassWiseRegID = dtclass.Select();
                        foreach (DataRow drRegID in drClassWiseRegID)
                        {
                            OldRegId = Convert.ToInt64(drRegID["RegID"].ToString());
                            // Every transferred student gets 15 June of the current calendar year
                            // as the admission date.
                            DateTime dtAdmissionDate = new DateTime(DateTime.Now.Year, 6, 15);
                            // With the setting "Y" only the class codes change; otherwise
                            // ClassCodeAT, PSCode = 1 and PSClassCode = the old class code are
                            // also set.
                            if (clsGlobalVariables.AdmissionTimeClassAllClassDisplay == "Y")
                                strQuery = "Update StudInfo Set RegID = " + NewRegId + ", RegNo = 0, AyCode = " + clsGlobalVariables.AyCode + ", ClassCode = " + RenewClassCode + ", MainClassCode = " + RenewMainClassCode + ", EntryFrom = 'E', AdmittionDate = '" + dtAdmissionDate.Date.ToString("MM/dd/yyyy") + "', AdmissionType = 'N' where RegID = " + OldRegId + "";
                            else
                                strQuery = "Update StudInfo Set RegID = " + NewRegId + ", RegNo = 0, AyCode = " + clsGlobalVariables.AyCode + ", ClassCode = " + RenewClassCode + ", ClassCodeAT = " + RenewClassCode + ", MainClassCode = " + RenewMainClassCode + ", PSCode = 1, PSClassCode = " + MaxClassCode + ", EntryFrom = 'E', AdmittionDate = '" + dtAdmissionDate.Date.ToString("MM/dd/yyyy") + "', AdmissionType = 'N' where RegID = " + OldRegId + "";
                            clsCommonClass.fnQueryInsertUpdateDelete(strQuery);
                            // Each student takes the next number in turn: a start of 500 gives
                            // 500, 501, 502 for three students.
                            NewRegId = NewRegId + 1;
                        }
                    }
                    catch
                    {
                        MessageBox.Show("Class Code = " + MaxClassCode + " Class Master Table Renew Class Code Not Set Proper", "Renew ClassCode Set", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    #endregion

                    //Delete StudInfo Table
                    strQuery = "Delete from StudInfoAll Where RegNo = 0";
                    // RegNo = 0 marks the renumbered students. All such rows in StudInfoAll are
                    // deleted and then copied again from StudInfo, so StudInfoAll ends up holding
                    // StudInfo's current RegNo = 0 rows. This repeats for each class.
                    clsCommonClass.fnQueryInsertUpdateDelete(strQuery);
                    //Data Copy From StudInfo to StudInfoAll
                    strQuery = "INSERT INTO StudInfoAll Select * from StudInfo Where RegNo = 0";
                    clsCommonClass.fnQueryInsertUpdateDelete(strQuery);
                }
                #endregion
            }
            #endregion
            #endregion
            MessageBox.Show("Software Updation Successfully...", "Confirmation", MessageBoxButtons.OK, MessageBoxIcon.Information);
            // Ends the whole application, not just this form.
            Application.Exit();
        }
        /// <summary>
        /// Writes each previous-year admitted student's unpaid fees into the new year. In mode "H"
        /// it stores one StudentFeesOpeningBalance row per fee title; in any other mode it stores
        /// one total in StudInfoAll.OpeningBalance. Any exception stops the remaining students,
        /// shows a message and returns, and AYCreate carries on.
        /// </summary>
        public void FeesOutstanding()
        {
            try
            {
                DataTable dt = new DataTable();
                DataTable dtReg = new DataTable();
                DataTable dtFeeCollection = new DataTable();
                Int64 FeesAmount = 0;
                Int64 FeesAmountb = 0;
                Int64 FeesDue = 0;
                Int64 FeeTitleCode = 0;
                Int64 FeeInstallementCode = 0;
                Int64 TotalPaidAmount = 0;
                Int64 TotalDiscount = 0;
                Int64 ReceiptPaidAmt = 0;
                Int64 ReceiptDisAmt = 0;
                string FeeTitleName = "-";
                string AdmissionType = "N";
                Int64 NoOfMonth = 0;

                // This counts the months from the academic start month to today, clamped to
                // 0..FeesMonthlyNoOfMonth. For an April start run in June it gives 6 - 4 + 1 = 3;
                // run in March of the next calendar year it gives 12 + 3 - 4 + 1 = 12. It reads
                // clsGlobalVariables.AyFromDate, not the AYFromDate field.
                NoOfMonth = (DateTime.Now.Year - clsGlobalVariables.AyFromDate.Year) * 12 + DateTime.Now.Month - clsGlobalVariables.AyFromDate.Month + 1;
                // Clamps the month count to 0 when the start month is later than the current
                // month.
                if (NoOfMonth <= 0)
                    NoOfMonth = 0;
                // Caps the count at FeesMonthlyNoOfMonth; a non-numeric setting throws here and
                // ends up in the catch.
                if (NoOfMonth >= Convert.ToInt64(clsGlobalVariables.FeesMonthlyNoOfMonth))
                    NoOfMonth = Convert.ToInt64(clsGlobalVariables.FeesMonthlyNoOfMonth);
                string strQuery = string.Empty;
                string strQuery1 = string.Empty;

                #region StudentTable
                string Criteria = "-";

                // Only students of the year that is ending (new AyCode minus one) whose EntryFrom
                // is 'A'.
                Criteria = "StudInfoReport.AyCode = " + (clsGlobalVariables.AyCode - 1) + "";
                Criteria = Criteria + " And StudInfoReport.EntryFrom ='A'";

                strQuery = "SELECT * from StudInfoReport Where " + Criteria + "";
                dt = clsCommonClass.fnGetQueryRecord(strQuery);
                DataRow[] drStudInfoAll = dt.Select("");
                foreach (DataRow dr in drStudInfoAll)
                {
                   Int64 RegId = Convert.ToInt64(dr["RegID"].ToString());

                    // The exact value "H" selects per-title balances; any other value uses the
                    // single-total branch.
                    if (clsGlobalVariables.StudentOpeningBalance == "H")
                    {
                        // Removes this student's earlier opening-balance rows first, so running
                        // this again replaces them instead of adding a second set.
                        strQuery = "Delete From StudentFeesOpeningBalance Where RegID = " + RegId + "";
                        clsCommonClass.fnQueryInsertUpdateDelete(strQuery);
                        #region Fee Title Fees Collection

                        SqlParameter[] FeesCollectionDetail = new SqlParameter[2]{
                                                                                new SqlParameter("@RecordSelection", "FeesCollectionDetail"),
                                                                                new SqlParameter("@FieldCode", RegId)
                                                                                };
                        dtReg = clsCommonClass.fnGetValueWithParameter("SP_EditRecord", FeesCollectionDetail);

                        for (Int32 ii = 0; ii < dtReg.Rows.Count; ii++)
                        {
                            FeeTitleCode = Convert.ToInt64(dtReg.Rows[ii]["FeeTitleCode"]);
                            FeesAmount = Convert.ToInt64(dtReg.Rows[ii]["FeesAmount"]);
                            FeeInstallementCode = Convert.ToInt64(dtReg.Rows[ii]["FeeInstallementCode"]);
                            FeeTitleName = dtReg.Rows[ii]["FeeTitleName"].ToString();
                            AdmissionType = dtReg.Rows[ii]["AdmissionType"].ToString();
                            FeesDue = 0;

                            FeesAmountb = 0;
                            // Code 1 charges the full amount only for AdmissionType "N", and other
                            // admission types are charged 0. Code 3 is per month: with 500 a
                            // month, FeesMonthlyNoOfMonth 12 and NoOfMonth 3, FeesAmount becomes
                            // 6000 and FeesAmountb 1500. Other codes keep the amount unchanged.
                            if (FeeInstallementCode == 1)// Full
                            {
                                if (AdmissionType != "N")
                                    FeesAmount = 0;
                            }
                            else if (FeeInstallementCode == 3)
                            {
                                FeesAmountb = FeesAmount * NoOfMonth;
                                FeesAmount = FeesAmount * Convert.ToInt64(clsGlobalVariables.FeesMonthlyNoOfMonth);
                            }
                            SqlParameter[] FeesCollection = new SqlParameter[4]{
                                                                                new SqlParameter("@RecordSelection", "FeesCollection"),
                                                                                new SqlParameter("@RegID", RegId),
                                                                                new SqlParameter("@ReceiptTID",  SqlDbType.BigInt),
                                                                                new SqlParameter("@FeeTitleCode", FeeTitleCode)
                                                                                };
                            dtFeeCollection = clsCommonClass.fnGetValueWithParameter("SP_GetFeesBalance", FeesCollection);
                            DataRow[] drFeesCollection = dtFeeCollection.Select("");
                            // Reset for each fee title, so a title with no collection rows counts
                            // as nothing paid.
                            TotalPaidAmount = 0;
                            TotalDiscount = 0;
                            ReceiptPaidAmt = 0;
                            ReceiptDisAmt = 0;

                            // If several rows come back, the values from the last row are the ones
                            // used.
                            foreach (DataRow drFee in drFeesCollection)
                            {
                                // Receipt Entry Fees
                                TotalPaidAmount = Convert.ToInt64(drFee["TotalPaidAmount"].ToString());
                                TotalDiscount = Convert.ToInt64(drFee["TotalDiscount"].ToString());
                                //Current Receipt Fees Entry
                                ReceiptPaidAmt = Convert.ToInt64(drFee["ReceiptPaidAmt"].ToString());
                                ReceiptDisAmt = Convert.ToInt64(drFee["ReceiptDisAmt"].ToString());
                            }
                            // Due is the fee minus what was paid and discounted, plus the current
                            // receipt's amounts. For example, 6000 - (4000 + 500) + (0 + 0) gives
                            // 1500.
                            FeesDue = FeesAmount - (TotalPaidAmount + TotalDiscount) + (ReceiptPaidAmt + ReceiptDisAmt);
                            FeesAmountb = FeesAmountb - (TotalPaidAmount + TotalDiscount) + (ReceiptPaidAmt + ReceiptDisAmt);
                            if (FeesAmountb <= 0)
                                FeesAmountb = 0;
                            // A row is written when money is still due or the current receipt is
                            // non-zero. It is stamped with the new year's AyCode and FYCode.
                            if (FeesDue > 0 || (ReceiptPaidAmt + ReceiptDisAmt) > 0)
                            {
                                strQuery1 = "INSERT INTO StudentFeesOpeningBalance (RegID, FeeTitleCode, FeesAmount, AyCode, FyCode)";
                                strQuery1 = strQuery1 + " VALUES (" + RegId + "," + FeeTitleCode + "," + FeesDue + "," + clsGlobalVariables.AyCode + "," + clsGlobalVariables.FYCode + ")";
                                clsCommonClass.fnQueryInsertUpdateDelete(strQuery1);
                            }
                        }
                        #endregion
                    }
                    else
                    {
                        #region Student Total Fees & Obtain Discount Fess & Net Fees Amount
                        // The UPDATE below writes clsGlobalVariables.TotalRegIDFeesBalance after
                        // this call, measured at today's date.
                        clsCommonClass.GetStudentOutstanding(RegId, DateTime.Now.Date);
                        strQuery = "UPDATE StudInfoAll SET OpeningBalance = " + clsGlobalVariables.TotalRegIDFeesBalance + "  Where RegID = " + RegId + "";
                        clsCommonClass.fnQueryInsertUpdateDelete(strQuery);
                        #endregion
                    }
                    
                }
                #endregion
            }
            catch
            {
                // The message uses the Information icon even though processing has stopped.
                MessageBox.Show("Fees Outstanding Function Error Occured...", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Prepares the software for a new client. It switches to the school database through
        /// Program.SchoolDatabase, then runs the "NewSoftwareTableDataDelete" cleanup list with the
        /// same row rule as AYCreate: "-" means delete every row of BlankTableName, anything else
        /// is run as a statement. It then exits.
        /// </summary>
        public void NewYear()
        {
            Program.SchoolDatabase();
            DataTable dtRecord = new DataTable();
            string strQuery = "-";
            #region Table Blank
            SqlParameter[] PickList = new SqlParameter[1]{
                                                        new SqlParameter("@RecordSelection", "NewSoftwareTableDataDelete")
                                                        };
            dtRecord = clsCommonClass.fnGetValueWithParameter("SP_FillList", PickList);
            DataRow[] dr = dtRecord.Select();
            foreach (DataRow dr1 in dr)
            {
                if (dr1["Description"].ToString() == "-")
                {
                    string BlankTableName = dr1["BlankTableName"].ToString();
                    strQuery = "Delete From " + BlankTableName + "";
                }
                else
                {
                    strQuery = dr1["Description"].ToString();
                }

                clsCommonClass.fnQueryInsertUpdateDelete(strQuery);
            }
            #endregion
            MessageBox.Show("New Client Wise Table Blank Set Successfully...", "Confirmation", MessageBoxButtons.OK, MessageBoxIcon.Information);
            // Ends the application once the list is processed.
            Application.Exit();
        }
        /// <summary>
        /// Adds the next financial year. It first reads the newest AyMaster row to set
        /// OldSchoolDatabaseName, the current academic year's database, because the FY insert also
        /// writes the new year into that database. It exits the application only when the insert
        /// succeeds.
        /// </summary>
        public void FYCreate()
        {
            #region Main Database

            strQuery = "SELECT  AyCode, AyName, FromDate, ToDate, DatabaseName FROM AyMaster ORDER BY AyCode DESC";
            dt1 = clsCommonClass.fnGetQueryRecord(strQuery);
            DataRow[] dr = dt1.Select("");
            foreach (DataRow dr1 in dr)
            {
                //Old Year
                AYFromDate = Convert.ToDateTime(dr1["FromDate"].ToString());
                AYToDate = Convert.ToDateTime(dr1["ToDate"].ToString());
                //Old School Database Name
                DatabaseName = dr1["DatabaseName"].ToString();
                AYFromDateTwoDigit = AYFromDate.ToString("yy");
                AYToDateTwoDigit = AYToDate.ToString("yy");
                clsGlobalVariables.OldSchoolDatabaseName = DatabaseName + AYFromDateTwoDigit + "-" + AYToDateTwoDigit;
                // Rows are newest first, so breaking after one keeps the newest academic year.
                break;
            }
            #endregion

            // A failed insert has already shown its own message; returning here keeps the form
            // open.
            if (!NewYearFYRecordInsertMainDatabase())
                return;
            MessageBox.Show("Financial Year Generation Successfully...", "Confirmation", MessageBoxButtons.OK, MessageBoxIcon.Information);
            Application.Exit();
        }

        /// <summary>
        /// Reads the newest FyMaster row and inserts the next financial year into the main
        /// database, then into the current academic year's database. Returns true after the two
        /// inserts, and false when there is no row or a step throws.
        /// </summary>
        public bool NewYearFYRecordInsertMainDatabase()
        {
            #region Main Database
            strQuery = "SELECT     FyCode, FyName, FromDate, ToDate  FROM FyMaster ORDER BY FyCode DESC";
            dt1 = clsCommonClass.fnGetQueryRecord(strQuery);
            DataRow[] dr = dt1.Select("");
            try
            {
                foreach (DataRow dr1 in dr)
                {
                    #region Database
                    // FyCode
                    FyCode = Convert.ToInt32(dr1["FyCode"].ToString());
                    // Example: FyCode 4 gives a new code of 5, which is stored in
                    // clsGlobalVariables.FYCode.
                    NewFyCode = FyCode + 1;
                    clsGlobalVariables.FYCode = NewFyCode;
                    //FyName
                    FyName = dr1["FyName"].ToString();
                    //Old Year
                    FYFromDate = Convert.ToDateTime(dr1["FromDate"].ToString());
                    FYToDate = Convert.ToDateTime(dr1["ToDate"].ToString());
                    //New Year
                    NewFromDate = FYFromDate.AddYears(1);
                    NewToDate = FYToDate.AddYears(1);
                    FYFromDateFourDigit = NewFromDate.ToString("yyyy");
                    FYFromDateTwoDigit = NewFromDate.ToString("yy");
                    // As in the AY path, a FromDate in 2024 and a ToDate in 2025 give NewFyName
                    // "2024-25".
                    FYToDateTwoDigit = NewToDate.ToString("yy");

                    //New Financial Year
                    NewFyName = FYFromDateFourDigit + "-" + FYToDateTwoDigit;
                    #endregion
                    // Unlike the AY lock, this UPDATE changes only the row being replaced.
                    strQuery = "UPDATE FyMaster SET DatabaseOpenStatus = N'False' Where FyCode = " + FyCode + "";
                    clsCommonClass.fnQueryInsertUpdateDelete(strQuery);
                    strQuery = "INSERT INTO FyMaster (FyCode, FyName,FromDate,ToDate,DatabaseOpenStatus,DeleteFlag) VALUES (" + NewFyCode + ",'" + NewFyName + "','" + NewFromDate.Date.ToString("MM/dd/yyyy") + "','" + NewToDate.Date.ToString("MM/dd/yyyy") + "','false','false')";
                    clsCommonClass.fnQueryInsertUpdateDelete(strQuery);
                    MessageBox.Show("School Main Database FyMaster Table New Year Record Insert Successfully", "FY Year Insert Record", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // The main-database statements run before this switch; everything after it
                    // goes to the academic-year database named by FYCreate.
                    Program.DatabaseName = clsGlobalVariables.OldSchoolDatabaseName;
                    Program.FyDatabaseConnection();
                    Program.objCon.Open();
                    Program.objCon.Close();
                    // That database's FyMaster gets only the code, dates and DeleteFlag.
                    strQuery = "INSERT INTO FyMaster (FyCode, FromDate,ToDate,DeleteFlag) VALUES (" + NewFyCode + ",'" + NewFromDate.Date.ToString("MM/dd/yyyy") + "','" + NewToDate.Date.ToString("MM/dd/yyyy") + "','false')";
                    clsCommonClass.fnQueryInsertUpdateDelete(strQuery);
                    return true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed To Create New Year Database ..! ", "FY Year Creation", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            #endregion
            return false;
        }
        /// <summary>
        /// Backs up the old year's database to Database\&lt;old&gt;.bak under the startup folder,
        /// restores it under the new name with its files moved to Database\&lt;new&gt;.mdf and
        /// Database\&lt;new&gt;_log.ldf, and then renames the logical file names. For example,
        /// "Sch23-24" becomes "Sch24-25". A failure of the backup or the restore shows its error
        /// text and returns normally.
        /// </summary>
        public void BackupandRestore()
        {
            //Database
            string OldDatabaseName = clsGlobalVariables.OldSchoolDatabaseName;
            string NewDatabaseName = clsGlobalVariables.NewSchoolDatabaseName;
            //Main File Folder Path
            string BackupFilePath = Application.StartupPath + "\\Database\\" + OldDatabaseName + ".bak";
            string MainFileFolderPath = Application.StartupPath + "\\Database\\" + NewDatabaseName + ".mdf";
            string LdfFileFolderPath = Application.StartupPath + "\\Database\\" + NewDatabaseName + "_log.ldf";
            try
            {
                //Backup Database
                clsCommonClass.fnQueryInsertUpdateDelete("BACKUP DATABASE [" + OldDatabaseName + "] to DISK = '" + BackupFilePath + "' WITH INIT");
                // The MOVE clauses expect the old logical names to be the database name and that
                // name plus "_log"; if they differ, the restore throws and the outer catch reports
                // it.
                clsCommonClass.fnQueryInsertUpdateDelete("RESTORE DATABASE[" + NewDatabaseName + "] FROM DISK = '" + BackupFilePath + "' WITH  MOVE '" + OldDatabaseName + "' TO '" + MainFileFolderPath + "', MOVE '" + OldDatabaseName + "_log' TO '" + LdfFileFolderPath + "'");
                try
                {
                    // Each rename has its own empty catch, so a failed rename neither stops the
                    // other one nor stops the success message.
                    clsCommonClass.fnQueryInsertUpdateDelete("ALTER DATABASE [" + NewDatabaseName + "] MODIFY FILE (NAME = [" + OldDatabaseName + "], NEWNAME = [" + NewDatabaseName + "])");
                    
                }
                catch
                {
                }
                try
                {
                    clsCommonClass.fnQueryInsertUpdateDelete("ALTER DATABASE [" + NewDatabaseName + "] MODIFY FILE (NAME = [" + OldDatabaseName + "_log], NEWNAME = [" + NewDatabaseName + "_log])");

                }
                catch
                {
                }
                MessageBox.Show("New Year Database Created Successfully", "Database Restore", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Backup & Restore Function Problem Occured... : " + ex.Message, "Backup & Restore ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }
        #endregion

        #region AY/FY Password Check

        /// <summary>
        /// The four action buttons work the same way: store the action key, show the password panel
        /// and put the cursor in the password box.
        /// </summary>
        public void btnSoftwareUpdate_Click(object sender, EventArgs e)
        {
            ButtonClickName = "AY";
            pnlPassword.Visible = true;
            txtSecondPassword.Focus();
        }

        public void btnFinancialYear_Click(object sender, EventArgs e)
        {
            ButtonClickName = "FY";
            pnlPassword.Visible = true;
            txtSecondPassword.Focus();
        }

        public void cmbNewClientSoftware_Click(object sender, EventArgs e)
        {
            ButtonClickName = "NC";
            pnlPassword.Visible = true;
            txtSecondPassword.Focus();
        }
        #endregion

        #region GetSoftware Settings
        /// <summary>
        /// Loads four software settings from SP_EditRecord "SoftwareSetting" into
        /// clsGlobalVariables, choosing each one by its Title. A missing title throws at Rows[0];
        /// settings already read are kept, the remaining ones keep their earlier values, and a
        /// message shows the error.
        /// </summary>
        public void GetSoftwareSettings()
        {
            DataTable dt = new DataTable();
            DataView DvSoftwareSetting = new DataView();
            SqlParameter[] PickListAY = new SqlParameter[1]{
                                                        new SqlParameter("@RecordSelection", "SoftwareSetting")
                                                        };
            try
            {
                dt = clsCommonClass.fnGetValueWithParameter("SP_EditRecord", PickListAY);
                //EnquiryAutoTransferAdmission
                DvSoftwareSetting = dt.DefaultView;
                DvSoftwareSetting.RowFilter = "Title='EnquiryAutoTransferAdmission'";
                clsGlobalVariables.EnquiryAutoTransferAdmission = DvSoftwareSetting.ToTable().Rows[0]["Condition"].ToString();
                //AdmissionTimeClassAllClassDisplay
                DvSoftwareSetting = dt.DefaultView;
                DvSoftwareSetting.RowFilter = "Title='AdmissionTimeClassAllClassDisplay'";
                clsGlobalVariables.AdmissionTimeClassAllClassDisplay = DvSoftwareSetting.ToTable().Rows[0]["Condition"].ToString();
                //FeesMonthlyNoOfMonth
                DvSoftwareSetting = dt.DefaultView;
                DvSoftwareSetting.RowFilter = "Title='FeesMonthlyNoOfMonth'";
                clsGlobalVariables.FeesMonthlyNoOfMonth = DvSoftwareSetting.ToTable().Rows[0]["Condition"].ToString();
                //StudentOpeningBalance
                DvSoftwareSetting = dt.DefaultView;
                DvSoftwareSetting.RowFilter = "Title='StudentOpeningBalance'";
                clsGlobalVariables.StudentOpeningBalance = DvSoftwareSetting.ToTable().Rows[0]["Condition"].ToString();
                
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please Check Software Setting :" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }



        }
        #endregion

        #region New Student Data Transfer From Admission Enquiry to Admission
        /// <summary>
        /// Moves last year's students into the current year as enquiry entries without creating a
        /// new year. It uses the newest AyMaster row from SchoolDatabaseName and the same
        /// renumbering as AYCreate. It differs by clearing the class's StudInfo rows first, copying
        /// students whatever their CloseFlag, starting RegID from the larger of two fnMaxCode
        /// results, and not catching a missing renew row.
        /// </summary>
        public void AEImport()
        {
            
            // Sets clsGlobalVariables.AyCode to the newest existing code, so AyCode - 1 below is
            // the year before the newest one.
            SchoolDatabaseName();
            Program.DatabaseName = clsGlobalVariables.SchoolDatabaseName;
            // Opening and closing right away makes an unreachable database throw before any data
            // is touched.
            Program.SchoolDatabase();
            Program.objCon.Open();
            Program.objCon.Close();
            GetSoftwareSettings();
            #region Variable
            DataView DvCheckDetailIn = new DataView();
            DataTable dt = new DataTable();
            DataTable dtclass = new DataTable();
            DataTable dtRecord = new DataTable();
            Int64 ClassCode;
            string ClassName;
            Int64 RenewMainClassCode;
            string strQuery = "-";
            Int64 NewRegId = 0;
            Int64 OldRegId = 0;
            Int64 StudInfoRegId = 0;
            #endregion
            #region Copy Data

            if (clsGlobalVariables.EnquiryAutoTransferAdmission == "Y")
            {
                #region Student Transfer

                SqlParameter[] MainClass = new SqlParameter[1]{
                                                                new SqlParameter("@TableName", "MainClassMasterWithoutMax")
                                                                };
                dtRecord = clsCommonClass.fnGetValueWithParameter("SP_FillListWithCondition", MainClass);
                //Main Class Coding
                DataRow[] drClass = dtRecord.Select();
                foreach (DataRow dr in drClass)
                {
                    ClassCode = Convert.ToInt64(dr["MainClassCode"].ToString());
                    ClassName = dr["MainClassName"].ToString();

                    #region Renew Details Set
                    SqlParameter[] MaxClassCode1 = new SqlParameter[2]{
                                                                   new SqlParameter("@TableName", "MaxClassCode"),
                                                                   new SqlParameter("@WhereCondition", ClassName)
                                                                   };
                    dt = clsCommonClass.fnGetValueWithParameter("SP_FillListWithCondition", MaxClassCode1);
                    DvCheckDetailIn = dt.DefaultView;
                    Int64 MaxClassCode = Convert.ToInt64(DvCheckDetailIn.ToTable().Rows[0]["MaxClassCode"].ToString());
                    // Clearing that class's rows first keeps a second import from adding
                    // duplicates to StudInfo.
                    strQuery = "Delete from StudInfo Where ClassCode = " + MaxClassCode + " and AyCode = " + (clsGlobalVariables.AyCode - 1) + "";
                    clsCommonClass.fnQueryInsertUpdateDelete(strQuery);
                    strQuery = "Insert Into StudInfo Select * from StudInfoAll Where ClassCode = " + MaxClassCode + " and AyCode = " + (clsGlobalVariables.AyCode - 1) + "";
                    clsCommonClass.fnQueryInsertUpdateDelete(strQuery);

                    SqlParameter[] RenewClassCode1 = new SqlParameter[2]{
                                                                    new SqlParameter("@TableName", "RenewClassCode"),
                                                                    new SqlParameter("@WhereCondition", MaxClassCode)
                                                                    };
                    dt = clsCommonClass.fnGetValueWithParameter("SP_FillListWithCondition", RenewClassCode1);
                    DvCheckDetailIn = dt.DefaultView;
                    // No try here, so a class without a renew row throws and ends the import
                    // partway.
                    Int64 RenewClassCode = Convert.ToInt64(DvCheckDetailIn.ToTable().Rows[0]["RenewClassCode"].ToString());
                    RenewMainClassCode = Convert.ToInt64(DvCheckDetailIn.ToTable().Rows[0]["RenewMainClassCode"].ToString());
                    NewRegId = clsCommonClass.fnMaxCode("StudInfoAll", "RegID");
                    StudInfoRegId = clsCommonClass.fnMaxCode("StudInfo", "RegID");
                    // Takes the larger value, so new numbers do not clash with RegIDs already in
                    // either table; for example, 500 and 520 give a start of 520.
                    if (StudInfoRegId >= NewRegId)
                        NewRegId = StudInfoRegId;
                    SqlParameter[] ClassWiseRegID = new SqlParameter[3]{
                                                                    new SqlParameter("@TableName", "ClassWiseRegID"),
                                                                    new SqlParameter("@WhereCondition", MaxClassCode),
                                                                    new SqlParameter("@AyCode", (clsGlobalVariables.AyCode - 1)),
                                                                    };
                    dtclass = clsCommonClass.fnGetValueWithParameter("SP_FillListWithCondition", ClassWiseRegID);
                    DataRow[] drClassWiseRegID = dtclass.Select();
                    foreach (DataRow drRegID in drClassWiseRegID)
                    {
                        OldRegId = Convert.ToInt64(drRegID["RegID"].ToString());
                        DateTime dtAdmissionDate = new DateTime(DateTime.Now.Year, 6, 15);
                        if (clsGlobalVariables.AdmissionTimeClassAllClassDisplay == "Y")
                            strQuery = "Update StudInfo Set RegID = " + NewRegId + ", RegNo = 0, AyCode = " + clsGlobalVariables.AyCode + ", ClassCode = " + RenewClassCode + ", MainClassCode = " + RenewMainClassCode + ", EntryFrom = 'E', AdmittionDate = '" + dtAdmissionDate.Date.ToString("MM/dd/yyyy") + "', AdmissionType = 'N' where RegID = " + OldRegId + "";
                        else
                            strQuery = "Update StudInfo Set RegID = " + NewRegId + ", RegNo = 0, AyCode = " + clsGlobalVariables.AyCode + ", ClassCode = " + RenewClassCode + ", ClassCodeAT = " + RenewClassCode + ", MainClassCode = " + RenewMainClassCode + ", PSCode = 1, PSClassCode = " + MaxClassCode + ", EntryFrom = 'E', AdmittionDate = '" + dtAdmissionDate.Date.ToString("MM/dd/yyyy") + "', AdmissionType = 'N' where RegID = " + OldRegId + "";
                        clsCommonClass.fnQueryInsertUpdateDelete(strQuery);
                        NewRegId = NewRegId + 1;
                    }
                    #endregion

                    //Delete StudInfo Table
                    strQuery = "Delete from StudInfoAll Where RegNo = 0";
                    clsCommonClass.fnQueryInsertUpdateDelete(strQuery);
                    //Data Copy From StudInfo to StudInfoAll
                    strQuery = "INSERT INTO StudInfoAll Select * from StudInfo Where RegNo = 0";
                    clsCommonClass.fnQueryInsertUpdateDelete(strQuery);
                }
                MessageBox.Show("Last Year Student Import In Admission Enquiry Form...", "Confirmation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Exit is inside the "Y" block; with any other setting the method returns and the
                // form stays open.
                Application.Exit();
                #endregion
            }
            #endregion
        }
        #region Value Set
        /// <summary>
        /// Chooses the enquiry import, which is checked against a fixed password in
        /// btnOkPassword_Click.
        /// </summary>
        public void btnAdmissionInquiryImport_Click(object sender, EventArgs e)
        {
            ButtonClickName = "AEImport";
            pnlPassword.Visible = true;
            txtSecondPassword.Focus();
        }
     
        #endregion

        #region SchoolDatabaseName
        /// <summary>
        /// Reads the newest AyMaster row and sets clsGlobalVariables.AyCode to its code, which is
        /// not increased by one, and sets SchoolDatabaseName to base + "yy-yy", for example
        /// "Sch24-25". With no rows nothing is set.
        /// </summary>
        public void SchoolDatabaseName()
        {
            strQuery = "SELECT  AyCode, AyName, FromDate, ToDate, DatabaseName FROM AyMaster ORDER BY AyCode DESC";
            dt1 = clsCommonClass.fnGetQueryRecord(strQuery);
            DataRow[] dr = dt1.Select("");
            try
            {
                foreach (DataRow dr1 in dr)
                {
                    #region Database
                    // AyCode
                    clsGlobalVariables.AyCode = Convert.ToInt32(dr1["AyCode"].ToString());
                    //AyName
                    AyName = dr1["AyName"].ToString();
                    //Old Year
                    AYFromDate = Convert.ToDateTime(dr1["FromDate"].ToString());
                    AYToDate = Convert.ToDateTime(dr1["ToDate"].ToString());
                    //Old School Database Name
                    DatabaseName = dr1["DatabaseName"].ToString();
                    AYFromDateTwoDigit = AYFromDate.ToString("yy");
                    AYToDateTwoDigit = AYToDate.ToString("yy");
                    clsGlobalVariables.SchoolDatabaseName = DatabaseName + AYFromDateTwoDigit + "-" + AYToDateTwoDigit;
                    #endregion
                    break;
                }
            }
            catch (Exception ex)
            {
                // A bad date or code in the row shows this message, and the global names keep
                // their earlier values.
                MessageBox.Show("Failed To Fatch Database Name ..! ", "Database Name Not Proper", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion
        #endregion

    }
}
