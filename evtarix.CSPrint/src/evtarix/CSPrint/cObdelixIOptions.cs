/*
 * Declares the event delegates and the destination option interfaces that a caller fills in before
 * sending a report. Every destination type derives from the empty IObdelixDestinationOptionsBase,
 * so SendReportToDestination can accept any of them.
 */
using System;
namespace evtarix.CSPrint
{
    /// <summary>
    /// The handler receives the current print state when a printing event is raised.
    /// </summary>
    public delegate void PrintingEventHandler(IObdelixPrintState aPrintState);
    /// <summary>
    /// The handler receives a search string coming from the preview.
    /// </summary>
    public delegate void SearchPreviewHandler(string aSearchString);

    /// <summary>
    /// Common type of every destination options object handed to SendReportToDestination.
    /// </summary>
    public interface IObdelixDestinationOptionsBase
    {
    }


    public interface IObdelixDestinationOptions_Printer : IObdelixDestinationOptionsBase
    {
        String PrinterName { get; set; }
        Int32 CRPaperSource { get; set; }
        Int32 CRPrinterDuplex { get; set; }
        Int32 CRPageLeftMargin { get; set; }
        Int32 CRPageRightMargin { get; set; }
        Int32 CRPageTopMargin { get; set; }
        Int32 CRPageBottomMargin { get; set; }
    }
    public interface IObdelixDestinationOptions_Preview : IObdelixDestinationOptionsBase
    {
        String WindowTitle { get; set; }
        Int32 WindowTop { get; set; }
        Int32 WindowLeft { get; set; }
        Int32 WindowHeight { get; set; }
        Int32 WindowWidth { get; set; }
        System.Windows.Forms.FormWindowState WindowState { get; set; }
        /// <summary>
        /// This is a read-only handle of the preview form, held as a 32-bit integer.
        /// </summary>
        Int32 FormHandle { get; }
        event SearchPreviewHandler SearchPreviewEvent;
    }

    public interface IObdelixDestinationOptions_File : IObdelixDestinationOptionsBase
    {
        String DiskFileName { get; set; }
        Boolean DuplicateFileName { get; set; }
    }
    public interface IObdelixDestinationOptions_FileHTML : IObdelixDestinationOptionsBase
    {
        String DiskBaseFolder { get; set; }
        String HTMLFileName { get; set; }
        /// <summary>
        /// This property is read-only, so the implementation supplies the full HTML file name;
        /// callers set only the folder and the file name.
        /// </summary>
        String HTMLFullFileName { get; }
    }
    public interface IObdelixDestinationOptions_Mapi : IObdelixDestinationOptionsBase
    {
        String ToList { get; set; }
        String CCList { get; set; }
        String Subject { get; set; }
        String Message { get; set; }
    }
}
