/*
 * A preview window holding one Crystal report viewer that fills its client area, with the refresh
 * button hidden. The viewer is disabled when the form loads and enabled once the form has been
 * shown, so it takes no input before the window is visible. Callers hand in the report with
 * SetReportSource and can reach the viewer itself through GetCRViewer to adjust it further.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using evtarix.CommonTools;

using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;


namespace evtarix.CSPrint
{
	/// <summary>
	/// Description d'un formulaire fenêtre
	/// </summary>
	internal class cObdelixPreviewForm: System.Windows.Forms.Form
	{
		private CrystalReportViewer oCR_Viewer;

		/// <summary>
		/// Never assigned here, so Dispose finds it null, and only the base class disposes the form
		/// and its controls.
		/// </summary>
		private System.ComponentModel.Container components = null;


        #region Constructor
        public cObdelixPreviewForm()
        {
            // Requis pour la prise en charge du Concepteur Windows Forms
            InitializeComponent();
        }
        #endregion

        #region Clean up
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion        

        #region InitializeComponent
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(cObdelixPreviewForm));
            this.oCR_Viewer = new CrystalDecisions.Windows.Forms.CrystalReportViewer();
            this.SuspendLayout();
            // 
            // oCR_Viewer
            // 
            this.oCR_Viewer.ActiveViewIndex = -1;
            this.oCR_Viewer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.oCR_Viewer.Cursor = System.Windows.Forms.Cursors.Default;
            this.oCR_Viewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.oCR_Viewer.Location = new System.Drawing.Point(0, 0);
            this.oCR_Viewer.Name = "oCR_Viewer";
            this.oCR_Viewer.ShowRefreshButton = false;
            this.oCR_Viewer.Size = new System.Drawing.Size(592, 485);
            this.oCR_Viewer.TabIndex = 0;
            this.oCR_Viewer.ToolPanelWidth = 240;
            // 
            // cObdelixPreviewForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.ClientSize = new System.Drawing.Size(592, 485);
            this.Controls.Add(this.oCR_Viewer);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "cObdelixPreviewForm";
            this.Text = "Preview";
            this.Load += new System.EventHandler(this.cObdelixPreview_Load);
            this.Shown += new System.EventHandler(this.cObdelixPreview_Shown);
            this.ResumeLayout(false);
        }
        #endregion

        #region Form methods
        private void cObdelixPreview_Load(object sender, System.EventArgs e)
        {
            oCR_Viewer.Enabled = false;
        }
        private void cObdelixPreview_Shown(object sender, EventArgs e)
        {
            oCR_Viewer.Enabled = true;
        }
        #endregion

        #region Custom public methods

        /// <summary>
        /// The viewer shows this document as given; the form neither opens nor closes it.
        /// </summary>
        public void SetReportSource(ReportDocument aReportSource)
        {
            oCR_Viewer.ReportSource = aReportSource;
        }
        
        public CrystalReportViewer GetCRViewer()
        {
            return oCR_Viewer;
        }
        #endregion
    }
}
