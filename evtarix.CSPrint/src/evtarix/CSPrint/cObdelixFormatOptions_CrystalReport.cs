using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.Runtime.InteropServices;

namespace evtarix.CSPrint
{
    /// <summary>
    /// Export to the native report file format. Paper settings are forwarded to a paper helper
    /// rather than stored here.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class cObdelixFormatOptions_CrystalReport : cObdelixFormatOptionsBase, evtarix.CommonTools.IObdelixFormatOptions_CrystalReport, evtarix.CommonTools.IObdelixFormatOptionsBase, evtarix.CommonTools.IObdelixMgt_Paper
    {
        private const string CATEGORY = "cObdelixFormatOptions_CrystalReport";

        /// <summary>
        /// Every paper and margin property below reads and writes this helper, so its state is the
        /// single source for these values.
        /// </summary>
        private readonly cObdelixMgt_Paper oOrientation;

        internal cObdelixFormatOptions_CrystalReport(cObdelixPrintMain aPrintMain) : base(aPrintMain)
        {
            oOrientation = new cObdelixMgt_Paper(aPrintMain);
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
            // No format-specific options object is assigned. Only the type changes, so any options
            // object left on the shared document from an earlier export stays in place.
            oCR_RepDoc.ExportOptions.ExportFormatType = ExportFormatType.CrystalReport;
            // Paper settings are applied after the format type is chosen.
            oOrientation.Prepare_CROptions();
        }
    }
}
