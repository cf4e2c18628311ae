/*
 * Selects the duplex mode: printer default at 0, one-sided (simplex) at 1, and two-sided vertical
 * or horizontal at 2 and 3.
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{

    [System.Runtime.InteropServices.GuidAttribute("8E5694FA-7F60-4703-8F94-89A9DA949756")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute("BF40B97D-06EA-4AB1-91DE-18CB29A2B25A", "CrystalDecisions.ReportAppServer.ReportDefModel.CrPrinterDuplexEnum")]
    public enum CrPrinterDuplexEnum
    {

        crPrinterDuplexDefault = 0,

        crPrinterDuplexSimplex = 1,

        crPrinterDuplexVertical = 2,

        crPrinterDuplexHorizontal = 3,
    }
}
