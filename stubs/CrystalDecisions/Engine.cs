// Plain stand-in for the Crystal Reports runtime (CrystalDecisions.CrystalReports.Engine): a report is a plain
// XML definition (see README), and an export writes a plain text rendition of it. It is not the real engine.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using CrystalDecisions.ReportAppServer.Controllers;
using CrystalDecisions.ReportAppServer.DataDefModel;
using CrystalDecisions.Shared;
using PaperSize = CrystalDecisions.Shared.PaperSize;
using PaperSource = CrystalDecisions.Shared.PaperSource;

namespace CrystalDecisions.CrystalReports.Engine
{
    public class SummaryInfo
    {
        public string ReportTitle { get; set; } = "";
    }

    public class Table
    {
        private TableLogOnInfo pLogOnInfo = new TableLogOnInfo();
        internal bool IsCommand;

        public string Name { get; internal set; }
        public string Location { get; set; }

        /// <summary>A copy: a change reaches the table only through ApplyLogOnInfo.</summary>
        public TableLogOnInfo LogOnInfo => new TableLogOnInfo { ConnectionInfo = pLogOnInfo.ConnectionInfo.Copy() };

        public void ApplyLogOnInfo(TableLogOnInfo aLogOnInfo)
        {
            pLogOnInfo = new TableLogOnInfo { ConnectionInfo = aLogOnInfo.ConnectionInfo.Copy() };
        }

        private ISCRTable RasTable => new RasTableInfo(IsCommand ? "CrystalReports.CommandTable" : "CrystalReports.Table");
    }

    public class Tables : Collection<Table> { }

    public class Database
    {
        public Tables Tables { get; } = new Tables();
    }

    public class PrintOptions
    {
        private string pPrinterName;
        private PageMargins pMargins;

        public PaperSize PaperSize { get; set; }
        public PaperSource PaperSource { get; set; } = PaperSource.Auto;
        public PaperOrientation PaperOrientation { get; set; }
        public PrinterDuplex PrinterDuplex { get; set; }
        public bool DissociatePageSizeAndPrinterPaperSize { get; set; }

        /// <summary>The report's printer, else the default one; only an installed printer is taken.</summary>
        public string PrinterName
        {
            get { return pPrinterName ?? new PrinterSettings().PrinterName; }
            set
            {
                if (!PrinterSettings.InstalledPrinters.Cast<string>().Contains(value))
                    throw new ArgumentException("The printer '" + value + "' is not installed.");
                pPrinterName = value;
            }
        }

        internal void SetSavedPrinter(string aPrinterName) { pPrinterName = aPrinterName; }

        public void ApplyPageMargins(PageMargins aMargins) { pMargins = aMargins; }

        public void CopyTo(PrinterSettings aPrinterSettings, PageSettings aPageSettings)
        {
            if (!string.IsNullOrEmpty(PrinterName)) aPrinterSettings.PrinterName = PrinterName;
            aPageSettings.PrinterSettings = aPrinterSettings;
            aPageSettings.Landscape = PaperOrientation == PaperOrientation.Landscape;
            SelectPaper(aPrinterSettings, aPageSettings, (int)PaperSize, (int)PaperSource);
            if (PrinterDuplex != PrinterDuplex.Default) aPrinterSettings.Duplex = (Duplex)(int)PrinterDuplex;
            // Twips to hundredths of an inch.
            if (!pMargins.Equals(PageMargins.Empty))
                aPageSettings.Margins = new Margins((int)(pMargins.leftMargin / 14.4), (int)(pMargins.rightMargin / 14.4), (int)(pMargins.topMargin / 14.4), (int)(pMargins.bottomMargin / 14.4));
        }

        /// <summary>Takes the printer's paper size and source of those raw kinds; 0 (the default) keeps the printer's own.</summary>
        internal static void SelectPaper(PrinterSettings aPrinterSettings, PageSettings aPageSettings, int aSizeRawKind, int aSourceRawKind)
        {
            foreach (System.Drawing.Printing.PaperSize size in aPrinterSettings.PaperSizes)
                if (aSizeRawKind != 0 && size.RawKind == aSizeRawKind) aPageSettings.PaperSize = size;
            foreach (System.Drawing.Printing.PaperSource source in aPrinterSettings.PaperSources)
                if (aSourceRawKind != 0 && source.RawKind == aSourceRawKind) aPageSettings.PaperSource = source;
        }
    }

    public class FormatEngine
    {
        private readonly ReportDocument pReport;
        internal FormatEngine(ReportDocument aReport) { pReport = aReport; }

        /// <summary>
        /// The context is ignored and the count is that of the page elements in the definition,
        /// whereas Crystal Reports formats the report to find its last page.
        /// </summary>
        public int GetLastPageNumber(ReportPageRequestContext aContext) => pReport.Pages.Count;
    }

    public class ReportDocument : IDisposable
    {
        /// <summary>Where the mail destination leaves the mail and its attachment instead of a mail client.</summary>
        public const string MailFolderVariable = "CRYSTAL_STUB_MAIL_FOLDER";

        private static readonly Dictionary<ExportFormatType, string> Extensions = new Dictionary<ExportFormatType, string>
        {
            { ExportFormatType.PortableDocFormat, ".pdf" }, { ExportFormatType.CrystalReport, ".rpt" },
            { ExportFormatType.RichText, ".rtf" }, { ExportFormatType.WordForWindows, ".doc" },
            { ExportFormatType.Excel, ".xls" }, { ExportFormatType.ExcelRecord, ".xls" },
            { ExportFormatType.ExcelWorkbook, ".xlsx" }, { ExportFormatType.Text, ".txt" },
            { ExportFormatType.CharacterSeparatedValues, ".csv" }, { ExportFormatType.TabSeperatedText, ".ttx" },
            { ExportFormatType.HTML40, ".html" },
        };

        /// <summary>Each page holds its objects' names, kinds and raw texts.</summary>
        internal List<List<(string Name, ReportObjectInstanceKind Kind, string Text)>> Pages = new List<List<(string, ReportObjectInstanceKind, string)>>();

        public string Name { get; private set; } = "";
        public SummaryInfo SummaryInfo { get; private set; } = new SummaryInfo();
        public ParameterFields ParameterFields { get; private set; } = new ParameterFields();
        public Database Database { get; private set; } = new Database();
        public PrintOptions PrintOptions { get; private set; } = new PrintOptions();
        public ExportOptions ExportOptions { get; private set; } = new ExportOptions();
        public ReportClientDocument ReportClientDocument { get; }
        public FormatEngine FormatEngine { get; }

        public ReportDocument() { ReportClientDocument = new ReportClientDocument(this); FormatEngine = new FormatEngine(this); }

        /// <summary>Reads a report definition; a missing or unreadable file throws.</summary>
        public virtual void Load(string aFileName)
        {
            XElement root = XDocument.Load(aFileName).Root;
            if (root.Name != "report") throw new InvalidDataException(aFileName + " is not a report definition.");
            Close();
            Name = Path.GetFileName(aFileName.Replace('\\', Path.DirectorySeparatorChar));
            SummaryInfo.ReportTitle = (string)root.Attribute("title") ?? "";
            PrintOptions.SetSavedPrinter((string)root.Attribute("printer"));
            PrintOptions.PaperOrientation = (PaperOrientation)Enum.Parse(typeof(PaperOrientation), (string)root.Attribute("orientation") ?? "DefaultPaperOrientation");
            PrintOptions.PaperSize = (PaperSize)Enum.Parse(typeof(PaperSize), (string)root.Attribute("paperSize") ?? "DefaultPaperSize");
            foreach (XElement p in root.Elements("parameter"))
            {
                var field = new ParameterField
                {
                    Name = (string)p.Attribute("name"),
                    PromptText = (string)p.Attribute("prompt") ?? "",
                    ParameterValueType = (ParameterValueKind)Enum.Parse(typeof(ParameterValueKind), (string)p.Attribute("type") ?? "StringParameter"),
                    EnableNullValue = (bool?)p.Attribute("allowNull") ?? false,
                };
                foreach (XElement d in p.Elements("default"))
                    field.DefaultValues.Add(new ParameterDiscreteValue { Value = d.Value });
                ParameterFields.Add(field);
            }
            foreach (XElement t in root.Elements("table"))
            {
                var table = new Table { Name = (string)t.Attribute("name"), Location = (string)t.Attribute("location") ?? (string)t.Attribute("name"), IsCommand = (bool?)t.Attribute("command") ?? false };
                table.ApplyLogOnInfo(new TableLogOnInfo { ConnectionInfo = new ConnectionInfo {
                    ServerName = (string)t.Attribute("server") ?? "", DatabaseName = (string)t.Attribute("database") ?? "",
                    UserID = (string)t.Attribute("user") ?? "", Password = (string)t.Attribute("password") ?? "" } });
                Database.Tables.Add(table);
            }
            foreach (XElement page in root.Elements("page"))
                Pages.Add(page.Elements().Select(o => ((string)o.Attribute("name") ?? "", o.Name == "field" ? ReportObjectInstanceKind.Field : ReportObjectInstanceKind.Text, o.Value)).ToList());
        }

        public void SetDatabaseLogon(string aUser, string aPassword, string aServer, string aDatabase)
        {
            foreach (Table table in Database.Tables)
                table.ApplyLogOnInfo(new TableLogOnInfo { ConnectionInfo = new ConnectionInfo { ServerName = aServer, DatabaseName = aDatabase, UserID = aUser, Password = aPassword } });
        }

        /// <summary>An object's text with each {?Name} replaced by that parameter's current values.</summary>
        internal string GetObjectText(string aText)
        {
            return Regex.Replace(aText, @"\{\?([^}]+)\}", m =>
            {
                ParameterField field = ParameterFields[m.Groups[1].Value];
                if (field == null) return m.Value;
                return string.Join(", ", field.CurrentValues.Select(v => v is ParameterRangeValue r
                    ? ToText(r.StartValue) + " - " + ToText(r.EndValue)
                    : ToText(((ParameterDiscreteValue)v).Value)));
            });
        }

        private static string ToText(object aValue) => Convert.ToString(aValue, CultureInfo.InvariantCulture);

        public void Export() { Export(ExportOptions); }

        public void Export(ExportOptions aOptions)
        {
            string text = Render(aOptions);
            switch (aOptions.ExportDestinationType)
            {
                case ExportDestinationType.DiskFile:
                    string fileName = ((DiskFileDestinationOptions)aOptions.ExportDestinationOptions).DiskFileName;
                    if (aOptions.ExportFormatOptions is HTMLFormatOptions html)
                        fileName = Path.Combine(html.HTMLBaseFolderName, Path.GetFileNameWithoutExtension(Name), html.HTMLFileName);
                    if (string.IsNullOrEmpty(fileName)) throw new ArgumentException("No file name given for the export.");
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileName)));
                    File.WriteAllText(fileName, text);
                    break;
                // Crystal Reports hands this destination to the mail client; this stub writes the
                // attachment and a .mail.txt file into the folder named by MailFolderVariable, or
                // the temp folder when that variable is not set.
                case ExportDestinationType.MicrosoftMail:
                    var mail = (MicrosoftMailDestinationOptions)aOptions.ExportDestinationOptions;
                    if (string.IsNullOrEmpty(mail.MailToList)) throw new InvalidOperationException("The mail has no recipient.");
                    string folder = Environment.GetEnvironmentVariable(MailFolderVariable) ?? Path.GetTempPath();
                    string attachment = Path.GetFileNameWithoutExtension(Name) + Extensions[aOptions.ExportFormatType];
                    File.WriteAllText(Path.Combine(folder, attachment), text);
                    File.WriteAllText(Path.Combine(folder, attachment + ".mail.txt"), "To: " + mail.MailToList + "\nCC: " + mail.MailCCList
                        + "\nSubject: " + mail.MailSubject + "\nAttachment: " + attachment + "\n\n" + mail.MailMessage + "\n");
                    break;
                default:
                    throw new NotSupportedException("Export destination " + aOptions.ExportDestinationType + " is not supported.");
            }
        }

        /// <summary>
        /// The plain rendition: format, title, paper, tables with their location and logon, then the pages in the
        /// page range with their objects' texts; CSV and tab-separated text give one joined line a page.
        /// </summary>
        private string Render(ExportOptions aOptions)
        {
            var lines = new List<string>
            {
                "ExportFormatType: " + aOptions.ExportFormatType,
                "Title: " + SummaryInfo.ReportTitle,
                "Paper: " + PrintOptions.PaperOrientation + " " + PrintOptions.PaperSize,
            };
            foreach (Table t in Database.Tables)
            {
                ConnectionInfo c = t.LogOnInfo.ConnectionInfo;
                lines.Add("Table: " + t.Name + " Location=" + t.Location + " Server=" + c.ServerName + " Database=" + c.DatabaseName + " User=" + c.UserID);
            }
            var range = aOptions.ExportFormatOptions as PageRangeFormatOptions;
            var body = new List<string>();
            for (int n = 1; n <= Pages.Count; n++)
            {
                if (range != null && range.UsePageRange && (n < range.FirstPageNumber || n > range.LastPageNumber)) continue;
                IEnumerable<string> texts = Pages[n - 1].Select(o => GetObjectText(o.Text));
                if (aOptions.ExportFormatType == ExportFormatType.CharacterSeparatedValues && aOptions.ExportFormatOptions is CharacterSeparatedValuesFormatOptions csv)
                    body.Add(string.Join(csv.SeparatorText, texts.Select(s => csv.Delimiter + s + csv.Delimiter)));
                else if (aOptions.ExportFormatType == ExportFormatType.TabSeperatedText)
                    body.Add(string.Join("\t", texts));
                else
                {
                    body.Add("Page " + n);
                    body.AddRange(texts);
                }
            }
            int linesPerPage = aOptions.ExportFormatType == ExportFormatType.Text ? (aOptions.ExportFormatOptions as TextFormatOptions)?.LinesPerPage ?? 0 : 0;
            for (int i = 0; i < body.Count; i++)
            {
                lines.Add(body[i]);
                if (linesPerPage > 0 && (i + 1) % linesPerPage == 0) lines.Add("\f");
            }
            return string.Join(Environment.NewLine, lines) + Environment.NewLine;
        }

        public void Close()
        {
            Name = "";
            SummaryInfo = new SummaryInfo();
            ParameterFields = new ParameterFields();
            Database = new Database();
            PrintOptions = new PrintOptions();
            ExportOptions = new ExportOptions();
            Pages.Clear();
        }

        public void Dispose() { Close(); }
    }
}
