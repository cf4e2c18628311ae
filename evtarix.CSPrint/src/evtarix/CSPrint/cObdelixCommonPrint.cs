/*
 * Builds the print flavour of the common object, whose text lookup reads resources with the
 * "Imp_CR_" prefix. The text object lives in a static field shared by all instances: the two
 * language constructors create it, while the copying constructor reuses it and throws if none has
 * been created yet.
 */
using evtarix.CommonTools;
using System;

namespace evtarix.CSPrint
{
    public class cObdelixCommonPrint : cObdelixCommon
    {
        /// <summary>
        /// Because this field is static, each language constructor replaces the text object for
        /// every existing instance too.
        /// </summary>
        protected static IObdelixText oText;

        protected static readonly string pXmlFilePrefixe = "Imp_CR_";
        public cObdelixCommonPrint(IObdelixTrace aTrace, string aObdelixLan) : base(aTrace, aObdelixLan)
        {
            oText = new cObdelixText(pXmlFilePrefixe, pLan);
            // The instance is not kept; only its construction takes effect here.
            new cObdelixCommonTools(aTrace, pLan);
        }

        public cObdelixCommonPrint(IObdelixTrace aTrace, string aObdelixLan, string aResourcesRootDirectory) : base(aTrace, aObdelixLan)
        {
            oText = new cObdelixText(pXmlFilePrefixe, pLan, aResourcesRootDirectory);
            new cObdelixCommonTools(aTrace, pLan, aResourcesRootDirectory);
        }


        public cObdelixCommonPrint(cObdelixCommon aCommon):base(aCommon)
        {
            if (oText == null)
            {
                throw new Exception("Lornetro Text object not set ! ");
            }
        }

        private const string CATEGORY = "cObdelixCommonPrint";
        public override IObdelixText TextObj { get { return oText ; } }

    }
}
