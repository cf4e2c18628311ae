namespace evtarix.CommonTools
{
	/// <summary>
	/// Format options for the CrystalReport export.
	/// </summary>
	public interface IObdelixFormatOptions_CrystalReport: IObdelixFormatOptionsBase, IObdelixMgt_Paper
	{
	}
}
