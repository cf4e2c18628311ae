using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.Runtime.InteropServices;

namespace evtarix.CSPrint
{
    /// <summary>
    /// Data-only workbook export. It exposes paper and page-range properties for its interfaces.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class cObdelixFormatOptions_ExcelWorkbookDataOnly : cObdelixFormatOptionsBase, evtarix.CommonTools.IObdelixFormatOptions_ExcelWorkbookDataOnly, evtarix.CommonTools.IObdelixFormatOptionsBase, evtarix.CommonTools.IObdelixMgt_PagesRange, evtarix.CommonTools.IObdelixMgt_Paper
    {
        private const string CATEGORY = "cObdelixFormatOptions_ExcelWorkbookDataOnly";
        /// <summary>
        /// Values set through the paper properties are stored here. Prepare_CROptions below never
        /// applies them, so they do not reach the export.
        /// </summary>
        private cObdelixMgt_Paper oOrientation;
        /// <summary>
        /// Values set through the page properties are stored here. Prepare_CROptions below never
        /// passes them to the options object, so the whole report is exported.
        /// </summary>
        private cObdelixMgt_PagesRange oPagesRange;

        internal cObdelixFormatOptions_ExcelWorkbookDataOnly(cObdelixPrintMain aPrintMain) : base(aPrintMain)
        {
            oOrientation = new cObdelixMgt_Paper(aPrintMain);
            oPagesRange = new cObdelixMgt_PagesRange(aPrintMain);
        }

        private enum eStep
        {
            Prepare
        }

        public evtarix.CommonTools.PaperOrientationEnum PaperOrientation
        {
            get
            {
                return oOrientation.PaperOrientation;
            }
            set
            {
                oOrientation.PaperOrientation = value;
            }
        }

        public int CRPaperSize
        {
            get
            {
                return oOrientation.CRPaperSize;
            }
            set
            {
                oOrientation.CRPaperSize = value;
            }
        }

        public int PageContentHeight
        {
            get
            {
                return oOrientation.PageContentHeight;
            }
            set
            {
                oOrientation.PageContentHeight = value;
            }
        }

        public int PageContentWidth
        {
            get
            {
                return oOrientation.PageContentWidth;
            }
            set
            {
                oOrientation.PageContentWidth = value;
            }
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

        public int PageMarginRight
        {
            get
            {
                return oOrientation.PageMarginRight;
            }
            set
            {
                oOrientation.PageMarginRight = value;
            }
        }

        public int PageMarginLeft
        {
            get
            {
                return oOrientation.PageMarginLeft;
            }
            set
            {
                oOrientation.PageMarginLeft = value;
            }
        }

        public int PageMarginTop
        {
            get
            {
                return oOrientation.PageMarginTop;
            }
            set
            {
                oOrientation.PageMarginTop = value;
            }
        }

        public int PageMarginBottom
        {
            get
            {
                return oOrientation.PageMarginBottom;
            }
            set
            {
                oOrientation.PageMarginBottom = value;
            }
        }

        internal override void Prepare_CROptions()
        {
            SetInfosStepByID(CATEGORY, eStep.Prepare);
            // Uses the same data-only options type as the record export. Only the format type
            // assigned below differs.
            ExcelDataOnlyFormatOptions foptions = ExportOptions.CreateDataOnlyExcelFormatOptions();
            // Page headers are kept as in the report rather than simplified.
            foptions.SimplifyPageHeaders = false;
            ExportOptions crOptions = oCR_RepDoc.ExportOptions;
            // Workbook format, unlike the record format used by the data-only spreadsheet class.
            crOptions.ExportFormatType = ExportFormatType.ExcelWorkbook;
            crOptions.ExportFormatOptions = foptions;
        }
    }
}
