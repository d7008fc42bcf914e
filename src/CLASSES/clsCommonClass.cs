/*
 * Static helpers for a Windows Forms client backed by SQL Server: running stored procedures and
 * raw queries, filling combo boxes, list views and grids, and turning database results into
 * numeric codes. Most data methods share the single static objCmd and the connection
 * Program.objCon. Each call clears the command's parameters, points it at a procedure, opens the
 * connection, fills a DataTable and closes the connection again. Because both objects are shared
 * static state, calls must not overlap. The code-lookup, SMS, customer-save, backup and
 * fee-balance methods all go through fnGetValueWithParameter, and they signal failure by returning
 * 0, "0", false or null instead of throwing.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.Net;
using System.IO;

namespace eShiksha.CLASSES
{
    public class clsCommonClass
    {
        /// <summary>
        /// One command object is reused by every stored-procedure helper. Each helper resets
        /// CommandText, CommandType, Connection and Parameters before use, so no setting carries
        /// over from the previous call.
        /// </summary>
        public static SqlCommand objCmd = new SqlCommand();
        public static SqlTransaction Transaction;

        /// <summary>
        /// SMSSending overwrites these for each queued row. After it returns they hold the values
        /// of the last row it processed.
        /// </summary>
        public static string FormName, TID, Message,MobileNo,SendFlag;

        /// <summary>
        /// Fills cmbList with the second column (index 1) of each row the procedure returns; column
        /// 0 is ignored. Returns true on success. On any error it shows a message box, closes the
        /// connection and returns false, and the combo may already have been cleared.
        /// </summary>
        public static bool fnFillComboList(string spName, ComboBox cmbList, SqlParameter[] ParameterName)
        {
            try
            {
                DataTable tbl = new DataTable();
                objCmd.Parameters.Clear();
                objCmd.CommandText = spName;
                objCmd.CommandType = CommandType.StoredProcedure;
                objCmd.Connection = Program.objCon;
                // The connection is closed here if it is open, so the unconditional Open below
                // does not throw on a connection left open by an earlier caller.
                if (Program.objCon.State == ConnectionState.Open)
                {
                    Program.objCon.Close();
                }
                for (int i = 0; i < ParameterName.Length; i++)
                {
                    objCmd.Parameters.Add(ParameterName[i]);
                }
                Program.objCon.Open();

                SqlDataAdapter adp = new SqlDataAdapter(objCmd);
                adp.Fill(tbl);
                cmbList.Items.Clear();
                for (int j = 0; j < tbl.Rows.Count; j++)
                {
                    // Row values are read by position, so the procedure must return at least two
                    // columns or this indexer throws and the catch returns false.
                    cmbList.Items.Add(tbl.Rows[j][1].ToString());
                }
                tbl.Dispose();
                objCmd.Parameters.Clear();
                Program.objCon.Close();
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error:" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                Program.objCon.Close();
                return false;
            }
        }

        /// <summary>
        /// Builds one ListViewItem per result row. Column 0 becomes the item text with image index
        /// 0, and every later column becomes a subitem in order, so a three-column row gives one
        /// item with two subitems.
        /// </summary>
        public static void fnFillListView(string spName, System.Windows.Forms.ListView lvw, SqlParameter[] ParameterName)
        {
            try
            {
                DataTable tbl = new DataTable();
                System.Data.DataSet dst = new DataSet("tbl");
                objCmd.Parameters.Clear();
                objCmd.CommandText = spName;
                objCmd.CommandType = CommandType.StoredProcedure;
                objCmd.Connection = Program.objCon;

                for (int i = 0; i < ParameterName.Length; i++)
                {
                    objCmd.Parameters.Add(ParameterName[i]);
                }
                // Unlike fnFillComboList, this opens without checking the state. The connection
                // must already be closed on entry, otherwise Open throws and the catch shows the
                // error box.
                Program.objCon.Open();

                SqlDataAdapter adp = new SqlDataAdapter(objCmd);
                dst.Clear();
                adp.Fill(dst, "tbl");

                lvw.Items.Clear();
                int saveCount1 = dst.Tables["tbl"].Rows.Count;
                for (int i = 0; i < saveCount1; i++)
                {
                    ListViewItem lst = new ListViewItem(Convert.ToString(dst.Tables["tbl"].Rows[i].ItemArray[0]), 0);
                    for (int j = 1; j <= dst.Tables["tbl"].Columns.Count - 1; j++)
                    {
                        lst.SubItems.Add(Convert.ToString(dst.Tables["tbl"].Rows[i].ItemArray[j]));
                    }
                    lvw.Items.Add(lst);
                    // Odd indexes (1, 3, 5, …) get a tinted background, so every second row is
                    // striped. Indexing lvw.Items[i] assumes the list held nothing before this
                    // fill, which the Clear above ensures.
                    if (i % 2 != 0)
                    {
                        lvw.Items[i].BackColor = Color.AliceBlue;
                    }
                }

                tbl.Dispose();
                objCmd.Parameters.Clear();
                Program.objCon.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error:" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                Program.objCon.Close();
                return;
            }
        }

        /// <summary>
        /// Returns the single value SP_GetMaxCode yields for a table and field as a long. It
        /// returns 0 when no row comes back or the cell is empty (DBNull converts to ""). Any
        /// failure also returns 0 after a message box; this includes a null table from
        /// fnGetValueWithParameter, which makes the Rows access throw.
        /// </summary>
        public static long fnMaxCode(string TableName, string FieldName)
        {
            DataTable tbls;
            tbls = new DataTable();
            long MaxCode = 0;

            try
            {
                SqlParameter[] ParaName = new SqlParameter[2];

                ParaName[0] = new SqlParameter("@TableName", TableName);
                ParaName[1] = new SqlParameter("@FieldName", FieldName);
                tbls = fnGetValueWithParameter("SP_GetMaxCode", ParaName);

                if ((tbls.Rows.Count > 0) && (tbls.Rows[0][0].ToString() != ""))
                {
                    MaxCode = Convert.ToInt64(tbls.Rows[0][0].ToString());
                }
                tbls.Dispose();
                return MaxCode;
            }
            catch (Exception)
            {
                MessageBox.Show("Error Occured....Plz Contact Software Provider", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return 0;
            }

        }

        /// <summary>
        /// Binds the procedure's result table to dgview and returns that same grid, or null on
        /// failure after writing the error to the console. The grid is enabled only when rows
        /// exist. An empty result is still bound, so old rows disappear, but Enabled is left as it
        /// was.
        /// </summary>
        public static DataGridView fnfillGrid(String spName, System.Data.SqlClient.SqlParameter[] ParameterName, DataGridView dgview)
        {
            try
            {
                DataTable tbl = new DataTable();
                objCmd.Parameters.Clear();
                objCmd.CommandText = spName;
                objCmd.CommandType = CommandType.StoredProcedure;
                objCmd.Connection = Program.objCon;

                for (int i = 0; i < ParameterName.Length; i++)
                {
                    objCmd.Parameters.Add(ParameterName[i]);
                }
                Program.objCon.Open();

                SqlDataAdapter adp = new SqlDataAdapter(objCmd);
                adp.Fill(tbl);

                if (tbl.Rows.Count > 0)
                {
                    dgview.DataSource = tbl;
                    dgview.Enabled = true;
                }
                else
                {
                    dgview.DataSource = tbl;
                }

                objCmd.Parameters.Clear();
                Program.objCon.Close();
                return dgview;
            }
            catch (System.Exception ex)
            {
                Console.WriteLine("The Exception is : " + ex.Message);
                Program.objCon.Close();
                return null;
            }
        }

        /// <summary>
        /// Runs a parameterless stored procedure and returns its first result set. It returns null
        /// on error, so callers must test for null before reading Rows.
        /// </summary>
        public static DataTable fnGetValueWithoutParameter(string spName)
        {
            DataTable tbl = new DataTable();
            try
            {
                objCmd.Parameters.Clear();
                objCmd.CommandText = spName;
                objCmd.CommandType = CommandType.StoredProcedure;
                objCmd.Connection = Program.objCon;
                // Opens without a state check, so the connection must be closed beforehand.
                Program.objCon.Open();
                SqlDataAdapter adp = new SqlDataAdapter(objCmd);
                adp.Fill(tbl);
                adp.Dispose();
                objCmd.Dispose();
                Program.objCon.Close();
                return tbl;
            }

            catch (System.Exception ex)
            {
                Console.WriteLine("The Exception is : " + ex.Message);
                Program.objCon.Close();
                return null;
            }
        }

        /// <summary>
        /// Central helper used by nearly every lookup in this class: it runs spName with the given
        /// parameters and returns the first result set, or null on any error. The connection is
        /// opened only if closed but is always closed at the end, so a caller that opened it first
        /// will find it closed afterwards.
        /// </summary>
        public static DataTable fnGetValueWithParameter(string spName, System.Data.SqlClient.SqlParameter[] ParameterName)
        {
            DataTable tbl = new DataTable();
            try
            {
                objCmd.Parameters.Clear();
                objCmd.CommandText = spName;
                objCmd.CommandType = CommandType.StoredProcedure;
                objCmd.Connection = Program.objCon;
                if (Program.objCon.State == System.Data.ConnectionState.Closed)
                {
                    Program.objCon.Open();
                }
                for (int i = 0; i < ParameterName.Length; i++)
                {
                    objCmd.Parameters.Add(ParameterName[i]);
                }

                SqlDataAdapter adp = new SqlDataAdapter(objCmd);
                adp.Fill(tbl);
                adp.Dispose();
                // Clearing detaches the caller's SqlParameter objects from the shared command. A
                // SqlParameter can belong to only one parameter collection, so without this,
                // reusing the same objects on the next call would throw.
                objCmd.Parameters.Clear();
                objCmd.Dispose();
                Program.objCon.Close();
                return tbl;
            }

            catch (System.Exception ex)
            {
                Console.WriteLine("The Exception is : " + ex.Message);
                Program.objCon.Close();
                return null;
            }
        }

        /// <summary>
        /// Selects every column and row from the table or view named by QueryName through a plain
        /// text command, not a stored procedure. The name is inserted into the SQL verbatim. It
        /// returns null on failure without any message.
        /// </summary>
        public static DataTable fnGetValueForReport(string QueryName)
        {
            DataTable tbl = new DataTable();
            try
            {
                string qry = "SELECT * From " + QueryName;
                if (Program.objCon.State == System.Data.ConnectionState.Closed)
                {
                    Program.objCon.Open();
                }
                SqlDataAdapter adp = new SqlDataAdapter(qry, Program.objCon);
                adp.Fill(tbl);
                adp.Dispose();
                Program.objCon.Close();
                return tbl;
            }
            catch (System.Exception)
            {
                Program.objCon.Close();
                return null;
            }
        }

        /// <summary>
        /// Behaves exactly like fnGetValueWithParameter: it runs the procedure with the given
        /// parameters, returns the first table, returns null on error and leaves the connection
        /// closed.
        /// </summary>
        public static DataTable fnfillData(string spName, System.Data.SqlClient.SqlParameter[] ParameterName)
        {
            DataTable tbl = new DataTable();
            try
            {
                objCmd.Parameters.Clear();
                objCmd.CommandText = spName;
                objCmd.CommandType = CommandType.StoredProcedure;
                objCmd.Connection = Program.objCon;
                if (Program.objCon.State == System.Data.ConnectionState.Closed)
                {
                    Program.objCon.Open();
                }
                for (int i = 0; i < ParameterName.Length; i++)
                {
                    objCmd.Parameters.Add(ParameterName[i]);
                }

                SqlDataAdapter adp = new SqlDataAdapter(objCmd);
                adp.Fill(tbl);
                adp.Dispose();
                objCmd.Parameters.Clear();
                objCmd.Dispose();
                Program.objCon.Close();
                return tbl;
            }

            catch (System.Exception ex)
            {
                Console.WriteLine("The Exception is : " + ex.Message);
                Program.objCon.Close();
                return null;
            }
        }

        public static long fnMaxCodeSMS(string TableName, string FormName, string FieldName)
        {
            DataTable tbls;
            tbls = new DataTable();
            long MaxCode = 0;

            try
            {
                SqlParameter[] ParaName = new SqlParameter[3];

                ParaName[0] = new SqlParameter("@TableName", TableName);
                ParaName[1] = new SqlParameter("@FieldName", FieldName);
                ParaName[2] = new SqlParameter("@FormName", FormName);

                tbls = fnGetValueWithParameter("SP_GetMaxCodeSMS", ParaName);

                if ((tbls.Rows.Count > 0) && (tbls.Rows[0][0].ToString() != ""))
                {
                    MaxCode = Convert.ToInt64(tbls.Rows[0][0].ToString());
                }
                tbls.Dispose();
                return MaxCode;
            }
            catch (System.Exception ex)
            {
                Console.WriteLine("The Exception is : " + ex.Message);
                return 0;
            }

        }

        /// <summary>
        /// Asks SP_GetLanMaxCode for a code keyed only by FormName and parses the first cell as a
        /// long. It returns 0 when nothing comes back or on any error.
        /// </summary>
        public static long fnLanMaxCode(string FormName)
        {
            DataTable tbls;
            tbls = new DataTable();
            long MaxCode = 0;

            try
            {
                SqlParameter[] ParaName = new SqlParameter[1];

                ParaName[0] = new SqlParameter("@FormName", FormName);
                tbls = fnGetValueWithParameter("SP_GetLanMaxCode", ParaName);

                if ((tbls.Rows.Count > 0) && (tbls.Rows[0][0].ToString() != ""))
                {
                    MaxCode = Convert.ToInt64(tbls.Rows[0][0].ToString());
                }
                tbls.Dispose();
                return MaxCode;
            }
            catch (System.Exception ex)
            {
                Console.WriteLine("The Exception is : " + ex.Message);
                return 0;
            }
        }

        public static long fnGetCode(string TableName, string FieldName)
        {
            DataTable tbls;
            tbls = new DataTable();
            long PriKey = 0;
            try
            {
                SqlParameter[] ParaName = new SqlParameter[2];

                PriKey = 0;
                tbls.Clear();
                ParaName[0] = new SqlParameter("@RecordSelection", TableName);
                ParaName[1] = new SqlParameter("@FieldName", FieldName);
                tbls = fnGetValueWithParameter("SP_GetRecordCode", ParaName);
                if ((tbls.Rows.Count > 0) && (tbls.Rows[0][0].ToString() != ""))
                {
                    PriKey = Convert.ToInt64(tbls.Rows[0][0].ToString());
                }
                return PriKey;
            }
            catch (System.Exception ex)
            {
                Console.WriteLine("The Exception is : " + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Focus-in handler for TextBox controls; it highlights the box with purple text on a light
        /// yellow background. The cast throws if it is wired to any other control type.
        /// </summary>
        public static void EnterFocusColorChange(System.Object sender, System.EventArgs e)
        {
            TextBox f = (TextBox)sender;
            f.ForeColor = Color.Purple;
            f.BackColor = Color.LightGoldenrodYellow;
        }

        /// <summary>
        /// Focus-out handler that restores black on white, undoing EnterFocusColorChange.
        /// </summary>
        public static void LeaveFocusColorChange(System.Object sender, System.EventArgs e)
        {
            TextBox f = (TextBox)sender;
            f.ForeColor = Color.Black;
            f.BackColor = Color.White;
        }

        /// <summary>
        /// ComboBox counterpart of EnterFocusColorChange, with the same colours.
        /// </summary>
        public static void cmbEnterFocusColorChange(System.Object sender, System.EventArgs e)
        {
            ComboBox f = (ComboBox)sender;
            f.ForeColor = Color.Purple;
            f.BackColor = Color.LightGoldenrodYellow;
        }
        /// <summary>
        /// ComboBox counterpart of LeaveFocusColorChange.
        /// </summary>
        public static void cmbLeaveFocusColorChange(System.Object sender, System.EventArgs e)
        {
            ComboBox f = (ComboBox)sender;
            f.ForeColor = Color.Black;
            f.BackColor = Color.White;
        }

        /// <summary>
        /// Walks the control tree depth-first from ctrl and wires the matching focus-colour
        /// handlers to every TextBox and ComboBox, including those inside panels and group boxes.
        /// Calling it twice on the same form attaches each handler twice.
        /// </summary>
        public static void AllControlInForm(System.Windows.Forms.Control ctrl)
        {
            foreach (System.Windows.Forms.Control c in ctrl.Controls)
            {
                if ((c is System.Windows.Forms.TextBox))
                {
                    c.Enter += new System.EventHandler(CLASSES.clsCommonClass.EnterFocusColorChange);
                    c.Leave += new System.EventHandler(CLASSES.clsCommonClass.LeaveFocusColorChange);
                }
                else if ((c is System.Windows.Forms.ComboBox))
                {
                    c.Enter += new System.EventHandler(CLASSES.clsCommonClass.cmbEnterFocusColorChange);
                    c.Leave += new System.EventHandler(CLASSES.clsCommonClass.cmbLeaveFocusColorChange);
                }

                // The recursion reaches nested containers. A TextBox or ComboBox with child
                // controls is also descended into after its handlers are added.
                if (c.Controls.Count > 0)
                    AllControlInForm(c);
            }
        }

        public static long fnMaxCodeWithCondition(string TableName, string FieldName,string WhereCondStr)
        {
            DataTable tbls;
            tbls = new DataTable();
            long MaxCode = 0;

            try
            {
                SqlParameter[] ParaName = new SqlParameter[3];

                ParaName[0] = new SqlParameter("@TableName", TableName);
                ParaName[1] = new SqlParameter("@FieldName", FieldName);
                ParaName[2] = new SqlParameter("@WhereCondition", WhereCondStr);
                tbls = fnGetValueWithParameter("SP_GetMaxCode", ParaName);

                if ((tbls.Rows.Count > 0) && (tbls.Rows[0][0].ToString() != ""))
                {
                    MaxCode = Convert.ToInt64(tbls.Rows[0][0].ToString());
                }
                tbls.Dispose();
                Program.objCon.Close();
                return MaxCode;
            }
            catch (System.Exception ex)
            {
                Console.WriteLine("The Exception is : " + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Turns a string of Devanagari or ASCII digits into ASCII digits, keeping '.' and ','. Any
        /// other character replaces the whole result with "0" and stops the scan. For example,
        /// "१२.5" gives "12.5" and "12a" gives "0". An empty input returns "", and a null input
        /// throws inside the try, so the method returns "0".
        /// </summary>
        public static string fnMarathiToEng(string NumStr)
        {
            string[] AllValue;
            string s1;
            try
            {
                // The string is split into one-character substrings first, and the loop below
                // compares each one against both digit forms.
                int countag = NumStr.Length;
                AllValue = new string[countag];
                for (int i = 0; i < countag; i++)
                {
                    AllValue[i] = NumStr.Substring(i, 1);
                }
                s1 = "";
                for (int j = 0; j < AllValue.Length; j++)
                {
                    string KeyString = AllValue[j];

                    if (KeyString == "०" || KeyString == "0")
                    {
                        s1 = s1 + "0";
                    }
                    else if (KeyString == "१" || KeyString == "1")
                    {
                        s1 = s1 + "1";
                    }
                    else if (KeyString == "२" || KeyString == "2")
                    {
                        s1 = s1 + "2";
                    }
                    else if (KeyString == "३" || KeyString == "3")
                    {
                        s1 = s1 + "3";
                    }
                    else if (KeyString == "४" || KeyString == "4")
                    {
                        s1 = s1 + "4";
                    }
                    else if (KeyString == "५" || KeyString == "5")
                    {
                        s1 = s1 + "5";
                    }
                    else if (KeyString == "६" || KeyString == "6")
                    {
                        s1 = s1 + "6";
                    }
                    else if (KeyString == "७" || KeyString == "7")
                    {
                        s1 = s1 + "7";
                    }
                    else if (KeyString == "८" || KeyString == "8")
                    {
                        s1 = s1 + "8";
                    }
                    else if (KeyString == "९" || KeyString == "9")
                    {
                        s1 = s1 + "9";
                    }
                    else if (KeyString == ".")
                    {
                        s1 = s1 + ".";
                    }
                    else if (KeyString == ",")
                    {
                        s1 = s1 + ",";
                    }
                    else
                    {
                        // The result is reset rather than appended to, so digits converted before
                        // the bad character are discarded.
                        s1 = "0";
                        break;
                    }
                }
                return s1;
            }
            catch (System.Exception ex)
            {
                Console.WriteLine("The Exception is : " + ex.Message);
                return "0";
            }
        }

        /// <summary>
        /// Stricter variant for receipts: it accepts digits only, with no '.' or ','. Once the
        /// result equals "0", every remaining character is skipped. So "1,000" gives "0", and a
        /// leading zero also ends conversion, so "05" gives "0" while "50" gives "50".
        /// </summary>
        public static string fnMarathiToEngForDonationReceipt(string NumStr)
        {
            string[] AllValue;
            string s1;
            try
            {
                int countag = NumStr.Length;
                AllValue = new string[countag];
                for (int i = 0; i < countag; i++)
                {
                    AllValue[i] = NumStr.Substring(i, 1);
                }
                s1 = "";
                for (int j = 0; j < AllValue.Length; j++)
                {
                    // This check takes the place of the break in fnMarathiToEng. The loop runs to
                    // the end but does nothing more once the result has collapsed to "0".
                    if (s1 == "0")
                    { }
                    else 
                    {
                        string KeyString = AllValue[j];

                        if (KeyString == "०" || KeyString == "0")
                        {
                            s1 = s1 + "0";
                        }
                        else if (KeyString == "१" || KeyString == "1")
                        {
                            s1 = s1 + "1";
                        }
                        else if (KeyString == "२" || KeyString == "2")
                        {
                            s1 = s1 + "2";
                        }
                        else if (KeyString == "३" || KeyString == "3")
                        {
                            s1 = s1 + "3";
                        }
                        else if (KeyString == "४" || KeyString == "4")
                        {
                            s1 = s1 + "4";
                        }
                        else if (KeyString == "५" || KeyString == "5")
                        {
                            s1 = s1 + "5";
                        }
                        else if (KeyString == "६" || KeyString == "6")
                        {
                            s1 = s1 + "6";
                        }
                        else if (KeyString == "७" || KeyString == "7")
                        {
                            s1 = s1 + "7";
                        }
                        else if (KeyString == "८" || KeyString == "8")
                        {
                            s1 = s1 + "8";
                        }
                        else if (KeyString == "९" || KeyString == "9")
                        {
                            s1 = s1 + "9";
                        }
                        else
                        {
                            s1 = "0";
                        }
                    }
                }
                return s1;
            }
            catch (System.Exception ex)
            {
                Console.WriteLine("The Exception is : " + ex.Message);
                return "0";
            }
        }


        /// <summary>
        /// Maps an English weekday name, matched exactly and case-sensitively, to the Devanagari
        /// day name. Any other text returns "", and a null argument returns "0" through the catch.
        /// </summary>
        public static string fnMarathiDayName(string EngDayName)
        {
            string s1 = "";
            try
            {
                if (EngDayName.ToString() == "Monday")
                    s1 = "सोमवार";
                else if (EngDayName.ToString() == "Sunday")
                    s1 = "रविवार";
                else if (EngDayName.ToString() == "Tuesday")
                    s1 = "मंगलवार";
                else if (EngDayName.ToString() == "Wednesday")
                    s1 = "बुधवार";
                else if (EngDayName.ToString() == "Thursday")
                    s1 = "गुरुवार";
                else if (EngDayName.ToString() == "Friday")
                    s1 = "शुक्रवार";
                else if (EngDayName.ToString() == "Saturday")
                    s1 = "शनिवार";

                return s1;
            }
            catch (System.Exception ex)
            {
                Console.WriteLine("The Exception is : " + ex.Message);
                return "0";
            }
        }

        /// <summary>
        /// Locks the transaction-date picker so the user cannot change it.
        /// </summary>
        public static void fnSettingTdate(DateTimePicker dtpTdate)
        {
            dtpTdate.Enabled = false;
        }

        /// <summary>
        /// Hides a label and its combo box together.
        /// </summary>
        public static void fnSettingRDURDType(Label lbl, ComboBox cmbBox)
        {
            lbl.Visible = false;
            cmbBox.Visible = false;
        }
        /// <summary>
        /// Instance method, unlike the rest of the class, so a caller needs a clsCommonClass
        /// object. It applies one 11-point font to cells, headers, row headers, alternating rows
        /// and the row template. It fixes the header height and row-header width at 35 and makes
        /// the columns fill the grid width without row auto-sizing.
        /// </summary>
        public void GridFontSetting(DataGridView dg)
        {
            dg.DefaultCellStyle.Font = new Font("Arial Unicode MS", 11);
            dg.ColumnHeadersDefaultCellStyle.Font = new Font("Arial Unicode MS",11);
            dg.ColumnHeadersHeight = 35;
            dg.RowHeadersDefaultCellStyle.Font = new Font("Arial Unicode MS", 11);
            dg.AlternatingRowsDefaultCellStyle.Font = new Font("Arial Unicode MS", 11);
            dg.RowsDefaultCellStyle.Font = new Font("Arial Unicode MS", 11);
            dg.RowTemplate.DefaultCellStyle.Font = new Font("Arial Unicode MS", 11);
            dg.RowHeadersWidth = 35;
            dg.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dg.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
        }

        /// <summary>
        /// Sends every message that SP_EditRecord returns for "SMSSending". For each row it builds
        /// a gateway URL from the global credentials and sender ID, issues an HTTP GET, reads the
        /// reply and then marks the row sent through SP_UpdateSMSSending. A row is marked only
        /// after its request completes. Any exception ends the whole loop, so unmarked rows are
        /// still returned on the next call.
        /// </summary>
        public static void SMSSending()
        {
            try
            {

                SqlParameter[] SMSpara = new SqlParameter[1];
                DataTable tbls;
                tbls = new DataTable();
                string myUri = "";
                SMSpara[0] = new SqlParameter("@RecordSelection", "SMSSending");
                tbls = fnGetValueWithParameter("SP_EditRecord", SMSpara);
                for (int F = 0; F < tbls.Rows.Count; F++)
                {
                    FormName = tbls.Rows[F]["FormName"].ToString();
                    TID = tbls.Rows[F]["TID"].ToString();
                    Message = tbls.Rows[F]["Message"].ToString();
                    MobileNo = tbls.Rows[F]["MobileNo"].ToString();
                    SendFlag = tbls.Rows[F]["SendFlag"].ToString();
                    
                    // Only two SMSType values build a URL; the two gateways use different
                    // query-string keys. Only the message text goes through Uri.EscapeDataString,
                    // which turns spaces, Devanagari and '&' into percent-escapes; the other
                    // values are appended as they are.
                    if (clsGlobalVariables.SMSType == "ZALRERA")
                    {
                        myUri = "http://www.textgateway.example/api/smsapi.aspx?username=" + clsGlobalVariables.SMSUserName + "&password=" + clsGlobalVariables.Password + "&to=" + MobileNo + "&from=" + clsGlobalVariables.SenderID + "&message=" + Uri.EscapeDataString(Message) + "&code=2";
                    }
                    else if (clsGlobalVariables.SMSType == "ZSMS")
                    {                      
                        myUri = "http://sms.pushgateway.example/vendorsms/pushsms.aspx?user=" + clsGlobalVariables.SMSUserName + "&password=" + clsGlobalVariables.Password + "&msisdn=" + MobileNo + "&sid=" + clsGlobalVariables.SenderID + "&msg=" + Uri.EscapeDataString(Message) + "&fl=0&gwid=2&dc=8";
                    }
                    // GetResponse blocks until the gateway answers, and it throws on HTTP error
                    // statuses, which jumps to the catch.
                    WebRequest request = WebRequest.Create(myUri);
                    // Get the response.
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    {
                        System.IO.Stream dataStream = response.GetResponseStream();
                        // Open the stream using a StreamReader for easy access.
                        System.IO.StreamReader reader = new System.IO.StreamReader(dataStream);
                        // Read the content.
                        string responseFromServer = reader.ReadToEnd();
                        // Clean up the streams; the using block closes the response.
                        dataStream.Close();
                        reader.Close();
                    }
                    // The one-slot array is reused with a fresh parameter, and
                    // fnGetValueWithParameter has already detached the previous parameter from the
                    // shared command.
                    SMSpara[0] = new SqlParameter("@TID", TID);
                    fnGetValueWithParameter("SP_UpdateSMSSending", SMSpara);

                }

            }
            catch (System.Exception ex)
            {
                 Console.WriteLine("The Exception is : " + ex.Message);

            }
        }

        /// <summary>
        /// Saves a customer record through SP_SaveCustomerMaster and returns the first cell of its
        /// result as a long. It returns 0 when the call fails or returns no row, because Rows[0]
        /// then throws inside the try.
        /// </summary>
        public static long fnCustomerMaster(int TID, DateTime RegDate, string Customer, string Address,
           string CityName, string MobileNo, string CurrentFlag, string DataType, int SupplierTypeCode,
          string FatherName, string PhoneNo, string Photo, string PanCardNo)
        {
            DataTable tbls;
            tbls = new DataTable();
            long MaxCode = 0;

            try
            {
                SqlParameter[] ParaName = new SqlParameter[15];

                // @TID is always sent as -1, whatever TID the caller passes.
                ParaName[0] = new SqlParameter("@TID", -1);
                ParaName[1] = new SqlParameter("@RegDate", RegDate);
                ParaName[2] = new SqlParameter("@CustomerName", Customer);
                ParaName[3] = new SqlParameter("@Address", Address);
                ParaName[4] = new SqlParameter("@CityName", CityName);
                // The mobile number is normalised to ASCII digits first. A value with any other
                // character is stored as "0".
                ParaName[5] = new SqlParameter("@MobNo", fnMarathiToEng(MobileNo));
                ParaName[6] = new SqlParameter("@UserCode", clsGlobalVariables.UserCode);
                ParaName[7] = new SqlParameter("@CurrentFlag", CurrentFlag);
                ParaName[8] = new SqlParameter("@DataType", DataType);
                ParaName[9] = new SqlParameter("@Nationality", "इंडियन");
                ParaName[10] = new SqlParameter("@SupplierType", SupplierTypeCode);
                ParaName[11] = new SqlParameter("@FatherHusbandName", FatherName);
                ParaName[12] = new SqlParameter("@PhoneNo", PhoneNo);
                ParaName[13] = new SqlParameter("@photo", Photo);
                ParaName[14] = new SqlParameter("@PanCardNo", PanCardNo);

                tbls.Clear();
                tbls = fnGetValueWithParameter("SP_SaveCustomerMaster", ParaName);

                MaxCode = Convert.ToInt64(tbls.Rows[0][0].ToString());
                tbls.Dispose();
                return MaxCode;
            }
            catch (System.Exception ex)
            {
                Console.WriteLine("The Exception is : " + ex.Message);
                return 0;
            }

        }

        /// <summary>
        /// Leave or validation handler for a percentage TextBox. It rewrites the text to ASCII
        /// digits and then rejects values above 100. For example, "१२०" becomes "120", which fails,
        /// so the box is cleared and refocused. If the text contains a character fnMarathiToEng
        /// rejects, it becomes "0" and passes.
        /// </summary>
        public static void PercentageChecking(System.Object sender, System.EventArgs e)
        {
            TextBox f = (TextBox)sender;
            f.Text = fnMarathiToEng(f.Text);

            if (f.Text.Trim() != string.Empty)
            {
                if (Convert.ToDouble(f.Text.Trim()) > 100)
                {
                    MessageBox.Show("Percentage Value Enter Less Than Or Equal To 100", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    f.Text = string.Empty;
                    f.Focus();
                }
            }
        }

        /// <summary>
        /// Applies the same highlight as EnterFocusColorChange, but only when ctrl is a TextBox;
        /// any other control is left untouched.
        /// </summary>
        public static void EnterFocus(System.Windows.Forms.Control ctrl)
        {
            if ((ctrl is System.Windows.Forms.TextBox))
            {
                ctrl.ForeColor = System.Drawing.Color.Purple;
                ctrl.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            }
        }

        /// <summary>
        /// Restores black on white for a TextBox and ignores other control types.
        /// </summary>
        public static void LeaveFocus(System.Windows.Forms.Control ctrl)
        {
            if ((ctrl is System.Windows.Forms.TextBox))
            {
                ctrl.ForeColor = System.Drawing.Color.Black;
                ctrl.BackColor = System.Drawing.Color.White;
            }
        }

        /// <summary>
        /// Writes at most one daily and one monthly .bak file of the school database, then always
        /// exits the application, including after an error. The daily file is named from the base
        /// path, the database name and the date as year-month-day with zero-padded month and day.
        /// The monthly file goes into the MonthlyBackup subfolder, named with year-month only. A
        /// file that already exists is never overwritten, so repeat runs on the same day or month
        /// skip that backup.
        /// </summary>
        public static void AutoDatabaseBackup()
        {
            try
            {
                BackupFolderCreate();
                //------------Backup with date name---------------
                Program.SchoolDatabase();

                SqlParameter[] SPara;
                DataTable tbls = new DataTable();
                string CurrentDate = System.DateTime.Now.Year.ToString() + "-" + System.DateTime.Now.Month.ToString().PadLeft(2, '0') + "-" + System.DateTime.Now.Day.ToString().PadLeft(2, '0');
                string[] TimeOfDay = System.DateTime.Now.TimeOfDay.ToString().Split(':');
                string strDate = CurrentDate;
                // DatabaseBackupPath is concatenated directly, so it must already end with a
                // directory separator.
                string DailyBackUpPath = clsGlobalVariables.DatabaseBackupPath + clsGlobalVariables.SchoolDatabaseName + "-" + strDate + ".bak";

                if (!File.Exists(DailyBackUpPath))
                {
                    // Redefines SP_DatabaseBackup so it backs up the current database name. ALTER
                    // requires the procedure to exist already. Any ']' in the name is doubled to
                    // keep the bracketed identifier intact, so a name a]b becomes [a]]b].
                    string strBackUp = @"
                        Alter PROCEDURE SP_DatabaseBackup
                        (
                        @BackupPath nvarchar(1000)=null
                        )
                      AS
                        Begin
                        BACKUP DATABASE [" + (clsGlobalVariables.SchoolDatabaseName ?? "").Replace("]", "]]") + "] to DISK = @BackupPath" + @"
	                    SELECT 'ReturnStatus' = 0;
                        End
                    ";
                    SqlCommand cmd = new SqlCommand(strBackUp, Program.objCon);
                    // Opens without a state check after Program.SchoolDatabase(), so the
                    // connection must be closed at this point.
                    Program.objCon.Open();
                    cmd.ExecuteNonQuery();
                    Program.objCon.Close();

                    SPara = new SqlParameter[1];
                    SPara[0] = new SqlParameter("@BackupPath", DailyBackUpPath);
                    tbls = fnGetValueWithParameter("SP_DatabaseBackup", SPara);
                    if (tbls.Rows[0][0].ToString().Equals("0"))
                    {
                    }
                }

                //-------------Backup with Month Name-----------
                string MonthlyString = System.DateTime.Now.Year.ToString() + "-" + System.DateTime.Now.Month.ToString().PadLeft(2, '0');
                string MonthlyBackupPath = clsGlobalVariables.DatabaseBackupPath + "MonthlyBackup\\" + clsGlobalVariables.SchoolDatabaseName + "-" + MonthlyString + ".bak";

                // When the daily file already exists, the procedure is not redefined in this run,
                // and this call uses whatever definition the database already holds.
                if (!File.Exists(MonthlyBackupPath))
                {
                    SPara = new SqlParameter[1];
                    SPara[0] = new SqlParameter("@BackupPath", MonthlyBackupPath);
                    tbls = fnGetValueWithParameter("SP_DatabaseBackup", SPara);
                    if (tbls.Rows[0][0].ToString().Equals("0"))
                    {
                    }
                }

                Application.Exit();
            }
            catch (System.Exception)
            {
                Application.Exit();
            }
        }

        /// <summary>
        /// Ensures the backup base folder and its MonthlyBackup subfolder exist. A message box
        /// appears only when the base folder is newly created. All errors are swallowed, so a
        /// failure here shows up later when the backup path is written.
        /// </summary>
        public static void BackupFolderCreate()
        {
            try
            {
                string BackUpPath = clsGlobalVariables.DatabaseBackupPath;

                if (!Directory.Exists(BackUpPath)) //Create DBBackupLocation
                {
                    Directory.CreateDirectory(BackUpPath);
                    MessageBox.Show("Directory Created", "Confirmation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                // Appending without a separator relies on DatabaseBackupPath ending in one, which
                // also matches how the backup file paths are built.
                BackUpPath = BackUpPath + "MonthlyBackup";

                if (!Directory.Exists(BackUpPath))//Create MonthlyBackupLocation
                {
                    Directory.CreateDirectory(BackUpPath);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Runs arbitrary SQL text and returns its first result set. On failure it shows a generic
        /// message and returns null.
        /// </summary>
        public static DataTable fnGetQueryRecord(string QueryString)
        {
            DataTable tbl = new DataTable();
            try
            {
                if (Program.objCon.State == System.Data.ConnectionState.Closed)
                {
                    Program.objCon.Open();
                }
                SqlDataAdapter adp = new SqlDataAdapter(QueryString, Program.objCon);
                adp.Fill(tbl);
                adp.Dispose();
                Program.objCon.Close();
                return tbl;
            }
            catch (System.Exception)
            {
                MessageBox.Show("Error Occured....Plz Contact Software Provider", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                Program.objCon.Close();
                return null;
            }
        }
        /// <summary>
        /// Executes a SQL statement that returns no rows, such as an insert, update or delete.
        /// Failures are reported in a message box that includes the statement text, and are not
        /// rethrown, so callers cannot tell whether it succeeded.
        /// </summary>
        public static void fnQueryInsertUpdateDelete(string QueryString)
        {
            try
            {
                if (Program.objCon.State == System.Data.ConnectionState.Closed)
                {
                    Program.objCon.Open();
                }
                SqlCommand cmd = new SqlCommand(QueryString, Program.objCon);
                cmd.ExecuteNonQuery();
                Program.objCon.Close();
            }
            catch (System.Exception)
            {
                MessageBox.Show(QueryString + "Insert Or Update Query Problem ...Plz Contact Software Provider", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                Program.objCon.Close();
            }
        }
        /// <summary>
        /// Converts the text to UTF-8 bytes and returns their Base64 form, so "abc" gives "YWJj".
        /// DecodePasswordToBase64 reverses it. Any failure, such as a null password, is rethrown as
        /// a plain Exception with the original message appended.
        /// </summary>
        public static string EncodePasswordToBase64(string password)
        {
            try
            {
                byte[] encData_byte = new byte[password.Length];
                encData_byte = System.Text.Encoding.UTF8.GetBytes(password);
                string encodedData = Convert.ToBase64String(encData_byte);
                return encodedData;
            }
            catch (Exception ex)
            {
                throw new Exception("Error in base64Encode" + ex.Message);
            }
        }
        /// <summary>
        /// Inverse of EncodePasswordToBase64: Base64 to bytes, then UTF-8 bytes to a string, so
        /// "YWJj" gives "abc". Input that is not valid Base64 throws FormatException to the caller.
        /// </summary>
        public static string DecodePasswordToBase64(string encodedData)
        {
            System.Text.UTF8Encoding encoder = new System.Text.UTF8Encoding();
            System.Text.Decoder utf8Decode = encoder.GetDecoder();
            byte[] todecode_byte = Convert.FromBase64String(encodedData);
            int charCount = utf8Decode.GetCharCount(todecode_byte, 0, todecode_byte.Length);
            char[] decoded_char = new char[charCount];
            utf8Decode.GetChars(todecode_byte, 0, todecode_byte.Length, decoded_char, 0);
            string result = new String(decoded_char);
            return result;
        }


        public static void GetStudentOutstanding(long RegID, DateTime TDate)
        {
            //-------------
            //This function calculate Student Fees Balance And Calculate 
            //Static Property Of clsGlobalVariables Class.

            //In clsGlobalVariables Class 
            // TotalRegIDFeesBalance = Student Fees Balance till the year
            // TotalRegIDFeesBalanceCurrMonth – Student Fees Balance of the current month
            // TotalRegIDFeesAmount - Annual Fees Amount
            // TotalRegIDFeesOpeningAmount - Opening Balance of Fees
            //-------------
            try
            {
                DataTable tbls, tblsBal;
                DataView vwx;
                tbls = new DataTable();
                tblsBal = new DataTable();
                vwx = new DataView();

                long DueAmt = 0, PaidAmt = 0, Discount = 0;
                long NewAmount = 0, OpAmt = 0, TDueAmt = 0;
                long FeesTitleCode = 0;


                long MonthNo = 0;
                string FeesTitleName;
                long FeesAmount = 0;
                long Instement = 0;
                long FeesMonth = 0;
                string AdmType = "N";

                //Amt For Month.
                MonthNo = (TDate.Year - clsGlobalVariables.AyFromDate.Year) * 12 + TDate.Month - clsGlobalVariables.AyFromDate.Month + 1;
                // A TDate before the academic year start is treated as zero months elapsed.
                if (MonthNo < 0) MonthNo = 0;
                //Jun  To details Upto May(n-1)
                if (MonthNo > Convert.ToInt64(clsGlobalVariables.FeesMonthlyNoOfMonth)) MonthNo = Convert.ToInt64(clsGlobalVariables.FeesMonthlyNoOfMonth);//May

                SqlParameter[] SPara = new SqlParameter[2];
                SPara[0] = new SqlParameter("@RecordSelection", "FeesCollectionDetail");
                SPara[1] = new SqlParameter("@FieldCode", RegID);
                // Each returned row is one fee title assigned to the student, giving its amount,
                // instalment type and admission type.
                tbls = fnGetValueWithParameter("SP_EditRecord", SPara);

                for (int F = 0; F < tbls.Rows.Count; F++)
                {
                    FeesTitleCode = Convert.ToInt64(tbls.Rows[F]["FeeTitleCode"]);
                    FeesAmount = Convert.ToInt64(tbls.Rows[F]["FeesAmount"]);
                    Instement = Convert.ToInt64(tbls.Rows[F]["FeeInstallementCode"]);
                    // 1= Annual Basis
                    // 2 = Term Basis
                    // 3 = Monthly Basis
                    FeesTitleName = tbls.Rows[F]["FeeTitleName"].ToString();
                    AdmType = tbls.Rows[F]["AdmissionType"].ToString();
                    FeesMonth = 0;

                    if (Instement == 1)
                    {
                        //If admission is in another school
                        if (AdmType != "N") FeesAmount = 0;
                    }
                    // A monthly fee is both scaled to the months elapsed (FeesMonth) and to the
                    // full year (FeesAmount). With 500 a month, MonthNo 4 and FeesMonthlyNoOfMonth
                    // 10, FeesMonth is 2000 and FeesAmount is 5000.
                    if (Instement == 3)
                    {
                        //If admission is in another school then only Monthly fees apply based on month no
                        FeesMonth = FeesAmount * MonthNo;
                        FeesAmount = FeesAmount * Convert.ToInt64(clsGlobalVariables.FeesMonthlyNoOfMonth);
                    }

                    // NewAmount totals the yearly amount of every title after the adjustments
                    // above. Term-basis fees (type 2) count in full.
                    NewAmount = NewAmount + FeesAmount;
                    // The row with title code -1 carries the opening balance. If several such rows
                    // appear, the last one's amount is kept.
                    if (FeesTitleCode == -1) //Old Details
                    {
                        OpAmt = FeesAmount;
                    }

                    SPara = new SqlParameter[3];
                    SPara[0] = new SqlParameter("@RecordSelection", "FeesTitleBalance");
                    SPara[1] = new SqlParameter("@RegID", RegID);
                    SPara[2] = new SqlParameter("@FeeTitleCode", FeesTitleCode);
                    tblsBal = fnGetValueWithParameter("SP_GetFeesBalance", SPara);

                    // Select("") returns every row. If the balance procedure returns more than one
                    // row, the totals of the last row are used, and with no rows paid and discount
                    // stay 0.
                    DataRow[] result = tblsBal.Select("");
                    PaidAmt = 0;
                    Discount = 0;
                    foreach (DataRow row in result)
                    {
                        PaidAmt = Convert.ToInt64(row["TotalPaidAmount"].ToString());
                        Discount = Convert.ToInt64(row["TotalDiscount"].ToString());
                    }

                    // Continuing the monthly example, with 1500 paid and no discount, the total
                    // balance gains 5000 - 1500 = 3500 and the current-month balance gains 2000 -
                    // 1500 = 500. For non-monthly titles FeesMonth is 0, so their payments reduce
                    // the current-month figure.
                    TDueAmt = TDueAmt + (FeesAmount - (PaidAmt + Discount));
                    DueAmt = DueAmt + (FeesMonth - (PaidAmt + Discount));
                }
                // Only the current-month balance is floored at zero. The yearly balance can end up
                // negative when payments and discounts exceed the fees.
                if (DueAmt < 0) DueAmt = 0;

                // Results go into static fields rather than a return value, so callers read
                // clsGlobalVariables after this method. On error these fields keep their previous
                // values.
                clsGlobalVariables.TotalRegIDFeesBalance = TDueAmt;
                clsGlobalVariables.TotalRegIDFeesBalanceCurrMonth = DueAmt;
                clsGlobalVariables.TotalRegIDFeesAmount = NewAmount;
                clsGlobalVariables.TotalRegIDFeesOpeningAmount = OpAmt;
            }
            catch
            {
                MessageBox.Show("GetStudentOutstanding  - Function Error Occured...", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
        }

    }

}
