#pragma warning disable CA1303 // Do not pass literals as localized parameters
#pragma warning disable CA1305 // Specify IFormatProvider
#pragma warning disable CA1844 // Provide memory-based overrides of async methods when subclassing 'Stream'
using System;
using evtarix.CommonTools;
using CrystalDecisions.Shared;
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'FormWindowState' is unsupported on: 'ios', 'maccatalyst', 'tvos'

namespace evtarix.CSPrint
{
    /// <summary>
    /// Class to handle the destination format options, it is always created in OBDELIXPrintMain
    /// </summary>
    public class cObdelixDestinationOptions_FileHTML : cObdelixDestinationOptionsBase, IObdelixDestinationOptions_FileHTML
    {
#pragma warning disable IDE1006 // Naming Styles      
        private const string CATEGORY = "cObdelixDestinationOptions_FileHTML";
#pragma warning restore IDE1006 // Naming Styles

        /// <summary>
        /// Private folder member
        /// </summary>
        private string pDiskBaseFolder = "";
        /// <summary>
        /// Base folder for the HTML export, hta.html folder localtion
        /// </summary>
        public string DiskBaseFolder
        {
            get { return pDiskBaseFolder; }
            set
            {
                // A null value would throw on EndsWith just below.
                pDiskBaseFolder = value;
                // Insert separator
                if (!pDiskBaseFolder.EndsWith("\\"))
                {
                    // A trailing backslash is added so the report folder name can be appended
                    // directly; "C:\out" becomes "C:\out\".
                    pDiskBaseFolder = pDiskBaseFolder + "\\";
                }
            }
        }

        /// <summary>
        /// Private member for the destination file data
        /// </summary>
        private string pHTMLFileName = "";
        /// <summary>
        /// HTML FileName based on DiskBaseFolder, see HTMLFullFileName to know effective file name
        /// </summary>
        public string HTMLFileName { get => pHTMLFileName; set => pHTMLFileName = value; }

        /// <summary>
        /// Report path + HTML file name, see DiskBaseFolder and HTMLFileName which are used for corresponding outputs
        /// </summary>
        public string HTMLFullFileName => HTMLReportBaseDir() + pHTMLFileName;

        /// <summary>
        /// Retrievs report base dir for HTML outpout
        /// </summary>
        /// <returns>String containing report parent folder</returns>
        public string HTMLReportBaseDir()
        {
            // The report file name gives the subfolder name, so every report exports into its own
            // folder under DiskBaseFolder.
            string reportFileName = oParentPrintMain.OptionsGeneral.ReportFileName;
#pragma warning disable IDE0057 // Use range operator
            // If there is no backslash, LastIndexOf returns -1 and first becomes 0, so the whole
            // name is used.
            int first = reportFileName.LastIndexOf("\\") + 1;
#pragma warning restore IDE0057 // Use range operator
            // The first dot after the last backslash ends the folder name, so "C:\r\Sales.v2.rpt"
            // gives "Sales". A name with no dot after it makes last -1, and Substring then throws.
            int last = reportFileName.IndexOf(".", first);
            string altDir = (reportFileName.Substring(first, last - first)) + "\\";

            // For example base "C:\out\" with report "C:\r\Sales.rpt" gives "C:\out\Sales\".
            return pDiskBaseFolder + altDir;
        }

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
            DiskOutput
        }
        /// <summary>
        /// Create an instance of destination option object, the common labels are stored in cObdelixPrintMain from where this 
        /// destination object has been created
        /// </summary>
        /// <param name="aPrintMain">PrintMain object reference</param>
        internal cObdelixDestinationOptions_FileHTML(cObdelixPrintMain aPrintMain) : base(aPrintMain)
        {
        }
        /// <summary>
        /// Method to set up destination format options
        /// </summary>
        internal override void Prepare_CROptions()
        {
            SetInfosStepByID(CATEGORY, eStep.Prepare);
            VerifyCompatibility();

            DiskFileDestinationOptions oCrTypeDiskFileDestinationOptions = ExportOptions.CreateDiskFileDestinationOptions();
            // The export target is the base folder plus the report-named folder plus HTMLFileName,
            // for example "C:\out\Sales\index.html".
            oCrTypeDiskFileDestinationOptions.DiskFileName = HTMLFullFileName;

            ExportOptions oCrExportOptions = x3ReportDocument.ExportOptions;
            oCrExportOptions.ExportDestinationType = ExportDestinationType.DiskFile;

            oCrExportOptions.ExportDestinationOptions = oCrTypeDiskFileDestinationOptions;
            // The folder and the file name are logged separately as two message parameters.
            SetInfosMsgByID(CATEGORY, eInfo.DiskOutput, HTMLReportBaseDir(), pHTMLFileName);
        }
        /// <summary>
        /// Internal Method to check if the destination class is compatible with numerous format options classes
        /// </summary>
        internal void VerifyCompatibility()
        {
            cObdelixFormatOptionsBase oFmtObj = oParentPrintMain.oFormatOptions;
            if (!VerifyExport(oFmtObj))
            {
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
            // Only the HTML format is accepted, which is the reverse of the plain-file list.
            if (aFormatOptions is cObdelixFormatOptions_HTML)
            { verified = true; }

            return verified;
        }
        internal override void Send()
        {
            SetInfosStepByID(CATEGORY, eStep.Send);

            // Passing the document's own ExportOptions uses the values set by Prepare_CROptions.
            x3ReportDocument.Export(x3ReportDocument.ExportOptions);
        }
    }
}
