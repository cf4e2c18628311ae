/*
 * Sets up export in Crystal's own report format together with paper settings. The paper properties
 * forward to a private cObdelixMgt_Paper helper built from the same print main. Prepare_CROptions
 * sets the document's export format type and then asks that helper to apply its settings.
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
    public class cObdelixFormatOptions_CrystalReport : cObdelixFormatOptionsBase, evtarix.CommonTools.IObdelixFormatOptions_CrystalReport, evtarix.CommonTools.IObdelixFormatOptionsBase, evtarix.CommonTools.IObdelixMgt_Paper
    {
        private const string CATEGORY = "cObdelixFormatOptions_CrystalReport";

        /// <summary>
        /// Readonly and created in the constructor, so every paper property below reads and writes
        /// this one helper for the object's whole life.
        /// </summary>
        private readonly cObdelixMgt_Paper oPaper;

        internal cObdelixFormatOptions_CrystalReport(cObdelixPrintMain aPrintMain) : base(aPrintMain)
        {
            oPaper = new cObdelixMgt_Paper(aPrintMain);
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
        /// Pure pass-through: the value lives in oPaper, not in this class.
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
            // Only the format type is set here; ExportFormatOptions on the document is left as it
            // was.
            oCR_RepDoc.ExportOptions.ExportFormatType = ExportFormatType.CrystalReport;
            oPaper.Prepare_CROptions();
        }
    }
}
