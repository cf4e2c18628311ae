namespace evtarix.CommonTools
{
	/// <summary>
	/// Format options for the HTML export.
	/// </summary>
	public interface IObdelixFormatOptions_HTML: IObdelixFormatOptionsBase, IObdelixMgt_PagesRange
	{
	}
}
