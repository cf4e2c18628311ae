using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.CrystalReports.ViewerObjectModel;
using System;
namespace evtarix.CSPrint {
  // Subclass of ReportDocument to override classes defined in the report.
  public class X3ReportDocument : ReportDocument {

    // Marker that starts CR options: __x3opt
    const string MARKER = "__x3opt";

    cObdelixPrintMain printMain;

    public X3ReportDocument(cObdelixPrintMain printMain) {
      this.printMain = printMain;
    }

    // Scan given page object for CR options.
    // Gathered options are returned gathered in a ReportPrinterSettings object.
    // The caller is responsible for initializing with desired default settings.
    internal ReportPrinterSettings ScanPage(PageObject po) {
      int pageNum = po.PageNumber;
      // The empty trace line keeps each scanned page apart in the info messages.
      _trace("");
      _trace("Scanning page: PageNum=" + pageNum);
      // A new object is built on every call, so Tray stays -1 unless a marker on this page sets
      // it.
      ReportPrinterSettings rps = new ReportPrinterSettings();
      foreach (SectionInstance si in po.SectionInstances) {
        int si_count = si.ReportObjectInstances.Count;
        for (var roi_i = 0; roi_i < si_count; roi_i++) {
          var roi = si.ReportObjectInstances[roi_i];
          var itemText = roi.getObjectText();
          _trace("  item text='" + itemText + "', obj={Name=" + roi.ObjectName + ", Kind=" + roi.Kind + "}");
          if (roi.Kind == CrystalDecisions.Shared.ReportObjectInstanceKind.Text ||
              roi.Kind == CrystalDecisions.Shared.ReportObjectInstanceKind.Field) {
            // Matching is done on a lowercased copy so "__X3OPT" also counts. The substring is
            // still cut from the original text, so option values keep their case.
            var lower = itemText.ToLower();
            if (lower.StartsWith(X3ReportDocument.MARKER)) {
              // Find marker explicit end
              // Example (\n = linefeed):
              // foo|__x3opt|opt1:val1;opt2:val2;...|__\nBar"
              var j = lower.IndexOf("__", X3ReportDocument.MARKER.Length);
              if (j != -1) {
                _trace("  **FOUND OPT** '" + itemText);
                // Successfully matched end marker "__"
                // => inspect in-between string
                // => parse options => ReportPrinterSettings
                var opts = itemText.Substring(X3ReportDocument.MARKER.Length, j - X3ReportDocument.MARKER.Length);
                // Options from every marker on the page go into the same settings object, so a
                // later tray value replaces an earlier one.
                this._parseOptions(rps, opts.Split(new char[] { ';' }));
              }
            }
          }
        }
      }
      return rps;
    }

    // Parse given option text gathered in CR and populate given ReportPrinterSettings accordingly.
    void _parseOptions(ReportPrinterSettings rps, string[] options) {
      foreach (var option in options) {
        var trimmed = option.Trim();
        // Look for 'name' and 'value' in text formatted as "name: value"
        var pname = trimmed;
        string pvalue = null;

        int position = trimmed.IndexOf(':');
        if (position != -1) {
          pname = trimmed.Substring(0, position).ToLower().Trim();
          pvalue = trimmed.Substring(position + 1).Trim();
        }

        // --- PAPER SOURCE (TRAY)
        // e.g. "tray: 3"
        if (pname == "tray" || pname == "papersource") {
          try {
            // An empty value or one that does not parse, such as "tray: x" or a number past Int32,
            // resets Tray to -1 (undefined) and does not throw.
            rps.Tray = (pvalue == null || pvalue.Length == 0) ? -1 : Int32.Parse(pvalue);
          } catch (System.Exception) {
            rps.Tray = -1;
          }
        }
      }
    }

    void _trace(string msg) {
      this.printMain.SetInfosMsg(msg);
    }
  }

  // --- Printer settings gathered in CR
  class ReportPrinterSettings {
    // Paper source/input tray ("Upper/Lower paper tray)
    // Allow overriding default printer settings
    // -1 = undefined
    internal int Tray = -1;
  }

  class Logger {
    internal static void Write(string s) {
    }
  }
}
