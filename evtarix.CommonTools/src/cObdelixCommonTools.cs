/*
 * Concrete common object whose texts come from resource files prefixed Tools_. The text object is
 * static: the constructors taking a trace and a language load it and replace it for every
 * instance. The copying constructor reuses it and throws if none was loaded.
 */
using System;
namespace evtarix.CommonTools
{
	/// <summary>
	/// Summary description for cObdelixCommonTools.
	/// </summary>
	public class cObdelixCommonTools:cObdelixCommon
	{
		#region CONSTANT
		private const string			CATEGORY = "cObdelixCommonTools";
		#endregion
		
		#region Variables
		protected static IObdelixText		oText;
		protected static readonly string pXmlFilePrefixe = "Tools_";
		#endregion
		
		#region Constructors
		public cObdelixCommonTools(IObdelixTrace aTrace, string aObdelixLan):base(aTrace, aObdelixLan)
		{
			oText = new cObdelixText(pXmlFilePrefixe, pLan);
		}

		public cObdelixCommonTools(IObdelixTrace aTrace, string aObdelixLan, string aResourcesRootDirectory):base(aTrace, aObdelixLan)
		{
			oText = new cObdelixText(pXmlFilePrefixe, pLan, aResourcesRootDirectory);
		}
		
		public cObdelixCommonTools(cObdelixCommon aCommon):base(aCommon)
		{
			if (oText == null) { throw new Exception("Orvanta Text object not set ! ");}
		}
		#endregion
		
		#region Text
		public override IObdelixText TextObj{get {return oText;}}
		#endregion
	}
}
