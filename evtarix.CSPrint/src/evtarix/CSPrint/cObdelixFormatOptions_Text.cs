/*
 * Configures a plain-text export: Prepare_CROptions sets the export format, builds text format
 * options from the three properties and attaches them to the report's export options.
 */
using evtarix.CommonTools;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace evtarix.CSPrint
{
    public class cObdelixFormatOptions_Text : cObdelixFormatOptionsBase, IObdelixFormatOptions_Text
    {
        const string CATEGORY = "cObdelixFormatOptions_Text";
        enum eStep { Prepare };

        internal cObdelixFormatOptions_Text(cObdelixPrintMain aPrintMain) : base(aPrintMain)
        {
            // The defaults give 16 characters per inch and no pagination; the 60 lines per page
            // only take effect once UsePagination is turned on.
            LinesPerPage = 60;
            CharactersPerInch = 16;
            UsePagination = false;
        }

        public int LinesPerPage { get; set; }
        public int CharactersPerInch { get; set; }
        public bool UsePagination { get; set; }

        internal override void Prepare_CROptions()
        {
            SetInfosStepByID(CATEGORY, eStep.Prepare);

            ExportOptions oExpOpts = oCR_RepDoc.ExportOptions;
            oExpOpts.ExportFormatType = ExportFormatType.Text;

            TextFormatOptions oFmtOpts = ExportOptions.CreateTextFormatOptions();


            // LinesPerPage reaches the export only when UsePagination is true; otherwise 0 is
            // written whatever LinesPerPage holds.
            if (UsePagination)
            {
                oFmtOpts.LinesPerPage = LinesPerPage;
            }
            else
            {
                oFmtOpts.LinesPerPage = 0;
            }

            oFmtOpts.CharactersPerInch = CharactersPerInch;


            oExpOpts.ExportFormatOptions = oFmtOpts;
        }
    }
}
