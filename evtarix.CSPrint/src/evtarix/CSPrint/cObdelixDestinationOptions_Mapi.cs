#pragma warning disable CA1303 // Do not pass literals as localized parameters
#pragma warning disable CA1305 // Specify IFormatProvider
using System;
using evtarix.CommonTools;
using CrystalDecisions.Shared;
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'FormWindowState' is unsupported on: 'ios', 'maccatalyst', 'tvos'

namespace evtarix.CSPrint
{
    /// <summary>
    /// Class to handle the destination format options, it is always created in OBDELIXPrintMain
    /// </summary>
    public class cObdelixDestinationOptions_Mapi : cObdelixDestinationOptionsBase, IObdelixDestinationOptions_Mapi
    {
#pragma warning disable IDE1006 // Naming Styles      
        private const string CATEGORY = "cObdelixDestinationOptions_Mapi";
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
            /// Send Mail to (E-mail)
            /// </summary>
            SendMailTo
        }
#pragma warning disable CA1307 // Specify StringComparison for clarity
        /// <summary>
        /// Internal error IDs
        /// </summary>
#pragma warning restore CA1307 // Specify StringComparison for clarity
        private enum eError
        {
            /// <summary>
            /// Send mail failed
            /// </summary>
            SendMail
        }
        /// <summary>
        /// To
        /// </summary>
        public string ToList { get; set; }
        /// <summary>
        /// CC
        /// </summary>
        public string CCList { get; set; }
        /// <summary>
        /// Subject
        /// </summary>
        public string Subject { get; set; }
        /// <summary>
        /// Message
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// Create an instance of destination option object, the common labels are stored in cObdelixPrintMain from where this 
        /// destination object has been created
        /// </summary>
        /// <param name="aPrintMain">PrintMain object reference</param>
        internal cObdelixDestinationOptions_Mapi(cObdelixPrintMain aPrintMain) : base(aPrintMain)
        {
        }
        /// <summary>
        /// Method to set up destination format options
        /// </summary>
        internal override void Prepare_CROptions()
        {
            SetInfosStepByID(CATEGORY, eStep.Prepare);
            VerifyCompatibility();

            // Crystal's Microsoft Mail destination hands the exported report to the desktop mail
            // client with these recipients and this text.
            MicrosoftMailDestinationOptions oCrTypeMicrosoftMailDestinationOptions = ExportOptions.CreateMicrosoftMailDestinationOptions();
            oCrTypeMicrosoftMailDestinationOptions.MailToList = ToList;
            oCrTypeMicrosoftMailDestinationOptions.MailCCList = CCList;
            oCrTypeMicrosoftMailDestinationOptions.MailSubject = Subject;
            oCrTypeMicrosoftMailDestinationOptions.MailMessage = Message;

            // The options are written onto the shared document, so the Export in Send picks them
            // up.
            ExportOptions oCrExportOptions = x3ReportDocument.ExportOptions;
            oCrExportOptions.ExportDestinationType = ExportDestinationType.MicrosoftMail;
            oCrExportOptions.ExportDestinationOptions = oCrTypeMicrosoftMailDestinationOptions;
            // Only the To list is logged; the CC list, subject and message are not logged.
            SetInfosMsgByID(CATEGORY, eInfo.SendMailTo, ToList);
        }
        /// <summary>
        /// Internal Method to check if the destination class is compatible with numerous format options classes
        /// </summary>
        internal void VerifyCompatibility()
        {
            cObdelixFormatOptionsBase oFmtObj = oParentPrintMain.oFormatOptions;
            // Mail accepts exactly the same formats as a disk file, because the report is exported
            // as a file attachment.
            if (!cObdelixDestinationOptions_File.VerifyExport(oFmtObj))
            {
                throw ManageDestBaseObdelixException(cObdelixDestinationOptionsBase.eError.FmtDestObjInCompatible, null, pDestType, oFmtObj.pFormatType);
            }
        }
        internal override void Send()
        {
            SetInfosStepByID(CATEGORY, eStep.Send);
            try
            {
                x3ReportDocument.Export(x3ReportDocument.ExportOptions);
            }
            catch (Exception exText)
            {
                // Any export failure is reported as a mail send error, and the original exception
                // is kept as the inner exception.
                throw ManageObdelixException(CATEGORY, eError.SendMail, exText);
            }
        }
    }
}
