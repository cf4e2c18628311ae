/*
 * Holds the paper settings for a report and applies them to the report's PrintOptions in
 * Prepare_CROptions. Orientation is mapped onto Crystal's orientation when it is one of the three
 * known cases. The paper size is applied only if its setter was called at least once; otherwise
 * the report's own size is just logged. Content size and margin setters store the value but log a
 * not-implemented warning. Content size only yields a log line and a warning, while any nonzero
 * margin causes all four margins to be applied.
 */
using evtarix.CommonTools;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace evtarix.CSPrint
{
    internal class cObdelixMgt_Paper : cObdelixFormatOptionsBase
    {
        const string CATEGORY = "cObdelixMgt_Paper";
        private enum eInfo { Orientation, PaperSize, PaperContent, PaperSizeOfRpt, PaperMargin };
        private enum eWarning { InvalidPaperSizeValue, FunctionNotImplemented };

        internal cObdelixMgt_Paper(cObdelixPrintMain aPrintMain) : base(aPrintMain)
        {
            PaperOrientation = PaperOrientationEnum.DefaultPrinterOrientation;
            // This is a default value only: pCRPaperSizeIsSet stays false, so Prepare_CROptions
            // leaves the report's own paper size in place.
            pCRPaperSize = PaperSize.DefaultPaperSize;
        }

        PaperSize pCRPaperSize;
        /// <summary>
        /// Set by any assignment to CRPaperSize, including a rejected negative one.
        /// </summary>
        bool pCRPaperSizeIsSet = false;

        internal PaperOrientationEnum PaperOrientation { get; set; }

        /// <summary>
        /// Enum.Parse accepts a numeric string even when no member has that value, so any value of
        /// 0 or more is stored as given; for example, 9 becomes (PaperSize)9. A negative value logs
        /// a warning and forces DefaultPaperSize, which is still pushed onto the report because the
        /// flag is already set.
        /// </summary>
        internal int CRPaperSize
        {
            get { return (int)pCRPaperSize; }
            set
            {
                pCRPaperSizeIsSet = true;

                if (value >= 0)
                {
                    pCRPaperSize = (PaperSize)PaperSize.Parse(typeof(PaperSize), value.ToString());
                    return;
                }

                SetInfosWarningByID(CATEGORY, eWarning.InvalidPaperSizeValue, value);
                pCRPaperSize = PaperSize.DefaultPaperSize;
            }
        }

        int pPageContentHeight;
        int pPageContentWidth;
        int pPageMarginTop;
        int pPageMarginBottom;
        int pPageMarginLeft;
        int pPageMarginRight;

        /// <summary>
        /// The value is stored and later checked in Prepare_CROptions, where it only leads to a log
        /// line and a warning.
        /// </summary>
        internal int PageContentHeight
        {
            get { return pPageContentHeight; }
            set
            {
                SetInfosWarningByID(CATEGORY, eWarning.FunctionNotImplemented, "PageContentHeight - value: " + PageContentHeight);
                pPageContentHeight = value;
            }
        }
        
        internal int PageContentWidth
        {
            get { return pPageContentWidth; }
            set
            {
                SetInfosWarningByID(CATEGORY, eWarning.FunctionNotImplemented, "PageContentWidth - value: " + PageContentWidth);
                pPageContentWidth = value;
            }
        }

        /// <summary>
        /// Margins are stored as given; no range check is made here.
        /// </summary>
        internal int PageMarginTop
        {
            get { return pPageMarginTop; }
            set
            {
                SetInfosWarningByID(CATEGORY, eWarning.FunctionNotImplemented, "PageMarginTop - value: " + PageMarginTop);
                pPageMarginTop = value;
            }
        }

        internal int PageMarginBottom
        {
            get  { return pPageMarginBottom; }
            set
            {
                SetInfosWarningByID(CATEGORY, eWarning.FunctionNotImplemented, "PageMarginBottom - value: " + PageMarginBottom);
                pPageMarginBottom = value;
            }
        }

        internal int PageMarginRight
        {
            get { return pPageMarginRight; }
            set
            {
                SetInfosWarningByID(CATEGORY, eWarning.FunctionNotImplemented, "PageMarginRight - value: " + PageMarginRight);
                pPageMarginRight = value;
            }
        }
        
        internal int PageMarginLeft
        {
            get { return pPageMarginLeft; }
            set
            {
                SetInfosWarningByID(CATEGORY, eWarning.FunctionNotImplemented, "PageMarginLeft - value: " + PageMarginLeft);
                pPageMarginLeft = value;
            }
        }


        internal override void Prepare_CROptions()
        {
            PrintOptions oCrPrnOptions = oCR_RepDoc.PrintOptions;

            SetInfosMsgByID(CATEGORY, eInfo.Orientation, PaperOrientation);
            // Any orientation value outside these three cases leaves the report's orientation as
            // it was.
            switch (PaperOrientation)
            {
                case PaperOrientationEnum.DefaultPrinterOrientation:
                    oCrPrnOptions.PaperOrientation = CrystalDecisions.Shared.PaperOrientation.DefaultPaperOrientation;
                    break;
                case PaperOrientationEnum.Landscape:
                    oCrPrnOptions.PaperOrientation = CrystalDecisions.Shared.PaperOrientation.Landscape;
                    break;
                case PaperOrientationEnum.Portrait:
                    oCrPrnOptions.PaperOrientation = CrystalDecisions.Shared.PaperOrientation.Portrait;
                    break;
            }

            if (pCRPaperSizeIsSet)
            {
                SetInfosMsgByID(CATEGORY, eInfo.PaperSize, pCRPaperSize.ToString() + " (" + (int)pCRPaperSize + ")");
                oCrPrnOptions.PaperSize = pCRPaperSize;
            }
            else
            {
                // The size is only read and logged here; the report keeps the size it came with.
                SetInfosMsgByID(CATEGORY, eInfo.PaperSizeOfRpt, oCrPrnOptions.PaperSize.ToString() + " (" + (int)(oCrPrnOptions.PaperSize) + ")");
            }

            // Both dimensions must be nonzero. Nothing is written to the print options here, only
            // a log line and a not-implemented warning.
            if (pPageContentHeight != 0 && pPageContentWidth != 0)
            {
                SetInfosMsgByID(CATEGORY, eInfo.PaperContent, pPageContentWidth, pPageContentHeight);
                SetInfosWarningByID(CATEGORY, eWarning.FunctionNotImplemented, "CustomPageContent");
            }

            // One nonzero margin is enough: with only the left margin set to 500, all four margins
            // are applied and the other three go in as 0.
            if (pPageMarginRight != 0 || pPageMarginLeft != 0 || pPageMarginTop != 0 || pPageMarginBottom != 0)
            {
                SetInfosMsgByID(CATEGORY, eInfo.PaperMargin, pPageMarginLeft, pPageMarginRight, pPageMarginTop, pPageMarginBottom);
                // Left Top Right Bottom
                oCrPrnOptions.ApplyPageMargins(new PageMargins(pPageMarginLeft, pPageMarginTop, pPageMarginRight, pPageMarginBottom));
                // Set only when margins are applied; the orientation and size steps above never
                // set it.
                oCrPrnOptions.DissociatePageSizeAndPrinterPaperSize = true;
            }
        }
    }
}
