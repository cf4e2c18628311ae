using System;
namespace evtarix.CSPrint
{
    public interface IObdelixPrintState
    {
        evtarix.CommonTools.PrintStatusEnum PrintStatus { get; }
        string PrintStatusMsg { get; }
        evtarix.CommonTools.IObdelixLog Log { get; }
        Int32 NumberOfPages { get; }
        Int32 CurrentPageNumber { get; }
        string ToString();
        evtarix.CommonTools.BaseException ObdelixException { get; }
    }

    /// <summary>
    /// Classe destinée à contenir les infos sur l'impression en cours
    /// </summary>
    public class cObdelixPrintState : cObdelixPrintBase, IObdelixPrintState
    {
        private const string CATEGORY = "cObdelixPrintState";
        /// <summary>
        /// The values act as text lookup keys next to PrintStatusEnum under the same category;
        /// changing them changes which message is found.
        /// </summary>
        private enum eInfo
        {
            PagesInfos = 0, PrintStatus = 1
        }

        internal evtarix.CommonTools.PrintStatusEnum pPrintingStatus;
        internal evtarix.CommonTools.cObdelixLog oLog;
        internal Int32 pCurrentPageNumber;
        internal evtarix.CommonTools.BaseException pObdelixException;
        
        internal cObdelixPrintState(cObdelixPrintMain pPrintMain) : base(pPrintMain)
        {
            // Reset sets every field, so a new state starts the same as one reused between print
            // jobs: page 0, no exception, an empty log and NotStarted.
            this.Reset();
        }

        /// <summary>
        /// Status de l'impression en cours: voir PrintStatusEnum
        /// PrintStatus Impression : Début / Rapport ok / Impression Ok / En cours / Erreur ...
        /// </summary>
        public evtarix.CommonTools.PrintStatusEnum PrintStatus
        {
            get
            {
                return pPrintingStatus;
            }
        }

        public string PrintStatusMsg
        {
            get
            {
                // The message text is looked up by category and enum value, so every
                // PrintStatusEnum value needs a text under the "cObdelixPrintState" category.
                return oCommon.GetTextByEnum(CATEGORY, this.pPrintingStatus);
            }
        }

        /// <summary>
        /// Nombre de pages du rapport lancé en impression
        /// </summary>
        public Int32 NumberOfPages
        {
            get
            {
                // Always 0 here, so the page line of ToString shows the current page against a
                // total of 0.
                return 0;
            }
        }
        /// <summary>
        /// Numéro de la page en cours d'impression
        /// </summary>
        public Int32 CurrentPageNumber
        {
            get
            {
                return this.pCurrentPageNumber;
            }
        }
        internal void Reset()
        {
            pCurrentPageNumber = 0;
            pObdelixException = null;
            // The log is replaced rather than cleared, so an IObdelixLog a caller took from Log
            // earlier keeps the old job's entries.
            oLog = new evtarix.CommonTools.cObdelixLog();
            pPrintingStatus = evtarix.CommonTools.PrintStatusEnum.NotStarted;
        }


        /// <summary>
        /// Dans le cas d'une erreur venant du serveur, c'est un objet qui contient le résultat du traitement
        /// </summary>
        public evtarix.CommonTools.BaseException ObdelixException
        {
            get
            {
                return pObdelixException;
            }
        }
        /// <summary>
        /// Dans le cas d'une erreur venant du serveur, c'est un objet qui contient le résultat du traitement
        /// </summary>
        public evtarix.CommonTools.IObdelixLog Log
        {
            get
            {
                return this.oLog;
            }
        }
        public override string ToString()
        {
            string lResult;
            // Status message, a newline, then the page line filled with the current page and
            // NumberOfPages, then the log text added with no separator.
            lResult = this.PrintStatusMsg + "\n" +
                oCommon.GetTextByEnum(CATEGORY, eInfo.PagesInfos, this.pCurrentPageNumber, this.NumberOfPages);
            lResult = lResult + this.oLog.ToString();
            return lResult;
        }
    }
}
