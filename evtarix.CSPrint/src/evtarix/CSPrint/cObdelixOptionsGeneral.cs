/*
 * Holds the report file name and the global connection settings for a print job. A report is known
 * under a reference name such as "Sales.rpt" and a per-user save name such as
 * "Sales_CrDll_u1.rpt", where u1 is the UserID of the global connection infos. GetReportNames
 * derives both names from whichever one is current. Reset, which the constructor also runs,
 * empties the name and replaces the connection infos.
 */
using System;
using evtarix.CommonTools;

namespace evtarix.CSPrint
{
    public class cObdelixOptionsGeneral : cObdelixConnectionInfos, IObdelixOptionsGeneral
    {
        public const string REPORTSAVESUF = "_CrDll_";

        public const string REPORTSUF = ".rpt";

        /// <summary>
        /// Starts as true and changes only when a name ending in ".rpt" is assigned; other names
        /// leave the previous value.
        /// </summary>
        public bool IsFromServer { get; private set; } = true;

        private string pReportFileName;
        internal cObdelixConnectionInfos oGlobalConnectionInfos = null;

        internal cObdelixOptionsGeneral(cObdelixPrintMain aPrintMain): base(aPrintMain)
        {
            Reset();
        }

        public void Reset()
        {
            pReportFileName = "";
            // Creates a fresh object, so a user ID set before Reset is dropped and GetReportNames
            // uses the new object's UserID.
            oGlobalConnectionInfos = new cObdelixConnectionInfos(oParentPrintMain);

        }

        public string ReportFileName
        {
            get { return pReportFileName; }
            set
            {
                // The value must not be null, since EndsWith is called on it right after it is
                // stored.
                pReportFileName = value;
                if(pReportFileName.EndsWith(REPORTSUF))
                {
                    // True only when the ".rpt" name has no "_CrDll_" in it, so "Sales.rpt" counts
                    // as from the server and "Sales_CrDll_u1.rpt" does not.
                    IsFromServer = pReportFileName.IndexOf(REPORTSAVESUF) == -1;
                }
            }
        }

        public bool GetReportNames(out string aReportReferenceName, out string aReportSaveName)
        {
            if (pReportFileName.EndsWith(REPORTSUF))
            {

                string nameOut, nameIn = pReportFileName;

                // With UserID "u1", "Sales_CrDll_u1.rpt" strips its save suffix to give the
                // reference "Sales.rpt" and stays the save name. "Sales.rpt" stays the reference
                // and gains "_CrDll_u1" for the save name. A "_CrDll_" name for another user takes
                // the second path.
                if (nameIn.EndsWith(REPORTSAVESUF + oGlobalConnectionInfos.UserID + REPORTSUF))
                {

                    int idx = nameIn.Length - (REPORTSAVESUF + oGlobalConnectionInfos.UserID + REPORTSUF).Length;
                    nameOut = nameIn.Substring(0, idx);
                    nameOut += REPORTSUF;
                }
                else
                {
                    nameOut = nameIn;
                    int idx = nameIn.Length - REPORTSUF.Length;
                    nameIn = nameIn.Substring(0, idx);
                    nameIn = nameIn + REPORTSAVESUF + oGlobalConnectionInfos.UserID + REPORTSUF;
                }

                aReportReferenceName = nameOut;
                aReportSaveName = nameIn;
                return true;

            }
            else
            {
                // Names without ".rpt" give two empty strings and return false.
                aReportReferenceName = "";
                aReportSaveName = "";
                return false;
            }

        }

        public IObdelixConnectionInfos GlobalConnectionInfos
        {
            get { return oGlobalConnectionInfos; }
        }
    }
}
