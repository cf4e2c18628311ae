namespace evtarix.CommonTools
{
	/// <summary>
	/// Format options for the TAB export.
	/// </summary>
	public interface IObdelixFormatOptions_TAB: IObdelixFormatOptionsBase
	{
	}
}
