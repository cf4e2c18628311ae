namespace evtarix.CommonTools
{
	/// <summary>
	/// Format options for the PDF export.
	/// </summary>
	public interface IObdelixFormatOptions_PDF: IObdelixFormatOptionsBase, IObdelixMgt_PagesRange, IObdelixMgt_Paper
	{
	}
}
