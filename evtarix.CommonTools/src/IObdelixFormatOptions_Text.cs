namespace evtarix.CommonTools
{
	/// <summary>
	/// Summary description for IObdelixFormatOptions_Text.
	/// </summary>
	public interface IObdelixFormatOptions_Text:IObdelixFormatOptionsBase
	{
		/// <summary>
		/// Text layout settings for plain-text output.
		/// </summary>
		int LinesPerPage{get; set;}
		int CharactersPerInch{get; set;}
		bool UsePagination{get; set;}
	}
}
