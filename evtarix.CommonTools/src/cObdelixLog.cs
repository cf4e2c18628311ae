/*
 * Collects log lines with their levels in insertion order, returns them as an array, and renders
 * them as text with a marker per level.
 */
using System;
using System.Collections;

namespace evtarix.CommonTools
{
	/// <summary>
	/// Summary description for cObdelixLog.
	/// </summary>
	public class cObdelixLog : IObdelixLog
	{
		private ArrayList pLines = new ArrayList();
		public cObdelixLog()
		{
		}
		public void AddLine(MsgLevelEnum aLevel, string aLine)
		{pLines.Add(new cObdelixLogLine(aLevel, aLine));}
		public void AddMsg(string aLine)
		{AddLine(MsgLevelEnum.eInfo, aLine);}
		public void AddWarning(string aLine)
		{AddLine(MsgLevelEnum.eWarning, aLine);}
		public void AddError(string aLine)
		{AddLine(MsgLevelEnum.eError, aLine);}
		public void AddStep(string aLine)
		{AddLine(MsgLevelEnum.eStep, aLine);}
		public IObdelixLogLine[] AllMessages
		{
			get{
				// Returns a new array on each call, so callers cannot add to or reorder the log
				// through it.
				IObdelixLogLine[] VReturn = new IObdelixLogLine[pLines.Count];
				pLines.CopyTo(VReturn);
				return VReturn;
			}
		}
		/// <summary>
		/// Each line starts with a newline, so the result begins with one; for example, an error a
		/// followed by a step b gives "\n*** a\n--&gt;b".
		/// </summary>
		public override string ToString()
		{
			string VReturn = "";
			foreach(cObdelixLogLine VLine in pLines)
			{
				switch (VLine.Level)
				{
					case MsgLevelEnum.eStep: VReturn += ("\n-->" + VLine.Line);break;
					case MsgLevelEnum.eWarning: VReturn += ("\n *  " + VLine.Line);break;
					case MsgLevelEnum.eError: VReturn += ("\n*** " + VLine.Line);break;
					default : VReturn += ("\n    " + VLine.Line);break;
				}
			}
			return VReturn;
		}
	}
}
