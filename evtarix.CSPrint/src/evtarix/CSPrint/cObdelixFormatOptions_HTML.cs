/*
 * Sets up HTML export of a page range into the file and folder named by the HTML file destination
 * options. The range comes from a private cObdelixMgt_PagesRange helper. Prepare_CROptions lets
 * that helper fill a fresh HTML options object and turns an open-ended last page into a real page
 * number. It then takes the file name and base folder from the parent's destination options.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.Runtime.InteropServices;

namespace evtarix.CSPrint
{
    [ClassInterface(ClassInterfaceType.None)]
    public class cObdelixFormatOptions_HTML : cObdelixFormatOptionsBase, evtarix.CommonTools.IObdelixFormatOptions_HTML, evtarix.CommonTools.IObdelixFormatOptionsBase, evtarix.CommonTools.IObdelixMgt_PagesRange
    {
        private const string CATEGORY = "cObdelixFormatOptions_HTML";

        /// <summary>
        /// Holds StartPageN and StopPageN; the properties below only forward to it.
        /// </summary>
        private cObdelixMgt_PagesRange oPagesRange;

        internal cObdelixFormatOptions_HTML(cObdelixPrintMain aPrintMain) : base(aPrintMain)
        {
            oPagesRange = new cObdelixMgt_PagesRange(aPrintMain);
        }

        private enum eStep
        {
            Prepare
        }

        public int StartPageN
        {
            get
            {
                return oPagesRange.StartPageN;
            }
            set
            {
                oPagesRange.StartPageN = value;
            }
        }

        public int StopPageN
        {
            get
            {
                return oPagesRange.StopPageN;
            }
            set
            {
                oPagesRange.StopPageN = value;
            }
        }

        internal override void Prepare_CROptions()
        {
            SetInfosStepByID(CATEGORY, eStep.Prepare);
            HTMLFormatOptions foptions = ExportOptions.CreateHTMLFormatOptions();

            // The helper fills foptions first, and the open-ended check below depends on what it
            // wrote to LastPageNumber.
            oPagesRange.Prepare_CROptions(foptions);
            // int.MaxValue means "up to the last page". In that case the export runs to the
            // report's last page.
            if (foptions.LastPageNumber == int.MaxValue)
            {
                // Example: a range of 2 to int.MaxValue becomes pages 2 to the last page.
                foptions.LastPageNumber = oCR_RepDoc.FormatEngine.GetLastPageNumber(new ReportPageRequestContext());
            }

            // Precondition: oDestOptions must be a cObdelixDestinationOptions_FileHTML, since any
            // other type makes this cast throw InvalidCastException.
            foptions.HTMLFileName = ((cObdelixDestinationOptions_FileHTML)oParentPrintMain.oDestOptions).HTMLFileName;
            foptions.HTMLBaseFolderName = ((cObdelixDestinationOptions_FileHTML)oParentPrintMain.oDestOptions).DiskBaseFolder;
            // Both switches are off, so the pages go into one HTML output with no navigator links.
            foptions.HTMLHasPageNavigator = false;
            foptions.HTMLEnableSeparatedPages = false;
            ExportOptions crOptions = oCR_RepDoc.ExportOptions;
            crOptions.ExportFormatType = ExportFormatType.HTML40;
            crOptions.ExportFormatOptions = foptions;
        }
    }
}
