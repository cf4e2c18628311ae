/*
 * Sets up data-only Excel export. Prepare_CROptions builds a data-only options object with
 * page-header simplification turned off and installs it on the report document with the
 * ExcelRecord format type. No paper or page-range settings are involved.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.Runtime.InteropServices;

namespace evtarix.CSPrint
{
    [ClassInterface(ClassInterfaceType.None)]
    public class cObdelixFormatOptions_ExcelDataOnly : cObdelixFormatOptionsBase, evtarix.CommonTools.IObdelixFormatOptions_ExcelDataOnly, evtarix.CommonTools.IObdelixFormatOptionsBase
    {
        private const string CATEGORY = "cObdelixFormatOptions_ExcelDataOnly";

        internal cObdelixFormatOptions_ExcelDataOnly(cObdelixPrintMain aPrintMain) : base(aPrintMain)
        {
        }

        private enum eStep
        {
            Prepare
        }

        internal override void Prepare_CROptions()
        {
            SetInfosStepByID(CATEGORY, eStep.Prepare);
            ExcelDataOnlyFormatOptions foptions = ExportOptions.CreateDataOnlyExcelFormatOptions();
            // False keeps page headers as the report lays them out instead of simplifying them.
            foptions.SimplifyPageHeaders = false;
            ExportOptions crOptions = oCR_RepDoc.ExportOptions;
            crOptions.ExportFormatType = ExportFormatType.ExcelRecord;
            crOptions.ExportFormatOptions = foptions;
        }
    }
}
