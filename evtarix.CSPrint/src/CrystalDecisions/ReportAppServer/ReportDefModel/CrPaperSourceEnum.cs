/*
 * Names paper input trays and feeds starting at 1. No member has the value 0, and 12 and 13 are
 * skipped, so casting any of those integers gives an unnamed value that Enum.IsDefined rejects.
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{

    [System.Runtime.InteropServices.GuidAttribute("F876352E-CAC3-425A-A9F2-5C3E79383247")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute("BF40B97D-06EA-4AB1-91DE-18CB29A2B25A", "CrystalDecisions.ReportAppServer.ReportDefModel.CrPaperSourceEnum")]
    public enum CrPaperSourceEnum
    {
        crPaperSourceUpper = 1,
        crPaperSourceLower = 2,
        crPaperSourceMiddle = 3,
        crPaperSourceManual = 4,
        crPaperSourceEnvelope = 5,
        crPaperSourceEnvManual = 6,
        crPaperSourceAuto = 7,
        crPaperSourceTractor = 8,
        crPaperSourceSmallFmt = 9,
        crPaperSourceLargeFmt = 10,
        crPaperSourceLargeCapacity = 11,
        crPaperSourceCassette = 14,
        crPaperSourceFormSource = 15,
    }
}
