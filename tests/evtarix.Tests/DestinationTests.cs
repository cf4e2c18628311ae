/*
 * Sends the sample report to its mail, preview and printer destinations, and checks the printer
 * tray look-ups. Mail output lands in a temporary folder named by an environment variable. The
 * preview window is inspected, driven and closed by a WinForms timer while the send call blocks.
 * Printed output is found by comparing the user's PDF folder before and after the print, then
 * reading the new file with pdfinfo and pdftotext. The fast-print test sets a machine registry
 * value and prints in a separate application domain. The PrinterHelper tests write tray cache
 * files in the temp folder before each look-up.
 */
using System;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using evtarix.CommonTools;
using evtarix.CSPrint;
using CrystalDecisions.CrystalReports.Engine;
using Microsoft.Win32;
using Xunit;

namespace evtarix.Tests
{
    /// <summary>Mail through the stand-in, the preview window under Xvfb, and printing on the cups-pdf printer "PDF".</summary>
    public class DestinationTests
    {
        /// <summary>
        /// The tests read this folder but do not empty it, so they compare snapshots of it rather
        /// than count its files.
        /// </summary>
        private static readonly string PdfFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");

        /// <summary>
        /// A missing folder gives an empty array, so a first print on a fresh profile still has a
        /// "before" snapshot to subtract from.
        /// </summary>
        private static string[] Pdfs() => Directory.Exists(PdfFolder) ? Directory.GetFiles(PdfFolder, "*.pdf") : new string[0];

        /// <summary>
        /// Runs an external tool from the test binary folder and returns its standard output; only
        /// stdout is redirected, so stderr goes to the console.
        /// </summary>
        private static string Run(string aProgram, string aArguments)
        {
            var start = new ProcessStartInfo(aProgram, aArguments) { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory };
            using (Process process = Process.Start(start))
            {
                // Output is read to the end before waiting, because a child that fills the
                // redirected pipe would block and never exit.
                string output = process.StandardOutput.ReadToEnd();
                // After two minutes the test fails instead of hanging the run.
                Assert.True(process.WaitForExit(120000), aProgram + " did not end");
                return output;
            }
        }

        /// <summary>The spooler is asynchronous: waits, with a bound, for a new PDF that pdfinfo can read.</summary>
        private static string PrintedPdfInfo(string[] aBefore)
        {
            // Polls every 500 ms for up to 90 s; the sleep is the loop's step, so the first check
            // happens at once.
            for (var watch = Stopwatch.StartNew(); watch.Elapsed < TimeSpan.FromSeconds(90); Thread.Sleep(500))
            {
                // Only files missing from the earlier snapshot count, so PDFs left by earlier runs
                // are ignored.
                string pdf = Pdfs().Except(aBefore).FirstOrDefault();
                // With no new file yet, or a file pdfinfo can't read yet, the info lacks "Pages:"
                // and the loop polls again.
                string info = pdf == null ? "" : Run("pdfinfo", "\"" + pdf + "\"");
                // Once pdfinfo reports a page count, the info and the extracted text ("-" sends
                // pdftotext to stdout) are joined, so callers can assert on the page count and the
                // content in one string.
                if (info.Contains("Pages:")) return info + Run("pdftotext", "\"" + pdf + "\" -");
            }
            throw new TimeoutException("The printer gave no PDF.");
        }

        [Fact]
        public void Mail_WritesTheMessageAndItsAttachment_OrFailsWithACode()
        {
            // A folder named by a new GUID keeps the fixed file names asserted below clear of
            // earlier runs.
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            // The mail destination writes its files into the folder this variable names; the
            // finally block clears it so later tests in the process are not affected.
            Environment.SetEnvironmentVariable(ReportDocument.MailFolderVariable, folder);
            try
            {
                using (cObdelixPrintMain printMain = Report.Open())
                {
                    IObdelixDestinationOptions_Mapi mail = printMain.GetObdelixDestinationOptions_Mapi();
                    mail.ToList = "sales@example.com";
                    mail.CCList = "boss@example.com";
                    mail.Subject = "Orders";
                    mail.Message = "Here they are.";
                    printMain.SendReportToDestination(mail, printMain.GetObdelixFormatOptions_PDF());
                    // The message file is the attachment name plus ".mail.txt". Its headers come
                    // in To, CC, Subject, Attachment order, use "\n" line ends, and are followed
                    // by a blank line and the body.
                    Assert.Equal("To: sales@example.com\nCC: boss@example.com\nSubject: Orders\nAttachment: sample.pdf\n\nHere they are.\n", File.ReadAllText(Path.Combine(folder, "sample.pdf.mail.txt")));
                    // The attachment takes the report's base name with a .pdf extension, and its
                    // content starts with the export format line.
                    Assert.StartsWith("ExportFormatType: PortableDocFormat", File.ReadAllText(Path.Combine(folder, "sample.pdf")));

                    // Mail accepts PDF but rejects the HTML format with the incompatibility code.
                    Assert.True(Assert.Throws<BaseException>(() => printMain.SendReportToDestination(mail, printMain.GetObdelixFormatOptions_HTML())).IsCode("FmtDestObjInCompatible"));
                    mail.ToList = "";
                    // An empty recipient list fails with the SendMail code, and the reason is
                    // carried by the inner exception.
                    BaseException e = Assert.Throws<BaseException>(() => printMain.SendReportToDestination(mail, printMain.GetObdelixFormatOptions_PDF()));
                    Assert.True(e.IsCode("SendMail"));
                    Assert.Equal("The mail has no recipient.", e.InnerException.Message);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable(ReportDocument.MailFolderVariable, null);
            }
        }

        [Fact]
        public void Preview_ShowsTheReportInItsWindowAndPassesOnTheViewersSearch()
        {
            using (cObdelixPrintMain printMain = Report.Open())
            {
                IObdelixDestinationOptions_Preview preview = printMain.GetObdelixDestinationOptions_Preview();
                preview.WindowTitle = "Orders";
                preview.WindowWidth = 640;
                preview.WindowHeight = 480;
                // The timer handler and the search event fill these in; they are checked after the
                // preview returns.
                string searched = null, title = null, shown = null;
                int width = 0;
                // The viewer's search raises this event with the text that was typed.
                preview.SearchPreviewEvent += text => searched = text;

                // The send call blocks in the preview's message loop, so this UI timer, ticking
                // inside that loop, is what inspects and closes the window.
                var timer = new System.Windows.Forms.Timer { Interval = 500 };
                int ticks = 0;
                timer.Tick += (s, e) =>
                {
                    // The first visible open form is taken to be the preview window.
                    Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible);
                    if (form != null)
                    {
                        title = form.Text;
                        width = form.Width;
                        // Find searches nested controls by name; the [0] assumes each named
                        // control exists.
                        shown = form.Controls.Find("pages", true)[0].Text;
                        form.Controls.Find("searchText", true)[0].Text = "1001";
                        ((Button)form.Controls.Find("searchButton", true)[0]).PerformClick();
                        // Closing the form ends the preview, which lets SendReportToDestination
                        // return.
                        form.Close();
                    }
                    // Stops once a form was handled, or after 60 ticks (about 30 s) with no
                    // window; in that case Application.Exit ends the loop, so the asserts fail
                    // instead of the test hanging.
                    if (form != null || ++ticks > 60)
                    {
                        timer.Stop();
                        if (form == null) Application.Exit();
                    }
                };
                timer.Start();
                // Returns only after the timer has closed the window or exited the loop.
                printMain.SendReportToDestination(preview, printMain.GetObdelixFormatOptions_Preview());

                Assert.Equal("Orders", title);
                Assert.Equal(640, width);
                // The pages control holds the rendered text, including order 1001, which is the
                // value the handler then searched for.
                Assert.Contains("Order 1001 - 250.00", shown);
                Assert.Equal("1001", searched);
                Assert.Equal(PrintStatusEnum.Completed, printMain.PrintState.PrintStatus);
            }
        }

        [Fact]
        public void Printer_PrintsThePageRangeWithTheTrayOfEachPage()
        {
            using (cObdelixPrintMain printMain = Report.Open())
            {
                // The snapshot is taken before printing so PrintedPdfInfo can single out the file
                // this print produces.
                string[] before = Pdfs();
                PrintPagesTwoToThree(printMain, "C55");

                string log = printMain.PrintState.Log.ToString();
                Assert.Contains("Printing (PrintStandardMode) scanned  document 'Orders of a customer' to PDF", log);
                Assert.Contains("Paper size: PaperSize set to PaperA4 (9), from value 9", log);
                // Each printed page gets its own settings query with its tray, and page 1, outside
                // the range, gets none.
                Assert.Contains("QueryPageSettings: PageNum=2 Tray=1", log);
                Assert.Contains("QueryPageSettings: PageNum=3 Tray=-1", log);
                Assert.DoesNotContain("PageNum=1", log);
                Assert.Equal(3, printMain.PrintState.CurrentPageNumber);
                // The state string shows a total of 0 even after pages up to 3 were printed.
                Assert.Contains("Page 3 of 0", printMain.PrintState.ToString());
                string pdf = PrintedPdfInfo(before);
                // Two pages match the range 2 to 3, and the heading text does not appear in them.
                Assert.Contains("Pages:           2", pdf);
                Assert.Contains("Total for C55", pdf);
                Assert.DoesNotContain("Orders of customer", pdf);
            }
        }

        [Fact]
        public void Printer_OfAnUnknownNameFailsWithAPrinterError()
        {
            using (cObdelixPrintMain printMain = Report.Open())
            {
                IObdelixDestinationOptions_Printer printer = printMain.GetObdelixDestinationOptions_Printer();
                printer.PrinterName = "NoSuchPrinter";
                // An unknown printer name fails with the PrinterError code and leaves the state
                // Failed.
                Assert.True(Assert.Throws<BaseException>(() => printMain.SendReportToDestination(printer, printMain.GetObdelixFormatOptions_Print())).IsCode("PrinterError"));
                Assert.Equal(PrintStatusEnum.Failed, printMain.PrintState.PrintStatus);
                // The printer destination rejects the PDF format with the incompatibility code.
                Assert.True(Assert.Throws<BaseException>(() => printMain.SendReportToDestination(printer, printMain.GetObdelixFormatOptions_PDF())).IsCode("FmtDestObjInCompatible"));

                // The printer settings refuse a negative margin: that error, not a later one, fails the print.
                printer.PrinterName = "PDF";
                IObdelixFormatOptions_Print print = printMain.GetObdelixFormatOptions_Print();
                print.PageMarginLeft = -1;
                // The settings' ArgumentException comes through as the inner exception of the
                // coded BaseException.
                Assert.IsType<ArgumentException>(Assert.Throws<BaseException>(() => printMain.SendReportToDestination(printer, print)).InnerException);
            }
        }

        [Fact]
        public void Printer_InFastMode_PrintsThroughTheReportEngine()
        {
            // The mode is read once a process, or an application domain: the print runs in a domain of its own.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(cObdelixPrintMain.SrvImpReportRegistry)) key.SetValue("FastPrintMode", "ON");
            // The new domain copies the current setup so it loads the same assemblies; its first
            // read of the mode sees the value set just above.
            AppDomain domain = AppDomain.CreateDomain("FastPrintMode", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                string[] before = Pdfs();
                // A static method is passed, so no object has to be marshalled into the other
                // domain.
                domain.DoCallBack(PrintInFastMode);
                // The log comes back as a string through the domain's data slots, because the
                // print object lives and dies in the other domain.
                Assert.Contains("Printing (PrintFastMode) scanned document 'Orders of a customer' to PDF", (string)domain.GetData("log"));
                string pdf = PrintedPdfInfo(before);
                Assert.Contains("Pages:           2", pdf);
                Assert.Contains("Total for C77", pdf);
                Assert.DoesNotContain("Orders of customer", pdf);
            }
            finally
            {
                // Unloading and deleting the value both run even when an assertion fails, so the
                // machine-wide value does not outlive the test.
                AppDomain.Unload(domain);
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(cObdelixPrintMain.SrvImpReportRegistry)) key.DeleteValue("FastPrintMode");
            }
        }

        private static void PrintInFastMode()
        {
            using (cObdelixPrintMain printMain = Report.Open())
            {
                PrintPagesTwoToThree(printMain, "C77");
                // SetData here stores on the separate domain, which is where the caller reads
                // "log" from.
                AppDomain.CurrentDomain.SetData("log", printMain.PrintState.Log.ToString());
            }
        }

        /// <summary>Sends pages 2 to 3 of the report for a customer to the cups-pdf printer, on A4.</summary>
        private static void PrintPagesTwoToThree(cObdelixPrintMain aPrintMain, string aCustomer)
        {
            // The customer code shows up in the report's totals text, which callers look for in
            // the printed PDF.
            aPrintMain.SetReportParameterByObdelixValue("Customer", aCustomer);
            IObdelixDestinationOptions_Printer printer = aPrintMain.GetObdelixDestinationOptions_Printer();
            printer.PrinterName = "PDF";
            IObdelixFormatOptions_Print print = aPrintMain.GetObdelixFormatOptions_Print();
            print.StartPageN = 2;
            print.StopPageN = 3;
            // Size 9 is logged as PaperA4, as the standard-mode test asserts.
            print.CRPaperSize = 9;
            aPrintMain.SendReportToDestination(printer, print);
        }

        [Fact]
        public void PrinterHelper_FindsTraysFromItsCacheFile()
        {
            const string printer = @"\\server\Fake:Printer";
            // The cache file lives in the temp folder, and separators and the colon don't reach
            // its name: \\server\Fake:Printer maps to _server_Fake_Printer.info.
            string file = PrinterHelper.GetPrinterInfoFile(printer);
            Assert.Equal(Path.Combine(Path.GetTempPath(), "_server_Fake_Printer.info"), file);
            // Each cache line is a raw kind, a tab and a name, in code page 1252; the line without
            // a tab is not counted as a tray, since index 2 below yields null.
            File.WriteAllText(file, "257\tUpper tray\n258\tLower tray\nno tab here\n", Encoding.GetEncoding(1252));
            // Clears the in-memory tray list so the file just written is read, not a list left by
            // an earlier test.
            PrinterHelper.ClearTrayList();

            Assert.Equal("Lower tray", PrinterHelper.GetPapersource(printer, 258).SourceName);
            // A kind the file doesn't hold falls back to the first tray in the file.
            Assert.Equal("Upper tray", PrinterHelper.GetPapersource(printer, 999).SourceName);
            // Name look-up ignores case and surrounding spaces.
            Assert.Equal(258, PrinterHelper.GetPapersource(printer, " LOWER TRAY ").RawKind);
            // With 258 as the primary tray, it comes first.
            Assert.Equal(258, PrinterHelper.GetPapersourceByIndex(printer, 258, 0).RawKind);
            // With two trays, index 2 is out of range and gives null.
            Assert.Null(PrinterHelper.GetPapersourceByIndex(printer, 258, 2));
            Assert.Equal(258, PrinterHelper.GetPapersourceByRawKind(printer, 258, 999).RawKind);
            Assert.Equal(257, PrinterHelper.GetPapersource(printer, -257, 258).RawKind);
            // With the final false, a kind that isn't found gives null instead of the fallback
            // tray seen above.
            Assert.Null(PrinterHelper.GetPapersource(printer, 999, 258, false));
            // A look-up for another printer, by kind or by name, does not leave its trays to this printer.
            string other = PrinterHelper.GetPrinterInfoFile("Other");
            File.WriteAllText(other, "300\tOther tray\n", Encoding.GetEncoding(1252));
            Assert.Equal(300, PrinterHelper.GetPapersource("Other", 300).RawKind);
            // Trays are kept per printer: after the look-up for "Other", this printer still
            // resolves from its own file.
            Assert.Equal("Lower tray", PrinterHelper.GetPapersource(printer, 258).SourceName);
            Assert.Equal(300, PrinterHelper.GetPapersource("Other", "other tray").RawKind);
            Assert.Equal(258, PrinterHelper.GetPapersource(printer, "Lower tray").RawKind);
            File.Delete(other);
            File.Delete(file);
        }

        [Fact]
        public void PrinterHelper_AsksThePrinterWhenNoTrayIsCached()
        {
            // With no cache file and an empty in-memory list, the helper has to query the
            // installed printer.
            File.Delete(PrinterHelper.GetPrinterInfoFile("PDF"));
            PrinterHelper.ClearTrayList();
            var settings = new PrinterSettings { PrinterName = "PDF" };
            // The cups-pdf printer has no trays: its default source stands in.
            Assert.Equal(settings.DefaultPageSettings.PaperSource.RawKind, PrinterHelper.GetPapersource("PDF", 1).RawKind);
            // The query writes the cache file, so the next look-up can read it.
            Assert.True(File.Exists(PrinterHelper.GetPrinterInfoFile("PDF")));
            Assert.Equal(settings.DefaultPageSettings.PaperSource.RawKind, PrinterHelper.SafeGetPaperSource(settings, 1).RawKind);
            Assert.Equal(settings.DefaultPageSettings.PaperSource.RawKind, PrinterHelper.SafeGetPaperSourceByRawKind(settings, 2).RawKind);
            // Raw kind 17 resolves to the size named 11x17.
            Assert.Equal("11x17", PrinterHelper.SafeGetPaperSizeByRawKind(settings, 17).PaperName);
            // An unknown kind such as 12345 falls back to the printer's default paper size.
            Assert.Equal(settings.DefaultPageSettings.PaperSize.PaperName, PrinterHelper.SafeGetPaperSizeByRawKind(settings, 12345).PaperName);
        }
    }
}
