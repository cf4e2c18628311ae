/*
 * Drives the print main object through the calls a host program makes: open a report file, set
 * parameters and connections, then send the report to a destination with a format. The Report
 * helper opens the sample report beside the test binary and exports it to a temporary file, which
 * the tests read back as text. That text starts with the export format line and the title, then
 * the page content. Tests also check the print state each send leaves behind (NotStarted,
 * Completed, or Failed with the coded exception), and the lines written to an active trace file.
 */
using System;
using System.IO;
using System.Linq;
using evtarix.CommonTools;
using evtarix.CSPrint;
using Newtonsoft.Json;
using Xunit;

namespace evtarix.Tests
{
    /// <summary>The sample report of the example, opened and sent as a calling program does.</summary>
    internal static class Report
    {
        /// <summary>
        /// The path is resolved against the test binary folder, so it doesn't depend on the working
        /// directory, and it is the exact name OptionsGeneral reports back.
        /// </summary>
        internal static readonly string Sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample.rpt");

        /// <summary>
        /// With no trace given, a new cObdelixTrace is used; callers dispose the returned object,
        /// and disposing closes the report.
        /// </summary>
        internal static cObdelixPrintMain Open(IObdelixTrace aTrace = null)
        {
            var printMain = new cObdelixPrintMain(aTrace ?? new cObdelixTrace(), "ENG");
            printMain.OpenReport(Sample);
            return printMain;
        }

        internal static string Export(cObdelixPrintMain aPrintMain, IObdelixFormatOptionsBase aFormat)
        {
            IObdelixDestinationOptions_File file = aPrintMain.GetObdelixDestinationOptions_File();
            // Each export gets a new temporary file, so repeated exports on one object never read
            // each other's output.
            file.DiskFileName = Path.GetTempFileName();
            aPrintMain.SendReportToDestination(file, aFormat);
            return File.ReadAllText(file.DiskFileName);
        }
    }

    public class PrintMainTests
    {
        [Fact]
        public void OpenReport_ListsItsParametersAndReportNames()
        {
            using (cObdelixPrintMain printMain = Report.Open())
            {
                Assert.Equal(Report.Sample, printMain.OptionsGeneral.ReportFileName);
                var fields = printMain.GetParameterFields().Cast<CObdelixParameterField>().ToList();
                // Names come back in this order, the third one included.
                Assert.Equal(new[] { "Customer", "MinAmount", "__x3opt__" }, fields.Select(f => f.Name));
                // The JSON is indented and camelCase; CRLF in the expected text is swapped for
                // Environment.NewLine so it matches wherever the test runs.
                Assert.Equal("{\r\n  \"name\": \"Customer\",\r\n  \"promptText\": \"Customer code\",\r\n  \"hasDefaultValue\": true\r\n}".Replace("\r\n", Environment.NewLine), fields[0].ToJson());
                Assert.True(fields[1].EnableNullValue);
                // The JSON reads back into the same type with the flag intact.
                Assert.True(JsonConvert.DeserializeObject<CObdelixParameterField>(fields[0].ToJson()).HasDefaultValue);

                var options = (cObdelixOptionsGeneral)printMain.OptionsGeneral;
                options.GlobalConnectionInfos.UserID = "U1";
                Assert.True(options.GetReportNames(out string reference, out string save));
                // With user U1 the save name gets _CrDll_U1 before the extension, so sample.rpt
                // becomes sample_CrDll_U1.rpt, while the reference name stays the opened file.
                Assert.Equal(Report.Sample.Replace(".rpt", "_CrDll_U1.rpt"), save);
                Assert.Equal(Report.Sample, reference);
                Assert.True(options.IsFromServer);
            }
        }

        [Fact]
        public void OpenReport_OfAMissingFileFailsWithACodedException()
        {
            using (var printMain = new cObdelixPrintMain(new cObdelixTrace(), "ENG"))
            {
                // A missing file fails with the OpenReport code, and the same exception object is
                // kept in the print state; the report name stays empty.
                var e = Assert.Throws<BaseException>(() => printMain.OpenReport("/no/such/report.rpt"));
                Assert.True(e.IsCode("OpenReport"));
                Assert.Equal(PrintStatusEnum.Failed, printMain.PrintState.PrintStatus);
                Assert.Same(e, printMain.PrintState.ObdelixException);
                Assert.Equal("", printMain.OptionsGeneral.ReportFileName);
            }
        }

        [Fact]
        public void Parameters_TakeOneValueOrARangeConvertedToTheirType()
        {
            using (cObdelixPrintMain printMain = Report.Open())
            {
                printMain.SetReportParameterByObdelixValue("Customer", "C042");
                // Two values set a range, which the export shows as "10 - 20.5", the values as
                // given.
                printMain.SetReportParameterByObdelixValue("MinAmount", "10", "20.5");
                string text = Report.Export(printMain, printMain.GetObdelixFormatOptions_PDF());
                Assert.Contains("Orders of customer C042", text);
                Assert.Contains("Amounts from 10 - 20.5", text);

                // A value that doesn't convert to the parameter's type fails with ParameterValue;
                // an unknown name fails with ParameterUnknown.
                Assert.True(Assert.Throws<BaseException>(() => printMain.SetReportParameterByObdelixValue("MinAmount", "ten")).IsCode("ParameterValue"));
                Assert.True(Assert.Throws<BaseException>(() => printMain.SetReportParameterByObdelixValue("Nope", "1")).IsCode("ParameterUnknown"));
                // Each of those failures marks the state Failed.
                Assert.Equal(PrintStatusEnum.Failed, printMain.PrintState.PrintStatus);
            }
        }

        /// <summary>
        /// Each database type qualifies the location differently: Oracle gives owner.table, SQL
        /// Server prefixes the database, and PostgreSQL lowercases owner and table while the user
        /// stays upper case.
        /// </summary>
        [Theory]
        [InlineData(BaseTypeEnum.Oracle, "", "Location=SCOTT.ORDERS Server=ORCL Database= User=SCOTT")]
        [InlineData(BaseTypeEnum.SqlServer, "SALES", "Location=SALES.SCOTT.ORDERS Server=ORCL Database=SALES User=SCOTT")]
        [InlineData(BaseTypeEnum.PostgreSQL, "sales", "Location=scott.orders Server=ORCL Database=sales User=SCOTT")]
        public void Connections_PerTableAndGlobal_QualifyTheTableLocation(BaseTypeEnum aBaseType, string aDataBase, string aExpected)
        {
            using (cObdelixPrintMain printMain = Report.Open())
            {
                IObdelixConnectionInfos connection = printMain.GetObdelixConnection();
                Fill(connection, aBaseType, aDataBase);
                printMain.SetObdelixConnectionToTable("ORDERS", connection);
                Assert.Contains("Table: ORDERS " + aExpected, Report.Export(printMain, printMain.GetObdelixFormatOptions_PDF()));
            }
            // The same location is expected when the connection is set globally rather than on the
            // one table.
            using (cObdelixPrintMain printMain = Report.Open())
            {
                Fill(printMain.OptionsGeneral.GlobalConnectionInfos, aBaseType, aDataBase);
                Assert.Contains("Table: ORDERS " + aExpected, Report.Export(printMain, printMain.GetObdelixFormatOptions_PDF()));
            }
        }

        private static void Fill(IObdelixConnectionInfos aConnection, BaseTypeEnum aBaseType, string aDataBase)
        {
            aConnection.BaseType = aBaseType;
            aConnection.DataSourceName = "ORCL";
            aConnection.DataBaseName = aDataBase;
            aConnection.UserID = "SCOTT";
            aConnection.Password = "tiger";
        }

        [Fact]
        public void Connections_OfAnUnsetTypeOrAnUnknownTableFail()
        {
            using (cObdelixPrintMain printMain = Report.Open())
            {
                IObdelixConnectionInfos connection = printMain.GetObdelixConnection();
                // A fresh connection's base type is unset, so even the known table ORDERS is
                // refused.
                Assert.True(Assert.Throws<BaseException>(() => printMain.SetObdelixConnectionToTable("ORDERS", connection)).IsCode(cObdelixConnectionInfos.eError.BaseTypeUnknown));
                connection.BaseType = BaseTypeEnum.Oracle;
                // Once a type is set, an unknown table name fails with its own code.
                Assert.True(Assert.Throws<BaseException>(() => printMain.SetObdelixConnectionToTable("NOPE", connection)).IsCode("TableUnknown"));
            }
        }

        [Theory]
        [InlineData("PDF", "PortableDocFormat")]
        [InlineData("CrystalReport", "CrystalReport")]
        [InlineData("MSWord", "WordForWindows")]
        [InlineData("MSWordDocx", "WordForWindows")]
        [InlineData("RTF", "RichText")]
        [InlineData("Text", "Text")]
        [InlineData("CharacterSeparator", "CharacterSeparatedValues")]
        [InlineData("TAB", "TabSeperatedText")]
        [InlineData("Excel", "Excel")]
        [InlineData("ExcelDataOnly", "ExcelRecord")]
        [InlineData("ExcelWorkbookDataOnly", "ExcelWorkbook")]
        public void FileExport_WritesEachFileFormat(string aFormat, string aExportFormatType)
        {
            using (cObdelixPrintMain printMain = Report.Open())
            {
                printMain.SetReportParameterByObdelixValue("Customer", "C001");
                // The format getter is found by reflection as "GetObdelixFormatOptions_" plus the
                // theory's format, so each row needs a public method of that name. MSWord and
                // MSWordDocx both report WordForWindows.
                var format = (IObdelixFormatOptionsBase)typeof(cObdelixPrintMain).GetMethod("GetObdelixFormatOptions_" + aFormat).Invoke(printMain, null);
                string text = Report.Export(printMain, format);
                Assert.StartsWith("ExportFormatType: " + aExportFormatType + Environment.NewLine + "Title: Orders of a customer", text);
                // Quotes are stripped because the separated-value formats wrap fields in
                // delimiters.
                Assert.Contains("Total for C001", text.Replace("'", "").Replace("\"", ""));
                Assert.Equal(PrintStatusEnum.Completed, printMain.PrintState.PrintStatus);
            }
        }

        [Fact]
        public void FileExport_HonoursThePageRangeAndPaperOfItsFormat()
        {
            using (cObdelixPrintMain printMain = Report.Open())
            {
                IObdelixFormatOptions_MSWord word = printMain.GetObdelixFormatOptions_MSWord();
                word.StartPageN = 2;
                word.StopPageN = 2;
                word.PaperOrientation = PaperOrientationEnum.Landscape;
                // Size 8 appears as PaperA3 in the export, next to the orientation.
                word.CRPaperSize = 8;
                string text = Report.Export(printMain, word);
                Assert.Contains("Paper: Landscape PaperA3", text);
                // Start and stop both at 2 keep only the second page.
                Assert.Contains("Page 2", text);
                Assert.DoesNotContain("Page 1", text);
                Assert.DoesNotContain("Page 3", text);
            }
        }

        [Fact]
        public void FileExport_JoinsSeparatedValuesAndPaginatesText()
        {
            using (cObdelixPrintMain printMain = Report.Open())
            {
                IObdelixFormatOptions_CharacterSeparator csv = printMain.GetObdelixFormatOptions_CharacterSeparator();
                // By default fields are joined with a comma and wrapped in double quotes.
                Assert.Contains("\"__x3opt tray: 1__\",\"Order 1001 - 250.00\"", Report.Export(printMain, csv));
                csv.FieldSeparator = ";";
                csv.FieldDelimiter = "'";
                Assert.Contains("'__x3opt tray: 1__';'Order 1001 - 250.00'", Report.Export(printMain, csv));
                // The tab format joins fields with a tab and no delimiters.
                Assert.Contains("__x3opt tray: 1__\tOrder 1001 - 250.00", Report.Export(printMain, printMain.GetObdelixFormatOptions_TAB()));

                IObdelixFormatOptions_Text text = printMain.GetObdelixFormatOptions_Text();
                text.LinesPerPage = 2;
                // Setting lines per page alone adds no form feeds; pagination has to be switched
                // on.
                Assert.DoesNotContain("\f", Report.Export(printMain, text));
                text.UsePagination = true;
                // With two lines per page the sample's text gives four form feeds.
                Assert.Equal(4, Report.Export(printMain, text).Count(c => c == '\f'));
            }
        }

        [Fact]
        public void HtmlExport_WritesUnderTheBaseFolderAndTheReportName()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            using (var printMain = new cObdelixPrintMain(new cObdelixTrace(), "ENG"))
            {
                // The destination names the report's folder from its path's backslashes (MONO_IOMAP maps them).
                printMain.OpenReport(Report.Sample.Replace('/', '\\'));
                IObdelixDestinationOptions_FileHTML html = printMain.GetObdelixDestinationOptions_FileHTML();
                html.DiskBaseFolder = folder;
                html.HTMLFileName = "index.html";
                printMain.SendReportToDestination(html, printMain.GetObdelixFormatOptions_HTML());
                // The full name joins the base folder, the report name without extension and the
                // file name with backslashes: folder\sample\index.html.
                Assert.Equal(folder + "\\sample\\index.html", html.HTMLFullFileName);
                Assert.StartsWith("ExportFormatType: HTML40", File.ReadAllText(Path.Combine(folder, "sample", "index.html")));

                // From page 2 to the last page.
                IObdelixFormatOptions_HTML format = printMain.GetObdelixFormatOptions_HTML();
                // StopPageN is left unset.
                format.StartPageN = 2;
                // Sending again to the same destination overwrites index.html, as the page checks
                // below show.
                printMain.SendReportToDestination(html, format);
                string text = File.ReadAllText(Path.Combine(folder, "sample", "index.html"));
                Assert.DoesNotContain("Page 1", text);
                Assert.Contains("Page 3", text);
            }
        }

        [Fact]
        public void PrintState_IsCompletedWithItsLog_OrFailedWithTheCodedException()
        {
            using (cObdelixPrintMain printMain = Report.Open())
            {
                // Before any send the state is NotStarted.
                Assert.Equal(PrintStatusEnum.NotStarted, printMain.PrintState.PrintStatus);
                Report.Export(printMain, printMain.GetObdelixFormatOptions_PDF());
                Assert.Equal("Print completed", printMain.PrintState.PrintStatusMsg);
                // The log keeps each step with its level, and the file export adds this step.
                Assert.Contains(printMain.PrintState.Log.AllMessages, l => l.Level == MsgLevelEnum.eStep && l.Line == "Export to the file");

                IObdelixDestinationOptions_File file = printMain.GetObdelixDestinationOptions_File();
                // The plain file destination rejects HTML; HTML goes through the FileHTML
                // destination instead.
                var e = Assert.Throws<BaseException>(() => printMain.SendReportToDestination(file, printMain.GetObdelixFormatOptions_HTML()));
                Assert.True(e.IsCode(cObdelixDestinationOptionsBase.eError.FmtDestObjInCompatible));
                IObdelixPrintState state = printMain.PrintState;
                Assert.Equal(PrintStatusEnum.Failed, state.PrintStatus);
                Assert.Same(e, state.ObdelixException);
                // ToString starts with the status message, the page counter and the logged steps
                // marked "-->"; the exception message follows after "***".
                Assert.StartsWith("Print failed\nPage 0 of 0\n-->Open report", state.ToString());
                Assert.Contains("\n*** Message: The destination [cObdelixDestinationOptions_File] does not accept the format [cObdelixFormatOptions_HTML].", state.ToString());
            }
        }

        [Fact]
        public void ForceCloseAndDispose_CloseTheReport()
        {
            cObdelixPrintMain printMain = Report.Open();
            // After a forced close the object still answers: there are no parameters, and an
            // export has no page content.
            printMain.ForceCloseDocument();
            Assert.Empty(printMain.GetParameterFields());
            Assert.DoesNotContain("Page 1", Report.Export(printMain, printMain.GetObdelixFormatOptions_PDF()));
            printMain.OpenReport(Report.Sample);
            // Dispose closes a reopened report the same way.
            printMain.Dispose();
            Assert.Empty(printMain.GetParameterFields());
        }

        [Fact]
        public void ResourceTrace_ReachesAnActiveTrace()
        {
            string file = Path.GetTempFileName();
            var trace = new cObdelixTrace();
            // A trace opened at info level writes to the file, and the print object adds its
            // resource and step lines to it.
            trace.Open(MsgLevelEnum.eInfo, file);
            using (cObdelixPrintMain printMain = Report.Open(trace))
            {
                Report.Export(printMain, printMain.GetObdelixFormatOptions_PDF());
            }
            // The trace is closed before the file is read back.
            trace.Close();
            string traced = File.ReadAllText(file);
            Assert.Contains(".NET Framework version: ", traced);
            Assert.Contains("Calling assembly: evtarix.CSPrint.dll", traced);
            Assert.Contains("OS Version : ", traced);
            // The memory line needs numbers in MB for total and free memory.
            Assert.Matches("Memory current process : .* / Total Memory: [0-9]+ MB / Free Memory: [0-9]+ MB", traced);
            Assert.DoesNotContain("Cannot get Win32_OperatingSystem information", traced);
            // Either the CPU usage line or the message for an unavailable process counter is
            // accepted.
            Assert.Matches("(Current process CPU usage : |Cannot get ProcessCounter information)", traced);
            Assert.Contains("Export to the file", traced);
        }
    }
}
