/*
 * Sends a Crystal Reports document to a printer in two phases. Prepare_CROptions copies the
 * printer name, paper size, tray, margins and duplex onto the report's PrintOptions. Send then
 * builds System.Drawing printer and page settings on a pool thread, waiting at most 120 seconds,
 * and prints. Printing takes one of two paths, chosen by a machine-wide registry flag that is read
 * once per process. One path hands a single job to the report engine. The other drives a
 * PrintDocument whose page events pull pages one by one from a cached MainReportDocument and, when
 * the report carries the __x3opt__ parameter, choose a tray for each page.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using evtarix.CommonTools;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportAppServer.Controllers;
using CrystalDecisions.ReportAppServer.ReportDefModel;
using CrystalDecisions.Shared;
using CrystalDecisions.Windows.Forms;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace evtarix.CSPrint
{
    public class cObdelixDestinationOptions_Printer : cObdelixDestinationOptionsBase, IObdelixDestinationOptions_Printer
    {
        #region Private constant ..................
        /// <summary>
        /// Category name passed with every step, info, warning and error ID raised by this class,
        /// so that its log lines and exceptions can be grouped together.
        /// </summary>
        private const string CATEGORY = "cObdelixDestinationOptions_Printer";
        #endregion

        #region Private Enumerations ..................
        /// <summary>
        /// The four enums below only supply IDs that are handed, together with CATEGORY, to the
        /// base class's message and exception helpers; nothing here uses their numeric values.
        /// </summary>
        private enum eError
        {
            PrinterError, // paramétres: PrinterName,code ObdelixPaperSource,code ObdelixPaperSize
        }

        private enum eInfo
        {
            PrinterName,    // paramétres: PrinterName
            PrinterOptions, // paramétres: pNumberOfCopy
            PrinterDuplex, // paramétres: pPrinterDuplex
            PaperSource, // paramétres: code ObdelixPaperSource
            PaperSize,  // paramétres: code ObdelixPaperSource
        }

        private enum eStep
        {
            Prepare,    // préparation des Printer Settings
            Send,       // envoi proprement dit
        }

        private enum eWarning
        {
            InvalidPaperSourceValue, // valeur donnée pour pPaperSource invalide (hors plage). paramètre: valeur donné pour pPaperSource)
            InvalidPrinterDuplexValue, // valeur donnée pour pPrinterDuplex invalide (hors plage). paramètre: valeur donné pour pPrinterDuplex)
        }
        #endregion

        #region Private properties .................
        /// <summary>
        /// Stays FormSource until CRPaperSource receives a positive value; a zero or negative value
        /// also resets it to FormSource.
        /// </summary>
        private CrystalDecisions.Shared.PaperSource pPaperSource= CrystalDecisions.Shared.PaperSource.FormSource;
        /// <summary>
        /// Holds the enum's default value until CRPrinterDuplex is set; Prepare_CROptions copies it
        /// onto the report whatever it holds.
        /// </summary>
        private PrinterDuplex pPrinterDuplex;
        /// <summary>
        /// Starts as PageMargins.Empty, and the four setters only overwrite a side with a positive
        /// value. Prepare_CROptions applies the margins only when at least one side is positive.
        /// </summary>
        private CrystalDecisions.Shared.PageMargins pPageMargins = CrystalDecisions.Shared.PageMargins.Empty;
        /// <summary>
        /// Built once by SetMainReportDocument during the first Send, then reused by later Sends.
        /// Both PrintDocument page handlers fetch their pages from it.
        /// </summary>
        private MainReportDocument _mrd;
        /// <summary>
        /// True when the report has an __x3opt__ parameter; in standard mode it makes the
        /// page-settings handler choose a tray for each page.
        /// </summary>
        private bool _scanDocument;

        /// <summary>
        /// Static, so every instance in the process shares one registry lookup; null means the key
        /// has not been read yet.
        /// </summary>
        private static bool? _fastPrintMode;
        /// <summary>
        /// Page cursor for the current run. It starts at FromPage, the page handlers read it, and
        /// PrintingHelper.PrintPage updates it through ref.
        /// </summary>
        private int _pageNumber;
        /// <summary>
        /// Rebuilt for each standard-mode run and handed to PrintingHelper.PrintPage for every
        /// page.
        /// </summary>
        private PrintLayoutSettings _layoutSettings;
        private int _horizontalPageNumber;
        #endregion

        #region Public properties .................
        /// <summary>
        /// An empty name means "use the report's own printer"; Prepare_CROptions then writes that
        /// printer's name back here, so the later steps see a concrete name.
        /// </summary>
        public String PrinterName { get; set; } = "";
        #endregion

        #region Constructors ......................
        internal cObdelixDestinationOptions_Printer(cObdelixPrintMain aPrintMain) : base(aPrintMain)
        {
            // nothing done
        }
        #endregion

        #region IObdelixDestinationOptions_Printer .........
        /// <summary>
        /// The getter returns the raw Crystal enum value, which SetPageAndPrinterSettings compares
        /// with a System.Drawing PaperSource.RawKind.
        /// </summary>
        public int CRPaperSource
        {
            get { return (int)pPaperSource; }
            set
            {
                // Any positive value is parsed by its decimal text, so 2 becomes the enum member
                // whose value is 2. A value of 0 or -1 raises InvalidPaperSourceValue and falls
                // back to FormSource.
                if (value > 0)
                {
                    pPaperSource = (CrystalDecisions.Shared.PaperSource)Enum.Parse(typeof(CrystalDecisions.Shared.PaperSource), value.ToString());
                    return;
                }
                SetInfosWarningByID(CATEGORY, eWarning.InvalidPaperSourceValue, value);
                pPaperSource = CrystalDecisions.Shared.PaperSource.FormSource;
            }
        }
        /// <summary>
        /// The four margin setters silently ignore zero and negative values and keep the previous
        /// value. For example, setting 500 and then -1 leaves 500.
        /// </summary>
        public int CRPageLeftMargin
        { get { return pPageMargins.leftMargin; } set { if (value > 0) { pPageMargins.leftMargin = value; } } }

        public int CRPageRightMargin
        { get { return pPageMargins.rightMargin; } set { if (value > 0) { pPageMargins.rightMargin = value; } } }

        public int CRPageTopMargin
        { get { return pPageMargins.topMargin; } set { if (value > 0) { pPageMargins.topMargin = value; } } }

        public int CRPageBottomMargin
        { get { return pPageMargins.bottomMargin; } set { if (value > 0) { pPageMargins.bottomMargin = value; } } }

        public int CRPrinterDuplex
        {
            get { return (int)pPrinterDuplex; }
            set
            {
                // Only 1, 2 and 3 are accepted. Any other value, 0 included, logs
                // InvalidPrinterDuplexValue and stores PrinterDuplex.Default; for example, 5
                // becomes Default with a warning.
                if (value > 0 && value < 4)
                {
                    pPrinterDuplex = (PrinterDuplex)Enum.Parse(typeof(PrinterDuplex), value.ToString());
                    return;
                }
                SetInfosWarningByID(CATEGORY, eWarning.InvalidPrinterDuplexValue, value);
                pPrinterDuplex = PrinterDuplex.Default;
            }
        }
        #endregion

        #region internal methods ....................
        /// <summary>
        /// Copies this object's and the format options' print choices onto the report's
        /// PrintOptions. Each failing assignment is wrapped as a PrinterError that carries the
        /// values involved, except duplex, whose failure only logs a warning.
        /// </summary>
        internal override void Prepare_CROptions()
        {
            SetInfosStepByID(CATEGORY, eStep.Prepare);

            // This runs before the cast to cObdelixFormatOptions_Print further down, so an
            // incompatible format object ends in a FmtDestObjInCompatible error rather than a cast
            // failure.
            VerifyCompatibility();

            CrystalDecisions.CrystalReports.Engine.PrintOptions oCrPrintOptions = x3ReportDocument.PrintOptions;
            // The report only counts as a scan document when the parameter exists; its value is
            // read just for the log, and a missing or non-discrete first value is logged as empty.
            var p = x3ReportDocument.ParameterFields["__x3opt__"];
            _scanDocument = p != null;

            // detecting usage of our overridden parameter: scanDocument
            if (_scanDocument)
            {
                ParameterDiscreteValue pdv = null;
                if (p.CurrentValues.Count > 0)
                    pdv = p.CurrentValues[0] as ParameterDiscreteValue;
                var param = pdv != null ? pdv.Value.ToString() : null;
                SetInfosText($"Scan document: __x3opt__ parameter FOUND, value={param}");
            }
            else
            {
                SetInfosText($"Scan document: __x3opt__ parameter NOT FOUND");
            }

            if (!String.IsNullOrEmpty(PrinterName))
            {
                try
                {
                    // print option for printer name cannot be set at runtime. An error is thrown when we try to set with an empty string.
                    oCrPrintOptions.PrinterName = PrinterName;
                }
                catch (Exception excep)
                {
                    // The failure is rethrown with the requested printer name, so the log shows
                    // which printer the report engine refused.
                    throw ManageObdelixException(CATEGORY, eError.PrinterError, excep, new object[] { PrinterName });
                }
            }
            else
                PrinterName = oCrPrintOptions.PrinterName;

            SetInfosMsgByID(CATEGORY, eInfo.PrinterName, PrinterName);

            // get print options
            var oObdelixOpts = (cObdelixFormatOptions_Print)oParentPrintMain.oFormatOptions;

            // Paper Size
            try
            {
                // The integer from the format options is cast straight to the Crystal PaperSize
                // enum. The log then records the enum name, its number and the original value, so
                // any difference becomes visible.
                oCrPrintOptions.PaperSize = (CrystalDecisions.Shared.PaperSize)oObdelixOpts.CRPaperSize;
                SetInfosMsgByID(CATEGORY, eInfo.PaperSize, string.Format("PaperSize set to {0} ({1}), from value {2}",
                    cObdelixCommon.GetEnumString(oCrPrintOptions.PaperSize), (int)oCrPrintOptions.PaperSize, oObdelixOpts.CRPaperSize));
            }
            catch (Exception excep)
            {
                throw ManageObdelixException(CATEGORY, eError.PrinterError, excep, new object[] { PrinterName, oObdelixOpts.CRPaperSize });
            }

            try
            {
                oCrPrintOptions.PaperSource = pPaperSource;
                SetInfosMsgByID(CATEGORY, eInfo.PaperSource, cObdelixCommon.GetEnumString(pPaperSource) + " (" + ((int)pPaperSource) + ")");
            }
            catch (Exception excep)
            {
                throw ManageObdelixException(CATEGORY, eError.PrinterError, excep, new object[] { PrinterName, oObdelixOpts.CRPaperSource });
            }

            // Margins are applied only when at least one side is positive. Because PageMargins
            // takes its sides in the order left, top, right, bottom, the arguments are reordered
            // from the field's layout.
            if ((pPageMargins.leftMargin > 0) || (pPageMargins.rightMargin > 0)
                || (pPageMargins.topMargin > 0) || (pPageMargins.bottomMargin > 0))
            {
                try
                {
                    oCrPrintOptions.ApplyPageMargins(new CrystalDecisions.Shared.PageMargins(pPageMargins.leftMargin, pPageMargins.topMargin, pPageMargins.rightMargin, pPageMargins.bottomMargin));
                }
                catch (Exception excep)
                {
                    throw ManageObdelixException(CATEGORY, eError.PrinterError, excep, new object[] { PrinterName, pPageMargins.leftMargin, pPageMargins.topMargin, pPageMargins.rightMargin, pPageMargins.bottomMargin });
                }
            }

            // Duplex is the last step, and a failure here does not stop the print.
            try
            {
                oCrPrintOptions.PrinterDuplex = pPrinterDuplex;
                SetInfosMsgByID(CATEGORY, eInfo.PrinterDuplex, cObdelixCommon.GetEnumString(pPrinterDuplex) + " (" + ((int)pPrinterDuplex) + ")");
            }
            // When PrintOptions settings from PrinterSettings failed, we throw a warning instead of an error
            catch (Exception e)
            {
                SetInfosText("Warning: Unable to set PrinterDuplex option value '" + ((int)pPrinterDuplex) + " - " + e.Message);
            }
        }

        /// <summary>
        /// Throws when the parent has no format options, or when they are of any type other than
        /// cObdelixFormatOptions_Print. The error carries the destination type together with either
        /// "null" or the actual format type.
        /// </summary>
        internal void VerifyCompatibility()
        {
            cObdelixFormatOptionsBase oFmtOpt = oParentPrintMain.oFormatOptions;
            if (oFmtOpt == null)
                throw ManageDestBaseObdelixException(cObdelixDestinationOptionsBase.eError.FmtDestObjInCompatible, null, new object[] { this.pDestType, "null" });

            if (!(oFmtOpt is cObdelixFormatOptions_Print))
                throw ManageDestBaseObdelixException(cObdelixDestinationOptionsBase.eError.FmtDestObjInCompatible, null, new object[] { this.pDestType, oFmtOpt.pFormatType });
        }

        internal override void Send()
        {
            // The order is fixed: build the settings and the MainReportDocument, wait for them,
            // and only then print, because Print reads both the settings and _mrd.
            SetInfosStepByID(CATEGORY, eStep.Send);

            var oObdelixOpts = (cObdelixFormatOptions_Print)oParentPrintMain.oFormatOptions;
            SetInfosMsgByID(CATEGORY, eInfo.PrinterOptions, oObdelixOpts.NumberOfCopy, oObdelixOpts.Collated, oObdelixOpts.StartPageN, oObdelixOpts.StopPageN);

            // 120,000 ms. The timeout message divides it by 1000 and shows 120 seconds.
            const int timeout = 1000 * 120; // 120 seconds;

            PrinterSettings printerSettings = null;
            PageSettings pageSettings = null;

            // The settings and the report document manager are built on a thread-pool thread so
            // that a hanging printer driver cannot block the caller past the timeout. The lambda
            // captures both locals, so what it assigns through ref is what Print sees once the
            // wait succeeds, and EndInvoke throws here what the thread threw.
            var prepareSettings = new Action(() =>
            {
                SetPageAndPrinterSettings(ref printerSettings, ref pageSettings, oObdelixOpts);
                SetMainReportDocument();
            });
            // BeginInvoke runs the lambda on a pool thread. WaitOne returns false if the work has
            // not finished within the timeout.
            var prepareResult = prepareSettings.BeginInvoke(null, null);

            if (prepareResult.AsyncWaitHandle.WaitOne(timeout))
            {
                prepareSettings.EndInvoke(prepareResult);
                SetInfosText("PageAndPrinterSettings done - Document '" + ReportDocument.Name + "'");
            }
            else
            {
                // When the wait expires, Print is never reached and the caller gets a plain
                // Exception naming the document, and the printer when one was given.
                SetInfosText(string.Format("Method PageAndPrinterSettings() timed out after {0} seconds.", timeout / 1000));
                var msg = "Fabrikam X3 PrintServer wasn't able to initialize settings to print document '" +
                          ReportDocument.Name + "'";
                if (!String.IsNullOrEmpty(PrinterName))
                    msg += " on Printer '" + PrinterName + "'. Please check the driver and settings if there's something wrong.";

                throw new Exception(msg);
            }

            // Print receives the settings exactly as the pool thread left them.
            Print(printerSettings, pageSettings);
        }

        void SetMainReportDocument()
        {
            // This guard makes later calls reuse the first manager's document, even if the report
            // has changed since then.
            if (_mrd != null)
                return;

            // The report is registered in a ReportDocumentManager, and index 0 of its main report
            // documents is kept for fetching pages.
            var rdm = new ReportDocumentManager(IntPtr.Zero);
            rdm.AddReport(x3ReportDocument, false, null);
            _mrd = rdm.GetMainReportDocument(0);
        }

        /// <summary>
        /// Builds fresh settings from the report's PrintOptions and then overrides them in turn:
        /// printer name, margins from the format options, tray, paper size, copies, collation and
        /// page range. Each override replaces what CopyTo produced.
        /// </summary>
        void SetPageAndPrinterSettings(ref PrinterSettings printerSettings, ref PageSettings pageSettings, cObdelixFormatOptions_Print oObdelixOpts)
        {
            printerSettings = new PrinterSettings();
            pageSettings = new PageSettings();

            var oCrPrintOptions = x3ReportDocument.PrintOptions;
            if (!string.IsNullOrEmpty(PrinterName))
                oCrPrintOptions.PrinterName = PrinterName;
            // CopyTo fills both objects from the report's options, after the printer name has been
            // pushed onto those options so that the copy targets the right printer.
            oCrPrintOptions.CopyTo(printerSettings, pageSettings);

            if (PrinterName != null)
            {
                printerSettings.PrinterName = PrinterName;
                pageSettings.PrinterSettings = printerSettings;
            }

            // These margins come from the format options' PageMargin values, not from the CRPage
            // margins that Prepare_CROptions applies to the report.
            pageSettings.Margins = new Margins(oObdelixOpts.PageMarginLeft, oObdelixOpts.PageMarginRight,
                oObdelixOpts.PageMarginTop, oObdelixOpts.PageMarginBottom);

            // Doing this doesn't change a thing because PrintDocument.PrintController.Print() will overload the PageSettings and PrinterSettings.
            // So, we keep these code lines for trace and info.

            if (CRPaperSource > 0 && pageSettings.PaperSource.RawKind != CRPaperSource)
            {
                SetInfosMsgByID(CATEGORY, eInfo.PaperSource,
                    string.Format("PaperSource set RawKind {0} <> asked {1}  (oObdelixOpts.CRPaperSource={2})",
                        pageSettings.PaperSource.RawKind, CRPaperSource, oObdelixOpts.CRPaperSource));

                // Looks for a tray whose RawKind equals the requested value. If the printer has
                // none, the source CopyTo chose is kept and the mismatch logged above remains.
                foreach (System.Drawing.Printing.PaperSource ps in printerSettings.PaperSources)
                {
                    if (ps.RawKind == CRPaperSource)
                    {
                        pageSettings.PaperSource = ps;
                        break;
                    }
                }
            }

            // It looks like there's a bug where the Paper Size isn't always set properly.
            if (pageSettings.PaperSize.RawKind != oObdelixOpts.CRPaperSize)
            {
                // For example, if 9 is requested and CopyTo produced 1, the printer's sizes are
                // searched for RawKind 9. If none is found the size stays at 1, and the second log
                // line shows 1.
                SetInfosMsgByID(CATEGORY, eInfo.PaperSize, string.Format("PaperSize set RawKind {0} <> asked {1}", pageSettings.PaperSize.RawKind, oObdelixOpts.CRPaperSize));

                // Enumerate the PrinterSettings.PaperSizes and select the one with the same RawKind.
                foreach (System.Drawing.Printing.PaperSize ps in printerSettings.PaperSizes)
                {
                    if (ps.RawKind == oObdelixOpts.CRPaperSize)
                    {
                        pageSettings.PaperSize = ps;
                        break;
                    }
                }

                SetInfosMsgByID(CATEGORY, eInfo.PaperSize, string.Format("PaperSize RawKind = {0} after retry.", pageSettings.PaperSize.RawKind));
            }

            // These four values feed the PrintDocument in standard mode, and the job options and
            // page range in fast mode.
            printerSettings.Copies = (short)oObdelixOpts.NumberOfCopy;
            printerSettings.Collate = oObdelixOpts.Collated;
            printerSettings.FromPage = oObdelixOpts.StartPageN;
            printerSettings.ToPage = oObdelixOpts.StopPageN;
        }

        /// <summary>
        /// Maps a System.Drawing tray to the report engine's enum for fast mode. A null source and
        /// any unlisted RawKind below 0x100 (6, 12 or 13, for instance) give FormSource. A RawKind
        /// of 0x100 or more is cast through unchanged, so 260 becomes (CrPaperSourceEnum)260.
        /// </summary>
        private CrPaperSourceEnum PaperSourceFromPageSettings(System.Drawing.Printing.PaperSource paperSource)
        {
            if (paperSource == null)
                return CrPaperSourceEnum.crPaperSourceFormSource;

            switch (paperSource.RawKind)
            {
                case 1:
                    return CrPaperSourceEnum.crPaperSourceUpper;
                case 2:
                    return CrPaperSourceEnum.crPaperSourceLower;
                case 3:
                    return CrPaperSourceEnum.crPaperSourceMiddle;
                case 4:
                    return CrPaperSourceEnum.crPaperSourceManual;
                case 5:
                    return CrPaperSourceEnum.crPaperSourceEnvelope;
                case 7:
                    return CrPaperSourceEnum.crPaperSourceAuto;
                case 8:
                    return CrPaperSourceEnum.crPaperSourceTractor;
                case 9:
                    return CrPaperSourceEnum.crPaperSourceSmallFmt;
                case 10:
                    return CrPaperSourceEnum.crPaperSourceLargeFmt;
                case 11:
                    return CrPaperSourceEnum.crPaperSourceLargeCapacity;
                case 14:
                    return CrPaperSourceEnum.crPaperSourceCassette;
                case 15:
                    return CrPaperSourceEnum.crPaperSourceFormSource;
            }

            return (paperSource.RawKind >= 0x100) ? (CrPaperSourceEnum)paperSource.RawKind : CrPaperSourceEnum.crPaperSourceFormSource;
        }

        /// <summary>
        /// Same pattern for paper sizes. A null size or an unlisted kind below 0x100 (27, say)
        /// gives crPaperSizeDefault, a RawKind of 0 gives crPaperSizeUser, and 0x100 or more is
        /// cast through.
        /// </summary>
        private CrPaperSizeEnum PaperSizeFromPageSettings(System.Drawing.Printing.PaperSize paperSize)
        {
            if (paperSize == null)
                return CrPaperSizeEnum.crPaperSizeDefault;

            switch (paperSize.RawKind)
            {
                case 1: return CrPaperSizeEnum.crPaperSizePaperLetter;
                case 5: return CrPaperSizeEnum.crPaperSizePaperLegal;
                case 9: return CrPaperSizeEnum.crPaperSizePaperA4;
                case 24: return CrPaperSizeEnum.crPaperSizePaperCsheet;
                case 25: return CrPaperSizeEnum.crPaperSizePaperDsheet;
                case 26: return CrPaperSizeEnum.crPaperSizePaperEsheet;
                case 2: return CrPaperSizeEnum.crPaperSizePaperLetterSmall;
                case 3: return CrPaperSizeEnum.crPaperSizePaperTabloid;
                case 4: return CrPaperSizeEnum.crPaperSizePaperLedger;
                case 6: return CrPaperSizeEnum.crPaperSizePaperStatement;
                case 7: return CrPaperSizeEnum.crPaperSizePaperExecutive;
                case 8: return CrPaperSizeEnum.crPaperSizePaperA3;
                case 10: return CrPaperSizeEnum.crPaperSizePaperA4Small;
                case 11: return CrPaperSizeEnum.crPaperSizePaperA5;
                case 12: return CrPaperSizeEnum.crPaperSizePaperB4;
                case 13: return CrPaperSizeEnum.crPaperSizePaperB5;
                case 14: return CrPaperSizeEnum.crPaperSizePaperFolio;
                case 15: return CrPaperSizeEnum.crPaperSizePaperQuarto;
                case 16: return CrPaperSizeEnum.crPaperSizePaper10x14;
                case 17: return CrPaperSizeEnum.crPaperSizePaper11x17;
                case 18: return CrPaperSizeEnum.crPaperSizePaperNote;
                case 19: return CrPaperSizeEnum.crPaperSizePaperEnvelope9;
                case 20: return CrPaperSizeEnum.crPaperSizePaperEnvelope10;
                case 21: return CrPaperSizeEnum.crPaperSizePaperEnvelope11;
                case 22: return CrPaperSizeEnum.crPaperSizePaperEnvelope12;
                case 23: return CrPaperSizeEnum.crPaperSizePaperEnvelope14;
                case 37: return CrPaperSizeEnum.crPaperSizePaperEnvelopeMonarch;
                case 38: return CrPaperSizeEnum.crPaperSizePaperEnvelopePersonal;
                case 0: return paperSize.RawKind >= 0x100 ? (CrPaperSizeEnum)paperSize.RawKind : CrPaperSizeEnum.crPaperSizeUser;
            }
            return paperSize.RawKind >= 0x100 ? (CrPaperSizeEnum)paperSize.RawKind : CrPaperSizeEnum.crPaperSizeDefault;
        }

        /// <summary>
        /// The four System.Drawing duplex values map one to one; any other value falls back to the
        /// default duplex mode.
        /// </summary>
        private CrPrinterDuplexEnum DuplexFromPageSettings(Duplex duplex)
        {
            switch (duplex)
            {
                case System.Drawing.Printing.Duplex.Default: return CrPrinterDuplexEnum.crPrinterDuplexDefault;
                case System.Drawing.Printing.Duplex.Simplex: return CrPrinterDuplexEnum.crPrinterDuplexSimplex;
                case System.Drawing.Printing.Duplex.Horizontal: return CrPrinterDuplexEnum.crPrinterDuplexHorizontal;
                case System.Drawing.Printing.Duplex.Vertical: return CrPrinterDuplexEnum.crPrinterDuplexVertical;
                default: return CrPrinterDuplexEnum.crPrinterDuplexDefault;
            }
        }

        /// <summary>
        /// Reads FastPrintMode from the service's key under HKEY_LOCAL_MACHINE once per process.
        /// Only the exact strings "1" and "ON" enable it, so "on", "true", a missing key or a
        /// missing value all mean standard mode. A later registry change is not seen until the
        /// process restarts.
        /// </summary>
        bool IsFastModeActivated()
        {
            if (!_fastPrintMode.HasValue)
            {
                var fastmode = false;
                string value;
                using (var key = Registry.LocalMachine.OpenSubKey(cObdelixPrintMain.SrvImpReportRegistry))
                    value = key?.GetValue("FastPrintMode")?.ToString();
                if (value == "1" || value == "ON")
                    fastmode = true;

                _fastPrintMode = fastmode;
            }

            return _fastPrintMode.Value;
        }

        private bool Print(PrinterSettings printerSettings, PageSettings pageSettings)
        {
            var docName = x3ReportDocument.Name;

            // This check comes before the mode choice, so both paths can rely on a non-null
            // pageSettings.
            if (pageSettings == null)
                throw new ArgumentNullException("pageSettings");

            // A report without a name falls back to its summary title for the spool job name.
            if (string.IsNullOrEmpty(docName))
                docName = x3ReportDocument.SummaryInfo.ReportTitle;

            if (IsFastModeActivated())
                return PrintFastMode(printerSettings, pageSettings, docName);

            PrintStandardMode(printerSettings, pageSettings, docName);
            return true;
        }

        /// <summary>
        /// Prints through a PrintDocument. Its Print call raises BeginPrint, then QueryPageSettings
        /// and PrintPage for each page, then EndPrint, and the handlers below walk _mrd from
        /// FromPage.
        /// </summary>
        private void PrintStandardMode(PrinterSettings printerSettings, PageSettings pageSettings, string documentName)
        {
            _layoutSettings = new PrintLayoutSettings();
            // When the page size is dissociated from the printer's paper, pages are centred and
            // scaled to the printable area; otherwise they print at real size from the origin.
            // Horizontal fitting is off in both cases.
            if (x3ReportDocument.PrintOptions.DissociatePageSizeAndPrinterPaperSize)
            {
                _layoutSettings.Centered = true;
                _layoutSettings.Scaling = PrintLayoutSettings.PrintScaling.ScaleToPrintableArea;
                _layoutSettings.FitHorizontalPages = false;
            }
            else
            {
                _layoutSettings.Centered = false;
                _layoutSettings.Scaling = PrintLayoutSettings.PrintScaling.ScaleToRealSize;
                _layoutSettings.FitHorizontalPages = false;
            }
         
            // This throw expression rejects a null printerSettings before anything is attached to
            // the document.
            pageSettings.PrinterSettings = printerSettings ?? throw new ArgumentNullException("printerSettings");
            var pd = new PrintDocument {
                PrintController = new X3PrintController(),
                DocumentName = documentName, DefaultPageSettings = pageSettings, PrinterSettings = printerSettings};
            pd.DefaultPageSettings.PrinterSettings = printerSettings;
            pd.BeginPrint += BeginPrintHandler;
            pd.EndPrint += EndPrintHandler;
            pd.QueryPageSettings += QueryPageSettingsEventHandler;
            pd.PrintPage += PrintPageEventHandler;

            // The page cursor and the horizontal counter are reset on each run, so a repeated Send
            // starts again at FromPage.
            _pageNumber = pd.PrinterSettings.FromPage;
            _horizontalPageNumber = 1;

            SetInfosText("Printing (PrintStandardMode) " + (_scanDocument ? "scanned " : "") +
                         " document '" + x3ReportDocument.SummaryInfo.ReportTitle + "' to " + printerSettings.PrinterName);
            SetInfosText("  PrinterName=" + pageSettings.PrinterSettings.PrinterName);
            SetInfosText(string.Format("  PaperSource={0} (RawKind: {1}  Kind: {2})",
                pageSettings.PaperSource.SourceName,
                pageSettings.PaperSource.RawKind,
                pageSettings.PaperSource.Kind));
            SetInfosText(string.Format("  PaperSize={0} (RawKind:{1}  Size:{2}x{3});",
                pageSettings.PaperSize.PaperName, pageSettings.PaperSize.RawKind,
                pageSettings.PaperSize.Width, pageSettings.PaperSize.Height));
            // Everything from here to the Print call only logs the final settings; none of it
            // changes them.
            SetInfosText("  PrintableArea: " + (pageSettings.PrintableArea.IsEmpty ? "Empty" ://
                                                    string.Format("Location: {0}  Size: {1}", pageSettings.PrintableArea.Location, pageSettings.PrintableArea.Size)));
            SetInfosText("  Margins=" + pageSettings.Margins?.ToString());
            SetInfosText(string.Format("  HardMargins={0} / {1}", pageSettings.HardMarginX, pageSettings.HardMarginY));
            SetInfosText(string.Format("  PrinterResolution={0}", pageSettings.PrinterResolution));
            SetInfosText("  IsPlotter=" + pageSettings.PrinterSettings.IsPlotter.ToString());
            SetInfosText("  Landscape=" + pageSettings.Landscape.ToString());
            SetInfosText("  Bounds(H x W)=" + pageSettings.Bounds.Height.ToString() + " x " + pageSettings.Bounds.Width.ToString());
            SetInfosText("  From=" + pageSettings.PrinterSettings.FromPage.ToString() + " To=" + pageSettings.PrinterSettings.ToPage.ToString());
            SetInfosText("  Collate=" + pageSettings.PrinterSettings.Collate.ToString());
            SetInfosText("  Copies=" + pageSettings.PrinterSettings.Copies.ToString());
            SetInfosText("  CanDuplex=" + pageSettings.PrinterSettings.CanDuplex.ToString());
            SetInfosText("  Duplex=" + pageSettings.PrinterSettings.Duplex.ToString() + " (" + ((int)pageSettings.PrinterSettings.Duplex).ToString() + ")");
            SetInfosText("  DissociatePageSizeAndPrinterPaperSize=" + x3ReportDocument.PrintOptions.DissociatePageSizeAndPrinterPaperSize.ToString());
            SetInfosText("  FitHorizontalPages=" + _layoutSettings.FitHorizontalPages.ToString());
            SetInfosText("  Scaling=" + _layoutSettings.Scaling.ToString() + " (" + ((int)_layoutSettings.Scaling).ToString() + ")");
            SetInfosText("  Centered=" + _layoutSettings.Centered.ToString());
            SetInfosText("  Color=" + pageSettings.Color.ToString());
            pd.Print();
        }

        /// <summary>
        /// Builds job options from the prepared settings, converting tray, size and duplex through
        /// the three mapping methods, and sends the whole page range to the report's
        /// PrintOutputController in one call.
        /// </summary>
        private bool PrintFastMode(PrinterSettings printerSettings, PageSettings pageSettings, string documentName)
        {
            // The direct path hands the whole job, with its page range, to the report engine. The
            // per-page handlers and tray scanning are never used here.
            var po = new PrintReportOptionsClass
                {
                    PrinterName = printerSettings.PrinterName,
                    JobTitle = documentName,
                    PaperSource = PaperSourceFromPageSettings(pageSettings.PaperSource),
                    PaperSize = PaperSizeFromPageSettings(pageSettings.PaperSize),
                    PrinterDuplex = DuplexFromPageSettings(printerSettings.Duplex),
                    Collated = printerSettings.Collate,
                    NumberOfCopies = printerSettings.Copies
                };
            // The range covers the same FromPage to ToPage span that SetPageAndPrinterSettings set
            // from the format options.
            po.AddPrinterPageRange(printerSettings.FromPage, printerSettings.ToPage);

            // The cursors are reset here too, but no code on this path reads them afterwards.
            _pageNumber = printerSettings.FromPage;
            _horizontalPageNumber = 1;

            SetInfosText("Printing (PrintFastMode) " + (_scanDocument ? "scanned " : "") +
                         "document '" + x3ReportDocument.SummaryInfo.ReportTitle + "' to " +
                         po.PrinterName);
            SetInfosText("  PrinterName=" + po.PrinterName);
            SetInfosText(string.Format("  PaperSource={0} (RawKind: {1})", po.PaperSource, (int)po.PaperSource));
            SetInfosText(string.Format("  PaperSize={0} (RawKind:{1});", po.PaperSize, (int)po.PaperSize));
            SetInfosText("  From=" + printerSettings.FromPage.ToString() + " To=" + printerSettings.ToPage.ToString());
            SetInfosText("  Collate=" + po.Collated);
            SetInfosText("  Copies=" + po.NumberOfCopies.ToString());

            // This returns true once PrintReport returns; a failure surfaces as whatever exception
            // PrintReport throws.
            x3ReportDocument.ReportClientDocument.PrintOutputController.PrintReport(po);
            return true;
        }

        #region Delegates.
        private void BeginPrintHandler(object sender, PrintEventArgs e)
        {
            SetInfosText("BeginPrintHandler");
        }

        private void EndPrintHandler(object sender, PrintEventArgs e)
        {
            SetInfosText("EndPrintHandler");
        }

        /// <summary>
        /// Runs before each PrintPage with the same _pageNumber, so a tray chosen here applies to
        /// the page that is about to print. Senders other than a PrintDocument are ignored.
        /// </summary>
        private void QueryPageSettingsEventHandler(object sender, QueryPageSettingsEventArgs e)
        {
            if (!(sender is PrintDocument document))
                return;

            var page = _mrd.GetPage(_pageNumber);
            if (_scanDocument)
            {
                // The tray returned by ScanPage is resolved against the printer's own sources
                // through PrinterHelper.SafeGetPaperSource before it is assigned.
                var rps = x3ReportDocument.ScanPage(page);
                e.PageSettings.PaperSource = PrinterHelper.SafeGetPaperSource(document.PrinterSettings, rps.Tray);
                SetInfosText(string.Format("QueryPageSettings: PageNum={0} Tray={1}, Papersource={2}", _pageNumber, rps.Tray, e.PageSettings.PaperSource));
            }

            PrintingHelper.QueryPageSettings(e, page);
        }

        private void PrintPageEventHandler(object sender, PrintPageEventArgs e)
        {
            // GetPage may return null or a page with a different number once the cursor runs past
            // the report's end; both cases are handled below.
            var page = _mrd.GetPage(_pageNumber);
            var topage = e.PageSettings.PrinterSettings.ToPage;
            var lastpgnum = page?.LastPageNumber ?? -1;

            // Logging failures here are caught, so a broken log call cannot abort the page.
            try
            {
                SetInfosText(string.Format("PrintPageEvent: PageNum={0}, ToPage={1}, Last={2}, Papersource={3}", _pageNumber, topage, lastpgnum, e.PageSettings.PaperSource));
                SetInfosText(string.Format("  Before PrintingPage: PageNum={0}, ToPage={1}, HasMorePages={2}, Papersource={3}", _pageNumber, topage, e.HasMorePages, e.PageSettings.PaperSource));
            }
            catch (Exception excep)
            {
                SetInfosText(string.Format("Unable to log information 'Before PrintingPage': Error in PrintPageEventHandler: {0} - {1} ", excep.Message, excep.InnerException));
            }

            // Cancelling ends the whole job, not just this page. For example, a report of 5 pages
            // printed with a ToPage of 9 stops when page 6 cannot be fetched.
            if (page == null || page.PageNumber != _pageNumber)
            {
                e.Cancel = true;
                return;
            }

            ((cObdelixPrintState)oParentPrintMain.PrintState).pCurrentPageNumber = _pageNumber;
            // The helper receives the page cursor and the horizontal counter by ref, so the values
            // it writes back are what the ToPage check below and the next events read.
            PrintingHelper.PrintPage(e, page, _layoutSettings, ref _pageNumber, ref _horizontalPageNumber);
            // For example, with FromPage 2 and ToPage 3, the run stops as soon as the cursor
            // passes 3, even if the report has more pages.
            if (_pageNumber > topage)
                e.HasMorePages = false;

            try
            {
                SetInfosText(string.Format("  After PrintingPage: PageNum={0}, ToPage={1}, HasMorePages={2}, Papersource={3}", _pageNumber, topage, e.HasMorePages, e.PageSettings.PaperSource));
            }
            catch (Exception excep)
            {
                SetInfosText(string.Format("Unable to log information 'After PrintingPage'. Error in PrintPageEventHandler: {0} - {1} ", excep.Message, excep.InnerException));
            }
        }
        #endregion
        #endregion
    }
}
