/*
 * Shows a grid that lists every combination of chosen characteristic values for a set of selected
 * genealogies, next to the static vault path stored for the current order and configuration type.
 * The caller sets OrderId, ConfigType, Genealogy and CP before the form loads, because the Load
 * handler reads them at once. It builds SQL through CreateMatrixSql in batches of 250 genealogies,
 * runs every batch through the shared Tools object and merges the results into one table.
 * SetRowEditable locks rows whose path already holds documents, AddGridColumns rebuilds the
 * visible columns, and the ShowingEditor handler enforces the lock while the user edits.
 */
using System;
using System.Collections;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Repository;

namespace WrenchDrive
{
    public class frmWrenchDriveWizard : System.Windows.Forms.Form
    {
        #region App Specific Variables
        /// <summary>
        /// Cast to int and used as the CONFIG_TYPE filter when stored paths are joined onto the
        /// matrix.
        /// </summary>
        private Shared.NucleusEnumerators.Nucleus_Objects oConfigType;
        private GridControl grdStaticPath;
        private GridView gvStaticPath;
        /// <summary>
        /// Button editor that AddGridColumns attaches to the PATH column, the only data column it
        /// leaves editable.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit rpiPath;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit rpiChkEdit;
        /// <summary>
        /// Created in the designer and bound to CHK, so AddGridColumns keeps it when it clears the
        /// other columns; LoadLOVMatrix sets its width back to 50 after best-fitting.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn gcChk;

        #endregion

        #region Common Variables
        /// <summary>
        /// Supplies data access (GetData, GetFieldValue), error logging and the application name
        /// used in message boxes.
        /// </summary>
        Shared.Tools oTools;
        /// <summary>
        /// Used as the ORDER_ID filter on WRENCH_DRIVE_PATH_STATIC in the generated SQL.
        /// </summary>
        private int iOrderId;
        private DataSet oDsGenealogy;
        private DataSet oDsCP;
        /// <summary>
        /// Per-characteristic LOV cache kept by RefreshLovList; it stays null until that method
        /// first runs.
        /// </summary>
        private DataSet oDsCP_LOV;
        /// <summary>
        /// Created in the Load handler, filled and bound by LoadLOVMatrix; its single table gains
        /// an EDITABLE column from SetRowEditable.
        /// </summary>
        private DataSet oDsMatrix;


        #endregion

        #region Constructor and Properties

        /// <summary>
        /// Keeps the caller's Tools instance; every query and error log in the form goes through
        /// it.
        /// </summary>
        public frmWrenchDriveWizard(ref Shared.Tools roTools)
        {
            InitializeComponent();
            this.oTools = roTools;
        }

        /// <summary>
        /// Read when the form loads, so it must be set before the form is shown.
        /// </summary>
        public int OrderId
        {
            get { return iOrderId; }
            set { iOrderId = value; }
        }

        /// <summary>
        /// Also read during load; its int value goes into the CONFIG_TYPE filter.
        /// </summary>
        public Shared.NucleusEnumerators.Nucleus_Objects ConfigType
        {
            get { return oConfigType; }
            set { oConfigType = value; }
        }

        // SEL_GENEALOGY: GENO_KEY, GENEALOGY_STRING of the selected genealogies.
        public DataSet Genealogy
        {
            get { return oDsGenealogy; }
            set { oDsGenealogy = value; }
        }

        // SEL_CP: CHAR_ID, FIELD_NAME, CHAR_NAME and LOV, the chosen LOV values comma-separated.
        public DataSet CP
        {
            get { return oDsCP; }
            set { oDsCP = value; }
        }

        #endregion

        #region Events

        /// <summary>
        /// Builds and binds the matrix when the form opens; every data step happens here, so the
        /// input properties must be in place beforehand.
        /// </summary>
        private void frmWrenchDriveWizard_Load(object sender, EventArgs e)
        {
            int iRetVal = -1;
            string sErr = string.Empty;
            try
            {
                // LoadLOVMatrix adds its merged table to this DataSet, so the DataSet must exist
                // before the call.
                oDsMatrix = new DataSet();
                iRetVal = LoadLOVMatrix(ref sErr);
                // A result of 0 carries a message meant for the user; a negative result is treated
                // as unexpected.
                if (iRetVal == 0) throw new System.ApplicationException(sErr);
                else if (iRetVal < 0) throw new System.Exception(sErr);
            }
            catch (System.ApplicationException p_oAppEx)
            {
                MessageBox.Show(p_oAppEx.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // On an expected failure, such as no genealogy yielding rows, the warning is shown
                // and the form closes.
                this.Close();
            }
            catch (System.Exception p_oEx)
            {
                // Unexpected errors show a generic warning and are logged, but the form is left
                // open.
                MessageBox.Show("Some unexpected error occurred. Please redo the operation.", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                try
                {
                    // Logging sits in its own try so that a failure while logging cannot escape
                    // the Load handler.
                    oTools.ErrorLog(p_oEx.ToString(), p_oEx.Message, "", this.Name, "WrenchDrive");
                }
                catch { }
            }
        }

        // A row whose path already holds documents (EDITABLE 0) cannot be edited.
        private void gvStaticPath_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The lock is read from the focused row's EDITABLE value, set by SetRowEditable; it
            // cancels the editor on every column of that row, the CHK box included.
            DataRow oRow = gvStaticPath.GetFocusedDataRow();
            if (oRow != null && oRow["EDITABLE"].ToString() == "0")
                e.Cancel = true;
        }

        #endregion

        #region Functions

        /*
        * Function name : LoadLOVMatrix.
        * INPUT 	 			: Error
        * OUTPUT 				: 0 Failure , 1 Success
        * Remarks				: Loads Wrench drive path static matrix to the grid
        * */
        private int LoadLOVMatrix(ref string sErr)
        {
            int iRetVal = -1;
            string[] sSql = new string[2];
            string sSql1 = string.Empty;
            int iStart = 0;
            int iEnd = 0;
            System.Collections.ArrayList oArr = new System.Collections.ArrayList();
            DataSet oDsMatrix1 = new DataSet();
            try
            {
                // The wait cursor is restored in the finally block, whatever the outcome.
                this.Cursor = Cursors.WaitCursor;

                // Without selected genealogies no SQL is built, and the empty-matrix check below
                // reports the failure.
                if ((oDsGenealogy != null) && oDsGenealogy.Tables.Contains("SEL_GENEALOGY") && (oDsGenealogy.Tables["SEL_GENEALOGY"].Rows.Count > 0))
                {
                    // Walks the genealogy rows in windows of 250. For 600 rows the windows are
                    // 0–250, 250–500 and 500–600; in the third pass iEnd is capped at 600 and set
                    // to -1, which ends the loop.
                    while (iEnd >= 0)
                    {
                        iStart = iEnd;
                        iEnd += 250;
                        if (oDsGenealogy.Tables["SEL_GENEALOGY"].Rows.Count < iEnd)
                            iEnd = oDsGenealogy.Tables["SEL_GENEALOGY"].Rows.Count;
                        // Guard against a window that starts past the last row.
                        if (iStart >= oDsGenealogy.Tables["SEL_GENEALOGY"].Rows.Count) break;
                        sSql1 = string.Empty;

                        // Builds one SELECT for rows [iStart, iEnd); a result of 2 means the range
                        // lay outside the table.
                        iRetVal = CreateMatrixSql(ref sSql1, ref sErr, iStart, iEnd);
                        if (iRetVal == 0) throw new System.ApplicationException(sErr);
                        else if (iRetVal < 0) throw new System.Exception(sErr);
                        sSql1 = "*," + sSql1;
                        // Each batch becomes one element of the statement array passed to GetData.
                        oArr.Add(sSql1);
                        if (iRetVal == 2)
                            iEnd = -1;
                        else
                        {
                            // Once the window reaches the last row, setting iEnd to -1 makes the
                            // while test fail.
                            if (iEnd == oDsGenealogy.Tables["SEL_GENEALOGY"].Rows.Count)
                                iEnd = -1; //If the left over genealogies after iStart is less than 250 exit loop in next iteration.
                        }
                    }

                    if (oArr.Count > 0)
                    {
                        sSql = new string[oArr.Count];
                        oArr.CopyTo(sSql);
                        // Runs every batch statement; only negative results are treated as errors
                        // here.
                        iRetVal = oTools.GetData(oTools.Native, sSql, ref oDsMatrix1, ref sErr);
                        if (iRetVal < 0) throw new System.Exception(sErr);
                        if (oDsMatrix1 != null && oDsMatrix1.Tables.Count > 0)
                        {
                            // The first result table's schema is cloned, and the rows of every
                            // batch table are merged into that single table, so the grid binds to
                            // one table.
                            oDsMatrix.Tables.Add(oDsMatrix1.Tables[0].Clone());
                            for (int ii = 0; ii < oDsMatrix1.Tables.Count; ii++)
                            {
                                oDsMatrix.Tables[0].Merge(oDsMatrix1.Tables[ii]);
                            }
                        }
                    }

                }

                // An empty result is reported as an expected failure, which the Load handler shows
                // before closing the form.
                if (oDsMatrix == null || oDsMatrix.Tables.Count < 1 || oDsMatrix.Tables[0].Rows.Count < 1)
                    throw new System.ApplicationException("None of the genealogies have wrench drive enabled.");

                // Locking has to be computed before binding, because the ShowingEditor handler
                // reads EDITABLE from the bound rows.
                iRetVal = SetRowEditable(ref oDsMatrix, ref sErr);
                if (iRetVal == 0) throw new System.ApplicationException(sErr);
                else if (iRetVal < 0) throw new System.Exception(sErr);

                // Columns are rebuilt from the merged table's schema, so characteristic columns
                // follow the chosen CPs.
                iRetVal = AddGridColumns(oDsMatrix, ref sErr);
                if (iRetVal == 0) throw new System.ApplicationException(sErr);
                else if (iRetVal < 0) throw new System.Exception(sErr);

                // The grid binds to the table's DefaultView rather than to the table itself.
                grdStaticPath.DataSource = oDsMatrix.Tables[0].DefaultView;
                gvStaticPath.BestFitColumns();
                // Set after BestFitColumns so that best-fitting does not widen the checkbox
                // column.
                gcChk.Width = 50;

                iRetVal = 1;
            }
            catch (System.ApplicationException p_oAppEx)
            {

                iRetVal = (int)Shared.Enumerators.ReturnCodes.FAILURE;
                sErr = p_oAppEx.Message;
            }
            catch (System.Exception p_oEx)
            {

                iRetVal = (int)Shared.Enumerators.ReturnCodes.EXCEPTION;
                sErr = p_oEx.Message;
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }

            return iRetVal;
        }

        /*
        * Function name : SetRowEditable
        * INPUT 	 	: ref oDsMatrix, ref sErr
        * OUTPUT 		: 0 Failure , 1 Success
        * Remarks		: Checks if atleast one document is added under the path for a specific genealogy.
        * */
        private int SetRowEditable(ref DataSet oDsMatrix, ref string sErr)
        {
            // Marks each matrix row EDITABLE 1 (free) or 0 (locked), using one document count
            // query per row that has a path.
            int iRetVal = -1;
            sErr = string.Empty;
            string sDocPath = string.Empty;
            int iCount = -1;
            try
            {
                if (oDsMatrix != null && oDsMatrix.Tables.Count > 0 && oDsMatrix.Tables[0].Rows.Count > 0)
                {
                    // The column is added only once, so running this twice on the same table does
                    // not fail.
                    if (!oDsMatrix.Tables[0].Columns.Contains("EDITABLE"))
                        oDsMatrix.Tables[0].Columns.Add("EDITABLE", typeof(int));
                    for (int ii = 0; ii < oDsMatrix.Tables[0].Rows.Count; ii++)
                    {
                        iCount = -1;
                        // Rows with an empty or whitespace path skip the query, so iCount stays -1
                        // and the row stays editable.
                        sDocPath = oDsMatrix.Tables[0].Rows[ii]["PATH"].ToString().Trim();
                        if (sDocPath.Length > 0)
                            iCount = CheckIfDocumentExists(sDocPath, ref sErr);

                        // Only a result of at least 1 locks the row; every other result leaves it
                        // editable.
                        if (iCount < 1)
                            oDsMatrix.Tables[0].Rows[ii]["EDITABLE"] = 1;
                        else
                            oDsMatrix.Tables[0].Rows[ii]["EDITABLE"] = 0;
                    }
                    // Accepting changes leaves every row Unchanged, so later edits are the only
                    // pending changes in the table.
                    oDsMatrix.AcceptChanges();
                }

                iRetVal = 1;
            }
            catch (System.ApplicationException p_oAppEx)
            {

                iRetVal = (int)Shared.Enumerators.ReturnCodes.FAILURE;
                sErr = p_oAppEx.Message;
            }
            catch (System.Exception p_oEx)
            {

                iRetVal = (int)Shared.Enumerators.ReturnCodes.EXCEPTION;
                sErr = p_oEx.Message;
            }

            return iRetVal;
        }

        /*
       * Function name : CheckIfDocumentExists
       * INPUT 	 	: Path, sErr
       * OUTPUT 		: 0 Failure , 1 Success
       * Remarks		: Checks whether any document is indexed under the path.
       * */
        private int CheckIfDocumentExists(string sPath, ref string sErr)
        {
            int iRetVal = -1;
            string sCount = string.Empty;
            int iCount = -1;
            try
            {
                // Counts FILE_INDEX rows whose VAULT_PATH starts with the given path, so documents
                // in deeper folders also count; single quotes are doubled so the path stays inside
                // the SQL string literal.
                oTools.GetFieldValue("SELECT COUNT(FILE_ID) AS COUNT_DOC FROM FILE_INDEX WHERE VAULT_PATH LIKE '" + (sPath ?? string.Empty).Replace("'", "''") + "%'", ref sCount, ref sErr);
                // If parsing fails, TryParse sets iCount to 0, which is then handled like a zero
                // count.
                int.TryParse(sCount, out iCount);
                // A count of zero becomes the FAILURE result; only a positive count returns 1.
                if (iCount < 1) throw new System.ApplicationException("No documents added");
                iRetVal = 1;
            }
            catch (System.ApplicationException p_oAppEx)
            {

                sErr = p_oAppEx.Message;
                iRetVal = (int)Shared.Enumerators.ReturnCodes.FAILURE;
            }
            catch (System.Exception p_oEx)
            {

                sErr = p_oEx.Message;
                iRetVal = (int)Shared.Enumerators.ReturnCodes.EXCEPTION;
            }

            return iRetVal;
        }

        /*
        * Function name : AddGridColumns.
        * INPUT 	 	: DataSet, Error Message.
        * OUTPUT 		: 0 Failure , 1 Success
        * Remarks		: Adds grid columns to the gridview.
        * */
        private int AddGridColumns(DataSet oDsMatrix, ref string sErr)
        {
            int iRetVal = -1;
            string sCharName = string.Empty;
            try
            {
                // With no rows, the grid's columns are left untouched, yet the method still
                // returns 1.
                if (oDsMatrix != null && oDsMatrix.Tables.Count > 0 && oDsMatrix.Tables[0].Rows.Count > 0)
                {
                    if ((gvStaticPath != null) && (gvStaticPath.Columns.Count > 0))
                    {
                        // Iterates backwards so that removing a column does not shift the indexes
                        // still to be visited; only GENEALOGY_STRING and CHK survive.
                        for (int ii = gvStaticPath.Columns.Count - 1; ii >= 0; ii--)
                        {
                            if (gvStaticPath.Columns[ii].FieldName != "GENEALOGY_STRING" && gvStaticPath.Columns[ii].FieldName != "CHK")
                                gvStaticPath.Columns.Remove(gvStaticPath.Columns[ii]);

                        }


                    }

                    for (int ii = 0; ii < oDsMatrix.Tables[0].Columns.Count; ii++)
                    {
                        // Matches on DataColumn.Caption, which equals the column name unless a
                        // caption was set.
                        if (oDsMatrix.Tables[0].Columns[ii].Caption.Equals("GENEALOGY_STRING"))
                        {
                            if (!gvStaticPath.Columns.Contains(gvStaticPath.Columns["GENEALOGY_STRING"]))
                            {
                                gvStaticPath.Columns.AddVisible("GENEALOGY_STRING", "Genealogy");
                                gvStaticPath.Columns["GENEALOGY_STRING"].OptionsColumn.AllowEdit = false;

                            }
                        }
                        else if (oDsMatrix.Tables[0].Columns[ii].Caption.Equals("PATH"))
                        {
                            if (!gvStaticPath.Columns.Contains(gvStaticPath.Columns["PATH"]))
                            {
                                gvStaticPath.Columns.AddVisible("PATH", "Path");
                                gvStaticPath.Columns["PATH"].Width = 150;
                                gvStaticPath.Columns["PATH"].OptionsColumn.AllowEdit = true;
                                gvStaticPath.Columns["PATH"].ColumnEdit = rpiPath;
                                // Setting VisibleIndex to the column count pushes PATH to the far
                                // right.
                                gvStaticPath.Columns["PATH"].VisibleIndex = oDsMatrix.Tables[0].Columns.Count;

                            }
                        }
                        else if (oDsMatrix.Tables[0].Columns[ii].Caption.Equals("CHK"))
                        {
                            // The designer's gcChk already binds CHK, so this branch normally adds
                            // nothing.
                            if (!gvStaticPath.Columns.Contains(gvStaticPath.Columns["CHK"]))
                            {
                                gvStaticPath.Columns.AddVisible("CHK", " ");
                                gvStaticPath.Columns["CHK"].Width = 70;
                                gvStaticPath.Columns["CHK"].OptionsColumn.AllowEdit = true;
                                gvStaticPath.Columns["CHK"].ColumnEdit = rpiChkEdit;

                            }
                        }
                        else
                        {
                            // Other columns appear only if their name matches a FIELD_NAME in
                            // SEL_CP. GENO_KEY, the LEVEL_n fields, the *_DESCRIPTION fields and
                            // EDITABLE stay in the data but are not shown.
                            if (oDsCP != null && oDsCP.Tables.Contains("SEL_CP"))
                            {
                                if (oDsCP.Tables["SEL_CP"].Select("FIELD_NAME = '" + oDsMatrix.Tables[0].Columns[ii].Caption + "'").Length > 0)
                                {
                                    // The header shows the characteristic's CHAR_NAME in place of
                                    // its field name.
                                    sCharName = oDsCP.Tables["SEL_CP"].Select("FIELD_NAME = '" + oDsMatrix.Tables[0].Columns[ii].Caption + "'")[0]["CHAR_NAME"].ToString();
                                    if (!gvStaticPath.Columns.Contains(gvStaticPath.Columns[oDsMatrix.Tables[0].Columns[ii].Caption]))
                                    {
                                        gvStaticPath.Columns.AddVisible(oDsMatrix.Tables[0].Columns[ii].Caption, sCharName);
                                        gvStaticPath.Columns[oDsMatrix.Tables[0].Columns[ii].Caption].OptionsColumn.AllowEdit = false;

                                    }
                                }

                            }
                        }

                    }



                }
                iRetVal = 1;
            }
            catch (System.ApplicationException p_oAppEx)
            {
                iRetVal = (int)Shared.Enumerators.ReturnCodes.FAILURE;
                sErr = p_oAppEx.Message;
            }
            catch (System.Exception p_oEx)
            {
                iRetVal = (int)Shared.Enumerators.ReturnCodes.EXCEPTION;
                sErr = p_oEx.Message;
            }



            return iRetVal;
        }

        /*
        * Function name : CreateMatrixSql.
        * INPUT 	 	: Sql, Error.
        * OUTPUT 		: 0 Failure , 1 Success
        * Remarks		: Creates the matrix dataset based on the CPs and genealogies.
        *                      
        * */

        private int CreateMatrixSql(ref string sSql, ref string sErr, int iStart = 0, int iEnd = 0)
        {
            // Builds one SELECT covering the genealogy rows from iStart up to but not including
            // iEnd. For each genealogy, each characteristic adds a derived table CLMj, cross
            // joined with the genealogy's level rows. The per-genealogy SELECTs are joined with
            // UNION, and stored paths are then left-joined on all characteristic values plus
            // GENO_KEY.
            int iRetVal = -1;
            int iCharId = -1;
            string sLevels = string.Empty;//LEVELS
            string sLevels1 = string.Empty;
            string sLevelDesc = string.Empty;
            string sCharField = string.Empty;
            string sMatrixSelect = string.Empty;
            string sMatrixOn = string.Empty;
            string sOrderBy = string.Empty;
            System.Text.StringBuilder sUnion = new System.Text.StringBuilder();
            System.Text.StringBuilder sPathApply = new System.Text.StringBuilder();
            string sCharValue = string.Empty;
            int iObjTypeId = 0;

            try
            {
                if ((oDsGenealogy != null) && oDsGenealogy.Tables.Contains("SEL_GENEALOGY") && (oDsGenealogy.Tables["SEL_GENEALOGY"].Rows.Count > 0))
                {
                    int i = iStart;

                    // Out-of-range windows return 2 without touching sSql, leaving it as the
                    // caller passed it.
                    if (iEnd > oDsGenealogy.Tables["SEL_GENEALOGY"].Rows.Count)
                    {
                        return 2;
                    }
                    if (iStart >= oDsGenealogy.Tables["SEL_GENEALOGY"].Rows.Count)
                    {
                        return 2;
                    }
                    for (; i < iEnd; i++)
                    {
                        // GENO_KEY must parse as an int; otherwise int.Parse throws and the method
                        // returns the EXCEPTION code.
                        iObjTypeId = int.Parse(oDsGenealogy.Tables["SEL_GENEALOGY"].Rows[i]["GENO_KEY"].ToString().Trim());

                        sOrderBy = string.Empty;
                        sLevels1 = string.Empty;
                        sLevels = string.Empty;
                        sLevelDesc = string.Empty;
                        sCharField = string.Empty;
                        sMatrixSelect = string.Empty;
                        sMatrixOn = string.Empty;


                        if ((oDsCP != null) && oDsCP.Tables.Contains("SEL_CP") && (oDsCP.Tables["SEL_CP"].Rows.Count > 0))
                        {

                            for (int j = 0; j < oDsCP.Tables["SEL_CP"].Rows.Count; j++)
                            {

                                // If CHAR_ID does not parse, TryParse leaves iCharId at 0.
                                int.TryParse(oDsCP.Tables["SEL_CP"].Rows[j]["CHAR_ID"].ToString().Trim(), out iCharId);

                                sCharValue = oDsCP.Tables["SEL_CP"].Rows[j]["FIELD_NAME"].ToString().Trim();
                                string sLov = oDsCP.Tables["SEL_CP"].Rows[j]["LOV"].ToString().Trim();
                                sLov = sLov.Replace("'", "''");
                                // Turns the comma-separated LOV list into a quoted SQL list: "A,B"
                                // becomes "A','B", which the IN clause wraps as ('A','B').
                                sLov = sLov.Replace(",", "','");
                                // The first characteristic starts each list; later ones are
                                // appended with separators, so column order follows the SEL_CP row
                                // order.
                                if (sLevels.Trim().Length < 1)
                                {

                                    // ISNULL turns the blank option into '' in the result, so an
                                    // unset characteristic reads as an empty string.
                                    sLevels = " ISNULL(CLM" + j.ToString().Trim() + ".LOV_VALUE,'') AS " + sCharValue.Trim() + ", CLM" + j.ToString().Trim() + ".LOV_DESCRIPTION AS " + sCharValue.Trim() + "_DESCRIPTION";
                                    sLevels1 = "A." + sCharValue + ", A." + sCharValue.Trim() + "_DESCRIPTION";
                                    sLevelDesc = sCharValue;
                                    // Applies the same ISNULL to the pivoted stored values, so
                                    // that '' matches '' in the join; NULL = NULL would never
                                    // match.
                                    sCharField = "ISNULL(" + sCharValue + ",'') AS " + sCharValue;
                                    sOrderBy = " A." + sCharValue.Trim();
                                    // Stored paths match only when every characteristic value is
                                    // equal, blanks included.
                                    sMatrixOn = " A." + sCharValue + " = B." + sCharValue + "";

                                }
                                else if (sLevels.Trim().Length > 0)
                                {
                                    sLevels = sLevels + ",ISNULL(CLM" + j.ToString().Trim() + ".LOV_VALUE,'') AS " + sCharValue.Trim() + ", CLM" + j.ToString().Trim() + ".LOV_DESCRIPTION AS " + sCharValue.Trim() + "_DESCRIPTION ";
                                    sLevels1 = sLevels1 + ", A." + sCharValue + ", A." + sCharValue.Trim() + "_DESCRIPTION";
                                    sLevelDesc = sLevelDesc + ", " + sCharValue;
                                    sCharField = sCharField + ", " + " ISNULL(" + sCharValue + ",'') AS " + sCharValue;
                                    sOrderBy = sOrderBy + " ,A." + sCharValue.Trim();
                                    sMatrixOn = sMatrixOn + " AND A." + sCharValue + " = B." + sCharValue + "";
                                }

                                if (sMatrixSelect.Trim().Length < 1)
                                {
                                    // Each characteristic yields its chosen LOV values for this
                                    // genealogy's object type plus one NULL row. The NULL row
                                    // makes "not set" a combination too: with two CPs of 2 and 3
                                    // values, the cross join gives 3 × 4 = 12 rows for each
                                    // genealogy level row.
                                    sMatrixSelect = "( SELECT NULL AS LOV_VALUE, NULL AS LOV_DESCRIPTION UNION All " +
                                    " SELECT DISTINCT LOV_VALUE, LOV_DESCRIPTION FROM CUSTOM_LOV_MSTR CLM " +
                                    " INNER JOIN CUSTOM_CLASS_CHAR_MSTR CCCM ON CCCM.CHAR_ID = CLM.CHAR_ID AND CCCM.CLASS_ID = CLM.CLASS_ID " +
                                    " INNER JOIN CUSTOM_OBJ_TYPE_CLASS_LINK COCL ON COCL.CLASS_ID = CCCM.CLASS_ID " +
                                    " WHERE  CLM.CHAR_ID = " + iCharId.ToString() + " AND OBJ_TYPE_ID = " + iObjTypeId + " AND LOV_VALUE IN ( '" + sLov.Trim() + "' )" +
                                    ") CLM" + j.ToString().Trim();
                                }
                                else if (sMatrixSelect.Trim().Length > 0)
                                {
                                    // Later characteristics are cross joined onto the earlier
                                    // ones, multiplying the combinations.
                                    sMatrixSelect = sMatrixSelect + " CROSS JOIN (" +
                                    " SELECT NULL AS LOV_VALUE,NULL AS LOV_DESCRIPTION UNION All " +
                                    " SELECT DISTINCT LOV_VALUE, LOV_DESCRIPTION FROM CUSTOM_LOV_MSTR CLM " +
                                    " INNER JOIN CUSTOM_CLASS_CHAR_MSTR CCCM ON CCCM.CHAR_ID = CLM.CHAR_ID AND CCCM.CLASS_ID = CLM.CLASS_ID " +
                                    " INNER JOIN CUSTOM_OBJ_TYPE_CLASS_LINK COCL ON COCL.CLASS_ID = CCCM.CLASS_ID " +
                                    " WHERE  CLM.CHAR_ID = " + iCharId.ToString() + " AND OBJ_TYPE_ID = " + iObjTypeId + " AND LOV_VALUE IN ( '" + sLov.Trim() + "' )" + ") CLM" + j.ToString().Trim();
                                }

                            }
                        }
                        // The genealogy columns follow the characteristic columns in the inner
                        // select; without CPs they form the whole select list.
                        if (sLevels.Trim().Length > 0)
                            sLevels = sLevels + ", G.GENEALOGY_STRING,G.GENO_KEY,  G.LEVEL_0, G.LEVEL_0_DESCRIPTION, G.LEVEL_1, G.LEVEL_1_DESCRIPTION, G.LEVEL_2, G.LEVEL_2_DESCRIPTION, G.LEVEL_3, G.LEVEL_3_DESCRIPTION, G.LEVEL_4, G.LEVEL_4_DESCRIPTION, G.LEVEL_5, G.LEVEL_5_DESCRIPTION, G.LEVEL_6, G.LEVEL_6_DESCRIPTION, G.LEVEL_7, G.LEVEL_7_DESCRIPTION ";
                        else
                            sLevels = " G.GENEALOGY_STRING, G.GENO_KEY,  G.LEVEL_0, G.LEVEL_0_DESCRIPTION, G.LEVEL_1, G.LEVEL_1_DESCRIPTION, G.LEVEL_2, G.LEVEL_2_DESCRIPTION, G.LEVEL_3, G.LEVEL_3_DESCRIPTION, G.LEVEL_4, G.LEVEL_4_DESCRIPTION, G.LEVEL_5, G.LEVEL_5_DESCRIPTION, G.LEVEL_6, G.LEVEL_6_DESCRIPTION, G.LEVEL_7, G.LEVEL_7_DESCRIPTION ";

                        if (sLevels1.Trim().Length > 0)
                            sLevels1 = sLevels1 + ", A.GENEALOGY_STRING,A.GENO_KEY,  LEVEL_0, LEVEL_0_DESCRIPTION, LEVEL_1, LEVEL_1_DESCRIPTION, LEVEL_2, LEVEL_2_DESCRIPTION, LEVEL_3, LEVEL_3_DESCRIPTION, LEVEL_4, LEVEL_4_DESCRIPTION, LEVEL_5, LEVEL_5_DESCRIPTION, LEVEL_6, LEVEL_6_DESCRIPTION, LEVEL_7, LEVEL_7_DESCRIPTION ";
                        else
                            sLevels1 = " A.GENEALOGY_STRING,A.GENO_KEY,  LEVEL_0, LEVEL_0_DESCRIPTION, LEVEL_1, LEVEL_1_DESCRIPTION, LEVEL_2, LEVEL_2_DESCRIPTION, LEVEL_3, LEVEL_3_DESCRIPTION, LEVEL_4, LEVEL_4_DESCRIPTION, LEVEL_5, LEVEL_5_DESCRIPTION, LEVEL_6, LEVEL_6_DESCRIPTION, LEVEL_7, LEVEL_7_DESCRIPTION ";

                        // With CPs, the level function result is cross joined onto the value
                        // tables; without them it is the only source.
                        if (sMatrixSelect.Trim().Length > 0)
                            sMatrixSelect = sMatrixSelect + " CROSS JOIN (select * from GENEALOGY_LEVEL_DESCRIPTIONS(" + iObjTypeId + ") ) G ";
                        else
                            sMatrixSelect = sMatrixSelect + " GENEALOGY_LEVEL_DESCRIPTIONS(" + iObjTypeId + ") G ";

                        // Rows sort by genealogy key and level values first, then by the
                        // characteristic values in SEL_CP order.
                        if (sOrderBy.Trim().Length > 0)
                            sOrderBy = " A.GENO_KEY,LEVEL_0,LEVEL_1,LEVEL_2,LEVEL_3,LEVEL_4,LEVEL_5,LEVEL_6,LEVEL_7," + sOrderBy;
                        else
                            sOrderBy = " A.GENO_KEY,LEVEL_0,LEVEL_1,LEVEL_2,LEVEL_3,LEVEL_4,LEVEL_5,LEVEL_6,LEVEL_7 ";

                        // The first genealogy opens the SELECT; later ones are added with UNION,
                        // which also removes duplicate rows across genealogies.
                        if (sUnion.ToString().Trim().Length == 0)
                            sUnion.Append(" SELECT " + sLevels + " FROM " + sMatrixSelect + "");
                        else if (sUnion.ToString().Trim().Length > 0)
                            sUnion.Append(" UNION SELECT " + sLevels + " FROM " + sMatrixSelect + "");

                    }

                    
                    // The path and order-by pieces used below come from the last genealogy's pass;
                    // they are built the same in every pass, since they depend only on SEL_CP.
                    if ((oDsCP != null) && oDsCP.Tables.Contains("SEL_CP") && (oDsCP.Tables["SEL_CP"].Rows.Count > 0))
                    {

                        sPathApply.Append(" LEFT JOIN ( SELECT PATH_ID, " + sCharField + ",GENO_KEY,STATIC_PATH ");
                        sPathApply.Append(" FROM (SELECT WDPSD.PATH_ID, WDPSD.CHAR_FIELD,WDPSD.CHAR_VALUE,WDPS.GENO_KEY,WDPS.STATIC_PATH ");
                        sPathApply.Append(" FROM WRENCH_DRIVE_PATH_STATIC WDPS ");
                        sPathApply.Append(" LEFT JOIN WRENCH_DRIVE_PATH_STATIC_DET WDPSD ON WDPSD.PATH_ID = WDPS.PATH_ID ");
                        // The PIVOT turns detail rows, one per characteristic field, into one row
                        // per PATH_ID with one column per field listed in sLevelDesc.
                        sPathApply.Append(" WHERE ORDER_ID = " + iOrderId.ToString() + " AND CONFIG_TYPE = " + ((int)oConfigType).ToString() + ") UP PIVOT (MAX(CHAR_VALUE) FOR CHAR_FIELD IN (" + sLevelDesc + ")) AS PVT) AS B ");
                        sPathApply.Append(" ON " + sMatrixOn + "");
                        // A path applies only to the genealogy it was stored for.
                        sPathApply.Append(" AND A.GENO_KEY = B.GENO_KEY ");

                        // CHK starts at 0 for every row, and PATH is null where no stored path
                        // matches.
                        sSql = " SELECT 0 AS CHK, " + sLevels1 + ", STATIC_PATH AS PATH FROM (" + sUnion.ToString().Trim() + ") AS A " + sPathApply.ToString() + " ORDER BY " + sOrderBy;

                    }
                    else
                    {
                        // Without characteristics, the stored path is matched by genealogy, order
                        // and config type alone.
                        sPathApply.Append(" LEFT JOIN WRENCH_DRIVE_PATH_STATIC B ON A.GENO_KEY = B.GENO_KEY  and B.order_id = " + iOrderId.ToString() + " and B.CONFIG_TYPE = " + ((int)oConfigType).ToString());
                        
                        sSql = " SELECT 0 AS CHK, " + sLevels1 + ", B.STATIC_PATH  AS PATH FROM (" + sUnion.ToString().Trim() + ") AS A " + sPathApply.ToString() + " ORDER BY " + sOrderBy;
                    }

                


                }




                iRetVal = 1;
            }
            catch (System.ApplicationException p_oAppEx)
            {

                iRetVal = (int)Shared.Enumerators.ReturnCodes.FAILURE;
                sErr = p_oAppEx.Message;
            }
            catch (System.Exception p_oEx)
            {
                iRetVal = (int)Shared.Enumerators.ReturnCodes.EXCEPTION;
                sErr = p_oEx.Message;

            }

            return iRetVal;
        }

        /*
         * Function name : RefreshLovList
         * INPUT 	 	: int, DataSet, Error.
         * OUTPUT 		: 0 Failure , 1 Success
         * Remarks		: Refreshes the LOV for each characteristic in the matrix.
         *                Adds the LOV to oDsCP_LOV
         *                
         * */


        private int RefreshLovList(int iCharId, DataSet oDsFrom, ref string sErr)
        {

            // Replaces the cached LOV rows of one characteristic with the rows of oDsFrom's first
            // table.
            int iRetVal = -1;
            int iCount = -1;
            try
            {
                // A missing or empty cache is rebuilt from oDsFrom's schema, so oDsFrom must hold
                // at least one table.
                if ((oDsCP_LOV == null) || (oDsCP_LOV.Tables.Count < 1) || (oDsCP_LOV.Tables[0].Rows.Count < 1))
                {
                    oDsCP_LOV = new DataSet();
                    oDsCP_LOV.Tables.Add(oDsFrom.Tables[0].Clone());
                }

                // char_id is compared as a string literal in the DataTable filter expression.
                iCount = oDsCP_LOV.Tables[0].Select("char_id = '" + iCharId.ToString().Trim() + "'").Length;

                // Each pass re-runs the Select and removes its first match, so exactly iCount rows
                // are removed.
                for (int i = 0; i < iCount; i++)
                    oDsCP_LOV.Tables[0].Rows.Remove(oDsCP_LOV.Tables[0].Select("char_id = '" + iCharId.ToString().Trim() + "'")[0]);

                // Every row of oDsFrom is imported, whatever its char_id.
                for (int i = 0; i < oDsFrom.Tables[0].Rows.Count; i++)
                {
                    oDsCP_LOV.Tables[0].ImportRow(oDsFrom.Tables[0].Rows[i]);
                }
                iRetVal = 1;

            }
            catch (System.ApplicationException p_oAppEx)
            {
                iRetVal = (int)Shared.Enumerators.ReturnCodes.FAILURE;
                sErr = p_oAppEx.Message;
            }
            catch (System.Exception p_oEx)
            {
                iRetVal = (int)Shared.Enumerators.ReturnCodes.EXCEPTION;
                sErr = p_oEx.Message;
            }

            return iRetVal;
        }


        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the grid with the designer's CHK column and both repository editors, and wires
        /// the Load and ShowingEditor handlers; the data columns are added later by AddGridColumns.
        /// </summary>
        private void InitializeComponent()
        {
            this.grdStaticPath = new DevExpress.XtraGrid.GridControl();
            this.gvStaticPath = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcChk = new DevExpress.XtraGrid.Columns.GridColumn();
            this.rpiChkEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.rpiPath = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            ((System.ComponentModel.ISupportInitialize)(this.grdStaticPath)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvStaticPath)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rpiChkEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rpiPath)).BeginInit();
            this.SuspendLayout();
            // 
            // grdStaticPath
            // 
            this.grdStaticPath.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdStaticPath.Location = new System.Drawing.Point(0, 0);
            this.grdStaticPath.MainView = this.gvStaticPath;
            this.grdStaticPath.Name = "grdStaticPath";
            this.grdStaticPath.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.rpiChkEdit,
            this.rpiPath});
            this.grdStaticPath.Size = new System.Drawing.Size(870, 573);
            this.grdStaticPath.TabIndex = 0;
            this.grdStaticPath.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvStaticPath});
            // 
            // gvStaticPath
            // 
            this.gvStaticPath.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcChk});
            this.gvStaticPath.GridControl = this.grdStaticPath;
            this.gvStaticPath.Name = "gvStaticPath";
            this.gvStaticPath.OptionsView.ShowGroupPanel = false;
            this.gvStaticPath.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gvStaticPath_ShowingEditor);
            // 
            // gcChk
            // 
            this.gcChk.Caption = " ";
            this.gcChk.ColumnEdit = this.rpiChkEdit;
            this.gcChk.FieldName = "CHK";
            this.gcChk.Name = "gcChk";
            this.gcChk.Visible = true;
            this.gcChk.VisibleIndex = 0;
            // 
            // rpiChkEdit
            // 
            this.rpiChkEdit.AutoHeight = false;
            this.rpiChkEdit.Name = "rpiChkEdit";
            // 
            // rpiPath
            // 
            this.rpiPath.AutoHeight = false;
            this.rpiPath.Name = "rpiPath";
            // 
            // frmWrenchDriveWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(870, 573);
            this.Controls.Add(this.grdStaticPath);
            this.Name = "frmWrenchDriveWizard";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Wrench Drive Wizard";
            this.Load += new System.EventHandler(this.frmWrenchDriveWizard_Load);
            ((System.ComponentModel.ISupportInitialize)(this.grdStaticPath)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvStaticPath)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rpiChkEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rpiPath)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

    }
}
