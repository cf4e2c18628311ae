/*
 * Holds a page range for an export and writes it into a format options object. The default of 1 to
 * int.MaxValue means no range, and the setters keep the start at least 1 and the stop at least the
 * start. Prepare_CROptions works on any options type through reflection on the property names
 * UsePageRange, FirstPageNumber and LastPageNumber, so the object passed in must expose all three.
 */
using System;
using System.Reflection;
using evtarix.CommonTools;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace evtarix.CSPrint
{
    internal class cObdelixMgt_PagesRange : cObdelixFormatOptionsBase
    {
        protected int pStartPageN, pStopPageN;

        const string CATEGORY = "cObdelixMgt_PagesRange";
        
        private enum eInfo { PageRange };

        internal cObdelixMgt_PagesRange(cObdelixPrintMain aPrintMain) : base (aPrintMain)
        {
            pStartPageN = 1;
            pStopPageN = int.MaxValue;
        }

        internal int StartPageN
        {
            get { return pStartPageN; }
            set
            {
                // A value of 0 or below becomes 1. A start beyond the stop drags the stop up, so a
                // start of 5 with a stop of 3 gives 5 to 5.
                if (value > 0)
                {
                    pStartPageN = value;
                }
                else
                {
                    pStartPageN = 1;
                }

                if (pStartPageN > pStopPageN)
                {
                    pStopPageN = pStartPageN;
                }
            }
        }

        internal int StopPageN
        {
            get { return pStopPageN; }
            set
            {
                pStopPageN = value;

                // A stop below the start is raised to it, so a stop of 2 with a start of 4 gives 4
                // to 4; negative stops are raised the same way.
                if (pStopPageN < pStartPageN)
                {
                    pStopPageN = pStartPageN;
                }
            }
        }

        /// <summary>
        /// Only the untouched default counts as no range: start 2 with stop int.MaxValue, or start
        /// 1 with stop 10, both return true.
        /// </summary>
        internal bool HasPageRange()
        {
            return ((pStartPageN != 1) || (pStopPageN != int.MaxValue));
        }

        
        
        internal void Prepare_CROptions(object aFmtOpt)
        {
            Type oFmtOptType = aFmtOpt.GetType();

            PropertyInfo oPiPgRngUseFlag = oFmtOptType.GetProperty("UsePageRange");
            PropertyInfo oPiPgRngMin = oFmtOptType.GetProperty("FirstPageNumber");
            PropertyInfo oPiPgRngMax = oFmtOptType.GetProperty("LastPageNumber");

            if (HasPageRange())
            {
                oPiPgRngUseFlag.SetValue(aFmtOpt, true, null);
                oPiPgRngMin.SetValue(aFmtOpt, StartPageN, null);
                oPiPgRngMax.SetValue(aFmtOpt, StopPageN, null);
            }
            else
            {
                // Only the flag is cleared; the first and last page properties keep whatever the
                // options object held, and they are still read and logged below.
                oPiPgRngUseFlag.SetValue(aFmtOpt, false, null);
            }
            // The logged values are read back from the options object, so they show what the
            // export will use.
            SetInfosMsgByID(CATEGORY, eInfo.PageRange, oPiPgRngUseFlag.GetValue(aFmtOpt, null), oPiPgRngMin.GetValue(aFmtOpt, null), oPiPgRngMax.GetValue(aFmtOpt, null));
        }
    }
}
