/*
 * Turns an exception and its inner exceptions into a flat list of readable lines. The list is
 * built in full at construction and then walked through the IEnumerator members. Each level adds
 * its type, its code or COM details, its message and its stack lines. Inner exceptions are added
 * recursively under a heading, with two more spaces of indent per level. Failures while building
 * are recorded as lines in the list rather than thrown.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace evtarix.CommonTools
{
	/// <summary>
	/// Summary description for cEnumException.
	/// </summary>
	public class cEnumException : iEnumExceptionMessage, IEnumerator
	{
		#region CONSTANT
		private const string CATEGORY = "BaseException";
		#endregion

		#region Enum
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
		#region Variables
		
		private readonly	cObdelixCommonTools		pCommon;
		private readonly	Exception			pException;

		/// <summary>
		/// Filled once by LoadMsgListTopException; pMsgEnum walks this list, so the list must not
		/// change after construction.
		/// </summary>
		private ArrayList						pMsgList = null;
		private	IEnumerator						pMsgEnum;
		#region Indent
		/// <summary>
		/// Nesting depth of the exception being loaded; pCurSpaces holds two spaces per level and
		/// prefixes every line added.
		/// </summary>
		private int								pIndent = 0;
		private string							pCurSpaces = "";
		#endregion
		#endregion
		#region Constructors
		/// <summary>
		/// Both constructors fill the list before creating the enumerator, so Current is only valid
		/// after the first MoveNext.
		/// </summary>
		public cEnumException(cObdelixCommon aCommon, Exception aException)
		{
			pCommon = new cObdelixCommonTools(aCommon);
			pException = aException;
			LoadMsgListTopException();
			pMsgEnum = pMsgList.GetEnumerator();
		}
		public cEnumException(cObdelixCommonTools aCommonTools, Exception aException)
		{
			pCommon = aCommonTools;
			pException = aException;
			LoadMsgListTopException();
			pMsgEnum = pMsgList.GetEnumerator();
		}
		#endregion
		#region IEnumerator
		public void Reset(){ pMsgEnum.Reset();}
		public object Current {get{return pMsgEnum.Current;}}
		public string CurrentMessage{get{return (string) Current;}}
		public bool MoveNext(){ return pMsgEnum.MoveNext();}
		#endregion
		#region LoadMsgListTopException
		private void LoadMsgListTopException()
		{
			pMsgList = new ArrayList(20);
			try{LoadMsgListException(pException);}
			catch(Exception e)
			{
				AddToMsgList("Internal Error in LoadMsgListTopException");
				AddToMsgList( e.Message);
			}
		}
		/// <summary>
		/// Example: an exception with one inner exception gives its own lines, then the inner
		/// heading, then the inner lines with two leading spaces. The reference check skips an
		/// inner exception that is the exception itself.
		/// </summary>
		private void LoadMsgListException(Exception aException)
		{
			try{
				LoadExceptionMsgsToMsgList(aException);
				LoadExceptionStackToMsgList(aException);
				Exception VInner =  aException.InnerException;
				if ((!object.ReferenceEquals(VInner, aException)) && VInner != null)
				{
					AddToMsgList(pCommon.TextObj.GetTextByEnum(CATEGORY, eError.InnerException));
					pIndent++;
					pCurSpaces = (new String(' ', pIndent*2));
					#region Appel Rec
					LoadMsgListException(VInner);
					#endregion
					pIndent--;
					pCurSpaces = (new String(' ', pIndent*2));
				}
			}
			catch(Exception e)
			{
				AddToMsgList("Internal Error in LoadMsgListTopException");
				AddToMsgList(e.Message);
			}
		}


		private void LoadExceptionMsgsToMsgList(Exception aException)
		{
			AddToMsgList(pCommon.TextObj.GetTextByEnum(CATEGORY, eError.ExceptionType,aException.GetType().FullName));
			// Matches on the simple type name, so only types named BaseException or COMException
			// get the detailed form; subclasses take the default branch.
			switch(aException.GetType().Name)
			{
				case CATEGORY: LoadExceptionMsgsToMsgListForObdelixBaseException((BaseException)aException); break;
				case "COMException": LoadExceptionMsgsToMsgListForCOMException((COMException)aException);break;
				default:
					AddToMsgList(pCommon.TextObj.GetTextByEnum(CATEGORY, eError.ExceptionMessage, aException.Message));
					break;
			}
		}
		private void LoadExceptionMsgsToMsgListForObdelixBaseException(BaseException aException)
		{
			AddToMsgList(pCommon.TextObj.GetTextByEnum(CATEGORY, eError.ExceptionLornetroCode, aException.ObdelixExceptionID));
			AddToMsgList(pCommon.TextObj.GetTextByEnum(CATEGORY, eError.ExceptionMessage, aException.Message));
		}
		private void LoadExceptionMsgsToMsgListForCOMException(System.Runtime.InteropServices.COMException aException)
		{
			AddToMsgList(pCommon.TextObj.GetTextByEnum(CATEGORY, eError.ExceptionMessage, aException.Message));
			// The HRESULT is read as 32 unsigned bits. Codes at or above the base give their
			// offset (for example, 0x80040205 gives 5), and smaller codes give 0.
			Int64 vHresultINt = aException.ErrorCode;
			uint VWCodeBase = 0x80040200;
			uint vHResultUint = (uint)(vHresultINt & 0xFFFFFFFF);
			int vWcode = 0;
			if (vHResultUint >= VWCodeBase) {vWcode = (int)(vHResultUint - VWCodeBase);}	
			AddToMsgList(pCommon.TextObj.GetTextByEnum(CATEGORY, eError.ExceptionComHResult, vHResultUint));
			AddToMsgList(pCommon.TextObj.GetTextByEnum(CATEGORY, eError.ExceptionComWCode, vWcode));
		
		}
		
		private void LoadExceptionStackToMsgList(Exception aException)
		{
			string VStack = aException.StackTrace;
			if (VStack != null)
			{
				AddToMsgList(pCommon.TextObj.GetTextByEnum(CATEGORY, eError.ExceptionStack));
				// Splitting on both characters leaves empty entries between \r and \n; blank
				// entries are dropped below.
				string[] vLines = VStack.Split(new char[]{'\n','\r'});
				foreach(string VLine in vLines)
					{
					if (VLine.Trim() != "")
						AddToMsgList(VLine);
				}
			}
		}
		
		
		/// <summary>
		/// Every line passes through here so that it carries the indent of the current depth.
		/// </summary>
		private void AddToMsgList(string aMsg){pMsgList.Add(pCurSpaces + aMsg);}
		#endregion
	}
}
