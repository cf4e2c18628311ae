namespace evtarix.CommonTools
{
	/// <summary>
	/// Common type of every format options object handed to SendReportToDestination.
	/// </summary>
	public interface IObdelixFormatOptionsBase
	{
	}
}
