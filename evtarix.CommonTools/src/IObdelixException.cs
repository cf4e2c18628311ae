/*
 * Contract for exceptions that expose a code, their message chain and tracing, as BaseException
 * implements it.
 */
using System;

namespace evtarix.CommonTools
{
	/// <summary>
	/// Summary description for IObdelixException.
	/// </summary>
	public interface IObdelixException
	{
		#region Properties
		string ObdelixExceptionID { get;}
		string[] AllMessages {get;}
		#endregion
		#region Methods
		bool IsCode(Enum aEnumCodeId);
		bool IsCode(string aCodeId);
		void TraceException();
		void TraceException(Exception e);
		#endregion
	}
}
