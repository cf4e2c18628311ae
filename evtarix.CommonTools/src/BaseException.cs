/*
 * Defines the exception type used across the library. Each instance keeps a string code beside its
 * message. It also builds its own cObdelixCommonTools from the common object passed in, which
 * needs the shared text object to be loaded already. Codes are compared by enum member name. The
 * same data can go to the trace, through the line list built by cEnumException, or into a
 * cObdelixLog as error lines.
 */
using System;
using System.Collections;

namespace evtarix.CommonTools
{
	/// <summary>
	/// Summary description for BaseException.
	/// </summary>
	public class BaseException : Exception, IObdelixException
	{
		#region CONSTANT
		private const string CATEGORY = "BaseException";
		#endregion
		#region Enum
		/// <summary>
		/// Member names form text ids together with the category and the enum type name: for
		/// example, ExceptionType is looked up as BaseException_eError_ExceptionType.
		/// </summary>
		protected enum eError
		{
			ExceptionMessage,
			ExceptionAllMessages,
			ExceptionLornetroCode,
			ExceptionType,
			ExceptionStack,
			InnerException,
			ExceptionComHResult,
			ExceptionComWCode,
		}
		#endregion
		#region Variable
		/// <summary>
		/// Holds the code; it is empty when the constructor without a code was used.
		/// </summary>
		protected string					 pObdelixExceptionID;
		protected cObdelixCommonTools		oCommon;
		#endregion
		#region Constructors
		public BaseException(cObdelixCommon aCommon):base()
		{ Init(aCommon, "");}
		public BaseException(cObdelixCommon aCommon, string aObdelixExceptionID):base(aObdelixExceptionID)
		{Init(aCommon, aObdelixExceptionID);}
		public BaseException(cObdelixCommon aCommon, string aObdelixExceptionID, string aObdelixExceptionMsg):base(aObdelixExceptionMsg)
		{Init(aCommon, aObdelixExceptionID);}
		public BaseException(cObdelixCommon aCommon, string aObdelixExceptionID, string aObdelixExceptionMsg, Exception aInnerException) : base(aObdelixExceptionMsg, aInnerException)
		{Init(aCommon, aObdelixExceptionID);}
		
		#endregion
		#region Init
		/// <summary>
		/// Every constructor ends here, and building the tools object throws if no text object has
		/// been loaded yet.
		/// </summary>
		private void Init(cObdelixCommon aCommon, string aObdelixExceptionID)
		{
			pObdelixExceptionID = aObdelixExceptionID;
			oCommon	= new cObdelixCommonTools(aCommon);
		}
		#endregion
		
		#region Properties
		public string ObdelixExceptionID{	get { return pObdelixExceptionID; }		}
		#endregion		
		#region IsXX	
		/// <summary>
		/// Compares by member name only, so equal names from different enum types match the same
		/// code.
		/// </summary>
		public bool IsCode(Enum aEnumCodeId){return IsCode(Enum.GetName(aEnumCodeId.GetType(), aEnumCodeId));}
		public bool IsCode(string aCodeId){return (aCodeId == pObdelixExceptionID);}
		#endregion
		#region TraceException
		public void TraceException()
		{TraceException(this);}
		/// <summary>
		/// Writes at error level, one indent deeper: a blank line, then every line cEnumException
		/// yields for e, including inner exceptions and stacks. The indent is undone afterwards.
		/// </summary>
		public void TraceException(Exception e)
		{
			oCommon.TraceIndent();
			oCommon.TraceObj.WriteRaw(MsgLevelEnum.eError, "");
			cEnumException VEnumMsg = new cEnumException(this.oCommon, e);
			while(VEnumMsg.MoveNext())
			{oCommon.TraceObj.WriteRaw(MsgLevelEnum.eError, VEnumMsg.CurrentMessage);}
			oCommon.TraceUnIndent();
		}
		#endregion
		#region LogException
		/// <summary>
		/// Adds error lines in this order: type, code (for BaseException and its subclasses),
		/// message with any hint, a heading, a blank line, then each inner message indented by two
		/// spaces.
		/// </summary>
		public void LogException(cObdelixLog aLog, Exception e)
		{
			aLog.AddError(oCommon.GetTextByEnum(CATEGORY,eError.ExceptionType,e.GetType().FullName));
			// A BaseException, or a subclass of it, is logged with its exception code.
			if (e is BaseException)
				aLog.AddError(oCommon.GetTextByEnum(CATEGORY, eError.ExceptionLornetroCode, ((BaseException)e).ObdelixExceptionID));
			aLog.AddError(oCommon.GetTextByEnum(CATEGORY, eError.ExceptionMessage, GetFriendlyMessage(e.Message)));
			aLog.AddError(oCommon.GetTextByEnum(CATEGORY, eError.ExceptionAllMessages));
			aLog.AddError("");
			Exception i;
			for (i = e.InnerException;(i != null);i= i.InnerException)
			{
				aLog.AddError("  " + GetFriendlyMessage(i.Message));
			}
		}

		/// <summary>
		/// Returns null or empty input unchanged; otherwise appends a password hint when both
		/// markers appear, compared without regard to case.
		/// </summary>
		private string GetFriendlyMessage(string rawError)
		{
			var friendlyError = rawError;
			if (string.IsNullOrEmpty(friendlyError))
				return friendlyError;
			if (friendlyError.IndexOf("Database Vendor Code", StringComparison.InvariantCultureIgnoreCase) >= 0 && friendlyError.IndexOf("18456", StringComparison.InvariantCultureIgnoreCase) >= 0) // Is this an authentication error (18456) ?
				friendlyError += "\r\nBe carefull, there something wrong with your password or is maybe empty. Check you files ObdelixOdbc/ObdelixOra file in your folder.\r\n";
			return friendlyError;
		}
		#endregion
		#region AllMessages
		/// <summary>
		/// Lists this exception's message first, then the inner messages from outermost to
		/// innermost.
		/// </summary>
		public string[] AllMessages
		{
			get
			{
				Exception i;
				ArrayList	VList = new ArrayList();
				VList.Add(Message);
				for (i = InnerException;(i != null);i= i.InnerException)
				{VList.Add(i.Message);}
				
				return (string[]) (VList.ToArray(typeof(string)));
			}
		}
		#endregion
	}
}
