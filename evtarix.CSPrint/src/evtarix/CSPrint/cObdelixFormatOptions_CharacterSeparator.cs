/*
 * Holds the field separator and field delimiter for character-separated export, starting from the
 * CSV pair, and on Prepare_CROptions copies them into a fresh options object installed on the
 * report document.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.Runtime.InteropServices;

namespace evtarix.CSPrint
{
    [ClassInterface(ClassInterfaceType.None)]
    public class cObdelixFormatOptions_CharacterSeparator : cObdelixFormatOptionsBase, evtarix.CommonTools.IObdelixFormatOptions_CharacterSeparator, evtarix.CommonTools.IObdelixFormatOptionsBase
    {
        private const string CATEGORY = "cObdelixFormatOptions_CharacterSeparator";

        internal cObdelixFormatOptions_CharacterSeparator(cObdelixPrintMain aPrintMain) : base(aPrintMain)
        {
            // Runs at construction, so a new instance starts with a comma separator and a
            // double-quote delimiter instead of null strings.
            SetToCSV();
        }

        public string FieldSeparator { get; set; }

        public string FieldDelimiter { get; set; }

        private enum eStep
        {
            Prepare
        }

        /// <summary>
        /// Public, so callers can restore the CSV pair after setting custom characters; it
        /// overwrites both properties.
        /// </summary>
        public void SetToCSV()
        {
            FieldSeparator = ",";
            FieldDelimiter = "\"";
        }

        internal override void Prepare_CROptions()
        {
            SetInfosStepByID(CATEGORY, eStep.Prepare);
            CharacterSeparatedValuesFormatOptions foptions = ExportOptions.CreateCharacterSeparatedValuesFormatOptions();
            // Values are copied as they are at call time, so later changes to the properties need
            // another Prepare_CROptions call to reach the document.
            foptions.Delimiter = FieldDelimiter;
            foptions.SeparatorText = FieldSeparator;
            ExportOptions crOptions = oCR_RepDoc.ExportOptions;
            crOptions.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
            crOptions.ExportFormatOptions = foptions;
        }
    }
}
