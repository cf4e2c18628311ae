namespace evtarix.CommonTools
{
	/// <summary>
	/// Format options for the Preview export.
	/// </summary>
	public interface IObdelixFormatOptions_Preview: IObdelixFormatOptionsBase, IObdelixMgt_Paper
	{
	}
}
