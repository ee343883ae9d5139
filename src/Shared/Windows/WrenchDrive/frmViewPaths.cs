/*
 * Shows the created folder paths for one order and configuration type in a read-only grid, with an
 * option to export that grid to an Excel file. On load, CreateMatrixSql checks whether the drive
 * has static paths or logged paths, then builds a query that pivots each path's characteristic
 * values into one column per field. LoadLOVMatrix runs that query into oDsMatrix and calls
 * AddGridColumns to make grid columns for the PATH field and for each field that has a caption in
 * oDsCP. The three worker methods share one convention: they return 1 on success, 0 with a message
 * the user may see, and -1 on an unexpected error. OrderId and ConfigType must be set before the
 * form loads, because the queries read them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Shared;

namespace WrenchDrive
{
    public class frmViewPaths : Form
    {
        /// <summary>
        /// Supplies data access, error logging and the application name; only the constructor that
        /// takes a Tools reference sets it.
        /// </summary>
        Tools oTools = null;
        /// <summary>
        /// Holds the pivoted path rows that are bound to the grid; it stays empty if loading fails
        /// before GetData.
        /// </summary>
        DataSet oDsMatrix = new DataSet();

        /// <summary>
        /// Starts at -1 and is put straight into every WHERE clause, so a caller that never sets
        /// OrderId queries for order -1.
        /// </summary>
        int iOrderId = -1;

        public int OrderId
        {
            get { return iOrderId; }
            set { iOrderId = value; }
        }

        NucleusEnumerators.Nucleus_Objects oConfigType;

        public NucleusEnumerators.Nucleus_Objects ConfigType
        {
            get { return oConfigType; }
            set { oConfigType = value; }
        }

        /// <summary>
        /// Maps characteristic field names (FIELD_NAME) to display captions (CHAR_NAME).
        /// CreateMatrixSql fills it and AddGridColumns reads it, so it is empty when no
        /// characteristic fields exist.
        /// </summary>
        DataSet oDsCP = new DataSet();

        public frmViewPaths()
        {
            InitializeComponent();
        }

        public frmViewPaths(ref Tools roTools)
        {
            InitializeComponent();
            this.oTools = roTools;
        }

        /// <summary>
        /// A result of 0 means a known condition such as an unconfigured drive, which is shown as a
        /// warning before the form closes. Any other failure shows a generic message and is written
        /// to the error log, and the form stays open.
        /// </summary>
        private void frmViewPaths_Load(object sender, EventArgs e)
        {
            int iRetVal = -1;
            string sErrorMessage = String.Empty;
            try
            {
                iRetVal = LoadLOVMatrix(ref sErrorMessage);
                if (iRetVal == 0)
                    throw new ApplicationException(sErrorMessage);
                if (iRetVal < 0)
                    throw new Exception(sErrorMessage);
            }
            catch (ApplicationException appex)
            {
                MessageBox.Show(appex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Some unexpected error occurred. Please redo the operation.", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Logging is wrapped on its own so that a failure while logging raises no second
                // error from the Load handler.
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "WrenchDrive");
                }
                catch { }
            }
        }

        /// <summary>
        /// Exports whatever gvStaticPath currently shows, including any auto-filter row filtering,
        /// to the chosen file. Any exception, including one from the dialog or the export, is
        /// caught and discarded without a message.
        /// </summary>
        private void tsbExportToExcel_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.RestoreDirectory = true;
                saveFileDialog.OverwritePrompt = true;
                saveFileDialog.CheckFileExists = false;
                saveFileDialog.CheckPathExists = false;
                saveFileDialog.FileName = "Static Paths  - " + DateTime.Now.ToString("dd-MMM-yyyy HHmmssnn") + ".XLS";

                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    gvStaticPath.ExportToXls(saveFileDialog.FileName);
                }

            }
            catch
            {
            }
        }


        /// <summary>
        /// Runs the query from CreateMatrixSql, adds the grid columns, then binds and sizes them.
        /// CreateMatrixSql must run first because it also fills oDsCP, which AddGridColumns needs
        /// for captions.
        /// </summary>
        private int LoadLOVMatrix(ref string sErr)
        {
            int iRetVal = -1;
            string[] sSql = new string[2];
            string sMatrixSql = string.Empty;
            try
            {
                iRetVal = CreateMatrixSql(ref sMatrixSql, ref sErr);
                if (iRetVal == 0)
                    throw new ApplicationException(sErr);
                if (iRetVal < 0)
                    throw new Exception(sErr);

                // The " *," prefix is the same form CreateMatrixSql uses for the
                // custom-characteristic query passed to GetData. Only slot 0 of the array is
                // filled.
                sSql[0] = @" *," + sMatrixSql;

                iRetVal = oTools.GetData(oTools.Native, sSql, ref oDsMatrix, ref sErr);
                if (iRetVal < 0)
                    throw new Exception(sErr);

                // Columns are added after the data arrives because the pivoted field names are
                // only known from the result set.
                iRetVal = AddGridColumns(oDsMatrix, ref sErr);
                if (iRetVal == 0)
                    throw new ApplicationException(sErr);
                if (iRetVal < 0)
                    throw new Exception(sErr);

                // The grid binds to the table's DefaultView, so it reflects the rows exactly as
                // the query returned them.
                grdStaticPath.DataSource = oDsMatrix.Tables[0].DefaultView;

                gvStaticPath.BestFitColumns();

                iRetVal = 1;
            }
            catch (ApplicationException appex)
            {
                iRetVal = 0;
                sErr = appex.Message;
            }
            catch (Exception ex)
            {
                iRetVal = -1;
                sErr = ex.Message;
            }
            return iRetVal;
        }

        /// <summary>
        /// The PATH column gets a fixed width and is moved to the last position. Any other column
        /// is added only when oDsCP has a FIELD_NAME matching its caption, and it is titled with
        /// that row's CHAR_NAME. Columns without a match, such as PATH_ID, LOG_ID or GENO_KEY, get
        /// no column here. GENEALOGY_STRING already has a column from the designer.
        /// </summary>
        private int AddGridColumns(DataSet oDsMatrix, ref string sErr)
        {
            int iRetVal = -1;
            string sCustomCharHeader = string.Empty;
            try
            {
                if ((oDsMatrix != null) && (oDsMatrix.Tables.Count > 0))
                {
                    //adding the path field separately
                    for (int k = 0; k < oDsMatrix.Tables[0].Columns.Count; k++)
                    {
                        if (oDsMatrix.Tables[0].Columns[k].Caption.Equals("PATH"))
                        {
                            // The Contains check stops a second PATH column from being added if
                            // the grid already has one.
                            if (!gvStaticPath.Columns.Contains(gvStaticPath.Columns["PATH"]))
                            {
                                gvStaticPath.Columns.AddVisible("PATH", "Path");
                                gvStaticPath.Columns["PATH"].Width = 150;
                                gvStaticPath.Columns["PATH"].OptionsColumn.AllowEdit = true;
                                gvStaticPath.Columns["PATH"].OptionsColumn.ReadOnly = true;

                                // Using the source column count as VisibleIndex places Path after
                                // every other visible column.
                                gvStaticPath.Columns["PATH"].VisibleIndex = oDsMatrix.Tables[0].Columns.Count;
                                gvStaticPath.Columns["PATH"].OptionsColumn.ShowInCustomizationForm = false;
                                gvStaticPath.Columns["PATH"].OptionsColumn.AllowMove = false;
                                gvStaticPath.Columns["PATH"].ColumnEdit = rpiMemo;
                            }
                        }
                        else
                        {
                            if (oDsCP != null && oDsCP.Tables.Count > 0)
                            {
                                // The caption goes straight into the filter text. For a caption C1
                                // the filter reads FIELD_NAME = 'C1', and the first matching row
                                // supplies the header.
                                if (oDsCP.Tables[0].Select(@"FIELD_NAME = '" + oDsMatrix.Tables[0].Columns[k].Caption + @"'").Length > 0)
                                {
                                    sCustomCharHeader = oDsCP.Tables[0].Select(@"FIELD_NAME = '" + oDsMatrix.Tables[0].Columns[k].Caption + @"'")[0][@"CHAR_NAME"].ToString();
                                    if (!gvStaticPath.Columns.Contains(gvStaticPath.Columns[oDsMatrix.Tables[0].Columns[k].Caption]))
                                    {
                                        gvStaticPath.Columns.AddVisible(oDsMatrix.Tables[0].Columns[k].Caption, sCustomCharHeader);
                                        gvStaticPath.Columns[oDsMatrix.Tables[0].Columns[k].Caption].OptionsColumn.AllowEdit = true;
                                        gvStaticPath.Columns[oDsMatrix.Tables[0].Columns[k].Caption].OptionsColumn.ReadOnly = true;
                                        gvStaticPath.Columns[oDsMatrix.Tables[0].Columns[k].Caption].ColumnEdit = rpiMemo;
                                    }
                                }
                            }
                        }
                    }
                }
                iRetVal = 1;
            }
            catch (ApplicationException appex)
            {
                iRetVal = 0;
                sErr = appex.Message;
            }
            catch (Exception ex)
            {
                iRetVal = -1;
                sErr = ex.Message;
            }
            return iRetVal;
        }

        /// <summary>
        /// CheckWrenchDriveConfigured reports how many static and logged path rows exist, and
        /// static paths win when both exist. A first query collects the distinct characteristic
        /// field names as one comma list. A second query then either pivots those fields into
        /// columns or, when the list is empty, returns only genealogy, key and path. If neither
        /// count is positive, it returns 0 with "Drive not configured."
        /// </summary>
        private int CreateMatrixSql(ref string sSql, ref string sErr)
        {
            int iRetVal = -1;
            StringBuilder sbSql = new StringBuilder();
            string sCharFields = String.Empty;
            string[] sCustomSql = new string[1];
            int iRowLog = -1;
            int iRowStatic = -1;
            try
            {
                WrenchDrive wrenchdrive = new WrenchDrive(ref oTools);
                iRetVal = wrenchdrive.CheckWrenchDriveConfigured(iOrderId, oConfigType, out iRowLog, out iRowStatic, ref sErr);
                if (iRetVal < 0)
                    throw new Exception(sErr);
                if (iRetVal == 0)
                    throw new ApplicationException(sErr);

                // STUFF over FOR XML PATH('') joins the rows into one string and removes the
                // leading comma. For example, fields C1 and C2 give ",C1,C2", which becomes
                // "C1,C2".
                if (iRowStatic > 0)
                {

                    //SELECTING DISTINCT CHAR FIELDS
                    sbSql.Append(@" SELECT STUFF((SELECT DISTINCT ',' + CHAR_FIELD ");
                    sbSql.Append(@" FROM WRENCH_DRIVE_PATH_STATIC_DET WDPSD  ");
                    sbSql.Append(@" INNER JOIN WRENCH_DRIVE_PATH_STATIC WDPS ON WDPSD.PATH_ID = WDPS.PATH_ID ");
                    sbSql.Append(@" WHERE ORDER_ID= '" + iOrderId.ToString() + @"' AND CONFIG_TYPE = '" + ((int)oConfigType).ToString() + @"' ");
                    sbSql.Append(@" FOR XML PATH('')),1,1,'') AS CHAR_FIELDS ");

                    // The return value of GetFieldValue is not checked, so a failed lookup leaves
                    // sCharFields as it was. That falls through to the query without a pivot.
                    oTools.GetFieldValue(sbSql.ToString(), ref sCharFields, ref sErr);

                }
                else if (iRowLog > 0)
                {
                    //SELECTING DISTINCT CHAR FIELDS
                    sbSql.Append(@" SELECT STUFF((SELECT DISTINCT ',' + PATH_NODE_FIELD_NAME ");
                    sbSql.Append(@" FROM WRENCH_DRIVE_PATH_LOG_DET WDPLD  ");
                    sbSql.Append(@" INNER JOIN WRENCH_DRIVE_PATH_LOG WDPL ON WDPLD.LOG_ID = WDPL.LOG_ID  ");
                    sbSql.Append(@" WHERE ORDER_ID= '" + iOrderId.ToString() + @"' AND CONFIG_TYPE = '" + ((int)oConfigType).ToString() + @"' ");
                    // Only nodes of the CharName type are listed, so the other path node types
                    // never become pivot columns.
                    sbSql.Append(@" AND PATH_NODE_TYPE = '" + (int)NucleusEnumerators.GenealogyBuilderNodeTypes.CharName + @"' ");
                    sbSql.Append(@" FOR XML PATH('')),1,1,'') AS CHAR_FIELDS ");

                    // Both branches fill sCharFields in the same comma-list form, so the
                    // query-building code below can treat them alike.
                    oTools.GetFieldValue(sbSql.ToString(), ref sCharFields, ref sErr);
                }
                else
                    throw new ApplicationException("Drive not configured.");

                // Get Static path by is_static flag = true
                // if Is_Static flag = true get from static table
                //else if Is_static flag = false get from drive path log

                sbSql = new StringBuilder();

                if (iRowStatic > 0)
                {

                    // A pivot needs at least one column name in its IN list, so an empty field
                    // list switches to the plain query in the else branch.
                    if (sCharFields.Trim().Length > 0)
                    {
                        sbSql.Append(@" SELECT DISTINCT CC.*,G.GENEALOGY_STRING FROM ( ");
                        sbSql.Append(@" SELECT PATH_ID, ");
                        // The same comma list serves as the select list and as the PIVOT IN list.
                        // With "C1,C2" the result has columns PATH_ID, C1, C2, GENO_KEY and PATH,
                        // and MAX keeps one value per path and field.
                        sbSql.Append(sCharFields + @" , GENO_KEY,  ");
                        sbSql.Append(@" PATH  ");
                        sbSql.Append(@" FROM   (SELECT WDPSD.PATH_ID,  ");
                        sbSql.Append(@" WDPSD.CHAR_FIELD,  ");
                        sbSql.Append(@" WDPSD.CHAR_VALUE,  ");
                        sbSql.Append(@" WDPS.GENO_KEY,  ");
                        sbSql.Append(@" WDPS.STATIC_PATH AS PATH ");
                        sbSql.Append(@" FROM   WRENCH_DRIVE_PATH_STATIC_DET WDPSD  ");
                        sbSql.Append(@" INNER JOIN WRENCH_DRIVE_PATH_STATIC WDPS  ");
                        sbSql.Append(@" ON WDPSD.PATH_ID = WDPS.PATH_ID WHERE ORDER_ID = " + iOrderId.ToString() + @" AND CONFIG_TYPE = " + ((int)oConfigType).ToString() + @") UP  ");
                        sbSql.Append(@" PIVOT (MAX(CHAR_VALUE)  ");
                        sbSql.Append(@" FOR CHAR_FIELD IN (" + sCharFields + @")) AS PVT ");
                        // Joining GENEALOGY adds GENEALOGY_STRING, which the designer column
                        // gcGenealogyString shows. DISTINCT removes rows that would otherwise
                        // repeat.
                        sbSql.Append(@" ) AS CC INNER JOIN GENEALOGY G ON CC.GENO_KEY = G.GENO_KEY ");

                        // Doubling apostrophes and replacing each comma with ',' turns "C1,C2"
                        // into the literal list ('C1','C2').
                        sCustomSql[0] = @" *, SELECT FIELD_NAME,CHAR_NAME FROM CUSTOM_CHAR_MSTR WHERE FIELD_NAME IN ('" + sCharFields.Replace(@"'", @"''").Replace(@",", @"','") + @"')";
                        iRetVal = oTools.GetData(oTools.Native, sCustomSql, ref oDsCP, ref sErr);
                        if (iRetVal < 0)
                            throw new Exception(sErr);

                    }
                    else
                    {
                        sbSql.Append(@" SELECT DISTINCT G.GENEALOGY_STRING,WDPS.GENO_KEY,STATIC_PATH AS PATH  ");
                        sbSql.Append(@" FROM WRENCH_DRIVE_PATH_STATIC WDPS ");
                        sbSql.Append(@" INNER JOIN GENEALOGY G ON WDPS.GENO_KEY = G.GENO_KEY  ");
                        sbSql.Append(@" WHERE ORDER_ID = " + iOrderId.ToString() + @" AND CONFIG_TYPE =  " + ((int)oConfigType).ToString() + @"");
                    }
                }

                else if (iRowLog > 0)
                {
                    // This repeats the static pivot for logged paths: LOG_ID replaces PATH_ID and
                    // FOLDER_PATH becomes PATH.
                    if (sCharFields.Trim().Length > 0)
                    {
                        sbSql.Append(@" SELECT DISTINCT CC.*,G.GENEALOGY_STRING FROM (  ");
                        sbSql.Append(@" SELECT LOG_ID, ");
                        sbSql.Append(sCharFields + @" , GENO_KEY,   PATH  ");
                        sbSql.Append(@" FROM (SELECT WDPLD.LOG_ID,   WDPLD.PATH_NODE_FIELD_NAME,   WDPLD.PATH_NODE_FIELD_VALUE,   WDPL.GENO_KEY,   WDPL.FOLDER_PATH AS PATH");
                        sbSql.Append(@" FROM   WRENCH_DRIVE_PATH_LOG_DET WDPLD INNER JOIN WRENCH_DRIVE_PATH_LOG WDPL ON WDPLD.LOG_ID = WDPL.LOG_ID  ");
                        sbSql.Append(@" WHERE ORDER_ID = " + iOrderId.ToString() + @" AND CONFIG_TYPE = " + ((int)oConfigType).ToString() + @" AND PATH_NODE_TYPE = " + ((int)NucleusEnumerators.GenealogyBuilderNodeTypes.CharName).ToString() + @") UP    ");
                        // PATH_NODE_FIELD_VALUE plays the part of CHAR_VALUE, so the logged layout
                        // matches the static one that AddGridColumns expects.
                        sbSql.Append(@" PIVOT (MAX(PATH_NODE_FIELD_VALUE)   FOR PATH_NODE_FIELD_NAME IN (" + sCharFields + @")) AS PVT  ) AS CC INNER JOIN GENEALOGY G ON CC.GENO_KEY = G.GENO_KEY  ");

                        // This refills oDsCP with captions for the logged fields, using the same
                        // quoting as the static branch.
                        sCustomSql[0] = @" *, SELECT FIELD_NAME,CHAR_NAME FROM CUSTOM_CHAR_MSTR WHERE FIELD_NAME IN ('" + sCharFields.Replace(@"'", @"''").Replace(@",", @"','") + @"')";
                        iRetVal = oTools.GetData(oTools.Native, sCustomSql, ref oDsCP, ref sErr);
                        if (iRetVal < 0)
                            throw new Exception(sErr);
                    }
                    else
                    {
                        sbSql.Append(@" SELECT DISTINCT G.GENEALOGY_STRING,WDPL.GENO_KEY, FOLDER_PATH AS PATH  ");
                        sbSql.Append(@" FROM WRENCH_DRIVE_PATH_LOG WDPL ");
                        sbSql.Append(@" INNER JOIN GENEALOGY G ON WDPL.GENO_KEY = G.GENO_KEY  ");
                        sbSql.Append(@" WHERE ORDER_ID = " + iOrderId.ToString() + @" AND CONFIG_TYPE =  " + ((int)oConfigType).ToString() + @"");
                    }
                }

                // The query is handed back without the " *," prefix, which LoadLOVMatrix adds.
                sSql = sbSql.ToString();


                iRetVal = 1;
            }
            catch (ApplicationException appex)
            {
                iRetVal = 0;
                sErr = appex.Message;
            }
            catch (Exception ex)
            {
                iRetVal = -1;
                sErr = ex.Message;
            }
            return iRetVal;
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates a grid with one predefined Genealogy column at position 0 that uses the
        /// read-only memo editor rpiMemo. It also adds the toolbar with the export button and wires
        /// the Load and Click handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmViewPaths));
            this.grdStaticPath = new DevExpress.XtraGrid.GridControl();
            this.gvStaticPath = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcGenealogyString = new DevExpress.XtraGrid.Columns.GridColumn();
            this.rpiMemo = new DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit();
            this.tsStamp = new System.Windows.Forms.ToolStrip();
            this.tsbExportToExcel = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.grdStaticPath)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvStaticPath)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rpiMemo)).BeginInit();
            this.tsStamp.SuspendLayout();
            this.SuspendLayout();
            // 
            // grdStaticPath
            // 
            this.grdStaticPath.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdStaticPath.Location = new System.Drawing.Point(0, 25);
            this.grdStaticPath.MainView = this.gvStaticPath;
            this.grdStaticPath.Name = "grdStaticPath";
            this.grdStaticPath.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.rpiMemo});
            this.grdStaticPath.Size = new System.Drawing.Size(870, 548);
            this.grdStaticPath.TabIndex = 10;
            this.grdStaticPath.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvStaticPath});
            // 
            // gvStaticPath
            // 
            this.gvStaticPath.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcGenealogyString});
            this.gvStaticPath.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.gvStaticPath.GridControl = this.grdStaticPath;
            this.gvStaticPath.Name = "gvStaticPath";
            this.gvStaticPath.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gvStaticPath.OptionsSelection.MultiSelect = true;
            this.gvStaticPath.OptionsView.ShowAutoFilterRow = true;
            this.gvStaticPath.OptionsView.ShowGroupPanel = false;
            // 
            // gcGenealogyString
            // 
            this.gcGenealogyString.Caption = "Genealogy";
            this.gcGenealogyString.ColumnEdit = this.rpiMemo;
            this.gcGenealogyString.FieldName = "GENEALOGY_STRING";
            this.gcGenealogyString.Name = "gcGenealogyString";
            this.gcGenealogyString.OptionsColumn.ReadOnly = true;
            this.gcGenealogyString.Visible = true;
            this.gcGenealogyString.VisibleIndex = 0;
            // 
            // rpiMemo
            // 
            this.rpiMemo.AutoHeight = false;
            this.rpiMemo.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.rpiMemo.Name = "rpiMemo";
            this.rpiMemo.ReadOnly = true;
            this.rpiMemo.ShowIcon = false;
            // 
            // tsStamp
            // 
            this.tsStamp.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbExportToExcel});
            this.tsStamp.Location = new System.Drawing.Point(0, 0);
            this.tsStamp.Name = "tsStamp";
            this.tsStamp.Size = new System.Drawing.Size(870, 25);
            this.tsStamp.TabIndex = 25;
            // 
            // tsbExportToExcel
            // 
            this.tsbExportToExcel.Image = ((System.Drawing.Image)(resources.GetObject("tsbExportToExcel.Image")));
            this.tsbExportToExcel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbExportToExcel.Name = "tsbExportToExcel";
            this.tsbExportToExcel.Size = new System.Drawing.Size(103, 22);
            this.tsbExportToExcel.Text = "Export to Excel";
            this.tsbExportToExcel.Click += new System.EventHandler(this.tsbExportToExcel_Click);
            // 
            // frmViewPaths
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(870, 573);
            this.Controls.Add(this.grdStaticPath);
            this.Controls.Add(this.tsStamp);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "frmViewPaths";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Created Paths";
            this.Load += new System.EventHandler(this.frmViewPaths_Load);
            ((System.ComponentModel.ISupportInitialize)(this.grdStaticPath)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvStaticPath)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rpiMemo)).EndInit();
            this.tsStamp.ResumeLayout(false);
            this.tsStamp.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Its DataSource is set only in LoadLOVMatrix.
        /// </summary>
        private DevExpress.XtraGrid.GridControl grdStaticPath;
        private DevExpress.XtraGrid.Views.Grid.GridView gvStaticPath;
        private System.Windows.Forms.ToolStrip tsStamp;
        private System.Windows.Forms.ToolStripButton tsbExportToExcel;
        private DevExpress.XtraGrid.Columns.GridColumn gcGenealogyString;
        /// <summary>
        /// Used as the editor for the Genealogy, Path and characteristic columns, so long values
        /// open in a read-only drop-down memo.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit rpiMemo;

    }
}
