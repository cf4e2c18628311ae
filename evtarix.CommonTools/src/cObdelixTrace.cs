/*
 * Writes indented trace lines to the debug trace, to a Unicode file and, optionally, to the
 * console, filtered by a level. The level and file name come from app settings at construction,
 * and the file is opened only when a level is set. Open and Close can change both later. Write
 * adds a level marker, WriteRaw does not, and WriteException lays out an exception with its inner
 * chain and stack.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Configuration;

namespace evtarix.CommonTools
{
	public class cObdelixTrace: IObdelixTrace
	{
		#region CONSTANTS
		protected const string	DEF_TRACE_NAME = "Trace_CS.tra";
		protected const string	PREF_STEP = "--> ";
		protected const string	PREF_ERROR = "*** ";
		protected const string	PREF_WARNING = "*   ";
		protected const string	PREF_MSG = "    ";
		protected const char	PREF_IDENT = ' ';
		/// <summary>
		/// Each indent level adds five spaces before a line.
		/// </summary>
		protected const int		PREF_IDENT_REPEAT = 5;
		#endregion
		#region variable
		protected MsgLevelEnum	pTraceLevel;
		protected int			pIndentLevel;
		private TextWriterTraceListener oFileTraceListener;
		#endregion
		#region New
		public cObdelixTrace()
		{Init();}
		#endregion
		#region Init _ Ope _ Trace
		private void Init()
		{
			//Write to debug vs like Console.WriteLine("")
			System.Diagnostics.Trace.AutoFlush = true;
			oFileTraceListener = new TextWriterTraceListener();
			AppSettingsReader vAppSetting = new AppSettingsReader();
			
			// FullTrace is read after ErrorTrace, so when both are true the level is eInfo; a
			// missing or invalid setting leaves the earlier value.
			pTraceLevel = MsgLevelEnum.Off;
			try {if ((bool)vAppSetting.GetValue("ErrorTrace", typeof(System.Boolean))) { pTraceLevel = MsgLevelEnum.eError;} }
			catch { }
			try { if ((bool)vAppSetting.GetValue("FullTrace", typeof(System.Boolean))) {pTraceLevel = MsgLevelEnum.eInfo;}}
			catch { }
			
			TraceFileName = DEF_TRACE_NAME;

			try
			{
				// A blank or missing setting keeps Trace_CS.tra.
				string aOutPutTraceFile = ConfigurationManager.AppSettings["OutPutTraceFile"];
				if (aOutPutTraceFile != null && aOutPutTraceFile.Trim() != "")
				{
					TraceFileName = aOutPutTraceFile;
				}
			}
			catch{}
			
			if(pTraceLevel != MsgLevelEnum.Off) {Open(pTraceLevel, TraceFileName);}
		}
		#region Open / Close
		/// <summary>
		/// Closes any open file first, then opens aTraceFileName anew, overwriting it. Returns true
		/// only when the file opens. An Off level returns false without opening, and a failure is
		/// reported through WriteException before closing.
		/// </summary>
		public bool Open(MsgLevelEnum aTraceLevel, string aTraceFileName)
		{
			if (pTraceLevel != MsgLevelEnum.Off) {Close();}
			pTraceLevel= aTraceLevel;
			TraceFileName = aTraceFileName;
			if(pTraceLevel != MsgLevelEnum.Off)
			{
				try
				{
					//on travaille désormais en Unicode - avec les traductions Chinoises ( native )
					oFileTraceListener.Writer = new StreamWriter(TraceFileName, false, new UnicodeEncoding());
					((StreamWriter)oFileTraceListener.Writer).AutoFlush = true;
					return true;
				} 
				catch(Exception oE)
				{
					WriteException(oE);
					Close();
					return false;
				}
			} 
			return false;
		}
		public bool Open(MsgLevelEnum aTraceLevel){ return(Open(aTraceLevel, TraceFileName));}
		public bool Open(){return(Open(MsgLevelEnum.eInfo));}
		/// <summary>
		/// Closing also sets the level to Off, so later writes are filtered out until Open is
		/// called again.
		/// </summary>
		public void Close(){oFileTraceListener.Close(); TraceLevel = MsgLevelEnum.Off;}
		#endregion
		#region TraceLevel / TraceLevel / IsTraceActive
		public MsgLevelEnum TraceLevel{ get{return pTraceLevel;} set{pTraceLevel = value;}}
		public bool IsTraceActive{ get{return pTraceLevel != MsgLevelEnum.Off;}}
		#endregion
		#region TraceToConsole / TraceFileName
		public bool TraceToConsole{get; set;}
		public string TraceFileName{get; set;}
		
		#endregion
		#region Indent / UnIndent
		public void Indent(){pIndentLevel ++ ;}
		/// <summary>
		/// Never drops below zero; extra calls leave the level at zero.
		/// </summary>
		public void UnIndent(){pIndentLevel = pIndentLevel == 0 ? 0 : pIndentLevel - 1 ;}
		#endregion
		#endregion
		#region WriteRaw
		public virtual void WriteRaw(MsgLevelEnum aTraceLevel, string aLine)
		{
			if (TraceIf(aTraceLevel))
			{
				string VLine = new	string(PREF_IDENT, PREF_IDENT_REPEAT * pIndentLevel);
				VLine += aLine;
				WriteToOut(VLine);
			}
		}
		
		public virtual void Write(MsgLevelEnum aTraceLevel, string aLine)
		{
			if(TraceIf(aTraceLevel))
			{
				string			vMessagePref;
				string			vTraceLine =(new string(PREF_IDENT, PREF_IDENT_REPEAT * pIndentLevel));
				switch(aTraceLevel)
				{
					case MsgLevelEnum.eError:	vMessagePref = PREF_ERROR;		break;
					case MsgLevelEnum.eWarning: vMessagePref = PREF_WARNING;	break;
					case MsgLevelEnum.eInfo:	vMessagePref = PREF_MSG;		break;
					case MsgLevelEnum.eStep:	vMessagePref = PREF_STEP;		break;
					default:					vMessagePref = "";				break;
				}
				vTraceLine += vMessagePref + aLine;
				WriteToOut(vTraceLine);
			}
		}
		#endregion
		#region WriteMsg
		public virtual void WriteMsg(string aLine){ Write(MsgLevelEnum.eInfo,aLine);}
		#endregion 
		#region WriteToOut
		protected virtual void WriteToOut(string aLine)
		{
			System.Diagnostics.Trace.WriteLine(aLine);
			oFileTraceListener.WriteLine(aLine);
			if (TraceToConsole) {System.Console.Out.WriteLine(aLine);}	
		}
		#endregion
		#region TraceIf
		/// <summary>
		/// Passes when tracing is on and the message level's enum value does not exceed the
		/// configured one.
		/// </summary>
		public virtual bool TraceIf(MsgLevelEnum aTraceLevel)
		{ return ((pTraceLevel != MsgLevelEnum.Off)  && (aTraceLevel <= pTraceLevel));}
		#endregion
		#region WriteException
		public virtual void WriteException(Exception e)
		{
			Indent();
			Write(MsgLevelEnum.eError, "");
			Write(MsgLevelEnum.eError, "Exception type:" + e.GetType().FullName);
			// Compared by simple type name, so subclasses of BaseException do not print their code
			// here.
			if (e.GetType().Name == "BaseException")
			{
				Write(MsgLevelEnum.eError, "ExceptionOrvanta exception code: " + ((BaseException)e).ObdelixExceptionID);
			}
			Write(MsgLevelEnum.eError, "");
			Write(MsgLevelEnum.eError, "Messages:");
			Write(MsgLevelEnum.eError, e.Message);
			
			Indent();
			Exception i;
			// Stops at null or when an exception is its own inner exception.
			for (i = e.InnerException;((i != e) && (i != null));i= i.InnerException)
			{
				Write(MsgLevelEnum.eError, "InnerException: " + i.GetType().FullName);
				Write(MsgLevelEnum.eError, i.Message);
			}
			
			UnIndent();
			Write(MsgLevelEnum.eError, "");
			
			Write(MsgLevelEnum.eError, "Exception stack:");
			// The stack is written at eInfo, so it only appears when the configured level admits
			// eInfo.
			Write(MsgLevelEnum.eInfo, e.StackTrace);
			Write(MsgLevelEnum.eError, "");
			UnIndent();
		}
		#endregion
	}
}
