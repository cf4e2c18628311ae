// Plain stand-in for the Crystal Reports runtime (CrystalDecisions.ReportAppServer): the fast print path and the
// table class names read by reflection. Only what evtarix.CSPrint calls; it is not the real engine.
using System.Drawing.Printing;
using CrystalDecisions.CrystalReports.Engine;
using System;
using System.Collections.Generic;
using System.Linq;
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
        internal List<(int Start, int End)> PageRanges { get; } = new List<(int, int)>();

        /// <summary>Limits the print to these pages; with no range, every page prints.</summary>
        public void AddPrinterPageRange(int aStartPageN, int aEndPageN) { PageRanges.Add((aStartPageN, aEndPageN)); }
    }

    public class PrintOutputController
    {
        private readonly ReportDocument pReport;
        internal PrintOutputController(ReportDocument aReport) { pReport = aReport; }

        /// <summary>Prints the pages in the options' page ranges on the printer, copies and collation that they name.</summary>
        public void PrintReport(PrintReportOptionsClass aOptions)
        {
            var pages = new MainReportDocument(pReport);
            var numbers = new Queue<int>(Enumerable.Range(1, pReport.Pages.Count)
                .Where(n => aOptions.PageRanges.Count == 0 || aOptions.PageRanges.Any(r => n >= r.Start && n <= r.End)));
            if (numbers.Count == 0) return;
            var document = new PrintDocument { DocumentName = aOptions.JobTitle, PrintController = new StandardPrintController() };
            document.PrinterSettings.PrinterName = aOptions.PrinterName;
            document.PrinterSettings.Copies = (short)aOptions.NumberOfCopies;
            document.PrinterSettings.Collate = aOptions.Collated;
            if (Convert.ToInt32(aOptions.PrinterDuplex) != 0)
                document.PrinterSettings.Duplex = (Duplex)Convert.ToInt32(aOptions.PrinterDuplex);
            PrintOptions.SelectPaper(document.PrinterSettings, document.DefaultPageSettings, Convert.ToInt32(aOptions.PaperSize), Convert.ToInt32(aOptions.PaperSource));
            int horizontalPageNumber = 1;
            var layout = new PrintLayoutSettings();
            document.QueryPageSettings += (s, e) => PrintingHelper.QueryPageSettings(e, pages.GetPage(numbers.Peek()));
            document.PrintPage += (s, e) =>
            {
                int pageNumber = numbers.Dequeue();
                PrintingHelper.PrintPage(e, pages.GetPage(pageNumber), layout, ref pageNumber, ref horizontalPageNumber);
                e.HasMorePages = numbers.Count > 0;
            };
            document.Print();
        }
    }

    public class ReportClientDocument
    {
        internal ReportClientDocument(ReportDocument aReport) { PrintOutputController = new PrintOutputController(aReport); }
        public PrintOutputController PrintOutputController { get; }
    }
}
