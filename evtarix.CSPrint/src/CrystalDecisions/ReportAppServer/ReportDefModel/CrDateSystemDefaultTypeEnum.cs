/*
 * Chooses whether dates follow the system long format (0), the system short format (1), or no
 * system default (2); 0 is also the value of an unset variable, so it means long date.
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{

    [System.Runtime.InteropServices.GuidAttribute("137F57B3-5A82-4668-B603-73216E30F38D")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute("BF40B97D-06EA-4AB1-91DE-18CB29A2B25A", "CrystalDecisions.ReportAppServer.ReportDefModel.CrDateSystemDefaultTypeEnum")]
    public enum CrDateSystemDefaultTypeEnum
    {

        crDateSystemDefaultTypeUseLongDate = 0,

        crDateSystemDefaultTypeUseShortDate = 1,

        crDateSystemDefaultTypeNotUsingDefaults = 2,
    }
}
