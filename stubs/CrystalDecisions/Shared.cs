// Plain stand-in for the Crystal Reports runtime (CrystalDecisions.Shared): only the types and members
// that evtarix.CSPrint calls, written from those callers. It is not the real engine.
using System;
using System.Collections.ObjectModel;

namespace CrystalDecisions.Shared
{
    public enum ExportDestinationType { NoDestination, DiskFile, MicrosoftMail }

    /// <summary>
    /// The Crystal Reports enum has further formats, among them EditableRTF, which this stub leaves
    /// out even though it declares EditableRTFExportFormatOptions.
    /// </summary>
    public enum ExportFormatType
    {
        NoFormat, CrystalReport, RichText, WordForWindows, Excel, PortableDocFormat, HTML40,
        ExcelRecord, Text, CharacterSeparatedValues, TabSeperatedText, ExcelWorkbook
    }

    /// <summary>
    /// Only a handful of sizes are listed here; the Crystal Reports enum has many more.
    /// </summary>
    public enum PaperSize { DefaultPaperSize = 0, PaperLetter = 1, PaperLegal = 5, PaperA3 = 8, PaperA4 = 9, PaperA5 = 11 }

    public enum PaperSource
    {
        Upper = 1, Lower, Middle, Manual, Envelope, EnvManual, Auto, Tractor, SmallFormat, LargeFormat,
        LargeCapacity, Cassette = 14, FormSource = 15
    }

    public enum PaperOrientation { DefaultPaperOrientation = 0, Portrait = 1, Landscape = 2 }

    public enum PrinterDuplex { Default = 0, Simplex = 1, Vertical = 2, Horizontal = 3 }

    public enum ReportObjectInstanceKind { Field, Text }

    public enum ParameterValueKind
    {
        NumberParameter, CurrencyParameter, BooleanParameter, DateParameter, StringParameter, DateTimeParameter, TimeParameter
    }

    /// <summary>Margins in twips, left, top, right, bottom.</summary>
    public struct PageMargins
    {
        public int leftMargin, topMargin, rightMargin, bottomMargin;
        public static readonly PageMargins Empty = new PageMargins();
        public PageMargins(int left, int top, int right, int bottom)
        {
            leftMargin = left; topMargin = top; rightMargin = right; bottomMargin = bottom;
        }
    }

    public class ExportDestinationOptions { }

    public class DiskFileDestinationOptions : ExportDestinationOptions
    {
        public string DiskFileName { get; set; }
    }

    public class MicrosoftMailDestinationOptions : ExportDestinationOptions
    {
        public string MailToList { get; set; }
        public string MailCCList { get; set; }
        public string MailSubject { get; set; }
        public string MailMessage { get; set; }
    }

    public class ExportFormatOptions { }

    /// <summary>The options whose page range the export honours.</summary>
    public class PageRangeFormatOptions : ExportFormatOptions
    {
        public bool UsePageRange { get; set; }
        public int FirstPageNumber { get; set; } = 1;
        public int LastPageNumber { get; set; } = 1;
    }

    public class PdfRtfWordFormatOptions : PageRangeFormatOptions { }

    public class EditableRTFExportFormatOptions : PageRangeFormatOptions { }

    public class ExcelFormatOptions : PageRangeFormatOptions
    {
        public bool ConvertDateValuesToString { get; set; }
        public bool ExcelUseConstantColumnWidth { get; set; }
    }

    public class HTMLFormatOptions : PageRangeFormatOptions
    {
        public string HTMLFileName { get; set; }
        public string HTMLBaseFolderName { get; set; }
        public bool HTMLHasPageNavigator { get; set; }
        public bool HTMLEnableSeparatedPages { get; set; }
    }

    public class ExcelDataOnlyFormatOptions : ExportFormatOptions
    {
        public bool SimplifyPageHeaders { get; set; }
    }

    public class CharacterSeparatedValuesFormatOptions : ExportFormatOptions
    {
        public string Delimiter { get; set; } = "\"";
        public string SeparatorText { get; set; } = ",";
    }

    public class TextFormatOptions : ExportFormatOptions
    {
        public int LinesPerPage { get; set; }
        public int CharactersPerInch { get; set; }
    }

    public class ExportOptions
    {
        public ExportDestinationType ExportDestinationType { get; set; }
        public ExportDestinationOptions ExportDestinationOptions { get; set; }
        public ExportFormatType ExportFormatType { get; set; }
        public ExportFormatOptions ExportFormatOptions { get; set; }

        public static DiskFileDestinationOptions CreateDiskFileDestinationOptions() => new DiskFileDestinationOptions();
        public static MicrosoftMailDestinationOptions CreateMicrosoftMailDestinationOptions() => new MicrosoftMailDestinationOptions();
        public static PdfRtfWordFormatOptions CreatePdfRtfWordFormatOptions() => new PdfRtfWordFormatOptions();
        public static EditableRTFExportFormatOptions CreateEditableRTFExportFormatOptions() => new EditableRTFExportFormatOptions();
        public static ExcelFormatOptions CreateExcelFormatOptions() => new ExcelFormatOptions();
        public static ExcelDataOnlyFormatOptions CreateDataOnlyExcelFormatOptions() => new ExcelDataOnlyFormatOptions();
        public static HTMLFormatOptions CreateHTMLFormatOptions() => new HTMLFormatOptions();
        public static CharacterSeparatedValuesFormatOptions CreateCharacterSeparatedValuesFormatOptions() => new CharacterSeparatedValuesFormatOptions();
        public static TextFormatOptions CreateTextFormatOptions() => new TextFormatOptions();
    }

    public class ConnectionInfo
    {
        public string ServerName { get; set; } = "";
        public string DatabaseName { get; set; } = "";
        public string UserID { get; set; } = "";
        public string Password { get; set; } = "";
        internal ConnectionInfo Copy() => (ConnectionInfo)MemberwiseClone();
    }

    public class TableLogOnInfo
    {
        public ConnectionInfo ConnectionInfo { get; set; } = new ConnectionInfo();
    }

    public abstract class ParameterValue { }

    public class ParameterDiscreteValue : ParameterValue
    {
        public object Value { get; set; }
    }

    public class ParameterRangeValue : ParameterValue
    {
        public object StartValue { get; set; }
        public object EndValue { get; set; }
    }

    public class ParameterValues : Collection<ParameterValue> { }

    public class ParameterField
    {
        public string Name { get; set; }
        public string PromptText { get; set; }
        public ParameterValueKind ParameterValueType { get; set; }
        public bool EnableNullValue { get; set; }
        public ParameterValues DefaultValues { get; } = new ParameterValues();
        public ParameterValues CurrentValues { get; } = new ParameterValues();
    }

    public class ParameterFields : Collection<ParameterField>
    {
        /// <summary>The parameter of that name, or null when the report has none.</summary>
        public ParameterField this[string name]
        {
            get
            {
                foreach (ParameterField field in this)
                    if (field.Name == name) return field;
                return null;
            }
        }
    }

    public class ReportPageRequestContext { }

    public class PrintLayoutSettings
    {
        public enum PrintScaling { ScaleToPrintableArea, ScaleToRealSize }
        public bool Centered { get; set; }
        public PrintScaling Scaling { get; set; }
        public bool FitHorizontalPages { get; set; }
    }
}
