// Stand-in for DevExpress XtraGrid and XtraEditors (served by no registry): only the types and members that
// frmViewPaths and frmWrenchDriveWizard use, doing their work on a Windows Forms DataGridView.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace DevExpress.XtraGrid
{
    public class GridControl : DataGridView
    {
        public BaseView MainView;
        public List<RepositoryItem> RepositoryItems = new List<RepositoryItem>();
        public List<BaseView> ViewCollection = new List<BaseView>();

        public GridControl()
        {
            AutoGenerateColumns = false;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
        }

        // Shows the main view's visible columns, in VisibleIndex order, over the source and nothing else of it.
        public new object DataSource
        {
            get { return base.DataSource; }
            set
            {
                base.DataSource = null;
                Columns.Clear();
                // Only columns already in the main view with Visible set are shown, so a view with
                // no columns shows nothing; a DevExpress GridView instead creates columns from the
                // source's fields when it has none.
                foreach (GridColumn oColumn in ((GridView)MainView).Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex))
                {
                    // Check columns here always store 1 and 0, while a DevExpress check editor's
                    // ValueChecked and ValueUnchecked default to true and false.
                    DataGridViewColumn oShown = oColumn.ColumnEdit is RepositoryItemCheckEdit ? (DataGridViewColumn)new DataGridViewCheckBoxColumn { TrueValue = 1, FalseValue = 0 } : new DataGridViewTextBoxColumn();
                    oShown.DataPropertyName = oColumn.FieldName;
                    oShown.HeaderText = oColumn.Caption;
                    oShown.Width = oColumn.Width;
                    oShown.ReadOnly = !oColumn.OptionsColumn.AllowEdit || oColumn.OptionsColumn.ReadOnly;
                    oColumn.oShown = oShown;
                    Columns.Add(oShown);
                }
                base.DataSource = value;
            }
        }

        protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
        {
            CancelEventArgs oArgs = new CancelEventArgs();
            ((GridView)MainView).OnShowingEditor(oArgs);
            e.Cancel = oArgs.Cancel;
            base.OnCellBeginEdit(e);
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public class BaseView
    {
        public string Name;
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DrawFocusRectStyle { RowFocus }

    public class GridOptionsSelection { public bool EnableAppearanceFocusedCell = true, MultiSelect; }

    public class GridOptionsView { public bool ShowAutoFilterRow, ShowGroupPanel = true; }

    public class GridView : BaseView, ISupportInitialize
    {
        public GridColumnCollection Columns = new GridColumnCollection();
        public DrawFocusRectStyle FocusRectStyle;
        public GridControl GridControl;
        public GridOptionsSelection OptionsSelection = new GridOptionsSelection();
        public GridOptionsView OptionsView = new GridOptionsView();
        public event CancelEventHandler ShowingEditor;

        public void BeginInit() { }

        public void EndInit() { }

        internal void OnShowingEditor(CancelEventArgs e)
        {
            if (ShowingEditor != null) ShowingEditor(this, e);
        }

        public void BestFitColumns()
        {
            GridControl.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
        }

        public DataRow GetFocusedDataRow()
        {
            DataRowView oRow = GridControl.CurrentRow == null ? null : GridControl.CurrentRow.DataBoundItem as DataRowView;
            return oRow == null ? null : oRow.Row;
        }

        // Writes the shown columns' captions and the shown rows' values, as ordered on screen, to an .xls workbook.
        public void ExportToXls(string sFile)
        {
            HSSFWorkbook oBook = new HSSFWorkbook();
            ISheet oSheet = oBook.CreateSheet("Sheet1");
            IRow oHeader = oSheet.CreateRow(0);
            foreach (DataGridViewColumn oColumn in GridControl.Columns)
                oHeader.CreateCell(oColumn.DisplayIndex).SetCellValue(oColumn.HeaderText);
            foreach (DataGridViewRow oRow in GridControl.Rows)
            {
                IRow oLine = oSheet.CreateRow(oRow.Index + 1);
                foreach (DataGridViewCell oCell in oRow.Cells)
                    oLine.CreateCell(oCell.OwningColumn.DisplayIndex).SetCellValue(Convert.ToString(oCell.Value));
            }
            using (FileStream oStream = File.Create(sFile))
                oBook.Write(oStream);
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn { public bool AllowEdit = true, ReadOnly, ShowInCustomizationForm = true, AllowMove = true; }

    public class GridColumn
    {
        public string Caption, FieldName, Name;
        public RepositoryItem ColumnEdit;
        public OptionsColumn OptionsColumn = new OptionsColumn();
        public bool Visible;
        public int VisibleIndex = -1;
        internal DataGridViewColumn oShown;
        int iWidth = 75;

        public int Width
        {
            get { return iWidth; }
            set { iWidth = value; if (oShown != null) oShown.Width = value; }
        }
    }

    public class GridColumnCollection : List<GridColumn>
    {
        public GridColumn this[string sFieldName]
        {
            get { return Find(c => c.FieldName == sFieldName); }
        }

        public GridColumn AddVisible(string sFieldName, string sCaption)
        {
            GridColumn oColumn = new GridColumn { FieldName = sFieldName, Caption = sCaption, Visible = true, VisibleIndex = FindAll(c => c.Visible).Count };
            Add(oColumn);
            return oColumn;
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Combo }

    public class EditorButton
    {
        public ButtonPredefines Kind;

        public EditorButton(ButtonPredefines eKind) { Kind = eKind; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : ISupportInitialize
    {
        public string Name;
        public bool AutoHeight = true, ReadOnly;

        public void BeginInit() { }

        public void EndInit() { }
    }

    public class RepositoryItemButtonEdit : RepositoryItem { public List<EditorButton> Buttons = new List<EditorButton>(); }

    public class RepositoryItemMemoExEdit : RepositoryItemButtonEdit { public bool ShowIcon = true; }

    public class RepositoryItemCheckEdit : RepositoryItem { }
}
