/*
 * Unsigned enums for the paper orientation and the state of a print job.
 */
namespace evtarix.CommonTools
{
    //Enumeration - PaperOrientationEnum
    public enum PaperOrientationEnum : uint
    {
        /// <summary>
        /// Zero is the default value of any unset PaperOrientationEnum field.
        /// </summary>
        DefaultPrinterOrientation = 0,
        Landscape = 1,
        Portrait = 2
    }

    //Enumeration - PrintStatusEnum
    public enum PrintStatusEnum : uint
    {
        NotStarted = 0,
        InProgress = 1,
        Completed = 2,
        Failed = 3
    }
}
