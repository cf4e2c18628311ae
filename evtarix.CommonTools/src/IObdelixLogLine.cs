namespace evtarix.CommonTools
{
	/// <summary>
	/// Summary description for IObdelixLogLine.
	/// </summary>
	public interface IObdelixLogLine
	{
		/// <summary>
		/// Used to choose the line prefix when the log is formatted.
		/// </summary>
		MsgLevelEnum Level{get;}
		string Line{get;}
	}
}
