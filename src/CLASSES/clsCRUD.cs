/*
 * Static helpers that run master-record inserts, list lookups and free-text queries through stored
 * procedures via clsCommonClass.fnGetValueWithParameter, and that set up search combo boxes.
 * DataProcessInsertQuery uses DefaultValue to turn the first row of a DataTable into comma-joined
 * column names and SQL literal values. It stores them in the shared fields AllColumnName and
 * AllColumnValue, then passes them to SP_CRUDInsertMasters. The FillList variants all call
 * SP_CRUDFillList and then feed an autocomplete text box, fill a combo box, or return the table.
 * SearchDefaultSetting rebuilds dtSearch, so it must run before SearchDataSetting binds that
 * table.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

namespace eShiksha.CLASSES
{
    public class clsCRUD
    {

        /// <summary>
        /// Returns the code read from the procedure's first result cell, or 0 when no code comes
        /// back or an exception occurs. Example: columns Code (Int64), Name (String) and Fee
        /// (Decimal) with the row 5, "O'Neil" and "" give the names "Code,Name,Fee" and the values
        /// "N'O''Neil',0".
        /// </summary>
        public static long DataProcessInsertQuery(DataTable dt, string TableName, string FieldName, long RecordNo,string CurrentRecordFlag)
        {
            try
            {
                long iMaxCode = 0;

                string FieldType = "-";
                string FieldNames = "-";
                string FieldValue = "-";
                // The shared static lists are reset to the "-" marker so that text from an earlier
                // call is not appended to.
                AllColumnName = "-"; AllColumnValue = "-";

                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    FieldType = dt.Columns[i].DataType.Name;
                    FieldNames = dt.Columns[i].ColumnName;
                    // Only row 0 is read, so dt must hold at least one row.
                    FieldValue = dt.Rows[0][FieldNames].ToString();
                    FieldValue = DefaultValue(FieldValue, FieldType);

                    if (AllColumnName == "-")
                        AllColumnName = FieldNames;
                    else
                        AllColumnName = AllColumnName + "," + FieldNames;

                    // Column 0's name goes into AllColumnName, but its value is left out of
                    // AllColumnValue. RecordNo is sent separately as @MaxCode.
                    if (i != 0)
                    {
                        // Values are collected only when the backend is exactly "SQL".
                        if (clsGlobalVariables.BackendDatabase == "SQL")
                        {

                            if (AllColumnValue == "-")
                                AllColumnValue = FieldValue;
                            else
                                AllColumnValue = AllColumnValue + "," + FieldValue;

                        }
                        else if (clsGlobalVariables.BackendDatabase == "Access")
                        {
                        }
                    }
                }


                if (clsGlobalVariables.BackendDatabase == "SQL")
                {
                    DataTable dtCode = new DataTable();

                    SqlParameter[] param = {                                             
                                             new SqlParameter("@TableName",TableName),
                                             new SqlParameter("@FieldName",FieldName),
                                             new SqlParameter("@MaxCode",RecordNo),
                                             new SqlParameter("@FieldNameAll",AllColumnName),
                                             new SqlParameter("@FieldValueAll",AllColumnValue),
                                             new SqlParameter("@CurrentFlag",CurrentRecordFlag)};

                    dtCode = clsCommonClass.fnGetValueWithParameter("SP_CRUDInsertMasters", param);

                    // An empty result table, or an empty first cell, leaves iMaxCode at 0. A
                    // non-numeric cell throws and ends up in the catch block.
                    if (dtCode.Rows.Count > 0)
                        if (dtCode.Rows[0][0].ToString() != "")
                        {
                            iMaxCode = Convert.ToInt64(dtCode.Rows[0][0].ToString());                            
                        }

                }
                else if (clsGlobalVariables.BackendDatabase == "Access")
                {
                    
                }

                return iMaxCode;
            }
            catch (System.Exception ex)
            {
                // Every exception, including conversion errors from DefaultValue, is shown to the
                // user and reported as 0, the same value as "no code returned".
                MessageBox.Show("Error:" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return 0;
            }
        }


        public static SqlCommand objCmd = new SqlCommand();
        public static string AllColumnName = "-";
        public static string AllColumnValue = "-";
        public static string strQuery = "-";


        public static DataTable dtCRUD = new DataTable();
        public static DataRow drCRUD;
        public static List<string> source;

        /// <summary>
        /// Converts a cell's text into a SQL literal based on the CLR type name. String and Boolean
        /// values become N'...' with single quotes doubled, so a Boolean true becomes N'True' and
        /// an empty value becomes N'-'. Empty numeric values become 0, and other numeric values
        /// pass through unchanged. DateTime values are re-emitted as 'MM/dd/yyyy HH:mm:ss', and an
        /// empty or unparsable date throws. Any other type is returned as it came in.
        /// </summary>
        public static string DefaultValue(string FieldValue, string DataType)
        {
            if (DataType == "String" || DataType == "Boolean")
            {
                if (FieldValue == "" || FieldValue.Length == 0 || FieldValue == null)
                    FieldValue = "-";
                FieldValue = string.Format("N'{0}'", FieldValue.Replace("'", "''"));
            }
            else if (DataType == "Int16" || DataType == "Int32" || DataType == "Int64" || DataType == "Decimal" || DataType == "Double" || DataType == "Single")
            {
                if (FieldValue == "" || FieldValue.Length == 0 || FieldValue == null)
                    FieldValue = "0";
            }
            else if (DataType == "DateTime")
            {
                FieldValue = string.Format("'{0}'", Convert.ToDateTime(FieldValue).ToString("MM/dd/yyyy HH:mm:ss"));
            }
            return FieldValue;
        }

        public static void FillList(string SQLQuery, string TableName, string FieldCode, string FieldName, string FieldNameOrderBy, TextBox txtlist, long OrgCode)
        {
            DataTable dt = new DataTable();
            ClearDataTable(dt);

            // A blank query is sent as the "-" marker instead of an empty string.
            if (SQLQuery.Trim() == "")
                SQLQuery = "-";            

            SqlParameter[] param = {                                             
                                             new SqlParameter("@SQLQuery",SQLQuery),
                                             new SqlParameter("@TableName",TableName),
                                             new SqlParameter("@FieldCode",FieldCode),
                                             new SqlParameter("@FieldName",FieldName),
                                             new SqlParameter("@FieldNameOrderBy",FieldNameOrderBy),
                                             new SqlParameter("@OrgCode",OrgCode)};

            dt = clsCommonClass.fnGetValueWithParameter("SP_CRUDFillList", param);

            // The whole lookup table is handed to the text box's autocomplete source.
            clsAutoCompleteExt.EnableAutoSuggest(txtlist, dt);
        }

        public static void FillComboList(string SQLQuery, string TableName, string FieldCode, string FieldName, string FieldNameOrderBy, ComboBox cmbList, long OrgCode)
        {
            DataTable dt = new DataTable();
            ClearDataTable(dt);

            if (SQLQuery.Trim() == "")
                SQLQuery = "-";            

            SqlParameter[] param = {                                             
                                             new SqlParameter("@SQLQuery",SQLQuery),
                                             new SqlParameter("@TableName",TableName),
                                             new SqlParameter("@FieldCode",FieldCode),
                                             new SqlParameter("@FieldName",FieldName),
                                             new SqlParameter("@FieldNameOrderBy",FieldNameOrderBy),
                                             new SqlParameter("@OrgCode",OrgCode)};

            dt = clsCommonClass.fnGetValueWithParameter("SP_CRUDFillList", param);

            // Existing items are cleared first so that repeated calls do not append duplicates.
            cmbList.Items.Clear();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Only the text in column index 1 is added, so the combo box keeps names and drops
                // the codes.
                cmbList.Items.Add(dt.Rows[i][1].ToString());
            }

        }

        public static DataTable FillListDT(string SQLQuery, string TableName, string FieldCode, string FieldName, string FieldNameOrderBy, TextBox txtlist)
        {
            DataTable dt = new DataTable();
            ClearDataTable(dt);

            if (SQLQuery.Trim() == "")
                SQLQuery = "-";

            SqlParameter[] param = {                                             
                                             new SqlParameter("@SQLQuery",SQLQuery),
                                             new SqlParameter("@TableName",TableName),
                                             new SqlParameter("@FieldCode",FieldCode),
                                             new SqlParameter("@FieldName",FieldName),
                                             new SqlParameter("@FieldNameOrderBy",FieldNameOrderBy)};

            dt = clsCommonClass.fnGetValueWithParameter("SP_CRUDFillList", param);

            return dt;
        }

        /// <summary>
        /// Removes rows and then the schema, and accepts changes, so the table can be redefined
        /// from scratch with no pending row states.
        /// </summary>
        public static void ClearDataTable(DataTable dt)
        {
            dt.Clear();
            dt.Rows.Clear();
            dt.Columns.Clear();
            dt.AcceptChanges();
        }
        public static DataTable dtSearch = new DataTable();

        public static void SearchDefaultSetting(Label lblSearch, Label lblSearchBy)
        {
            // dtSearch is static, so each call replaces whatever search options an earlier form
            // had set up.
            ClearDataTable(dtSearch);
            dtSearch.Columns.Add(new DataColumn("DisplayMember"));
            dtSearch.Columns.Add(new DataColumn("ValueMember"));

            // The placeholder row, with value "0", is always first, so index 0 in the combo box
            // means that nothing has been chosen.
            dtSearch.Rows.Add(new object[] { "--Select Search by --", "0" });
        }


        public static void SearchDataSetting(ComboBox cmbSearchby)
        {
            // The data source is detached before Items.Clear, because WinForms throws if items are
            // modified while a DataSource is set.
            cmbSearchby.DataSource = null;
            cmbSearchby.Items.Clear();
            cmbSearchby.DataSource = dtSearch;
            cmbSearchby.DisplayMember = dtSearch.Columns["DisplayMember"].ToString();
            cmbSearchby.ValueMember = dtSearch.Columns["ValueMember"].ToString();
            // This needs dtSearch to hold at least one row, which SearchDefaultSetting provides.
            // Otherwise setting index 0 throws.
            cmbSearchby.SelectedIndex = 0;
        }

        public static void fnQueryInsertUpdateDelete(string QueryString)
        {
            try
            {
                SqlParameter[] param = {                                             
                                             new SqlParameter("@Query",QueryString)};

                clsCommonClass.fnGetValueWithParameter("SP_CRUDInsertUpdateDeleteRecord", param);
            }
            catch (System.Exception)
            {
                MessageBox.Show("InsertUpdateDelete Query Problem ...Plz Contact Software Provider", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                Program.objCon.Close();
            }
        }
    }
}
