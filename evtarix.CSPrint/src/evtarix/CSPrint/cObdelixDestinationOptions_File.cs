#pragma warning disable CA1303 // Do not pass literals as localized parameters
#pragma warning disable CA1305 // Specify IFormatProvider
using System;
using evtarix.CommonTools;
using CrystalDecisions.Shared;
#pragma warning restore CA1303 // Do not pass literals as localized parameters
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'FormWindowState' is unsupported on: 'ios', 'maccatalyst', 'tvos'

namespace evtarix.CSPrint
{
    /// <summary>
    /// Class to handle the destination format options, it is always created in OBDELIXPrintMain
    /// </summary>
    public class cObdelixDestinationOptions_File : cObdelixDestinationOptionsBase, IObdelixDestinationOptions_File
    {
#pragma warning disable IDE1006 // Naming Styles      
        private const string CATEGORY = "cObdelixDestinationOptions_File";
#pragma warning restore IDE1006 // Naming Styles

        /// <summary>
        /// GUI IDs
        /// </summary>
        private enum eStep
        {
            Prepare,
            Send
        }
        /// <summary>
        /// Information data IDs
        /// </summary>
        private enum eInfo
        {
            /// <summary>
            /// Label to express the output Filename {0}
            /// </summary>
            DiskFileName
        }
        /// <summary>
        /// Full file name of the generated report 
        /// </summary>
        public string DiskFileName { get; set; } = "";
        /// <summary>
        /// Sorry file exists, please remove or insert a different name
        /// </summary>
        public bool DuplicateFileName { get; set; }

        /// <summary>
        /// Create an instance of destination option object, the common labels are stored in cObdelixPrintMain from where this 
        /// destination object has been created
        /// </summary>
        /// <param name="aPrintMain">PrintMain object reference</param>
        internal cObdelixDestinationOptions_File(cObdelixPrintMain aPrintMain) : base(aPrintMain)
        {
        }

        /// <summary>
        /// Method to set up destination format options
        /// </summary>
        internal override void Prepare_CROptions()
        {
            SetInfosStepByID(CATEGORY, eStep.Prepare);
            // The format is checked before any export option is touched, so an unsuitable format
            // throws without changing the document's export settings.
            VerifyCompatibility();

            DiskFileDestinationOptions oCrTypeDiskFileDestinationOptions = ExportOptions.CreateDiskFileDestinationOptions();
            // The name is passed as given; an empty name (the default) is not rejected here and
            // only shows up when Export runs.
            oCrTypeDiskFileDestinationOptions.DiskFileName = DiskFileName;

            // These settings go onto the shared document, so they are what Send's parameterless
            // Export will use.
            ExportOptions oCrExportOptions = x3ReportDocument.ExportOptions;
            oCrExportOptions.ExportDestinationType = ExportDestinationType.DiskFile;
            oCrExportOptions.ExportDestinationOptions = oCrTypeDiskFileDestinationOptions;
            SetInfosMsgByID(CATEGORY, eInfo.DiskFileName, DiskFileName);
        }
        /// <summary>
        /// Internal Method to check if the destination class is compatible with numerous format options classes
        /// </summary>
        internal void VerifyCompatibility()
        {
            cObdelixFormatOptionsBase oFmtObj = oParentPrintMain.oFormatOptions;
            if (!VerifyExport(oFmtObj))
            {
                // The message gets the destination class name and the format type, for example
                // this class name with an HTML format.
                throw ManageDestBaseObdelixException(eError.FmtDestObjInCompatible, null, pDestType, oFmtObj.pFormatType);
            }
        }

        /// <summary>
        /// Verify if exportable
        /// </summary>
        /// <param name="aFormatOptions"></param>
        /// <returns></returns>
        internal static bool VerifyExport(cObdelixFormatOptionsBase aFormatOptions)
        {
            bool verified = false;
            // HTML and Preview formats are not in this list, so they are refused for a plain file;
            // Mapi reuses this same list.
            if (aFormatOptions is cObdelixFormatOptions_PDF ||
                aFormatOptions is cObdelixFormatOptions_CrystalReport ||
                aFormatOptions is cObdelixFormatOptions_RTF ||
                aFormatOptions is cObdelixFormatOptions_Text ||
                aFormatOptions is cObdelixFormatOptions_ExcelDataOnly ||
                aFormatOptions is cObdelixFormatOptions_ExcelWorkbookDataOnly ||
                aFormatOptions is cObdelixFormatOptions_Excel ||
                aFormatOptions is cObdelixFormatOptions_MSWord ||
                aFormatOptions is cObdelixFormatOptions_MSWordDocx ||
                aFormatOptions is cObdelixFormatOptions_CharacterSeparator ||
                aFormatOptions is cObdelixFormatOptions_TAB)
            { verified = true; }

            return verified;
        }
        internal override void Send()
        {
            SetInfosStepByID(CATEGORY, eStep.Send);
            // Export with no argument relies on the ExportOptions set up in Prepare_CROptions, so
            // Prepare must run first.
            x3ReportDocument.Export();
        }
    }
}
