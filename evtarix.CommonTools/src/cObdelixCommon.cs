/*
 * Abstract base shared by the library's helper objects. It holds the trace object, leaves the text
 * source to subclasses, and routes messages, exceptions and config lookups through them. The
 * language code is static, so every instance sees the last value given to the first constructor.
 * The copying constructor only shares the trace object.
 */
using System;
using System.Configuration;
namespace evtarix.CommonTools
{
	public abstract class cObdelixCommon
	{
		#region CONSTANT
		private	const string CATEGORY = "cObdelixCommon";
		#endregion
		
		#region Variables
		protected IObdelixTrace				oTrace;
		protected static string			pLan;
		#endregion

		#region Constructor
		public cObdelixCommon(IObdelixTrace aTrace, string aObdelixLan)
		{
			if (aTrace == null) {throw new Exception("Orvanta Trace object Orvanta not set ! ");}
			pLan = aObdelixLan;
			oTrace = aTrace;
		}
		public cObdelixCommon(cObdelixCommon aCommon)
		{
			if (aCommon == null) {throw new Exception("Zentrix Print Common object not set ! ");}
			oTrace = aCommon.oTrace;
		}
		#endregion

		#region Text
		public virtual IObdelixTrace TraceObj{get{return oTrace;}}
		public abstract IObdelixText TextObj{get;}
		#endregion
		
		#region Text
		public string GetTextByEnum(string aCategory, Enum aEnumCode, params object[] aParams)
		{return TextObj.GetTextByEnum(aCategory, aEnumCode, aParams);}
		#endregion
		#region Trace
		public void TraceIndent(){oTrace.Indent();}
		public void TraceUnIndent(){oTrace.UnIndent();}
		/// <summary>
		/// Returns at once when tracing is off. The message level is parsed from the enum's type
		/// name, so the enum passed must be named after a MsgLevelEnum member such as eError;
		/// otherwise Enum.Parse throws.
		/// </summary>
		public void TraceByEnum(string aCategory, Enum aEnumCode, params object[] aParams)
		{
			if (oTrace.IsTraceActive == false) return;
			System.Type VType = aEnumCode.GetType();
			MsgLevelEnum VLevel = (MsgLevelEnum) Enum.Parse(typeof(MsgLevelEnum), VType.Name);
			if (oTrace.TraceIf(VLevel))
			{
				string vMsg = TextObj.GetTextByEnum(aCategory, aEnumCode, aParams);
				oTrace.Write(VLevel, vMsg);
			}
		}
		#region ErpException
		public BaseException GetObdelixBaseException(string aCategory, Enum aEnumCode, params object[] aParams)
		{return GetBaseException(aCategory, aEnumCode, null, aParams);}
		/// <summary>
		/// The code is the enum member name and the message is that member's text with aParams
		/// applied, so IsCode on the result matches the same enum value.
		/// </summary>
		public BaseException GetBaseException(string aCategory, Enum aEnumCode, Exception aInnerException, params object[] aParams)
		{
			string vXmlId = Enum.GetName(aEnumCode.GetType(), aEnumCode);
			string vMsg = GetTextByEnum(aCategory, aEnumCode, aParams);
			return new BaseException(this, vXmlId, vMsg, aInnerException);
		}
		public static string GetEnumString(Enum aEnumCode){ return Enum.GetName(aEnumCode.GetType(), aEnumCode);}
		#endregion	
		#region GetEnumMsgOfExceptions
		public iEnumExceptionMessage GetEnumMsgOfExceptions(cObdelixCommon aCommon, Exception aException)
		{ return new cEnumException(aCommon, aException); }
		#endregion
		#region TraceException
		/// <summary>
		/// Uses a BaseException without a code only as a way to reach its tracing of e.
		/// </summary>
		public static void TraceException(cObdelixCommon aCommon, Exception e)
		{
			BaseException ex = new BaseException(aCommon);
				ex.TraceException(e);
		}
		#endregion
		#endregion
		#region GetFileValue
		/// <summary>
		/// Get an object from the App.config Key "cObdelixCommon_"+aKey
		/// e.g: <add key="cObdelixCommon_ComObdelixCaptureName" value="Comadc_V9.CaptureMgt"/>
		/// /ObdelixDllToolsNet/cObdelixCommon.GetConfigurationFileValue("ComObdelixCaptureName", typeof(string))
		/// return "Comadc_V9.CaptureMgt"
		/// </summary>
		public  object GetConfigurationFileValue(string aKey, System.Type aReturnedType)
		{
			// AppSettingsReader throws when the prefixed key is missing or its value cannot be
			// converted to aReturnedType.
			AppSettingsReader oAppSettingReader = new AppSettingsReader();
			return oAppSettingReader.GetValue("cObdelixCommon_"+aKey, aReturnedType);
		}
		#endregion
	}
	
}
