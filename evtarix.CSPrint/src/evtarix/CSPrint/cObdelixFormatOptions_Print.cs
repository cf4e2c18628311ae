/*
 * Holds the settings for printing: copy count, collation, paper, paper source and page range.
 * Paper, source and page-range properties forward to three private helpers built from the same
 * print main. NumberOfCopy and Collated are plain auto-properties. Prepare_CROptions passes its
 * step to SetInfosStepByID and then has the paper helper and the source helper apply their
 * settings, in that order.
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
    public class cObdelixFormatOptions_Print : cObdelixFormatOptionsBase, evtarix.CommonTools.IObdelixFormatOptions_Print, evtarix.CommonTools.IObdelixFormatOptionsBase, evtarix.CommonTools.IObdelixMgt_PagesRange, evtarix.CommonTools.IObdelixMgt_Paper, evtarix.CommonTools.IObdelixMgt_Source
    {
        private const string CATEGORY = "cObdelixFormatOptions_Print";
        private cObdelixMgt_Paper oPaper;
        /// <summary>
        /// Paper source helper; CRPaperSource below is its only forwarding property.
        /// </summary>
        private cObdelixMgt_Source oSource;
        private cObdelixMgt_PagesRange oPagesRange;

        internal cObdelixFormatOptions_Print(cObdelixPrintMain aPrintMain) : base(aPrintMain)
        {
            // Defaults before any caller changes them: one copy, collated.
            NumberOfCopy = 1;
            Collated = true;
            oPaper = new cObdelixMgt_Paper(aPrintMain);
            oPagesRange = new cObdelixMgt_PagesRange(aPrintMain);
            oSource = new cObdelixMgt_Source(aPrintMain);
        }

        /// <summary>
        /// Private step list passed with CATEGORY to SetInfosStepByID; its only member, Prepare,
        /// has the value 0.
        /// </summary>
        private enum eStep
        {
            Prepare
        }

        public int NumberOfCopy { get; set; }

        public bool Collated { get; set; }

        /// <summary>
        /// Paper property pass-through; the value lives in oPaper.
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

        /// <summary>
        /// Passes through to oSource, whose Prepare_CROptions runs last in this class's
        /// Prepare_CROptions.
        /// </summary>
        public int CRPaperSource
        {
            get
            {
                return oSource.CRPaperSource;
            }
            set
            {
                oSource.CRPaperSource = value;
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
        /// Passes through to oPagesRange; StopPageN below does the same.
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
            // Paper is applied before source, so if both helpers touch the same report setting,
            // the source helper's write comes last.
            oPaper.Prepare_CROptions();
            oSource.Prepare_CROptions();
        }
    }
}
