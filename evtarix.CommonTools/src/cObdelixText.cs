/*
 * Looks up message texts by id in XML resource files named prefix plus language code plus .xml.
 * These files sit in a lan folder beside the assembly or in a given directory. The requested
 * language is loaded at construction, ENG and then FRA are tried only when it fails, and
 * construction throws when none loads. A lookup tries the requested file, then falls back to the
 * defaults, then fills {0}-style placeholders with String.Format. Missing ids and bad formats
 * become readable text instead of errors.
 */
using System;
using System.Xml;
using static System.Reflection.Assembly;
using System.IO;

namespace evtarix.CommonTools
{
   	/// <summary>
	/// Summary description for cObdelixText.
	/// </summary>
	public class cObdelixText: IObdelixText
	{
		#region CONSTANT
		public const	string CATEGORY_TXT     = "cObdelixText";
		public const	string CATEGORY_GENERAL = "General";
		private const string XML_EXT		= ".xml";
		private const string DEFAULT_LANG1	= "ENG";
		private const string DEFAULT_LANG2	= "FRA";
		private const string DIR_RESOURCES_LAN = "lan";
		private const string DIR_SEP = @"\";
		#endregion
		#region Enum
		protected enum eError
		{
			XmlIdNotFound,
			XmlFilePrefixeEmpty,
			XmlFilesNotFound,
		}
		/// <summary>
		/// NotAssign is the field default (0), so a default file not yet opened is opened on first
		/// need; NotAvailable is -1 and Available is 1.
		/// </summary>
		private enum eLangState
		{
			NotAssign,
			NotAvailable = NotAssign - 1,
			Available = NotAssign + 1,
		}
		#endregion
		#region Variables
		private	string			pDirRoot_ResourcesLan;
		private	string			pXmlRessourcePrefixe;
		private	XmlDocument     pXmlLang = new XmlDocument();
		private eLangState		pLangState;
		private	XmlDocument		pXmlLangDef1 = null;
		private eLangState		pLangStateDef1;
		private XmlDocument		pXmlLangDef2 = null;
		private eLangState		pLangStateDef2;

		/// <summary>
		/// Directory of the loaded assembly, used to build the default lan folder.
		/// </summary>
		private static string	sDir_Dll = (new FileInfo(GetExecutingAssembly().Location)).DirectoryName;
		

		#endregion
		#region Constructors
			public cObdelixText(string aXmlRessourcePrefixe)
		{
			DirResourcesLan	 = (sDir_Dll + DIR_SEP + DIR_RESOURCES_LAN + DIR_SEP);
			this.Init(aXmlRessourcePrefixe, DEFAULT_LANG1);	
		}
		///<summary>
		///Use to set Xml Lang File in folder lan
		///</summary>
		public cObdelixText(string aXmlResourcePrefixe, string aObdelixLan)
		{
			DirResourcesLan = (sDir_Dll + DIR_SEP + DIR_RESOURCES_LAN + DIR_SEP);
			this.Init(aXmlResourcePrefixe, aObdelixLan);	
		}
		
		///<summary>
		///Use to set Xml Lang File
		///</summary>
		public cObdelixText(string aXmlRessourcePrefixe, string aObdelixLan, string aRessourcesRootDirectory)
		{
			DirResourcesLan = aRessourcesRootDirectory;
			this.Init(aXmlRessourcePrefixe, aObdelixLan);
		}
		#endregion
		#region "Init"
		/// <summary>
		/// Example: prefix Tools_ with language DEU tries Tools_DEU.xml, then Tools_ENG.xml, then
		/// Tools_FRA.xml. The error names the requested file and each default file whose language
		/// differs from it.
		/// </summary>
		private void Init(string aXmlRessourcePrefixe, string aObdelixLan)
		{
			if (aXmlRessourcePrefixe.Trim() == "") throw new Exception("Empty prefixe for Xml file is not allowed");
			ObdelixLanguageCode = aObdelixLan;
			pXmlRessourcePrefixe = aXmlRessourcePrefixe;
			OpenXml();
			if (pLangState == eLangState.NotAvailable)
			{
				OpenXmlDef1();
				if (pLangStateDef1 == eLangState.NotAvailable) 
				{
					OpenXmlDef2();
					if (pLangStateDef2 == eLangState.NotAvailable)
					{
						string VFilesList = "No Xml files found in directory: "+ DirResourcesLan +
							" - File name: "+GetXmlFileName(ObdelixLanguageCode);
						if (ObdelixLanguageCode != DEFAULT_LANG1)
							VFilesList += " - File name: "+GetXmlFileName(DEFAULT_LANG1);
						if (ObdelixLanguageCode != DEFAULT_LANG2) 
							VFilesList += " - File name: "+GetXmlFileName(DEFAULT_LANG2);
						throw new Exception(VFilesList);
					}
				}
			}
		}
		#endregion
		#region Properties
		public bool AppendTextId{get;set;}
		public string ObdelixLanguageCode{ get; private set;}
		#endregion
		
		#region OpenXml
		private void OpenXml()
		{
			string vFile = DirResourcesLan + GetXmlFileName(ObdelixLanguageCode);
			try {pXmlLang.Load(vFile); pLangState = eLangState.Available;}
			catch {pLangState = eLangState.NotAvailable; }
		}
		/// <summary>
		/// Not opened when the requested language is ENG, since that file is already pXmlLang; the
		/// state is then NotAvailable.
		/// </summary>
		private void OpenXmlDef1()
		{
			string vFile = DirResourcesLan + GetXmlFileName(DEFAULT_LANG1);
			if (ObdelixLanguageCode != DEFAULT_LANG1)
			{
				try { 
					pXmlLangDef1 = new XmlDocument();
					pXmlLangDef1.Load(vFile); 
					pLangStateDef1 = eLangState.Available;
				}
				catch {pLangStateDef1 = eLangState.NotAvailable; }
			}
			else pLangStateDef1 = eLangState.NotAvailable;
		}
		private void OpenXmlDef2()
		{
			string vFile = DirResourcesLan + GetXmlFileName(DEFAULT_LANG2);
			if (ObdelixLanguageCode != DEFAULT_LANG2)
			{
				try 
				{
					pXmlLangDef2 = new XmlDocument();
					pXmlLangDef2.Load(vFile); 
					pLangStateDef2 = eLangState.Available;
				}
				catch {pLangStateDef2 = eLangState.NotAvailable; }
			}
			else pLangStateDef2 = eLangState.NotAvailable;
		}
		#endregion
		#region Accesseurs
		private string DirResourcesLan 
		{  
			// Appends a backslash when missing and throws DirectoryNotFoundException if the folder
			// does not exist, so constructors fail before any file is read.
			set 
			{
				pDirRoot_ResourcesLan = value;
				if (!pDirRoot_ResourcesLan.EndsWith(DIR_SEP)) {pDirRoot_ResourcesLan += DIR_SEP;}
				if (!Directory.Exists(pDirRoot_ResourcesLan)) 
				{
					throw new DirectoryNotFoundException(pDirRoot_ResourcesLan + " is not a valid directory.");
				}
			}
			get{return pDirRoot_ResourcesLan;}
		}
		
		private string GetXmlFileName(string aLang){return (pXmlRessourcePrefixe + aLang + XML_EXT);}
		#endregion
		
		/// <summary>
		/// Tries pXmlLang, then ENG, then FRA, opening the defaults on first use. Any failure in
		/// the last step sets aFind to false and returns the exception message, which GetTextByID
		/// then shows with its parameters.
		/// </summary>
		public string GetTextRawByID(string aCategory, string aLevel, string aID, out bool aFind)
  		{
			string VIdXml = GetMessageXmlId(aCategory, aLevel, aID);
			string VMessage = "";
			aFind = true;
			try{ VMessage = GetValuesFromXml(pXmlLang, VIdXml );}
			catch
			{
				//If XML isn't available so we try in predefined languages.
				try
				{
					if(pLangStateDef1 == eLangState.NotAssign) OpenXmlDef1();
					if (pLangStateDef1 == eLangState.Available)
					{
						VMessage = GetValuesFromXml(pXmlLangDef1, VIdXml);
					}
					else {throw new Exception();}
				}
				catch
				{
					try
					{
						if (pLangStateDef2 == eLangState.NotAssign) OpenXmlDef2();
						VMessage = GetValuesFromXml(pXmlLangDef2, VIdXml);
					}
					catch(Exception e) 
					{
						aFind = false;
						VMessage =  e.Message;
					}
				}
			}
			return VMessage;
		}
		#region GetValuesFromXml
		/// <summary>
		/// Ids id_1 to id_9 are appended when present, so a long text can be split across entries;
		/// missing ones return null and add nothing. When the id itself is missing, the error text
		/// is looked up in turn; for that error id a fixed template is returned, which ends the
		/// recursion.
		/// </summary>
		private string GetValuesFromXml(XmlDocument aXmlDoc, string aXmlId)
		{
			string VReturn = "";
			try	{
				// A missing id yields null, which throws here, so a missing text reaches the catch.
				VReturn = GetValueFromXml(aXmlDoc, aXmlId) ?? throw new Exception(aXmlId);
				for(int vIndex = 1; vIndex < 10 ; vIndex++)
				{
					try{ VReturn	+= GetValueFromXml(aXmlDoc, aXmlId + "_" + vIndex);}
					catch { break;}
				}
				if (AppendTextId) VReturn = (VReturn + " (" + aXmlId + ")");
			}
				#region catch
			catch 
			{
					string vMsgId = GetMessageXmlId(CATEGORY_TXT,MsgLevelEnum.eError.ToString(), eError.XmlIdNotFound.ToString());
					if (aXmlId != vMsgId) 
						throw new Exception(GetTextByEnum(CATEGORY_TXT, eError.XmlIdNotFound, aXmlId));
					else
						VReturn = "Text ID not found : {0}";
			}
				#endregion
			return VReturn;
		}
		
		private string GetValueFromXml(XmlDocument aXmlDoc, string aXmlId)
		{
			// Finds the first data element under Messages whose id attribute equals aXmlId;
			// returns null when there is none.
			string vXPath = "//Messages/data [@id='" + aXmlId + "']";
			XmlNode vNode = aXmlDoc.SelectSingleNode(vXPath);
			if (vNode != null){return vNode.InnerText;}
			return null;
		}
		#endregion
		#region GetTextByID
		/// <summary>
		/// Found texts are formatted with aParams. When formatting fails, for example {1} with only
		/// one parameter, the raw text is kept along with the error and a P-list of the parameters.
		/// </summary>
		protected string GetTextByID(string aCategory, string aLevel, string aID, params object[] aParams)
		{
			string VMessageRaw;
			string VMessageWithParam;
			try{
				bool VFind;
				VMessageRaw = GetTextRawByID(aCategory, aLevel, aID, out VFind);
				if (VFind == false) VMessageWithParam = VMessageRaw + " (" + ParamsToString(aParams) + " )";
				else
				{
					try{VMessageWithParam = String.Format(VMessageRaw, aParams);}
					#region catch
						catch (Exception e)
					{
						VMessageWithParam = VMessageRaw + " (" + e.Message + " " + ParamsToString(aParams) + " )";
					}
					#endregion
				}
			}
				#region catch
			catch (BaseException)
			{
				VMessageWithParam = GetTextByEnum(CATEGORY_TXT, eError.XmlIdNotFound, GetMessageXmlId(aCategory, aLevel, aID));
				VMessageWithParam = VMessageWithParam + " (" + ParamsToString(aParams) + ")";
			}
				#endregion
			return VMessageWithParam;
		}

		/// <summary>
		/// The id is the category, the enum type name and the member name joined by underscores,
		/// for example cObdelixText_eError_XmlIdNotFound.
		/// </summary>
		public string GetTextByEnum(string aCategory, Enum aEnumCode, params object[] aParams)
		{
			System.Type VType = aEnumCode.GetType();
			string VName = Enum.GetName(VType, aEnumCode);
			return GetTextByID(aCategory, VType.Name, VName, aParams);
		}

		private static string GetMessageXmlId(string aCategory, string aLevel, string aID)
		{return (aCategory + "_" + aLevel + "_" + aID);}
		
		/// <summary>
		/// Example: (5, "x") gives "P1 = 5, P2 = x"; null gives an empty string.
		/// </summary>
		private static string ParamsToString(params object[] aParams)
		{
			string VRes = "";
			int VIndex = 0;
			if (aParams != null) foreach(object myObj in aParams)
								 {
									 try {
										 VIndex ++;
										 if (VRes == "") VRes = "P" + VIndex + " = " + myObj;
										 else VRes = VRes + ", P" + VIndex + " = " + myObj; 
									 }
									 catch(Exception)
									 {
									 }
								 }
			return VRes;
		}
		#endregion
	}
}
