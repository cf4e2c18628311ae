/*
 * Sets the report's export format to tab-separated text after logging a prepare step. No format
 * options object is assigned, so whatever ExportFormatOptions the report already holds stays in
 * place.
 */
using evtarix.CommonTools;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace evtarix.CSPrint
{
    public class cObdelixFormatOptions_TAB : cObdelixFormatOptionsBase, IObdelixFormatOptions_TAB
    {
        const string CATEGORY = "cObdelixFormatOptions_TAB";

        enum eStep { Prepare };

        internal cObdelixFormatOptions_TAB(cObdelixPrintMain aPrintMain) : base(aPrintMain)
        {
        }

        internal override void Prepare_CROptions()
        {
            SetInfosStepByID(CATEGORY, eStep.Prepare);

            ExportOptions oExpOpts = oCR_RepDoc.ExportOptions;

            oExpOpts.ExportFormatType = ExportFormatType.TabSeperatedText;
        }
    }
}
