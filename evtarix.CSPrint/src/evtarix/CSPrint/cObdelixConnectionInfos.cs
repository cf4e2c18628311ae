/*
 * Holds database credentials and applies them to a Crystal Reports document and to its tables one
 * at a time. For each table it compares the table's current logon values with the stored ones and
 * writes the stored values in. It calls ApplyLogOnInfo only when something differs or the caller
 * forces it, and rewrites the table Location qualified by user (and database for SQL Server).
 * Outcomes accumulate in pCnxChanged and pCnxOnlyPWDChanged for the owning print code. When
 * tracing is active, each step logs the compared values and its duration through the base-class
 * helpers.
 */
using System;
using System.Reflection;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace evtarix.CSPrint
{
  /// <summary>
  /// Gère le connexion entre Crystal Report et la base 
  /// </summary>
  public class cObdelixConnectionInfos : cObdelixPrintBase, evtarix.CommonTools.IObdelixConnectionInfos
  {
    /// <summary>
    /// Error IDs looked up under CATEGORY by ManageObdelixException to build the exception message.
    /// </summary>
    public enum eError
    {
      BaseTypeUnknown,
      /// <summary>
      /// Une erreur est survenue dans la connexion de la table [{0}] avec l'emplacement [{1}]
      /// </summary>
      TableConnection
    }
    enum eInfo
    {
      /// <summary>
      /// Infos sur la connexion
      /// At the begin of all trace!\DataSourceName[{0}]\DataBaseName[{1}]\BaseType[{2}]\User[<Id> ou <Id>:empty password]
      /// </summary>
      ConnectionInfos,
      /// <summary>
      /// Durée de traitement
      /// [{0}] = [{1}] ms.
      /// </summary>
      Duration,
      /// <summary>
      /// Indique si la connexion a été faite
      /// SetTableConnectionInfo / Table mise à jour : [{0}]
      /// </summary>
      IsTableConnectionAlreadySet,
      /// <summary>
      /// Dans SetTableConnectionInfo on regarde et affiche les différentes informations permettant de détecter s'il faut mettre à jour les informations de connexion sur la table.
      /// </summary>
      CnxInfo,
      /// <summary>
      /// Dans SetTableConnectionInfo on affiche le dernier paramètre permettant de forcer ou pas la mise à jour des informations de connexion sur la table.
      /// </summary>
      CnxForce
    }
    /// <summary>
    /// Category key under which both enums' texts are resolved.
    /// </summary>
    private const string CATEGORY = "cObdelixConnectionInfos";

    /// <summary>
    /// Environment.TickCount at the start of a timed step. It is set only while tracing, and the
    /// difference is logged as the Duration in milliseconds.
    /// </summary>
    private int pIntermediateTime;
    /// <summary>
    /// Set to true by SetCRTableConnectionInfo whenever a table changed and never cleared in this
    /// class, so it means "any table changed".
    /// </summary>
    internal bool pCnxChanged;
    /// <summary>
    /// Passed by ref to each per-table method and overwritten there, so it reflects only the last
    /// processed table.
    /// </summary>
    internal bool pCnxOnlyPWDChanged;
    /// <summary>
    /// Once any Oracle table is seen to be a command table, every later Oracle table has its
    /// Location rewritten regardless of changes.
    /// </summary>
    private bool pCommandProcessed = false;
     
    /// <summary>
    /// source de données
    /// </summary>
    public string DataSourceName { get; set; } = "";
    /// <summary>
    /// Instance de base
    /// </summary>
    public string DataBaseName { get; set; } = "";
    /// <summary>
    /// Identifiant de connexion
    /// </summary>
    public string UserID      { get; set; } = "";

    /// <summary>
    /// Backing field for Password, read directly by the internal connection code.
    /// </summary>
    internal string pPassword = "";

    internal cObdelixConnectionInfos(cObdelixPrintMain aPrintMain) : base(aPrintMain)
    {
    }

    /// <summary>
    /// type de base de données sous-jacent
    /// </summary>
    public evtarix.CommonTools.BaseTypeEnum BaseType { get; set; }
    /// <summary>
    /// Mot de passe
    /// </summary>
    public string Password
    {
      get
      {
        return this.pPassword;
      }
      set
      {
        this.pPassword = value;
      }
    }

    /// <summary>
    /// Oracle passes an empty database name because the schema is carried by the user prefix in the
    /// table location; SQL Server and PostgreSQL pass DataBaseName.
    /// </summary>
    internal void SetReportConnectionInfo(ReportDocument aReport)
    {
      string InstanceBase;
      switch (this.BaseType)
      {
        case evtarix.CommonTools.BaseTypeEnum.SqlServer:
        case evtarix.CommonTools.BaseTypeEnum.PostgreSQL:
          InstanceBase = this.DataBaseName;
          break;
        case evtarix.CommonTools.BaseTypeEnum.Oracle:
          InstanceBase = "";
          break; //oracle
        default:
          throw this.ManageObdelixException(CATEGORY, eError.BaseTypeUnknown, this.BaseType);
      }
      aReport.SetDatabaseLogon(this.UserID, this.pPassword, this.DataSourceName, InstanceBase);
    }

    /// <summary>
    /// Dispatches on BaseType; any value other than Oracle, SQL Server or PostgreSQL throws
    /// BaseTypeUnknown before the table is touched.
    /// </summary>
    internal void SetCRTableConnectionInfo(bool aForceCnx, Table aTable)
    {
      switch (this.BaseType)
      {
        case evtarix.CommonTools.BaseTypeEnum.Oracle:
          if (this.SetCRTableConnectionInfoOracle(aForceCnx, ref this.pCnxOnlyPWDChanged, aTable))
            this.pCnxChanged = true;
          break;
        case evtarix.CommonTools.BaseTypeEnum.SqlServer:
        case evtarix.CommonTools.BaseTypeEnum.PostgreSQL:
          if (this.SetCRTableConnectionInfoSQL(aForceCnx, ref this.pCnxOnlyPWDChanged, aTable))
            this.pCnxChanged = true;
          break;
        default:
          throw this.ManageObdelixException(CATEGORY, eError.BaseTypeUnknown, this.BaseType);
      }
    }

    /// <summary>
    /// Oracle tables always get an empty DatabaseName and a location of user.table; for example,
    /// UserID SCOTT and Location EMP give SCOTT.EMP. Returns true when forced or when connection or
    /// location changed.
    /// </summary>
    private bool SetCRTableConnectionInfoOracle(bool aForceCnx, ref bool aOnlyPWDChanged, Table aTable)
    {
      string wLocation = null;
      ConnectionInfo wCnxInfo = null;
      try
      {
        if (this.oCommon.TraceObj.IsTraceActive)
          this.pIntermediateTime = Environment.TickCount;
        var wTableLogInfo = aTable.LogOnInfo;
        wCnxInfo = wTableLogInfo.ConnectionInfo;
        bool wServerChanged, wDataBaseChanged, wCnxUserIDChanged, wPasswordChanged, wCnxChanged;
        // Every comparison must run before the connection info is overwritten below, or all of
        // them would read as unchanged.
        bool wLocationChanged = wCnxInfo.UserID != this.UserID;
        wLocation = this.UserID + "." + aTable.Location;
        wServerChanged = wCnxInfo.ServerName != this.DataSourceName;
        // Oracle expects no database name, so any non-empty name counts as a change.
        wDataBaseChanged = wCnxInfo.DatabaseName != "";
        wCnxUserIDChanged = wCnxInfo.UserID != this.UserID;
        wPasswordChanged = wCnxInfo.Password != this.pPassword;
        wCnxChanged = wServerChanged | wDataBaseChanged | wCnxUserIDChanged | wPasswordChanged;
        // True only when the password is the single difference, for example a rotated password on
        // an otherwise identical connection.
        aOnlyPWDChanged = !wServerChanged && !wDataBaseChanged && !wCnxUserIDChanged && wPasswordChanged;
        if (this.oCommon.TraceObj.IsTraceActive)
        {
          this.SetInfosMsgByID(CATEGORY, eInfo.CnxForce, aForceCnx);
          this.SetInfosMsgByID(CATEGORY, eInfo.CnxInfo, "ServerName", wServerChanged, wCnxInfo.ServerName, this.DataSourceName);
          this.SetInfosMsgByID(CATEGORY, eInfo.CnxInfo, "DatabaseName", wDataBaseChanged, wCnxInfo.DatabaseName, "");
          this.SetInfosMsgByID(CATEGORY, eInfo.CnxInfo, "UserID", wCnxUserIDChanged, wCnxInfo.UserID, this.UserID);
          // The password values are logged as N/A so neither the old nor the new one reaches the
          // trace.
          this.SetInfosMsgByID(CATEGORY, eInfo.CnxInfo, "Password", wPasswordChanged, "N/A", "N/A");
          this.SetInfosMsgByID(CATEGORY, eInfo.CnxInfo, "Location", wLocationChanged, aTable.Location, wLocation);
        }

        wCnxInfo.ServerName = this.DataSourceName;
        wCnxInfo.DatabaseName = "";
        wCnxInfo.UserID = this.UserID;
        wCnxInfo.Password = this.pPassword;

        if (this.oCommon.TraceObj.IsTraceActive)
        {
          this.SetInfosMsgByID(CATEGORY, eInfo.IsTableConnectionAlreadySet, !wCnxChanged);
          this.SetInfosMsgByID(CATEGORY, eInfo.Duration, "Prepare", Environment.TickCount - this.pIntermediateTime);
        }
        if (aForceCnx || wCnxChanged)
        {
          if (this.oCommon.TraceObj.IsTraceActive)
            this.pIntermediateTime = Environment.TickCount;
          aTable.ApplyLogOnInfo(wTableLogInfo);
          if (this.oCommon.TraceObj.IsTraceActive)
            this.SetInfosMsgByID(CATEGORY, eInfo.Duration, "ApplyLogOnInfo", Environment.TickCount - this.pIntermediateTime);
        }
        if (aForceCnx || wLocationChanged || this.pCommandProcessed)
        {
          if (this.oCommon.TraceObj.IsTraceActive)
            this.pIntermediateTime = Environment.TickCount;
          aTable.Location = wLocation;
          if (this.oCommon.TraceObj.IsTraceActive)
            this.SetInfosMsgByID(CATEGORY, eInfo.Duration, "Location", Environment.TickCount - this.pIntermediateTime);
        }

        // Reads the non-public RasTable property by reflection. A missing property or a null value
        // leaves the flag unchanged. Because the check runs after the location step, it affects
        // only the tables processed after this one.
        PropertyInfo wPropertyInfo = aTable.GetType().GetProperty("RasTable",
                BindingFlags.Instance | BindingFlags.NonPublic);
        if (wPropertyInfo != null)
        {
          CrystalDecisions.ReportAppServer.DataDefModel.ISCRTable wRasTable =
              (CrystalDecisions.ReportAppServer.DataDefModel.ISCRTable)
                    wPropertyInfo.GetValue(aTable, null);
          if (wRasTable != null)
          {
            if (wRasTable.ClassName.Equals("CrystalReports.CommandTable"))
            {
              this.pCommandProcessed = true;
            }
          }

        }

        return aForceCnx || wCnxChanged || wLocationChanged;
      }
      catch (Exception E)
      {
        this.InfosCnxMsg();
        throw this.ManageObdelixException(CATEGORY, eError.TableConnection, E, aTable.Name, wLocation);
      }
    }

    /// <summary>
    /// SQL Server and PostgreSQL variant. The location counts as changed when either the user or
    /// the database differs, and there is no command-table rule here. The return value follows the
    /// same rule as the Oracle variant.
    /// </summary>
    private bool SetCRTableConnectionInfoSQL(bool aForceCnx, ref bool aOnlyPWDChanged, Table aTable)
    {
      ConnectionInfo wCnxInfo = null;
      string wLocation = null;
      bool wServerChanged, wDataBaseChanged, wCnxUserIDChanged, wPasswordChanged, wCnxChanged;
      bool wLocationChanged = false;
      try
      {
        if (this.oCommon.TraceObj.IsTraceActive)
          this.pIntermediateTime = Environment.TickCount;
        var wTableLogInfo = aTable.LogOnInfo;
        wCnxInfo = wTableLogInfo.ConnectionInfo;
        wLocationChanged = (wCnxInfo.UserID != this.UserID) || (wCnxInfo.DatabaseName != this.DataBaseName);
        // SQL Server gives db.user.table, e.g. SALES.dbo.ORDERS; PostgreSQL gives lowercased
        // user.table, e.g. dbo.orders. Any other type leaves wLocation null.
        if (this.BaseType == evtarix.CommonTools.BaseTypeEnum.SqlServer)
          wLocation = this.DataBaseName + "." + this.UserID + "." + aTable.Location;
        else if (this.BaseType == evtarix.CommonTools.BaseTypeEnum.PostgreSQL)
          wLocation = this.UserID.ToLower() + "." + aTable.Location.ToLower();
        wServerChanged = wCnxInfo.ServerName != this.DataSourceName;
        wDataBaseChanged = wCnxInfo.DatabaseName != this.DataBaseName;
        wCnxUserIDChanged = wCnxInfo.UserID != this.UserID;
        wPasswordChanged = wCnxInfo.Password != this.pPassword;
        wCnxChanged = wServerChanged | wDataBaseChanged | wCnxUserIDChanged | wPasswordChanged;
        // Same rule as Oracle: true only when the password is the sole difference.
        aOnlyPWDChanged = (!wServerChanged && !wDataBaseChanged && !wCnxUserIDChanged) ? wPasswordChanged : false;
        if (this.oCommon.TraceObj.IsTraceActive)
        {
          this.SetInfosMsgByID(CATEGORY, eInfo.CnxForce, aForceCnx);
          this.SetInfosMsgByID(CATEGORY, eInfo.CnxInfo, "ServerName", wServerChanged, wCnxInfo.ServerName, this.DataSourceName);
          this.SetInfosMsgByID(CATEGORY, eInfo.CnxInfo, "DatabaseName", wDataBaseChanged, wCnxInfo.DatabaseName, this.DataBaseName);
          this.SetInfosMsgByID(CATEGORY, eInfo.CnxInfo, "UserID", wCnxUserIDChanged, wCnxInfo.UserID, this.UserID);
          this.SetInfosMsgByID(CATEGORY, eInfo.CnxInfo, "Password", wPasswordChanged, "N/A", "N/A");
          this.SetInfosMsgByID(CATEGORY, eInfo.CnxInfo, "Location", wLocationChanged, aTable.Location, wLocation);
        }

        wCnxInfo.ServerName = this.DataSourceName;
        wCnxInfo.DatabaseName = this.DataBaseName;
        wCnxInfo.UserID = this.UserID;
        wCnxInfo.Password = this.Password;
        if (this.oCommon.TraceObj.IsTraceActive)
        {
          this.SetInfosMsgByID(CATEGORY, eInfo.IsTableConnectionAlreadySet, !wCnxChanged);
          this.SetInfosMsgByID(CATEGORY, eInfo.Duration, "Prepare", Environment.TickCount - this.pIntermediateTime);
        }
        if (aForceCnx || wCnxChanged)
        {
          if (this.oCommon.TraceObj.IsTraceActive)
            this.pIntermediateTime = Environment.TickCount;
          aTable.ApplyLogOnInfo(wTableLogInfo);
          if (this.oCommon.TraceObj.IsTraceActive)
            this.SetInfosMsgByID(CATEGORY, eInfo.Duration, "ApplyLogOnInfo", Environment.TickCount - this.pIntermediateTime);
        }
        if (aForceCnx || wLocationChanged)
        { //on modifie la connexion
          if (this.oCommon.TraceObj.IsTraceActive)
            this.pIntermediateTime = Environment.TickCount;
          aTable.Location = wLocation;
          if (this.oCommon.TraceObj.IsTraceActive)
            this.SetInfosMsgByID(CATEGORY, eInfo.Duration, "Location", Environment.TickCount - this.pIntermediateTime);
        }
        return aForceCnx || wCnxChanged || wLocationChanged;
      }
      catch (Exception E)
      {
        this.InfosCnxMsg();
        throw this.ManageObdelixException(CATEGORY, eError.TableConnection, E, aTable.Name, wLocation);
      }
    }

    /// <summary>
    /// Traces the connection summary without the password itself. An empty password is flagged as
    /// "empty password" only while tracing is active; for example, user sa gives "sa:empty
    /// password".
    /// </summary>
    internal void InfosCnxMsg()
    {
      string wPassword = this.UserID + ":<hidden>";
      if (String.IsNullOrEmpty(this.Password) && this.oCommon.TraceObj.IsTraceActive)
        wPassword = this.UserID + ":empty password";
      this.SetInfosMsgByID(CATEGORY, eInfo.ConnectionInfos, this.DataSourceName, this.DataBaseName, this.BaseType, wPassword);
    }
  }
}
