/*
 * Base class for print helpers that need tracing. Its constructor takes the owning
 * cObdelixPrintMain and builds a cObdelixCommonPrint from the owner's Common. Protected helpers
 * turn a category and enum ID into text through oCommon and forward it to the owner's step,
 * warning or message output. The exception helpers build a BaseException, report it to the owner,
 * and return it for the caller to throw.
 */
using evtarix.CommonTools;
using System;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace evtarix.CSPrint
{

  /// <summary>
  /// Classe dont doivent dériver les classes qui ont besoin d'utiliser les méthodes de trace.
  /// </summary>
  public class cObdelixPrintBase: IDisposable
  {

    /// <summary>
    /// Base class giving derived classes trace and exception helpers routed through the owning
    /// cObdelixPrintMain.
    /// </summary>
    private const string CATEGORY = "cObdelixPrintBase";

    /// <summary>
    /// Classe d'inscription
    /// </summary>
    protected cObdelixPrintMain oParentPrintMain;

    /// <summary>
    /// A per-instance helper built from the owner's Common, used for every text and exception
    /// lookup.
    /// </summary>
    protected cObdelixCommonPrint oCommon;

    /// <summary>
    /// aPrintMain must be non-null, because its Common is read here.
    /// </summary>
    public cObdelixPrintBase(cObdelixPrintMain aPrintMain)
    {

      oParentPrintMain = aPrintMain;
      oCommon = new cObdelixCommonPrint(oParentPrintMain.Common);
    }

    #region "trace et exception spécifique"

    /// <summary>
    /// The exception is reported to the owner before it is returned, so it is logged even before
    /// the caller throws it.
    /// </summary>
    protected BaseException ManageObdelixException(string aCategory, Enum aErrorEnumId, Exception aInnerException, params object[] aParams)
    {

      var wObdelix = this.oCommon.GetBaseException(aCategory, aErrorEnumId, aInnerException, aParams);
      this.SetInfosObdelixException(wObdelix);
      return wObdelix;
    }

    /// <summary>
    /// Calls like (CATEGORY, eError.BaseTypeUnknown, BaseType) bind here, because the third
    /// argument is not an Exception. A leading Enum becomes the error ID and is removed, so the
    /// example yields ID BaseTypeUnknown with parameters [BaseType].
    /// </summary>
    protected BaseException ManageObdelixException(string aObdelixExceptionID, params object[] aParams)
    {
      Enum wErrorEnumId = aParams != null && aParams.Length > 0 ? aParams[0] as Enum : null;
      object[] wParams = wErrorEnumId != null ? new object[aParams.Length - 1] : aParams;
      if (wErrorEnumId != null)
        Array.Copy(aParams, 1, wParams, 0, wParams.Length);
      return this.ManageObdelixException(aObdelixExceptionID, wErrorEnumId, null, wParams);
    }

    protected void SetInfosObdelixException(BaseException aObdelix)
    {
      oParentPrintMain.SetInfosObdelixException(aObdelix);
    }

    protected void SetInfosStepByID(string aCategory, Enum aStepId, params object[] aParams)
    {
      oParentPrintMain.SetInfosStep(this.oCommon.GetTextByEnum(aCategory, aStepId, aParams));
    }

    protected void SetInfosWarningByID(string aCategory, Enum aWarningId, params object[] aParams)
    {
      oParentPrintMain.SetInfosWarning(this.oCommon.GetTextByEnum(aCategory, aWarningId, aParams));
    }

    protected void SetInfosMsgByID(string aCategory, Enum aMsgId, params object[] aParams)
    {
      oParentPrintMain.SetInfosMsg(this.oCommon.GetTextByEnum(aCategory, aMsgId, aParams));
    }

    protected void SetInfosText(string aText)
    {
      oParentPrintMain.SetInfosMsg(aText);
    }
    /// <summary>
    /// Empty virtual so derived classes can release their own resources.
    /// </summary>
    public virtual void Dispose()
    {
    }
    #endregion "trace et exception spécifique"
  }
}
