/*
 * Lists paper sizes as enum values. Default is at 0, the named sheet and envelope sizes run
 * without gaps from 1 to 41, and a user-defined size sits apart at 256.
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{

    /// <summary>
    /// The Guid and TypeIdentifier attributes let the runtime treat this enum as the same type as
    /// an identically identified one in another assembly, so values pass between them unchanged;
    /// both strings must stay exactly as they are.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("B2A0067A-1D7B-4714-ACFF-A7D1B0F916F2")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute("BF40B97D-06EA-4AB1-91DE-18CB29A2B25A", "CrystalDecisions.ReportAppServer.ReportDefModel.CrPaperSizeEnum")]
    public enum CrPaperSizeEnum
    {

        /// <summary>
        /// An unset CrPaperSizeEnum variable holds zero, so it reads as the default size.
        /// </summary>
        crPaperSizeDefault = 0,

        crPaperSizePaperLetter = 1,

        crPaperSizePaperLetterSmall = 2,

        crPaperSizePaperTabloid = 3,

        crPaperSizePaperLedger = 4,

        crPaperSizePaperLegal = 5,

        crPaperSizePaperStatement = 6,

        crPaperSizePaperExecutive = 7,

        crPaperSizePaperA3 = 8,

        crPaperSizePaperA4 = 9,

        crPaperSizePaperA4Small = 10,

        crPaperSizePaperA5 = 11,

        crPaperSizePaperB4 = 12,

        crPaperSizePaperB5 = 13,

        crPaperSizePaperFolio = 14,

        crPaperSizePaperQuarto = 15,

        crPaperSizePaper10x14 = 16,

        crPaperSizePaper11x17 = 17,

        crPaperSizePaperNote = 18,

        crPaperSizePaperEnvelope9 = 19,

        crPaperSizePaperEnvelope10 = 20,

        crPaperSizePaperEnvelope11 = 21,

        crPaperSizePaperEnvelope12 = 22,

        crPaperSizePaperEnvelope14 = 23,

        crPaperSizePaperCsheet = 24,

        crPaperSizePaperDsheet = 25,

        crPaperSizePaperEsheet = 26,

        crPaperSizePaperEnvelopeDL = 27,

        crPaperSizePaperEnvelopeC5 = 28,

        crPaperSizePaperEnvelopeC3 = 29,

        crPaperSizePaperEnvelopeC4 = 30,

        crPaperSizePaperEnvelopeC6 = 31,

        crPaperSizePaperEnvelopeC65 = 32,

        crPaperSizePaperEnvelopeB4 = 33,

        crPaperSizePaperEnvelopeB5 = 34,

        crPaperSizePaperEnvelopeB6 = 35,

        crPaperSizePaperEnvelopeItaly = 36,

        crPaperSizePaperEnvelopeMonarch = 37,

        crPaperSizePaperEnvelopePersonal = 38,

        crPaperSizePaperFanfoldUS = 39,

        crPaperSizePaperFanfoldStdGerman = 40,

        crPaperSizePaperFanfoldLegalGerman = 41,

        /// <summary>
        /// User lies well above the standard range, so a test for 0 to 41 covers every named
        /// standard size and excludes this one.
        /// </summary>
        crPaperSizeUser = 256,
    }
}
