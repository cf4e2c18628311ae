namespace evtarix.CommonTools
{
	/// <summary>
	/// Summary description for IObdelixFormatOptions_CharacterSeparator.
	/// </summary>
	public interface IObdelixFormatOptions_CharacterSeparator:IObdelixFormatOptionsBase
	{
		string FieldSeparator{get; set;}
		string FieldDelimiter{get; set;}
		/// <summary>
		/// Sets the separator and delimiter for CSV output.
		/// </summary>
		void SetToCSV();
	}
}
