/*
 * Holds the shared connection and the application name, and gives helpers that open that
 * connection on demand and report errors through a return code and a ref message instead of
 * throwing. GetData loads several tagged queries into named DataSet tables, GetFieldValue reads
 * one value as text, and ErrorLog appends a line to a text file. None of these methods closes the
 * connection, so it stays open for later calls.
 */
using System;
using System.Data;
using System.IO;

namespace Shared
{
    public class Tools
    {
        IDbConnection oNative = null;
        string sApplicationName = "NAILS";

        public Tools(IDbConnection roNative)
        {
            this.oNative = roNative;
        }

        public IDbConnection Native
        {
            get { return oNative; }
        }

        public string ApplicationName
        {
            get { return sApplicationName; }
            set { sApplicationName = value; }
        }

        /*
        * Function name : GetData
        * INPUT         : Connection, Sql entries written "TABLENAME,SELECT ...", DataSet, Error
        * OUTPUT        : 1 Success, -1 Exception
        * Remarks       : Runs each non-empty entry into the table it names; "*" fills a new unnamed table.
        * */
        public int GetData(IDbConnection oConnection, string[] sSql, ref DataSet roDs, ref string sErr)
        {
            // Starts at EXCEPTION so that any throw leaves -1, which means only SUCCESS or
            // EXCEPTION is ever returned.
            int iRetVal = -1;
            try
            {
                if (roDs == null)
                    roDs = new DataSet();
                if (oConnection.State != ConnectionState.Open)
                    oConnection.Open();
                foreach (string sEntry in sSql)
                {
                    if (sEntry == null || sEntry.Trim().Length == 0)
                        continue;
                    // Only the first comma splits: "SEL_CP,SELECT A, B FROM T" gives table SEL_CP
                    // and SQL "SELECT A, B FROM T", while an entry with no comma makes Substring
                    // throw and returns EXCEPTION.
                    int iComma = sEntry.IndexOf(',');
                    string sTable = sEntry.Substring(0, iComma).Trim();
                    // A name already in the DataSet reuses that table, so Load adds the new rows
                    // to what it holds, while "*" always adds a table with a generated name.
                    DataTable oTable = sTable == "*" ? roDs.Tables.Add() : (roDs.Tables[sTable] ?? roDs.Tables.Add(sTable));
                    using (IDbCommand oCommand = oConnection.CreateCommand())
                    {
                        oCommand.CommandText = sEntry.Substring(iComma + 1);
                        using (IDataReader oReader = oCommand.ExecuteReader())
                            oTable.Load(oReader);
                    }
                }
                iRetVal = (int)Enumerators.ReturnCodes.SUCCESS;
            }
            catch (Exception ex)
            {
                // Entries run in order and stop at the first failure, so tables filled by earlier
                // entries stay in roDs.
                iRetVal = (int)Enumerators.ReturnCodes.EXCEPTION;
                sErr = ex.Message;
            }
            return iRetVal;
        }

        /*
        * Function name : GetFieldValue
        * INPUT         : Sql, Value, Error
        * OUTPUT        : SUCCESS, EXCEPTION
        * Remarks       : Gives the first column of the first row as text, empty for no row or NULL.
        * */
        public Enumerators.ReturnCodes GetFieldValue(string sSql, ref string sValue, ref string sErr)
        {
            Enumerators.ReturnCodes eRetVal = Enumerators.ReturnCodes.EXCEPTION;
            try
            {
                if (oNative.State != ConnectionState.Open)
                    oNative.Open();
                using (IDbCommand oCommand = oNative.CreateCommand())
                {
                    oCommand.CommandText = sSql;
                    using (IDataReader oReader = oCommand.ExecuteReader())
                        sValue = oReader.Read() ? Convert.ToString(oReader.GetValue(0)) : string.Empty;
                }
                eRetVal = Enumerators.ReturnCodes.SUCCESS;
            }
            catch (Exception ex)
            {
                // On failure sValue keeps whatever it held before, so callers must check the
                // return code before using it.
                sErr = ex.Message;
            }
            return eRetVal;
        }

        /*
        * Function name : ErrorLog
        * Remarks       : Appends what it is given to ErrorLog.txt beside the program.
        * */
        public void ErrorLog(string sException, string sMessage, string sRemarks, string sForm, string sModule)
        {
            // Writes a local timestamp and then module, form, message, remarks and exception in
            // that order, which is not the parameter order, and errors writing the file are not
            // caught.
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ErrorLog.txt"),
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " | " + string.Join(" | ", sModule, sForm, sMessage, sRemarks, sException) + Environment.NewLine);
        }
    }
}
