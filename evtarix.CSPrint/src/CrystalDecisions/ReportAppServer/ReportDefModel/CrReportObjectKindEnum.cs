/*
 * Identifies the kind of a report object, such as field, text, line, box, chart, crosstab or
 * subreport, with the real kinds numbered 1 to 13.
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{

    [System.Runtime.InteropServices.GuidAttribute("6B73ABF1-BD95-11D3-A67A-00902771E565")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute("BF40B97D-06EA-4AB1-91DE-18CB29A2B25A", "CrystalDecisions.ReportAppServer.ReportDefModel.CrReportObjectKindEnum")]
    public enum CrReportObjectKindEnum
    {
        /// <summary>
        /// Invalid takes 0, so a kind that was never set reads as invalid rather than as one of the
        /// real kinds.
        /// </summary>
        crReportObjectKindInvalid = 0,
        crReportObjectKindField = 1,
        crReportObjectKindText = 2,
        crReportObjectKindLine = 3,
        crReportObjectKindBox = 4,
        crReportObjectKindSubreport = 5,
        crReportObjectKindPicture = 6,
        crReportObjectKindChart = 7,
        crReportObjectKindCrosstab = 8,
        crReportObjectKindBlobField = 9,
        crReportObjectKindMap = 10,
        crReportObjectKindOlapGrid = 11,
        crReportObjectKindFieldHeading = 12,
        crReportObjectKindFlash = 13,
    }
}
