/*
 * Defines the contract for a print engine: it opens a report file, fills in the report's
 * parameters and table connections, and sends the report to a destination in a chosen format.
 * Callers fetch a destination options object and a format options object from this same instance,
 * fill them in, and pass one of each to SendReportToDestination. PrintState reports the progress
 * and errors of the current job. The engine is IDisposable, so it should be disposed when printing
 * is finished.
 */
using System;
using System.Collections.Generic;
using evtarix.CommonTools;

namespace evtarix.CSPrint
{
    public interface IObdelixPrintMain : IDisposable
    {
        /// <summary>
        /// The destination and format options come from the matching GetObdelix... methods of this same
        /// instance.
        /// </summary>
        void SendReportToDestination(IObdelixDestinationOptionsBase aDestination, IObdelixFormatOptionsBase aFormatOptions);

        void OpenReport(string aFullFilename);

        void ForceCloseDocument();

        void SetReportParameterByObdelixValue(string aParName, string aParLornetroValue);

        /// <summary>
        /// This overload takes a start value and an end value for one parameter instead of a single
        /// value.
        /// </summary>
        void SetReportParameterByObdelixValue(string aParName, string aParLornetroStartValue, string aParLornetroEndValue);

        IObdelixOptionsGeneral OptionsGeneral { get; }

        IObdelixConnectionInfos GetObdelixConnection();

        /// <summary>
        /// Applies connection infos to one named table of the open report; GetObdelixConnection
        /// returns an object of the same type to fill in.
        /// </summary>
        void SetObdelixConnectionToTable(string aTableName, IObdelixConnectionInfos aConnectionInfos);

        IObdelixDestinationOptions_File GetObdelixDestinationOptions_File();

        IObdelixDestinationOptions_FileHTML GetObdelixDestinationOptions_FileHTML();

        IObdelixDestinationOptions_Preview GetObdelixDestinationOptions_Preview();

        IObdelixDestinationOptions_Printer GetObdelixDestinationOptions_Printer();

        IObdelixDestinationOptions_Mapi GetObdelixDestinationOptions_Mapi();
                
        IObdelixFormatOptions_PDF GetObdelixFormatOptions_PDF();

        IObdelixFormatOptions_CrystalReport GetObdelixFormatOptions_CrystalReport();

        IObdelixFormatOptions_MSWord GetObdelixFormatOptions_MSWord();

        IObdelixFormatOptions_MSWordDocx GetObdelixFormatOptions_MSWordDocx();

        IObdelixFormatOptions_Excel GetObdelixFormatOptions_Excel();

        IObdelixFormatOptions_ExcelDataOnly GetObdelixFormatOptions_ExcelDataOnly();

        IObdelixFormatOptions_ExcelWorkbookDataOnly GetObdelixFormatOptions_ExcelWorkbookDataOnly();

        IObdelixFormatOptions_CharacterSeparator GetObdelixFormatOptions_CharacterSeparator();

        IObdelixFormatOptions_RTF GetObdelixFormatOptions_RTF();

        IObdelixFormatOptions_Text GetObdelixFormatOptions_Text();

        IObdelixFormatOptions_HTML GetObdelixFormatOptions_HTML();

        IObdelixFormatOptions_Print GetObdelixFormatOptions_Print();

        IObdelixFormatOptions_Preview GetObdelixFormatOptions_Preview();

        /// <summary>
        /// PrintState gives the IObdelixPrintState of the current job, with its status, pages, log and
        /// any exception.
        /// </summary>
        IObdelixPrintState PrintState { get; }

        /// <summary>
        /// Returns the report's parameters as IObdelixParameterField items, each giving the name,
        /// the prompt text and whether a null value or a default value applies.
        /// </summary>
        List<IObdelixParameterField> GetParameterFields();
    }
}
