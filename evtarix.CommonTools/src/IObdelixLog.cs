namespace evtarix.CommonTools
{
	/// <summary>
	/// Summary description for IObdelixLog.
	/// </summary>
	public interface IObdelixLog
	{
		
		#region Methods
		/// <summary>
		/// Lines are returned in the order they were added.
		/// </summary>
		IObdelixLogLine[] AllMessages{get;}
		#endregion
	}
}
