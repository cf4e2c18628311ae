namespace evtarix.CommonTools
{
	/// <summary>
	/// Summary description for IObdelixMgt_PageRange.
	/// </summary>
	public interface IObdelixMgt_PagesRange
	{
		/// <summary>
		/// Bounds of the page range to print.
		/// </summary>
		int StartPageN{get; set;}
		int StopPageN{get; set;}
	}
}
