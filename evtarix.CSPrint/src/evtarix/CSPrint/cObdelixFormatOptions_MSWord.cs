/*
 * Sets up Word export using the combined PDF/RTF/Word options object. Paper and page-range
 * properties forward to two private helpers made from the same print main. Prepare_CROptions
 * creates the options object and has the paper helper apply its settings and the page-range helper
 * fill the object. It then installs the object with the WordForWindows format type on the report
 * document.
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
    public class cObdelixFormatOptions_MSWord : cObdelixFormatOptionsBase, evtarix.CommonTools.IObdelixFormatOptions_MSWord, evtarix.CommonTools.IObdelixFormatOptionsBase, evtarix.CommonTools.IObdelixMgt_PagesRange, evtarix.CommonTools.IObdelixMgt_Paper
    {
        private const string CATEGORY = "cObdelixFormatOptions_MSWord";
        /// <summary>
        /// Assigned only in the constructor, so each forwarding property below reaches the same
        /// helper for the object's life.
        /// </summary>
        private cObdelixMgt_Paper oPaper;
        private cObdelixMgt_PagesRange oPagesRange;

        internal cObdelixFormatOptions_MSWord(cObdelixPrintMain aPrintMain) : base(aPrintMain)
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
        /// Paper values live in oPaper; this class keeps no copy of them.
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
        /// Page range values live in oPagesRange and reach the export through the options object
        /// handed to it in Prepare_CROptions.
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
            // Same factory as cObdelixFormatOptions_PDF; only the format type set below tells the
            // two Prepare_CROptions methods apart.
            PdfRtfWordFormatOptions foptions = ExportOptions.CreatePdfRtfWordFormatOptions();
            oPaper.Prepare_CROptions();
            // Runs before the object is installed, so whatever the helper puts on foptions is
            // already there when the document receives it.
            oPagesRange.Prepare_CROptions(foptions);
            ExportOptions crOptions = oCR_RepDoc.ExportOptions;
            crOptions.ExportFormatType = ExportFormatType.WordForWindows;
            crOptions.ExportFormatOptions = foptions;
        }
    }
}
