/*
 * Entry point that takes a mode, an order id and a config type from the command line. It builds an
 * unopened connection from the "Native" connection string with the provider that entry names, and
 * wraps it in one Tools object that the chosen form receives by reference. "paths" opens
 * frmViewPaths at once. "wizard" first loads two lookup tables into one DataSet, and opens
 * frmWrenchDriveWizard only if that load succeeds.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using Shared;

namespace WrenchDrive
{
    static class Program
    {
        /*
        * Function name : Main
        * INPUT         : paths|wizard <orderId> <configType>
        * Remarks       : Opens the Created Paths dialog or the wizard's static path matrix on the Native database.
        * */
        [STAThread]
        static void Main(string[] args)
        {
            // Fewer than three arguments stop here, while a first argument other than paths or
            // wizard passes this check but then opens no form.
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: NAILS_Data_Engine paths|wizard <orderId> <configType>");
                return;
            }
            ConnectionStringSettings oSetting = ConfigurationManager.ConnectionStrings["Native"];
            IDbConnection oNative = DbProviderFactories.GetFactory(oSetting.ProviderName).CreateConnection();
            oNative.ConnectionString = oSetting.ConnectionString;
            Tools oTools = new Tools(oNative);
            int iOrderId = int.Parse(args[1]);
            // int.Parse throws on non-numeric text, which ends the program, and the cast accepts
            // any integer, whether Nucleus_Objects defines it or not.
            NucleusEnumerators.Nucleus_Objects oConfigType = (NucleusEnumerators.Nucleus_Objects)int.Parse(args[2]);

            Application.EnableVisualStyles();
            if (args[0] == "paths")
            {
                frmViewPaths ofrmViewPaths = new frmViewPaths(ref oTools);
                ofrmViewPaths.OrderId = iOrderId;
                ofrmViewPaths.ConfigType = oConfigType;
                Application.Run(ofrmViewPaths);
            }
            else if (args[0] == "wizard")
            {
                DataSet oDsSelected = new DataSet();
                string sErr = string.Empty;
                // GetData splits each entry at its first comma, so SEL_GENEALOGY and SEL_CP become
                // table names and the later commas stay in the SQL.
                string[] sSql = new string[] {
                    "SEL_GENEALOGY,SELECT GENO_KEY, GENEALOGY_STRING FROM GENEALOGY ORDER BY GENO_KEY",
                    "SEL_CP,SELECT CHAR_ID, FIELD_NAME, CHAR_NAME, STUFF((SELECT DISTINCT ',' + LOV_VALUE FROM CUSTOM_LOV_MSTR CLM WHERE CLM.CHAR_ID = CCM.CHAR_ID FOR XML PATH('')),1,1,'') AS LOV FROM CUSTOM_CHAR_MSTR CCM ORDER BY CHAR_ID" };
                if (oTools.GetData(oTools.Native, sSql, ref oDsSelected, ref sErr) < 0)
                {
                    MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                frmWrenchDriveWizard ofrmWizard = new frmWrenchDriveWizard(ref oTools);
                ofrmWizard.OrderId = iOrderId;
                ofrmWizard.ConfigType = oConfigType;
                ofrmWizard.Genealogy = oDsSelected;
                ofrmWizard.CP = oDsSelected;
                Application.Run(ofrmWizard);
            }
        }
    }
}
