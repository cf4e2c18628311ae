namespace evtarix.CommonTools
{
	/// <summary>
	/// Format options for the Excel export.
	/// </summary>
	public interface IObdelixFormatOptions_Excel: IObdelixFormatOptionsBase, IObdelixMgt_PagesRange, IObdelixMgt_Paper
	{
	}
}
