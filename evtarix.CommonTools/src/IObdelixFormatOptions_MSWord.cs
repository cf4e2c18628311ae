namespace evtarix.CommonTools
{
	/// <summary>
	/// Format options for the MSWord export.
	/// </summary>
	public interface IObdelixFormatOptions_MSWord: IObdelixFormatOptionsBase, IObdelixMgt_PagesRange, IObdelixMgt_Paper
	{
	}
}
