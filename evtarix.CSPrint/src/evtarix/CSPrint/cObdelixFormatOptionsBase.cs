/*
 * Gives the format options classes the parent's Crystal report document and an empty
 * Prepare_CROptions hook that each subclass overrides to write its own settings.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.Runtime.InteropServices;

namespace evtarix.CSPrint
{
    [ClassInterface(ClassInterfaceType.None)]
    public class cObdelixFormatOptionsBase : cObdelixPrintBase
    {
        internal string pFormatType;
        protected internal ReportDocument oCR_RepDoc;

        internal cObdelixFormatOptionsBase(cObdelixPrintMain aPrintMain) : base(aPrintMain)
        {
            pFormatType = GetType().Name;
            // Captured once here, so this object keeps using the document it got at construction
            // even if the parent later holds a different one.
            oCR_RepDoc = oParentPrintMain.crystalReportDocument;
        }

        internal virtual void Prepare_CROptions()
        {
        }
    }
}
