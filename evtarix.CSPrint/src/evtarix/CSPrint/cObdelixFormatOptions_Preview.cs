using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.Runtime.InteropServices;

namespace evtarix.CSPrint
{
    /// <summary>
    /// On-screen preview. Only paper settings are applied, and export options are left untouched.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class cObdelixFormatOptions_Preview : cObdelixFormatOptionsBase, evtarix.CommonTools.IObdelixFormatOptions_Preview, evtarix.CommonTools.IObdelixFormatOptionsBase, evtarix.CommonTools.IObdelixMgt_Paper
    {
        private const string CATEGORY = "cObdelixFormatOptions_Preview";
        /// <summary>
        /// The only state this class holds. Orientation, size, content area and margins all read
        /// and write it.
        /// </summary>
        private cObdelixMgt_Paper oOrientation;

        internal cObdelixFormatOptions_Preview(cObdelixPrintMain aPrintMain) : base(aPrintMain)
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
            // The document's print options are read but not changed here. Paper settings go
            // through the helper on the next line.
            PrintOptions foptions = oCR_RepDoc.PrintOptions;
            // Paper layout is applied before the report is shown.
            oOrientation.Prepare_CROptions();
        }
    }
}
