/*
 * Configures a report export to rich text. Prepare_CROptions logs a prepare step and creates a
 * fresh PdfRtfWordFormatOptions. The paper helper then writes orientation, size and margins into
 * the report's print options, and the page-range helper writes the range into the new options
 * object. Finally the method sets the report's export format type and attaches those options.
 */
using evtarix.CommonTools;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace evtarix.CSPrint
{
    /// <summary>
    /// Exports to rich text. Paper and margin settings live in one cObdelixMgt_Paper and the page range
    /// in one cObdelixMgt_PagesRange, so these properties only forward to them.
    /// </summary>
    public class cObdelixFormatOptions_RTF : cObdelixFormatOptionsBase, IObdelixFormatOptions_RTF
    {
        const string CATEGORY = "cObdelixFormatOptions_RTF";
        /// <summary>
        /// Receives orientation, paper size, content size and margins; its setters for content size
        /// and margins log a not-implemented warning while still storing the value.
        /// </summary>
        private cObdelixMgt_Paper oPaper;
        /// <summary>
        /// Keeps the start at least 1 and the stop at least the start, so values read back here may
        /// differ from those assigned.
        /// </summary>
        private cObdelixMgt_PagesRange oPagesRange;

        private enum eStep { Prepare };

        /// <summary>
        /// Both helpers are built from the same print main passed to this object.
        /// </summary>
        internal cObdelixFormatOptions_RTF(cObdelixPrintMain aPrintMain) : base(aPrintMain)
        {
            oPaper = new cObdelixMgt_Paper(aPrintMain);
            oPagesRange = new cObdelixMgt_PagesRange(aPrintMain);
        }

        public PaperOrientationEnum PaperOrientation
        {
            get { return oPaper.PaperOrientation; }
            set { oPaper.PaperOrientation = value; }
        }

        public int CRPaperSize
        {
            get { return oPaper.CRPaperSize; }
            set { oPaper.CRPaperSize = value; }
        }

        public int PageContentHeight
        {
            get { return oPaper.PageContentHeight; }
            set { oPaper.PageContentHeight = value; }
        }

        public int PageContentWidth
        {
            get { return oPaper.PageContentWidth; }
            set { oPaper.PageContentWidth = value; }
        }

        public int StartPageN
        {
            get { return oPagesRange.StartPageN; }
            set { oPagesRange.StartPageN = value; }
        }

        public int StopPageN
        {
            get { return oPagesRange.StopPageN; }
            set { oPagesRange.StopPageN = value; }
        }

        public int PageMarginRight
        {
            get { return oPaper.PageMarginRight; }
            set { oPaper.PageMarginRight = value; }
        }

        public int PageMarginLeft
        {
            get { return oPaper.PageMarginLeft; }
            set { oPaper.PageMarginLeft = value; }
        }

        public int PageMarginTop
        {
            get { return oPaper.PageMarginTop; }
            set { oPaper.PageMarginTop = value; }
        }

        public int PageMarginBottom
        {
            get { return oPaper.PageMarginBottom; }
            set { oPaper.PageMarginBottom = value; }
        }

        internal override void Prepare_CROptions()
        {
            SetInfosStepByID(CATEGORY, eStep.Prepare);

            // A new options object is created on each call and filled by the page-range helper
            // before it is assigned, so settings from an earlier call do not carry over.
            PdfRtfWordFormatOptions rtfFmtOpt = ExportOptions.CreatePdfRtfWordFormatOptions();

            // Writes to the report's print options, not to rtfFmtOpt.
            oPaper.Prepare_CROptions();
            oPagesRange.Prepare_CROptions(rtfFmtOpt);

            ExportOptions oExpOpts = oCR_RepDoc.ExportOptions;
            oExpOpts.ExportFormatType = ExportFormatType.RichText;
            oExpOpts.ExportFormatOptions = rtfFmtOpt;
        }
    }
}
