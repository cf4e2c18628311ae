#pragma warning disable CA1303 // Do not pass literals as localized parameters
#pragma warning disable CA1305 // Specify IFormatProvider
using System;
using System.Windows.Forms;
using evtarix.CommonTools;
using CrystalDecisions.Shared;
#pragma warning restore CA1303 // Do not pass literals as localized parameters
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'FormWindowState' is unsupported on: 'ios', 'maccatalyst', 'tvos'

namespace evtarix.CSPrint
{
    /// <summary>
    /// Class to handle the destination format options, it is always created in OBDELIXPrintMain
    /// </summary>
    public class cObdelixDestinationOptions_Preview : cObdelixDestinationOptionsBase, IObdelixDestinationOptions_Preview
    {
#pragma warning disable IDE1006 // Naming Styles      
        private const string CATEGORY = "cObdelixDestinationOptions_Preview";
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
        /// GUI labels Ids
        /// </summary>
        private enum eGui
        {
            FormTitle,
        }

        /// <summary>
        /// Preview form
        /// </summary>
        private readonly cObdelixPreviewForm oPreviewForm;

        /// <summary>
        /// Preview window handle
        /// </summary>     
        public int FormHandle { get; }

        /// <summary>
        /// Preview window title
        /// </summary>     
        public string WindowTitle { get; set; }

        /// <summary>
        /// Private member for Preview window top
        /// </summary>
        private int pWindowTop;
        /// <summary>
        /// Preview window top
        /// </summary>     
        public int WindowTop
        {
            get { return pWindowTop; }
            set
            {
                // Zero or negative values are ignored, so the screen-based default stays. The same
                // rule applies to the other window setters below.
                if (value > 0)
                {
                    pWindowTop = value;
                }
            }
        }

        /// <summary>
        /// Private member for Preview window left
        /// </summary>
        private int pWindowLeft;
        /// <summary>
        /// Preview window left
        /// </summary>
        public int WindowLeft
        {
            get { return pWindowLeft; }
            set
            {
                if (value > 0)
                {
                    pWindowLeft = value;
                }
            }
        }

        /// <summary>
        /// Private member for Preview window height
        /// </summary>
        private int pWindowHeight;
        /// <summary>
        /// Preview window Height
        /// </summary>
        public int WindowHeight
        {
            get { return pWindowHeight; }
            set
            {
                if (value > 0)
                {
                    pWindowHeight = value;
                }
            }
        }

        /// <summary>
        /// Private member for Preview window width
        /// </summary>
        private int pWindowWidth;
        /// <summary>
        /// Preview window Width
        /// </summary>
        public int WindowWidth
        {
            get { return pWindowWidth; }
            set
            {
                if (value > 0)
                {
                    pWindowWidth = value;
                }
            }
        }
        /// <summary>
        /// Preview window State
        /// </summary>
        public FormWindowState WindowState { get; set; }
        /// <summary>
        /// Create an instance of destination option object, the common labels are stored in cObdelixPrintMain from where this 
        /// destination object has been created
        /// </summary>
        /// <param name="aPrintMain">PrintMain object reference</param>
        internal cObdelixDestinationOptions_Preview(cObdelixPrintMain aPrintMain) : base(aPrintMain)
        {
            // Preview Labels
            WindowTitle = oCommon.GetTextByEnum(CATEGORY, eGui.FormTitle);
            // Preview Form
            Screen OScreen = Screen.PrimaryScreen;

            // The default window sits at 10% from the top-left of the primary working area and
            // covers 75% of it; on a 1920x1040 area that is top 104, left 192, height 780, width
            // 1440.
            pWindowTop = (int)(0.1 * OScreen.WorkingArea.Height);
            pWindowLeft = (int)(0.1 * OScreen.WorkingArea.Width);
            pWindowHeight = (int)(0.75 * OScreen.WorkingArea.Height);
            pWindowWidth = (int)(0.75 * OScreen.WorkingArea.Width);

            WindowState = FormWindowState.Normal;
            // The form is created in the constructor so its handle exists at once; reading Handle
            // forces the window handle to be created.
            oPreviewForm = new cObdelixPreviewForm();
            // ToInt32 assumes the handle value fits in 32 bits.
            FormHandle = oPreviewForm.Handle.ToInt32();
        }
        /// <summary>
        /// Method to set up destination format options
        /// </summary>
        internal override void Prepare_CROptions()
        {
            SetInfosStepByID(CATEGORY, eStep.Prepare);
            VerifyCompatibility();
            oPreviewForm.Text = WindowTitle;
            oPreviewForm.WindowState = WindowState;
            // Size and position apply only in Normal state; a maximized or minimized form keeps
            // the size the system gives it.
            if (oPreviewForm.WindowState == FormWindowState.Normal)
            {
                oPreviewForm.Width = pWindowWidth;
                oPreviewForm.Height = pWindowHeight;
                oPreviewForm.Top = pWindowTop;
                oPreviewForm.Left = pWindowLeft;
            }
            // The handler is attached each time Prepare runs, so calling Prepare twice would raise
            // SearchPreviewEvent twice per search.
            AttachCRSearchEvent();
        }
        /// <summary>
        /// Internal Method to check if the destination class is compatible with numerous format options classes
        /// </summary>
        internal void VerifyCompatibility()
        {
            cObdelixFormatOptionsBase oFmtObj = oParentPrintMain.oFormatOptions;
            // The format type must match exactly, so a subclass of the Preview format is refused.
            if (oFmtObj.GetType() != typeof(cObdelixFormatOptions_Preview))
            {
                throw ManageDestBaseObdelixException(eError.FmtDestObjInCompatible, null, pDestType, oFmtObj.pFormatType);
            }
        }
        /// <summary>
        /// Event to pass search results
        /// </summary>
        public event SearchPreviewHandler SearchPreviewEvent;

        /// <summary>
        /// Event to manage Search events
        /// </summary>
        /// <param name="source">Sender object</param>
        /// <param name="oCRe">CrystalDecisions Search event</param>
        private void ManageSearchEvent(object source, CrystalDecisions.Windows.Forms.SearchEventArgs oCRe)
        {
            try
            {
                // With no subscriber, the viewer's search is simply not forwarded.
                if (SearchPreviewEvent != null)
                {
                    SearchPreviewEvent(oCRe.TextToSearch);
                }
            }
            catch (Exception e)
            {
                // Exceptions from subscribers are traced and swallowed so they cannot break the
                // viewer's search.
                cObdelixCommon.TraceException(oCommon, e);
            }
        }

        /// <summary>
        /// private Method to attach the search event passthrough
        /// </summary>
        private void AttachCRSearchEvent()
        {
            oPreviewForm.GetCRViewer().Search += new CrystalDecisions.Windows.Forms.SearchEventHandler(ManageSearchEvent);
        }
        internal override void Send()
        {
            SetInfosStepByID(CATEGORY, eStep.Send);
            if (oPreviewForm.WindowState == FormWindowState.Normal)
            {
                // Setting TopMost on and then off brings the window to the front without leaving
                // it always on top.
                oPreviewForm.TopMost = true;
                oPreviewForm.TopMost = false;
                // The position is applied again, since the form may have moved after Prepare set
                // it.
                oPreviewForm.Top = pWindowTop;
                oPreviewForm.Left = pWindowLeft;
            }
            oPreviewForm.SetReportSource(x3ReportDocument);
            // Application.Run blocks until the preview window closes, so Send returns only after
            // the user closes it.
            Application.Run(oPreviewForm);
        }
    }
}
