/*
 * Supplies a print controller whose start and end hooks, for the whole job and for each page, only
 * call the StandardPrintController versions, so printing behaves exactly as it does with the
 * standard controller.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace evtarix.CSPrint
{
    class X3PrintController : StandardPrintController
    {
        public override void OnEndPage(PrintDocument document, PrintPageEventArgs e)
        {
            base.OnEndPage(document, e);
        }

        public override void OnEndPrint(PrintDocument document, PrintEventArgs e)
        {
            base.OnEndPrint(document, e);
        }

        public override Graphics OnStartPage(PrintDocument document, PrintPageEventArgs e)
        {
            return base.OnStartPage(document, e);
        }

        public override void OnStartPrint(PrintDocument document, PrintEventArgs e)
        {
            base.OnStartPrint(document, e);
        }
    }
}
