/*
 * Holds paper settings for the preview path. Every paper property forwards to a private
 * cObdelixMgt_Paper helper created from the same print main. Prepare_CROptions passes its step to
 * SetInfosStepByID and asks that helper to apply the settings. Unlike the export classes, it sets
 * no export format type or format options on the report document.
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
    public class cObdelixFormatOptions_Preview : cObdelixFormatOptionsBase, evtarix.CommonTools.IObdelixFormatOptions_Preview, evtarix.CommonTools.IObdelixFormatOptionsBase, evtarix.CommonTools.IObdelixMgt_Paper
    {
        private const string CATEGORY = "cObdelixFormatOptions_Preview";
        /// <summary>
        /// Set once in the constructor and never reassigned here, so all eight paper properties
        /// below use this one helper.
        /// </summary>
        private cObdelixMgt_Paper oPaper;

        internal cObdelixFormatOptions_Preview(cObdelixPrintMain aPrintMain) : base(aPrintMain)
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
        /// No state here; the value is read from and written to oPaper.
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
            // Apart from SetInfosStepByID, this call is the only work done here.
            oPaper.Prepare_CROptions();
        }
    }
}
