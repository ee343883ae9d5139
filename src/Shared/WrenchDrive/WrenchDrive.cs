/*
 * Reports how many paths an order has for a config type by counting its rows in the path log table
 * and in the static table through the shared Tools connection.
 */
using System;
using Shared;

namespace WrenchDrive
{
    public class WrenchDrive
    {
        Tools oTools = null;

        public WrenchDrive(ref Tools roTools)
        {
            this.oTools = roTools;
        }

        /*
        * Function name : CheckWrenchDriveConfigured
        * INPUT         : Order, config type, rows in the path log, static rows, Error
        * OUTPUT        : 0 Failure , 1 Success
        * Remarks       : Counts the order's paths of the config type in WRENCH_DRIVE_PATH_LOG and WRENCH_DRIVE_PATH_STATIC.
        * */
        public int CheckWrenchDriveConfigured(int iOrderId, NucleusEnumerators.Nucleus_Objects oConfigType, out int iRowLog, out int iRowStatic, ref string sErr)
        {
            int iRetVal = -1;
            string sCount = string.Empty;
            // Both values are integers, so only digits reach the SQL, and the config type goes in
            // as its underlying number.
            string sWhere = " WHERE ORDER_ID = " + iOrderId.ToString() + " AND CONFIG_TYPE = " + ((int)oConfigType).ToString();
            // Preset to -1 so that a count which fails stays -1 in its out parameter.
            iRowLog = -1;
            iRowStatic = -1;
            try
            {
                // A failed query becomes a plain Exception carrying its message, so the method
                // returns -1 with that message in sErr.
                if (oTools.GetFieldValue("SELECT COUNT(*) FROM WRENCH_DRIVE_PATH_LOG" + sWhere, ref sCount, ref sErr) != Enumerators.ReturnCodes.SUCCESS)
                    throw new Exception(sErr);
                iRowLog = int.Parse(sCount);

                if (oTools.GetFieldValue("SELECT COUNT(*) FROM WRENCH_DRIVE_PATH_STATIC" + sWhere, ref sCount, ref sErr) != Enumerators.ReturnCodes.SUCCESS)
                    throw new Exception(sErr);
                iRowStatic = int.Parse(sCount);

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
    }
}
