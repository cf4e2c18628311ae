/*
 * Runs one print from the command line: a cObdelixPrintMain made with a cObdelixTrace and "ENG"
 * opens the report in args[0], treats each argument after the format either as a PARAMETER=VALUE
 * pair or as the target, then sends the report and prints the print state. The exit code is 2 for
 * fewer than three arguments, 0 when the print state reports Completed, and 1 otherwise.
 */
using System;
using evtarix.CommonTools;
using evtarix.CSPrint;

namespace evtarix.Example
{
    /// <summary>
    /// Drives evtarix.CSPrint as its calling program does: opens a report, sets parameters, sends the report to a
    /// destination in a format and prints the print state.
    /// Usage: evtarix.Example.exe REPORT DESTINATION FORMAT [TARGET] [PARAMETER=VALUE ...]
    ///   DESTINATION: file (TARGET = file name), html (TARGET = base folder), preview, printer (TARGET = printer name),
    ///                mail (TARGET = recipient)
    ///   FORMAT: pdf, crystalreport, msword, msworddocx, rtf, text, csv, tab, excel, exceldataonly,
    ///           excelworkbookdataonly, html, print, preview
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Windows Forms, used by the preview and the trace timer, needs a single-threaded
        /// apartment.
        /// </summary>
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("Usage: evtarix.Example.exe REPORT DESTINATION FORMAT [TARGET] [PARAMETER=VALUE ...]");
                return 2;
            }
            // Stays empty for preview or when every extra argument holds "="; when several
            // arguments lack "=", the last one wins.
            string target = "";
            using (var printMain = new cObdelixPrintMain(new cObdelixTrace(), "ENG"))
            {
                try
                {
                    printMain.OpenReport(args[0]);
                    for (int i = 3; i < args.Length; i++)
                    {
                        // Split at the first "=" only, so "Filter=a=b" sets Filter to "a=b";
                        // parameters are set in argument order, after OpenReport has loaded the
                        // report.
                        string[] parameter = args[i].Split(new[] { '=' }, 2);
                        if (parameter.Length == 2) printMain.SetReportParameterByObdelixValue(parameter[0], parameter[1]);
                        else target = args[i];
                    }
                    // The destination is built after OpenReport because mail takes its subject
                    // from OptionsGeneral.ReportFileName; an unknown destination or format name
                    // throws ArgumentException, which the catch below does not take, so it leaves
                    // Main after printMain is disposed.
                    printMain.SendReportToDestination(GetDestination(printMain, args[1], target), GetFormat(printMain, args[2]));
                }
                catch (BaseException)
                {
                    // The print state holds the coded exception and its log.
                }
                // Printed after a successful send and after a coded failure alike.
                Console.WriteLine(printMain.PrintState.ToString());
                return printMain.PrintState.PrintStatus == PrintStatusEnum.Completed ? 0 : 1;
            }
        }

        private static IObdelixDestinationOptionsBase GetDestination(cObdelixPrintMain aPrintMain, string aName, string aTarget)
        {
            // Names match case-sensitively; the html destination always writes "report.html" under
            // the target folder.
            switch (aName)
            {
                case "file":
                    IObdelixDestinationOptions_File file = aPrintMain.GetObdelixDestinationOptions_File();
                    file.DiskFileName = aTarget;
                    return file;
                case "html":
                    IObdelixDestinationOptions_FileHTML html = aPrintMain.GetObdelixDestinationOptions_FileHTML();
                    html.DiskBaseFolder = aTarget;
                    html.HTMLFileName = "report.html";
                    return html;
                case "preview":
                    return aPrintMain.GetObdelixDestinationOptions_Preview();
                case "printer":
                    IObdelixDestinationOptions_Printer printer = aPrintMain.GetObdelixDestinationOptions_Printer();
                    printer.PrinterName = aTarget;
                    return printer;
                case "mail":
                    IObdelixDestinationOptions_Mapi mail = aPrintMain.GetObdelixDestinationOptions_Mapi();
                    mail.ToList = aTarget;
                    // The subject is the report path exactly as given in args[0].
                    mail.Subject = aPrintMain.OptionsGeneral.ReportFileName;
                    return mail;
                default:
                    throw new ArgumentException("Unknown destination: " + aName);
            }
        }

        private static IObdelixFormatOptionsBase GetFormat(cObdelixPrintMain aPrintMain, string aName)
        {
            // Each name maps to one factory, case included; "csv" gives the character-separated
            // options.
            switch (aName)
            {
                case "pdf": return aPrintMain.GetObdelixFormatOptions_PDF();
                case "crystalreport": return aPrintMain.GetObdelixFormatOptions_CrystalReport();
                case "msword": return aPrintMain.GetObdelixFormatOptions_MSWord();
                case "msworddocx": return aPrintMain.GetObdelixFormatOptions_MSWordDocx();
                case "rtf": return aPrintMain.GetObdelixFormatOptions_RTF();
                case "text": return aPrintMain.GetObdelixFormatOptions_Text();
                case "csv": return aPrintMain.GetObdelixFormatOptions_CharacterSeparator();
                case "tab": return aPrintMain.GetObdelixFormatOptions_TAB();
                case "excel": return aPrintMain.GetObdelixFormatOptions_Excel();
                case "exceldataonly": return aPrintMain.GetObdelixFormatOptions_ExcelDataOnly();
                case "excelworkbookdataonly": return aPrintMain.GetObdelixFormatOptions_ExcelWorkbookDataOnly();
                case "html": return aPrintMain.GetObdelixFormatOptions_HTML();
                case "print": return aPrintMain.GetObdelixFormatOptions_Print();
                case "preview": return aPrintMain.GetObdelixFormatOptions_Preview();
                default: throw new ArgumentException("Unknown format: " + aName);
            }
        }
    }
}
