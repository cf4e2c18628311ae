#pragma warning disable CA1303 // Do not pass literals as localized parameters
using System;
using evtarix.CommonTools;
using CrystalDecisions.Shared;

namespace evtarix.CSPrint
{
    /// <summary>
    /// Virtual class to handle destination format options
    /// </summary>
    public class cObdelixDestinationOptionsBase : cObdelixPrintBase
    {
#pragma warning disable IDE1006 // Naming Styles      
        private const string CATEGORY = "cObdelixDestinationOptionsBase";
#pragma warning restore IDE1006 // Naming Styles

        /// <summary>
        /// Internal error IDs
        /// </summary>
        public enum eError
        {
            /// <summary>
            /// Destination object format incompatible
            /// </summary>
            FmtDestObjInCompatible
        }

        /// <summary>
        /// Report document (internal use only)
        /// </summary>
        protected internal X3ReportDocument x3ReportDocument;
        /// <summary>
        /// Get ReportDocument object
        /// </summary>
        public X3ReportDocument ReportDocument => x3ReportDocument;

        /// <summary>
        /// Class name
        /// </summary>
        internal string pDestType;

        /// <summary>
        /// Create an instance of destination option object, the common labels are stored in cObdelixPrintMain from where this 
        /// destination object has been created
        /// </summary>
        /// <param name="aPrintMain">PrintMain object reference</param>
        protected internal cObdelixDestinationOptionsBase(cObdelixPrintMain aPrintMain) : base(aPrintMain)
        {
            // GetType() reports the runtime subclass name, so messages and errors name the
            // concrete destination rather than the base class.
            pDestType = GetType().Name;
            // The destination shares the report document that the print main object already holds;
            // Dispose below closes and disposes that shared document.
            x3ReportDocument = oParentPrintMain.crystalReportDocument;
        }
        /// <summary>
        /// Virtual method to set up destination format options
        /// </summary>
        internal virtual void Prepare_CROptions()
        {
        }
        /// <summary>
        /// /Virtual method to send the destination format options
        /// </summary>
        internal virtual void Send()
        {
            // A destination that does not override Send always fails here, so every usable
            // destination must supply its own Send.
            throw ManageObdelixException("DestinationObjectInvalid", pDestType);
        }
        /// <summary>
        /// Management of destination option object
        /// </summary>
        /// <param name="aErrorId">Error ID</param>
        /// <param name="aInnerException">Inner exception to be included</param>
        /// <param name="aParams">Parameters to manage the message</param>
        /// <returns>BaseException</returns>
        protected internal BaseException ManageDestBaseObdelixException(eError aErrorId, Exception aInnerException, params object[] aParams)
        {
            // The error is looked up under this base class category, so the eError value is
            // resolved in the base message table even when thrown from a subclass.
            BaseException baseException = oCommon.GetBaseException(CATEGORY, aErrorId, aInnerException, aParams);
            SetInfosObdelixException(baseException);
            return baseException;
        }
        /// <summary>
        /// Free the object related resources
        /// </summary>
        public override void Dispose()
        {
            // The null-conditional keeps this trace from throwing when no document was attached;
            // the message then ends with an empty name.
            SetInfosText("Disposing document " + ReportDocument?.Name);
            // Base resources are released first, and the report document is closed and disposed
            // afterwards.
            base.Dispose();
            if (ReportDocument != null)
            {
                // Close runs before Dispose so the document is shut down before its resources are
                // freed.
                ReportDocument.Close();
                ReportDocument.Dispose();
            }
        }
    }
}
