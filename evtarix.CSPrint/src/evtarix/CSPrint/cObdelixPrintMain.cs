/*
 * Wraps one Crystal Reports document and drives it through a fixed order of calls. OpenReport
 * resets the print state and loads the file, then SetReportParameterByObdelixValue and
 * SetObdelixConnectionToTable fill in parameters and table logons. SendReportToDestination applies
 * the global connection, prepares the destination and then the format options, and sends. Option
 * objects come from this class's factory methods, each bound to this instance, and are cast back
 * to their concrete classes when sent. Each failure becomes a coded BaseException through
 * ManageObdelixException, and each step is logged through SetInfosStepByID; with tracing on at
 * construction, the environment and framework version are logged too.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using evtarix.CommonTools;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using Microsoft.Win32;

namespace evtarix.CSPrint
{
    /// <summary>
    /// Entry point of the print library: opens a report, sets its parameters and connections, and sends it to a
    /// destination in a format, keeping the print state and its log.
    /// </summary>
    public class cObdelixPrintMain : CObdelixPrintBase, IObdelixPrintMain
    {
        /// <summary>
        /// Registry key (under LocalMachine) of the print server's report settings, e.g. FastPrintMode.
        /// </summary>
        public const string SrvImpReportRegistry = @"SOFTWARE\Lornetro\SRVIMP\0,1,5,0\REPORT";

        /// <summary>
        /// Its Release value is read in the constructor and passed to CheckFor45PlusVersion.
        /// </summary>
        private const string NET_FRAMEWORK_REGISTRY = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\";
        /// <summary>
        /// Milliseconds between two ticks of timerCounters, so five seconds.
        /// </summary>
        private const int COUNTERS_INTERVAL = 5000;

        /// <summary>
        /// Error codes for oCommon.GetBaseException; each throw passes its params in the order
        /// listed beside the member, so a change to one list must be matched at its call.
        /// </summary>
        private enum eError
        {
            OpenReport,         // {0} report file
            ParameterUnknown,   // {0} parameter name
            ParameterValue,     // {0} parameter name, {1} value, {2} value type
            TableUnknown,       // {0} table name
            SendReport,         // {0} destination type, {1} format type
        }

        /// <summary>
        /// Steps logged through SetInfosStepByID at the start of each operation, with their params
        /// in the order listed.
        /// </summary>
        private enum eStep
        {
            OpenReport,     // {0} report file
            SetParameter,   // {0} parameter name, {1} value
            SetConnection,  // {0} table name
            SendReport,     // {0} destination type, {1} format type
            SendCompleted,
        }

        private enum eInfo
        {
            Environment,        // {0} calling assembly, {1} version, {2} application
            FrameworkVersion,   // {0} .NET Framework version
        }

        /// <summary>
        /// The one document of this instance, created in the constructor: OpenReport loads into it,
        /// ForceCloseDocument closes it, and Dispose closes and disposes it.
        /// </summary>
        internal X3ReportDocument crystalReportDocument;
        /// <summary>
        /// Both option fields are replaced at each SendReportToDestination and kept afterwards.
        /// </summary>
        internal cObdelixFormatOptionsBase oFormatOptions;
        internal cObdelixDestinationOptionsBase oDestOptions;
        private readonly cObdelixOptionsGeneral oOptionsGeneral;

        public cObdelixPrintMain(IObdelixTrace aTrace, string aObdelixLan)
            : this(new cObdelixCommonPrint(aTrace, aObdelixLan))
        {
        }

        public cObdelixPrintMain(IObdelixTrace aTrace, string aObdelixLan, string aResourcesRootDirectory)
            : this(new cObdelixCommonPrint(aTrace, aObdelixLan, aResourcesRootDirectory))
        {
        }

        /// <summary>
        /// oCommon is set first because the trace check below reads oCommon.TraceObj; this class
        /// assigns timerCounters only inside that if, so it stays null when tracing was off here,
        /// which is why its later uses are null-conditional.
        /// </summary>
        private cObdelixPrintMain(cObdelixCommonPrint aCommon)
        {
            oCommon = aCommon;
            oPrintState = new cObdelixPrintState(this);
            crystalReportDocument = new X3ReportDocument(this);
            oOptionsGeneral = new cObdelixOptionsGeneral(this);
            if (oCommon.TraceObj.IsTraceActive)
            {
                PrintMemoryInformation(true);
                SetInfosMsgByID(eInfo.Environment, CEnvironment.GetCallingAssembly(), CEnvironment.GetExecutingVersion(), CEnvironment.GetApplicationName());
                int releaseKey;
                // A missing key makes key null and a missing value gives 0, so releaseKey falls
                // back to 0 instead of throwing.
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(NET_FRAMEWORK_REGISTRY))
                    releaseKey = Convert.ToInt32(key?.GetValue("Release") ?? 0);
                // When CheckFor45PlusVersion gives null, the runtime's own Environment.Version is
                // logged instead.
                SetInfosMsgByID(eInfo.FrameworkVersion, CheckFor45PlusVersion(releaseKey)?.ToString() ?? Environment.Version.ToString());
                timerCounters = new Timer { Interval = COUNTERS_INTERVAL };
                timerCounters.Tick += OnTimerEvent;
            }
        }

        public cObdelixCommonPrint Common => oCommon;

        public IObdelixOptionsGeneral OptionsGeneral => oOptionsGeneral;

        public IObdelixPrintState PrintState => oPrintState;

        #region Report
        public void OpenReport(string aFullFilename)
        {
            // Reset comes before the step is logged and the file loaded, so this report's step and
            // any load error are recorded after it.
            oPrintState.Reset();
            SetInfosStepByID(eStep.OpenReport, aFullFilename);
            try
            {
                crystalReportDocument.Load(aFullFilename);
            }
            catch (Exception e)
            {
                throw ManageObdelixException(eError.OpenReport, e, aFullFilename);
            }
            // Reached only after a successful load; on failure ReportFileName keeps its earlier
            // value.
            oOptionsGeneral.ReportFileName = aFullFilename;
        }

        public void ForceCloseDocument()
        {
            crystalReportDocument.Close();
        }

        /// <summary>
        /// timerCounters is null when tracing was off at construction; the document is closed
        /// before it is disposed.
        /// </summary>
        public void Dispose()
        {
            timerCounters?.Dispose();
            cpuGlobalCounter?.Dispose();
            cpuCurrentProcessCounter?.Dispose();
            crystalReportDocument.Close();
            crystalReportDocument.Dispose();
        }
        #endregion

        #region Parameters
        /// <summary>
        /// GetParameterField logs the step and rejects an unknown name; the value is converted only
        /// after Clear, so text that fails to convert leaves the field with no current value, and a
        /// repeated call replaces the value instead of adding one.
        /// </summary>
        public void SetReportParameterByObdelixValue(string aParName, string aParLornetroValue)
        {
            ParameterField field = GetParameterField(aParName, aParLornetroValue);
            field.CurrentValues.Clear();
            field.CurrentValues.Add(new ParameterDiscreteValue { Value = ToParameterValue(field, aParLornetroValue) });
        }

        public void SetReportParameterByObdelixValue(string aParName, string aParLornetroStartValue, string aParLornetroEndValue)
        {
            // The logged value joins both ends, e.g. "1" and "10" log as "1 - 10"; each end is
            // converted with the field's own type, and a failure of either leaves the field empty,
            // as for a single value.
            ParameterField field = GetParameterField(aParName, aParLornetroStartValue + " - " + aParLornetroEndValue);
            field.CurrentValues.Clear();
            field.CurrentValues.Add(new ParameterRangeValue
            {
                StartValue = ToParameterValue(field, aParLornetroStartValue),
                EndValue = ToParameterValue(field, aParLornetroEndValue)
            });
        }

        public List<IObdelixParameterField> GetParameterFields()
        {
            var fields = new List<IObdelixParameterField>();
            foreach (ParameterField field in crystalReportDocument.ParameterFields)
            {
                // The last argument is true when the report gives the field at least one default
                // value; a new list is built at each call.
                fields.Add(new CObdelixParameterField(field.Name, field.PromptText, field.EnableNullValue, field.DefaultValues.Count > 0));
            }
            return fields;
        }

        private ParameterField GetParameterField(string aParName, string aValue)
        {
            SetInfosStepByID(eStep.SetParameter, aParName, aValue);
            ParameterField field = crystalReportDocument.ParameterFields[aParName];
            // A name the report does not have gives null here and becomes a ParameterUnknown error
            // carrying the name.
            if (field == null)
            {
                throw ManageObdelixException(eError.ParameterUnknown, null, aParName);
            }
            return field;
        }

        /// <summary>
        /// Converts the caller's text to the parameter's value type; text that does not convert fails.
        /// </summary>
        private object ToParameterValue(ParameterField aField, string aValue)
        {
            switch (aField.ParameterValueType)
            {
                case ParameterValueKind.StringParameter:
                    return aValue;
                case ParameterValueKind.BooleanParameter:
                    if (CommonHelper.IsBool(aValue)) return CommonHelper.StringToBool(aValue);
                    break;
                // Both kinds take the same conversion, so a currency value also becomes an int or
                // a double.
                case ParameterValueKind.NumberParameter:
                case ParameterValueKind.CurrencyParameter:
                    if (CommonHelper.IsNumeric(aValue)) return CommonHelper.StringToInt(aValue);
                    // With the invariant culture and NumberStyles.Float the decimal separator is a
                    // dot and no group separator is allowed: "2.5" gives 2.5, while "1,000" fails
                    // at this parse.
                    if (double.TryParse(aValue, NumberStyles.Float, CultureInfo.InvariantCulture, out double number)) return number;
                    break;
                // Every other value kind goes through DateTime.TryParse with the invariant
                // culture.
                default:
                    if (DateTime.TryParse(aValue, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date)) return date;
                    break;
            }
            // Reached by each break, when the text does not fit the type; the error carries the
            // field name, the text and the value kind.
            throw ManageObdelixException(eError.ParameterValue, null, aField.Name, aValue, aField.ParameterValueType);
        }
        #endregion

        #region Connections
        public IObdelixConnectionInfos GetObdelixConnection()
        {
            return new cObdelixConnectionInfos(this);
        }

        public void SetObdelixConnectionToTable(string aTableName, IObdelixConnectionInfos aConnectionInfos)
        {
            SetInfosStepByID(eStep.SetConnection, aTableName);
            foreach (Table table in crystalReportDocument.Database.Tables)
            {
                // Names are compared exactly, case included, and only the first matching table
                // gets the connection; aConnectionInfos must be a cObdelixConnectionInfos, as
                // GetObdelixConnection returns, or the cast throws InvalidCastException.
                if (table.Name == aTableName)
                {
                    ((cObdelixConnectionInfos)aConnectionInfos).SetCRTableConnectionInfo(false, table);
                    return;
                }
            }
            // Reached when no table has the name; no table is changed then.
            throw ManageObdelixException(eError.TableUnknown, null, aTableName);
        }

        /// <summary>
        /// The global connection, once the caller has filled it, goes to every table and then to the report.
        /// </summary>
        private void SetGlobalConnection()
        {
            cObdelixConnectionInfos global = oOptionsGeneral.oGlobalConnectionInfos;
            // Only a connection with both BaseType NotSet and no DataSourceName counts as unset;
            // either one filled in, e.g. a DataSourceName with BaseType still NotSet, sends it to
            // the tables and the report.
            if (global.BaseType == BaseTypeEnum.NotSet && String.IsNullOrEmpty(global.DataSourceName))
            {
                return;
            }
            global.InfosCnxMsg();
            // This runs at send time, after any SetObdelixConnectionToTable call, and reaches
            // every table, including those given a connection of their own.
            foreach (Table table in crystalReportDocument.Database.Tables)
            {
                global.SetCRTableConnectionInfo(false, table);
            }
            global.SetReportConnectionInfo(crystalReportDocument);
        }
        #endregion

        #region Send
        public void SendReportToDestination(IObdelixDestinationOptionsBase aDestination, IObdelixFormatOptionsBase aFormatOptions)
        {
            // The casts sit before the try, so an object that is not a
            // cObdelixDestinationOptionsBase or cObdelixFormatOptionsBase throws
            // InvalidCastException uncoded and leaves the printing status untouched.
            oDestOptions = (cObdelixDestinationOptionsBase)aDestination;
            oFormatOptions = (cObdelixFormatOptionsBase)aFormatOptions;
            // InProgress is set before anything in the try can fail; Completed is set only after
            // Send returns.
            oPrintState.pPrintingStatus = PrintStatusEnum.InProgress;
            SetInfosStepByID(eStep.SendReport, oDestOptions.pDestType, oFormatOptions.pFormatType);
            // A Windows Forms timer ticks only in a message loop, which only the preview window runs.
            if (oDestOptions is cObdelixDestinationOptions_Preview) timerCounters?.Start();
            try
            {
                SetGlobalConnection();
                // The destination first checks that it accepts the format, before any export option is set.
                oDestOptions.Prepare_CROptions();
                oFormatOptions.Prepare_CROptions();
                oDestOptions.Send();
                oPrintState.pPrintingStatus = PrintStatusEnum.Completed;
                SetInfosStepByID(eStep.SendCompleted);
            }
            catch (BaseException e)
            {
                // A coded exception from a deeper step is logged unless the print state already
                // holds that same object, then rethrown unchanged with its stack.
                if (oPrintState.pObdelixException != e) SetInfosObdelixException(e);
                throw;
            }
            catch (Exception e)
            {
                // Any other exception is wrapped as a SendReport error naming the destination and
                // format types, with the original kept as inner exception.
                throw ManageObdelixException(eError.SendReport, e, oDestOptions.pDestType, oFormatOptions.pFormatType);
            }
            finally
            {
                // Stop does nothing on a timer that never started; with tracing, one OnTimerEvent
                // call logs the counters even for destinations that never start the timer.
                timerCounters?.Stop();
                if (oCommon.TraceObj.IsTraceActive) OnTimerEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The exception is logged and returned rather than thrown, so each caller writes throw and
        /// the compiler sees that path end.
        /// </summary>
        private BaseException ManageObdelixException(eError aErrorId, Exception aInnerException, params object[] aParams)
        {
            BaseException exception = oCommon.GetBaseException(CATEGORY, aErrorId, aInnerException, aParams);
            SetInfosObdelixException(exception);
            return exception;
        }
        #endregion

        #region Destination options
        /// <summary>
        /// Each factory call returns a new options object bound to this instance; the caller fills
        /// it and passes it to SendReportToDestination.
        /// </summary>
        public IObdelixDestinationOptions_File GetObdelixDestinationOptions_File() => new cObdelixDestinationOptions_File(this);

        public IObdelixDestinationOptions_FileHTML GetObdelixDestinationOptions_FileHTML() => new cObdelixDestinationOptions_FileHTML(this);

        public IObdelixDestinationOptions_Preview GetObdelixDestinationOptions_Preview() => new cObdelixDestinationOptions_Preview(this);

        public IObdelixDestinationOptions_Printer GetObdelixDestinationOptions_Printer() => new cObdelixDestinationOptions_Printer(this);

        public IObdelixDestinationOptions_Mapi GetObdelixDestinationOptions_Mapi() => new cObdelixDestinationOptions_Mapi(this);
        #endregion

        #region Format options
        /// <summary>
        /// As with the destinations, each call gives a new, separate object.
        /// </summary>
        public IObdelixFormatOptions_PDF GetObdelixFormatOptions_PDF() => new cObdelixFormatOptions_PDF(this);

        public IObdelixFormatOptions_CrystalReport GetObdelixFormatOptions_CrystalReport() => new cObdelixFormatOptions_CrystalReport(this);

        public IObdelixFormatOptions_MSWord GetObdelixFormatOptions_MSWord() => new cObdelixFormatOptions_MSWord(this);

        public IObdelixFormatOptions_MSWordDocx GetObdelixFormatOptions_MSWordDocx() => new cObdelixFormatOptions_MSWordDocx(this);

        public IObdelixFormatOptions_Excel GetObdelixFormatOptions_Excel() => new cObdelixFormatOptions_Excel(this);

        public IObdelixFormatOptions_ExcelDataOnly GetObdelixFormatOptions_ExcelDataOnly() => new cObdelixFormatOptions_ExcelDataOnly(this);

        public IObdelixFormatOptions_ExcelWorkbookDataOnly GetObdelixFormatOptions_ExcelWorkbookDataOnly() => new cObdelixFormatOptions_ExcelWorkbookDataOnly(this);

        public IObdelixFormatOptions_CharacterSeparator GetObdelixFormatOptions_CharacterSeparator() => new cObdelixFormatOptions_CharacterSeparator(this);

        public IObdelixFormatOptions_RTF GetObdelixFormatOptions_RTF() => new cObdelixFormatOptions_RTF(this);

        public IObdelixFormatOptions_Text GetObdelixFormatOptions_Text() => new cObdelixFormatOptions_Text(this);

        public IObdelixFormatOptions_TAB GetObdelixFormatOptions_TAB() => new cObdelixFormatOptions_TAB(this);

        public IObdelixFormatOptions_HTML GetObdelixFormatOptions_HTML() => new cObdelixFormatOptions_HTML(this);

        public IObdelixFormatOptions_Print GetObdelixFormatOptions_Print() => new cObdelixFormatOptions_Print(this);

        public IObdelixFormatOptions_Preview GetObdelixFormatOptions_Preview() => new cObdelixFormatOptions_Preview(this);
        #endregion
    }
}
