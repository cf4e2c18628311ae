namespace evtarix.CommonTools
{
	/// <summary>
	/// Format options for the MSWordDocx export.
	/// </summary>
	public interface IObdelixFormatOptions_MSWordDocx: IObdelixFormatOptionsBase, IObdelixMgt_PagesRange, IObdelixMgt_Paper
	{
	}
}
