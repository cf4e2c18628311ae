namespace evtarix.CommonTools
{
	/// <summary>
	/// Format options for the RTF export.
	/// </summary>
	public interface IObdelixFormatOptions_RTF: IObdelixFormatOptionsBase, IObdelixMgt_PagesRange, IObdelixMgt_Paper
	{
	}
}
