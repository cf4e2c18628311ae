// Plain stand-in for the Crystal Reports runtime (CrystalDecisions.ReportAppServer): the fast print path and the
// table class names read by reflection. Only what evtarix.CSPrint calls; it is not the real engine.
using System.Drawing.Printing;
using CrystalDecisions.CrystalReports.Engine;
using System;
using CrystalDecisions.Shared;
using CrystalDecisions.Windows.Forms;

namespace CrystalDecisions.ReportAppServer.DataDefModel
{
    public interface ISCRTable
    {
        string ClassName { get; }
    }

    internal class RasTableInfo : ISCRTable
    {
        internal RasTableInfo(string aClassName) { ClassName = aClassName; }
        public string ClassName { get; }
    }
}

namespace CrystalDecisions.ReportAppServer.Controllers
{
    /// <summary>
    /// The paper source, size and duplex hold the values of the caller's CrPaperSourceEnum, CrPaperSizeEnum and
    /// CrPrinterDuplexEnum: those embedded interop types (marked TypeIdentifier) stay in the caller's assembly,
    /// where no other assembly can name them.
    /// </summary>
    public class PrintReportOptionsClass
    {
        public string PrinterName { get; set; }
        public string JobTitle { get; set; }
        public object PaperSource { get; set; }
        public object PaperSize { get; set; }
        public object PrinterDuplex { get; set; }
        public bool Collated { get; set; }
        public int NumberOfCopies { get; set; } = 1;
    }

    public class PrintOutputController
    {
        private readonly ReportDocument pReport;
        internal PrintOutputController(ReportDocument aReport) { pReport = aReport; }

        /// <summary>Prints every page of the report on the printer, copies and collation that the options name.</summary>
        public void PrintReport(PrintReportOptionsClass aOptions)
        {
            var pages = new MainReportDocument(pReport);
            var document = new PrintDocument { DocumentName = aOptions.JobTitle, PrintController = new StandardPrintController() };
            document.PrinterSettings.PrinterName = aOptions.PrinterName;
            document.PrinterSettings.Copies = (short)aOptions.NumberOfCopies;
            document.PrinterSettings.Collate = aOptions.Collated;
            if (Convert.ToInt32(aOptions.PrinterDuplex) != 0)
                document.PrinterSettings.Duplex = (Duplex)Convert.ToInt32(aOptions.PrinterDuplex);
            PrintOptions.SelectPaper(document.PrinterSettings, document.DefaultPageSettings, Convert.ToInt32(aOptions.PaperSize), Convert.ToInt32(aOptions.PaperSource));
            int pageNumber = 1, horizontalPageNumber = 1;
            var layout = new PrintLayoutSettings();
            document.QueryPageSettings += (s, e) => PrintingHelper.QueryPageSettings(e, pages.GetPage(pageNumber));
            document.PrintPage += (s, e) => PrintingHelper.PrintPage(e, pages.GetPage(pageNumber), layout, ref pageNumber, ref horizontalPageNumber);
            document.Print();
        }
    }

    public class ReportClientDocument
    {
        internal ReportClientDocument(ReportDocument aReport) { PrintOutputController = new PrintOutputController(aReport); }
        public PrintOutputController PrintOutputController { get; }
    }
}
