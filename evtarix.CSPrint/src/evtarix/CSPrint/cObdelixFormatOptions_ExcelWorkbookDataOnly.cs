/*
 * Sets up data-only export with the ExcelWorkbook format type, using the same data-only options
 * object and header setting as cObdelixFormatOptions_ExcelDataOnly. Paper and page-range
 * properties forward to two private helpers created from the same print main. Prepare_CROptions
 * builds a fresh data-only options object and installs it together with the format type.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.Runtime.InteropServices;

namespace evtarix.CSPrint
{
    /// <summary>
    /// With ClassInterfaceType.None no class interface is generated for COM, so COM clients reach
    /// this object only through the interfaces it implements.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class cObdelixFormatOptions_ExcelWorkbookDataOnly : cObdelixFormatOptionsBase, evtarix.CommonTools.IObdelixFormatOptions_ExcelWorkbookDataOnly, evtarix.CommonTools.IObdelixFormatOptionsBase, evtarix.CommonTools.IObdelixMgt_PagesRange, evtarix.CommonTools.IObdelixMgt_Paper
    {
        private const string CATEGORY = "cObdelixFormatOptions_ExcelWorkbookDataOnly";
        /// <summary>
        /// Set once in the constructor and never reassigned in this class, so every forwarding
        /// property below targets the same helper.
        /// </summary>
        private cObdelixMgt_Paper oPaper;
        private cObdelixMgt_PagesRange oPagesRange;

        internal cObdelixFormatOptions_ExcelWorkbookDataOnly(cObdelixPrintMain aPrintMain) : base(aPrintMain)
        {
            oPaper = new cObdelixMgt_Paper(aPrintMain);
            oPagesRange = new cObdelixMgt_PagesRange(aPrintMain);
        }

        /// <summary>
        /// Private step list passed with CATEGORY to SetInfosStepByID; its only member, Prepare,
        /// has the value 0.
        /// </summary>
        private enum eStep
        {
            Prepare
        }

        /// <summary>
        /// Forwards to oPaper; nothing is stored in this class.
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
        /// Forwards to oPagesRange, as StopPageN below does.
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
            // A new options object on each call, so nothing from an earlier export's options
            // object carries over into it.
            ExcelDataOnlyFormatOptions foptions = ExportOptions.CreateDataOnlyExcelFormatOptions();
            // Page headers are kept unsimplified, the same choice as in
            // cObdelixFormatOptions_ExcelDataOnly.
            foptions.SimplifyPageHeaders = false;
            ExportOptions crOptions = oCR_RepDoc.ExportOptions;
            // Apart from the category, the ExcelWorkbook type here is the only difference from the
            // Prepare_CROptions of cObdelixFormatOptions_ExcelDataOnly, which uses ExcelRecord.
            crOptions.ExportFormatType = ExportFormatType.ExcelWorkbook;
            crOptions.ExportFormatOptions = foptions;
        }
    }
}
