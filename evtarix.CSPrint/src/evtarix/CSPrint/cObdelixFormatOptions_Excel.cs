/*
 * Sets up formatted Excel export. Paper and page-range properties pass straight through to two
 * private helpers made from the same print main. Prepare_CROptions builds an Excel options object
 * and has the paper helper apply its settings. It then lets the page-range helper fill the options
 * object, adds two fixed Excel switches, and only then installs the result on the report document.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.Runtime.InteropServices;

namespace evtarix.CSPrint
{
    [ClassInterface(ClassInterfaceType.None)]
    public class cObdelixFormatOptions_Excel : cObdelixFormatOptionsBase, evtarix.CommonTools.IObdelixFormatOptions_Excel, evtarix.CommonTools.IObdelixFormatOptionsBase, evtarix.CommonTools.IObdelixMgt_PagesRange, evtarix.CommonTools.IObdelixMgt_Paper
    {
        private const string CATEGORY = "cObdelixFormatOptions_Excel";
        /// <summary>
        /// Both helpers are readonly and created once, so the forwarding properties below always
        /// reach the same instances.
        /// </summary>
        private readonly cObdelixMgt_Paper oPaper;
        private readonly cObdelixMgt_PagesRange oPagesRange;

        internal cObdelixFormatOptions_Excel(cObdelixPrintMain aPrintMain) : base(aPrintMain)
        {
            oPaper = new cObdelixMgt_Paper(aPrintMain);
            oPagesRange = new cObdelixMgt_PagesRange(aPrintMain);
        }

        private enum eStep
        {
            Prepare
        }

        /// <summary>
        /// Paper properties hold no state here; reading one returns whatever cObdelixMgt_Paper
        /// stores.
        /// </summary>
        public evtarix.CommonTools.PaperOrientationEnum PaperOrientation
        {
            get
            {
                return oPaper.PaperOrientation;
            }
            set
            {
                oPaper.PaperOrientation = value;
            }
        }

        public int CRPaperSize
        {
            get
            {
                return oPaper.CRPaperSize;
            }
            set
            {
                oPaper.CRPaperSize = value;
            }
        }

        public int PageContentHeight
        {
            get
            {
                return oPaper.PageContentHeight;
            }
            set
            {
                oPaper.PageContentHeight = value;
            }
        }

        public int PageContentWidth
        {
            get
            {
                return oPaper.PageContentWidth;
            }
            set
            {
                oPaper.PageContentWidth = value;
            }
        }

        /// <summary>
        /// Page range values are held by oPagesRange and reach the export through the options
        /// object passed to it in Prepare_CROptions.
        /// </summary>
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

        public int PageMarginRight
        {
            get
            {
                return oPaper.PageMarginRight;
            }
            set
            {
                oPaper.PageMarginRight = value;
            }
        }

        public int PageMarginLeft
        {
            get
            {
                return oPaper.PageMarginLeft;
            }
            set
            {
                oPaper.PageMarginLeft = value;
            }
        }

        public int PageMarginTop
        {
            get
            {
                return oPaper.PageMarginTop;
            }
            set
            {
                oPaper.PageMarginTop = value;
            }
        }

        public int PageMarginBottom
        {
            get
            {
                return oPaper.PageMarginBottom;
            }
            set
            {
                oPaper.PageMarginBottom = value;
            }
        }

        internal override void Prepare_CROptions()
        {
            SetInfosStepByID(CATEGORY, eStep.Prepare);
            // CreateExcelFormatOptions is a static factory, so each call starts from a fresh
            // options object instead of reusing the document's current one.
            ExcelFormatOptions foptions = ExportOptions.CreateExcelFormatOptions();
            oPaper.Prepare_CROptions();
            // Called before the two switches below, so those two settings end up with the values
            // set here whatever the helper does.
            oPagesRange.Prepare_CROptions(foptions);
            // Date values are exported as text, and column widths follow the report instead of one
            // constant width.
            foptions.ConvertDateValuesToString = true;
            foptions.ExcelUseConstantColumnWidth = false;
            ExportOptions crOptions = oCR_RepDoc.ExportOptions;
            crOptions.ExportFormatType = ExportFormatType.Excel;
            // The options object is installed last, after it has been fully filled.
            crOptions.ExportFormatOptions = foptions;
        }
    }
}
