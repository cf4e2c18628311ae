namespace evtarix.CommonTools
{
	/// <summary>
	/// Summary description for cObdelixLogLine.
	/// </summary>
	public class cObdelixLogLine:IObdelixLogLine
	{
		/// <summary>
		/// Immutable once built; level and text are fixed.
		/// </summary>
		public cObdelixLogLine(MsgLevelEnum aLevel, string aLine)
		{
			Level = aLevel;
			Line = aLine;
		}
		public MsgLevelEnum Level{get;}
		public string Line{get;}
	}
}
