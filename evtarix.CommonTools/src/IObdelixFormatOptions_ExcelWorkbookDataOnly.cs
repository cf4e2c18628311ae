namespace evtarix.CommonTools
{
	/// <summary>
	/// Format options for the ExcelWorkbookDataOnly export.
	/// </summary>
	public interface IObdelixFormatOptions_ExcelWorkbookDataOnly: IObdelixFormatOptionsBase, IObdelixMgt_PagesRange, IObdelixMgt_Paper
	{
	}
}
