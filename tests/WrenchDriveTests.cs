/*
 * Drives the path viewer frmViewPaths and the path wizard frmWrenchDriveWizard against a live SQL
 * Server database and checks the grids they build. NewTools clears every row keyed 9000 or higher
 * from the drive, genealogy, characteristic and file tables. It then inserts each test's rows and
 * wraps the open connection in a Tools that the forms take by ref. The tests call each form's
 * private LoadLOVMatrix by reflection, then read its private grid and matrix DataSet back through
 * Field to compare headers and rows. Only the export and editing tests show the form, and they
 * close it at the end.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using NPOI.HSSF.UserModel;
using Shared;
using SqlServer;
using WrenchDrive;
using Xunit;

// Each test puts in its own rows (keys from 9000 up) on the database that stubs/SqlServer/start prepares.
public class WrenchDriveTests
{
    /// <summary>
    /// Matches the third value in the inserted path rows. Rows given 4 there belong to another
    /// configuration type and must stay out of every result, as path 9003 shows in the first test.
    /// </summary>
    const NucleusEnumerators.Nucleus_Objects eConfigType = (NucleusEnumerators.Nucleus_Objects)3;

    static Tools NewTools(params string[] sSql)
    {
        IDbConnection oNative = SqlServerFactory.Instance.CreateConnection();
        oNative.ConnectionString = "Server=localhost;Database=nails;User Id=nails;Password=nails";
        oNative.Open();
        // The deletes run first, in one batch, so rows left by an earlier test or a failed run
        // cannot turn up as extra matrix rows. Each of the test's own statements then runs in the
        // order given.
        foreach (string sStatement in new[] { "DELETE FROM GENEALOGY WHERE GENO_KEY >= 9000; DELETE FROM WRENCH_DRIVE_PATH_STATIC WHERE PATH_ID >= 9000; DELETE FROM WRENCH_DRIVE_PATH_STATIC_DET WHERE PATH_ID >= 9000; DELETE FROM WRENCH_DRIVE_PATH_LOG WHERE LOG_ID >= 9000; DELETE FROM WRENCH_DRIVE_PATH_LOG_DET WHERE LOG_ID >= 9000; DELETE FROM CUSTOM_CHAR_MSTR WHERE CHAR_ID >= 9000; DELETE FROM CUSTOM_LOV_MSTR WHERE CHAR_ID >= 9000; DELETE FROM CUSTOM_CLASS_CHAR_MSTR WHERE CHAR_ID >= 9000; DELETE FROM CUSTOM_OBJ_TYPE_CLASS_LINK WHERE OBJ_TYPE_ID >= 9000; DELETE FROM FILE_INDEX WHERE FILE_ID >= 9000" }.Concat(sSql))
        {
            IDbCommand oCommand = oNative.CreateCommand();
            oCommand.CommandText = sStatement;
            oCommand.ExecuteNonQuery();
        }
        // The connection stays open and passes to the returned Tools; nothing here closes it.
        return new Tools(oNative);
    }

    const string sGenealogies = "INSERT INTO GENEALOGY (GENEALOGY_STRING, GENO_KEY) VALUES ('Plant A > Line 1', 9001), ('Plant A > Line 2', 9002)";
    const string sCharacteristics = "INSERT INTO CUSTOM_CHAR_MSTR VALUES (9001, 'CHAR_FIELD_91', 'Colour'), (9002, 'CHAR_FIELD_92', 'Size')";

    static T Field<T>(object oForm, string sName)
    {
        // Reads a private instance field by name. A misspelt name makes GetField return null, and
        // the GetValue call then throws NullReferenceException, failing the test at that point.
        return (T)oForm.GetType().GetField(sName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(oForm);
    }

    // Runs the form's own LoadLOVMatrix, where its Load would show a message box.
    static int LoadLOVMatrix(Form oForm, out string sErr)
    {
        // LoadLOVMatrix reports its error through a by-ref string, so the argument is held in an
        // array. Invoke writes the method's final value back into oArgs[0], which is then copied
        // out to sErr.
        object[] oArgs = { string.Empty };
        int iRetVal = (int)oForm.GetType().GetMethod("LoadLOVMatrix", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(oForm, oArgs);
        sErr = (string)oArgs[0];
        return iRetVal;
    }

    static frmViewPaths LoadPaths(Tools oTools, int iOrderId)
    {
        // OrderId and ConfigType are set before the load because they choose which path rows
        // appear. Any result other than 1 fails the calling test here.
        frmViewPaths oForm = new frmViewPaths(ref oTools) { OrderId = iOrderId, ConfigType = eConfigType };
        string sErr;
        Assert.Equal(1, LoadLOVMatrix(oForm, out sErr));
        return oForm;
    }

    static string[] Shown(Form oForm)
    {
        GridControl oGrid = Field<GridControl>(oForm, "grdStaticPath");
        return oGrid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText).ToArray();
    }

    static string[] Rows(Form oForm, params string[] sFields)
    {
        DataTable oMatrix = Field<DataSet>(oForm, "oDsMatrix").Tables[0];
        // Each row becomes its listed fields joined by '|', with DBNull giving an empty string.
        // The strings are sorted so the database's row order does not matter. For example,
        // genealogy 9002 has Colour BLUE and no Size, so it yields an empty slot between BLUE and
        // its path.
        return oMatrix.Rows.Cast<DataRow>().Select(r => string.Join("|", sFields.Select(f => r[f].ToString()))).OrderBy(s => s).ToArray();
    }

    [Fact]
    public void Paths_StaticConfiguration_ShowsEachPathWithItsCharacteristics()
    {
        Tools oTools = NewTools(sGenealogies, sCharacteristics,
            "INSERT INTO WRENCH_DRIVE_PATH_STATIC VALUES (9001, 9100, 3, 9001, '\\\\vault\\RED\\S'), (9002, 9100, 3, 9002, '\\\\vault\\BLUE'), (9003, 9100, 4, 9002, '\\\\other')",
            "INSERT INTO WRENCH_DRIVE_PATH_STATIC_DET VALUES (9001, 'CHAR_FIELD_91', 'RED'), (9001, 'CHAR_FIELD_92', 'S'), (9002, 'CHAR_FIELD_91', 'BLUE')");

        frmViewPaths oForm = LoadPaths(oTools, 9100);

        // Each characteristic found in the detail rows becomes a column headed by its CHAR_NAME,
        // between Genealogy and Path.
        Assert.Equal(new[] { "Genealogy", "Colour", "Size", "Path" }, Shown(oForm));
        Assert.Equal(new[] { "Plant A > Line 1|RED|S|\\\\vault\\RED\\S", "Plant A > Line 2|BLUE||\\\\vault\\BLUE" },
            Rows(oForm, "GENEALOGY_STRING", "CHAR_FIELD_91", "CHAR_FIELD_92", "PATH"));
    }

    [Fact]
    public void Paths_StaticConfigurationWithoutCharacteristics_ShowsThePlainList()
    {
        Tools oTools = NewTools(sGenealogies, "INSERT INTO WRENCH_DRIVE_PATH_STATIC VALUES (9001, 9100, 3, 9001, '\\\\vault\\L1')");

        frmViewPaths oForm = LoadPaths(oTools, 9100);

        // With no detail rows, only Genealogy and Path are left as columns.
        Assert.Equal(new[] { "Genealogy", "Path" }, Shown(oForm));
        Assert.Equal(new[] { "Plant A > Line 1|\\\\vault\\L1" }, Rows(oForm, "GENEALOGY_STRING", "PATH"));
    }

    [Fact]
    public void Paths_LoggedConfiguration_OnlyCharacteristicNodesBecomeColumns()
    {
        int iCharName = (int)NucleusEnumerators.GenealogyBuilderNodeTypes.CharName;
        // Only the detail node typed CharName becomes a column. CHAR_FIELD_92 is given node type
        // CharName + 1, so Size gets no column even though it is a known characteristic.
        Tools oTools = NewTools(sGenealogies, sCharacteristics,
            "INSERT INTO WRENCH_DRIVE_PATH_LOG VALUES (9001, 9200, 3, 9001, '\\\\vault\\Line1\\RED')",
            "INSERT INTO WRENCH_DRIVE_PATH_LOG_DET VALUES (9001, " + iCharName + ", 'CHAR_FIELD_91', 'RED'), (9001, " + (iCharName + 1) + ", 'CHAR_FIELD_92', 'Line1')");

        frmViewPaths oForm = LoadPaths(oTools, 9200);

        Assert.Equal(new[] { "Genealogy", "Colour", "Path" }, Shown(oForm));
        Assert.Equal(new[] { "Plant A > Line 1|RED|\\\\vault\\Line1\\RED" }, Rows(oForm, "GENEALOGY_STRING", "CHAR_FIELD_91", "PATH"));
    }

    [Fact]
    public void Paths_OrderWithoutPaths_IsNotConfigured()
    {
        Tools oTools = NewTools();
        frmViewPaths oForm = new frmViewPaths(ref oTools) { OrderId = 9300, ConfigType = eConfigType };
        string sErr;

        // Order 9300 has no path rows, so the load returns 0 with this message.
        Assert.Equal(0, LoadLOVMatrix(oForm, out sErr));
        Assert.Equal("Drive not configured.", sErr);
    }

    [Fact]
    public void Paths_ExportToExcel_WritesTheGridAsShown()
    {
        Tools oTools = NewTools(sGenealogies, "INSERT INTO WRENCH_DRIVE_PATH_STATIC VALUES (9001, 9100, 3, 9001, '\\\\vault\\L1'), (9002, 9100, 3, 9002, '\\\\vault\\L2')");
        frmViewPaths oForm = LoadPaths(oTools, 9100);
        oForm.Show();
        // The file name is fixed inside the temp folder.
        string sFile = Path.Combine(Path.GetTempPath(), "Static Paths.xls");

        Field<DevExpress.XtraGrid.Views.Grid.GridView>(oForm, "gvStaticPath").ExportToXls(sFile);

        string[] sLines;
        using (FileStream oStream = File.OpenRead(sFile))
        {
            HSSFWorkbook oBook = new HSSFWorkbook(oStream);
            // Reads the header row and both data rows from the first sheet; the data rows are
            // sorted before the comparison.
            sLines = Enumerable.Range(0, 3).Select(i => string.Join("|", oBook.GetSheetAt(0).GetRow(i).Cells.Select(c => c.StringCellValue))).ToArray();
        }
        oForm.Close();
        Assert.Equal("Genealogy|Path", sLines[0]);
        Assert.Equal(new[] { "Plant A > Line 1|\\\\vault\\L1", "Plant A > Line 2|\\\\vault\\L2" }, sLines.Skip(1).OrderBy(s => s));
    }

    static frmWrenchDriveWizard NewWizard(Tools oTools, string sGenealogyWhere, string sCharWhere, out int iRetVal, out string sErr)
    {
        DataSet oDsSelected = new DataSet();
        sErr = string.Empty;
        // Both queries fill one DataSet, which is handed to the form as both Genealogy and CP.
        // Every selected characteristic gets the fixed list 'RED,BLUE' in its LOV column.
        Assert.Equal(1, oTools.GetData(oTools.Native, new[] {
            "SEL_GENEALOGY,SELECT GENO_KEY, GENEALOGY_STRING FROM GENEALOGY WHERE " + sGenealogyWhere,
            "SEL_CP,SELECT CHAR_ID, FIELD_NAME, CHAR_NAME, 'RED,BLUE' AS LOV FROM CUSTOM_CHAR_MSTR WHERE " + sCharWhere }, ref oDsSelected, ref sErr));
        frmWrenchDriveWizard oForm = new frmWrenchDriveWizard(ref oTools) { OrderId = 9400, ConfigType = eConfigType, Genealogy = oDsSelected, CP = oDsSelected };
        // An empty DataSet is put in oDsMatrix for LoadLOVMatrix to fill; Rows later reads the
        // matrix from it.
        oForm.GetType().GetField("oDsMatrix", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(oForm, new DataSet());
        iRetVal = LoadLOVMatrix(oForm, out sErr);
        return oForm;
    }

    [Fact]
    public void Wizard_Matrix_HasEachGenealogyAndValueWithItsSavedPathLockedByDocuments()
    {
        Tools oTools = NewTools(sGenealogies, sCharacteristics,
            "INSERT INTO CUSTOM_LOV_MSTR VALUES (9001, 9001, 'RED', 'Red'), (9001, 9001, 'BLUE', 'Blue'), (9001, 9001, 'GREEN', 'Green')",
            "INSERT INTO CUSTOM_CLASS_CHAR_MSTR VALUES (9001, 9001)",
            "INSERT INTO CUSTOM_OBJ_TYPE_CLASS_LINK VALUES (9001, 9001), (9002, 9001)",
            "INSERT INTO WRENCH_DRIVE_PATH_STATIC VALUES (9001, 9400, 3, 9001, '\\\\vault\\L1\\RED'), (9002, 9400, 3, 9002, '\\\\vault\\L2\\BLUE')",
            "INSERT INTO WRENCH_DRIVE_PATH_STATIC_DET VALUES (9001, 'CHAR_FIELD_91', 'RED'), (9002, 'CHAR_FIELD_91', 'BLUE')",
            "INSERT INTO FILE_INDEX VALUES (9001, '\\\\vault\\L1\\RED\\doc.pdf')");
        int iRetVal;
        string sErr;

        frmWrenchDriveWizard oForm = NewWizard(oTools, "GENO_KEY >= 9000", "CHAR_ID = 9001", out iRetVal, out sErr);

        Assert.Equal(1, iRetVal);
        Assert.Equal(new[] { " ", "Colour", "Genealogy", "Path" }, Shown(oForm));
        Assert.Equal(new[] {
            "Plant A > Line 1||1|", "Plant A > Line 1|BLUE|1|", "Plant A > Line 1|RED|0|\\\\vault\\L1\\RED",
            "Plant A > Line 2||1|", "Plant A > Line 2|BLUE|1|\\\\vault\\L2\\BLUE", "Plant A > Line 2|RED|1|" },
            Rows(oForm, "GENEALOGY_STRING", "CHAR_FIELD_91", "EDITABLE", "PATH"));

        // the locked row refuses an edit of its path, another row accepts one
        oForm.Show();
        GridControl oGrid = Field<GridControl>(oForm, "grdStaticPath");
        Func<string, bool> fEdit = sPath =>
        {
            // Column 3 is Path, going by the header order above. The first row whose path equals
            // sPath becomes current, BeginEdit reports whether editing could start, and EndEdit
            // closes it so the next call starts fresh.
            oGrid.CurrentCell = oGrid.Rows.Cast<DataGridViewRow>().First(r => r.Cells[3].Value.ToString() == sPath).Cells[3];
            bool bEditing = oGrid.BeginEdit(false);
            oGrid.EndEdit();
            return bEditing;
        };
        Assert.False(fEdit("\\\\vault\\L1\\RED"));
        Assert.True(fEdit("\\\\vault\\L2\\BLUE"));
        oForm.Close();
    }

    [Fact]
    public void Wizard_MatrixWithoutCharacteristics_ShowsOnlyThePathsOfItsConfigType()
    {
        Tools oTools = NewTools(sGenealogies,
            "INSERT INTO WRENCH_DRIVE_PATH_STATIC VALUES (9001, 9400, 3, 9001, '\\\\vault\\L1'), (9002, 9400, 4, 9001, '\\\\other\\L1'), (9003, 9400, 4, 9002, '\\\\other\\L2')");
        int iRetVal;
        string sErr;

        frmWrenchDriveWizard oForm = NewWizard(oTools, "GENO_KEY >= 9000", "CHAR_ID < 0", out iRetVal, out sErr);

        Assert.Equal(1, iRetVal);
        Assert.Equal(new[] { "Plant A > Line 1|\\\\vault\\L1", "Plant A > Line 2|" }, Rows(oForm, "GENEALOGY_STRING", "PATH"));
    }

    [Fact]
    public void Wizard_NoGenealogy_HasNoWrenchDrive()
    {
        int iRetVal;
        string sErr;

        // GENO_KEY < 0 selects no genealogy. The load then returns 0 with this message, and the
        // returned form is not used.
        NewWizard(NewTools(), "GENO_KEY < 0", "CHAR_ID = 9001", out iRetVal, out sErr);

        Assert.Equal(0, iRetVal);
        Assert.Equal("None of the genealogies have wrench drive enabled.", sErr);
    }
}
