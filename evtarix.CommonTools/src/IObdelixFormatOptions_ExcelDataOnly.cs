namespace evtarix.CommonTools
{
	/// <summary>
	/// Format options for the ExcelDataOnly export.
	/// </summary>
	public interface IObdelixFormatOptions_ExcelDataOnly: IObdelixFormatOptionsBase
	{
	}
}
