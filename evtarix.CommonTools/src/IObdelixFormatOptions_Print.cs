namespace evtarix.CommonTools
{
	// **********************************
	// * Interface for print options    *
	// **********************************
	public interface IObdelixFormatOptions_Print: IObdelixFormatOptionsBase, IObdelixMgt_PagesRange, IObdelixMgt_Paper, IObdelixMgt_Source
	{
		///<summary>Define the number of exemplar of output</summary>
		int NumberOfCopy{get; set;}
		///<summary>Define if sorter function is set to ON</summary>
		bool Collated{get; set;}
	}
}
