/*
 * Holds the paper source for a report. In Prepare_CROptions it pushes that source onto the
 * report's PrintOptions only if CRPaperSource was assigned at least once; otherwise it just logs
 * the source the report already has.
 */
using System;
using evtarix.CommonTools;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace evtarix.CSPrint
{
    internal class cObdelixMgt_Source : cObdelixFormatOptionsBase
    {
        const string CATEGORY = "cObdelixMgt_Source";
        private enum eInfo { PaperSource, PaperSourceOfRpt };
        private enum eWarning { InvalidPaperSizeValue, FunctionNotImplemented };

        internal cObdelixMgt_Source(cObdelixPrintMain aPrintMain) : base(aPrintMain)
        {
            // A default only; without an assignment to CRPaperSource this value never reaches the
            // report.
            pCRPaperSource = PaperSource.Auto;
        }

        PaperSource pCRPaperSource;
        bool pCRPaperSourceIsSet = false;

        internal int CRPaperSource
        {
            get { return (int)pCRPaperSource; }
            // The flag is set before validation, so a negative value logs a warning and still
            // pushes Auto onto the report. Values of 0 or more go through Enum.Parse, which
            // accepts numeric strings that match no named member and stores them as given.
            set
            {
                pCRPaperSourceIsSet = true;

                if (value >= 0)
                {
                    pCRPaperSource = (PaperSource)Enum.Parse(typeof(PaperSource), value.ToString());
                    return;
                }

                SetInfosWarningByID(CATEGORY, eWarning.InvalidPaperSizeValue, value);
                pCRPaperSource = PaperSource.Auto;
            }
        }

        internal override void Prepare_CROptions()
        {
            PrintOptions oCrPrnOptions = oCR_RepDoc.PrintOptions;

            // Returns right after applying, so the report's previous source is not logged in this
            // case.
            if (pCRPaperSourceIsSet)
            {
                SetInfosMsgByID(CATEGORY, eInfo.PaperSource, pCRPaperSource.ToString() + " (" + (int)pCRPaperSource + ")");
                oCrPrnOptions.PaperSource = pCRPaperSource;
                return;
            }

            SetInfosMsgByID(CATEGORY, eInfo.PaperSourceOfRpt, oCrPrnOptions.PaperSource.ToString() + " (" + (int)(oCrPrnOptions.PaperSource) + ")");
        }
    }
}
