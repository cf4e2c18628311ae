// Plain stand-in for the Crystal Reports runtime (CrystalDecisions.CrystalReports.ViewerObjectModel and
// CrystalDecisions.Windows.Forms): the report's pages as text objects, drawn on a printer page or shown in a
// viewer control with a search box. Only what evtarix.CSPrint calls; it is not the real renderer.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.CrystalReports.ViewerObjectModel;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.ViewerObjectModel
{
    public class ReportObjectInstance
    {
        private readonly ReportDocument pReport;
        private readonly string pText;

        internal ReportObjectInstance(ReportDocument aReport, string aName, ReportObjectInstanceKind aKind, string aText)
        {
            pReport = aReport; ObjectName = aName; Kind = aKind; pText = aText;
        }

        public string ObjectName { get; }
        public ReportObjectInstanceKind Kind { get; }
        public string getObjectText() => pReport.GetObjectText(pText);
    }

    public class SectionInstance
    {
        public List<ReportObjectInstance> ReportObjectInstances { get; } = new List<ReportObjectInstance>();
    }

    /// <summary>One page of the report, its objects in a single section.</summary>
    public class PageObject
    {
        internal PageObject(ReportDocument aReport, int aPageNumber)
        {
            Report = aReport;
            PageNumber = aPageNumber;
            var section = new SectionInstance();
            foreach (var o in aReport.Pages[aPageNumber - 1])
                section.ReportObjectInstances.Add(new ReportObjectInstance(aReport, o.Name, o.Kind, o.Text));
            SectionInstances.Add(section);
        }

        internal ReportDocument Report { get; }
        public int PageNumber { get; }
        public int LastPageNumber => Report.Pages.Count;
        public List<SectionInstance> SectionInstances { get; } = new List<SectionInstance>();
        internal IEnumerable<string> Texts => SectionInstances.SelectMany(s => s.ReportObjectInstances).Select(o => o.getObjectText());
    }
}

namespace CrystalDecisions.Windows.Forms
{
    public class MainReportDocument
    {
        private readonly ReportDocument pReport;
        internal MainReportDocument(ReportDocument aReport) { pReport = aReport; }

        /// <summary>The page of that number, or null past the report's pages.</summary>
        public PageObject GetPage(int aPageNumber)
        {
            return aPageNumber >= 1 && aPageNumber <= pReport.Pages.Count ? new PageObject(pReport, aPageNumber) : null;
        }
    }

    public class ReportDocumentManager
    {
        private readonly List<ReportDocument> pReports = new List<ReportDocument>();
        public ReportDocumentManager(IntPtr aOwner) { }
        public void AddReport(ReportDocument aReport, bool aOwned, object aContext) { pReports.Add(aReport); }
        public MainReportDocument GetMainReportDocument(int aIndex) => new MainReportDocument(pReports[aIndex]);
    }

    public static class PrintingHelper
    {
        /// <summary>Gives the page the report's orientation.</summary>
        public static void QueryPageSettings(QueryPageSettingsEventArgs e, PageObject aPage)
        {
            if (aPage != null && aPage.Report.PrintOptions.PaperOrientation != PaperOrientation.DefaultPaperOrientation)
                e.PageSettings.Landscape = aPage.Report.PrintOptions.PaperOrientation == PaperOrientation.Landscape;
        }

        /// <summary>Draws the page's object texts, moves on to the next page and says whether one follows.</summary>
        public static void PrintPage(PrintPageEventArgs e, PageObject aPage, PrintLayoutSettings aLayout, ref int aPageNumber, ref int aHorizontalPageNumber)
        {
            using (var font = new Font(FontFamily.GenericMonospace, 10))
            {
                float top = e.MarginBounds.Top;
                foreach (string text in aPage.Texts)
                {
                    e.Graphics.DrawString(text, font, Brushes.Black, e.MarginBounds.Left, top);
                    top += e.Graphics.MeasureString(text, font).Height;
                }
            }
            aPageNumber++;
            aHorizontalPageNumber = 1;
            e.HasMorePages = aPageNumber <= aPage.LastPageNumber;
        }
    }

    public class SearchEventArgs : EventArgs
    {
        public string TextToSearch { get; set; }
    }

    public delegate void SearchEventHandler(object source, SearchEventArgs e);

    /// <summary>Shows the report's pages as text, with a search box that raises Search.</summary>
    public class CrystalReportViewer : UserControl
    {
        /// <summary>
        /// The pages appear as plain lines of text in a text box here, unlike the Crystal Reports
        /// viewer, which draws the formatted pages.
        /// </summary>
        private readonly TextBox pPages = new TextBox { Name = "pages", Multiline = true, ReadOnly = true, HideSelection = false, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };
        private readonly TextBox pSearchText = new TextBox { Name = "searchText", Dock = DockStyle.Fill };
        private readonly Button pSearchButton = new Button { Name = "searchButton", Text = "Search", Dock = DockStyle.Right };
        private object pReportSource;

        public CrystalReportViewer()
        {
            var bar = new Panel { Dock = DockStyle.Top, Height = 26 };
            bar.Controls.Add(pSearchText);
            bar.Controls.Add(pSearchButton);
            Controls.Add(pPages);
            Controls.Add(bar);
            pSearchButton.Click += (s, e) => OnSearch();
        }

        public int ActiveViewIndex { get; set; }
        /// <summary>
        /// Only stored: this viewer has no toolbar, so the value hides nothing, unlike the Crystal
        /// Reports viewer, where it shows or hides the refresh button.
        /// </summary>
        public bool ShowRefreshButton { get; set; }
        /// <summary>
        /// Only stored: there is no tool panel to resize here, unlike the Crystal Reports viewer.
        /// </summary>
        public int ToolPanelWidth { get; set; }
        public event SearchEventHandler Search;

        public object ReportSource
        {
            get { return pReportSource; }
            set
            {
                pReportSource = value;
                var report = value as ReportDocument;
                var main = new MainReportDocument(report);
                pPages.Text = report == null ? "" : string.Join(Environment.NewLine, Enumerable.Range(1, report.Pages.Count)
                    .SelectMany(n => new[] { "Page " + n }.Concat(main.GetPage(n).Texts)));
            }
        }

        /// <summary>Raises Search with the text of the box, then selects its first occurrence.</summary>
        private void OnSearch()
        {
            Search?.Invoke(this, new SearchEventArgs { TextToSearch = pSearchText.Text });
            int found = pSearchText.Text.Length == 0 ? -1 : pPages.Text.IndexOf(pSearchText.Text, StringComparison.CurrentCultureIgnoreCase);
            if (found >= 0) pPages.Select(found, pSearchText.Text.Length);
        }
    }
}
