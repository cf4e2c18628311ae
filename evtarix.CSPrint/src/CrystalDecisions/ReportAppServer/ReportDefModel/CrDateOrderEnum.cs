/*
 * Names the three orders in which day, month and year can appear in a date, numbered 0 to 2, with
 * year-month-day at 0.
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{

    [System.Runtime.InteropServices.GuidAttribute("266EC93C-6516-47A4-89FE-D2E883AC981D")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute("BF40B97D-06EA-4AB1-91DE-18CB29A2B25A", "CrystalDecisions.ReportAppServer.ReportDefModel.CrDateOrderEnum")]
    public enum CrDateOrderEnum
    {

        crDateOrderYearMonthDay = 0,

        crDateOrderDayMonthYear = 1,

        crDateOrderMonthDayYear = 2,
    }
}
