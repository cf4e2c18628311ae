/*
 * Shared base for the print classes. It sends step, warning and info text both to the trace object
 * and to the print-state log, records a caught exception and marks the print as failed, and writes
 * memory and CPU figures to the trace. OnTimerEvent runs the memory printer and then the CPU
 * printer. The CPU printer reads two performance counters that GetCPUCounter creates on first use
 * and keeps in fields. Nothing in this class assigns oCommon or oPrintState, yet every SetInfos
 * and Print method dereferences oCommon, so both must be set before any of them runs.
 */
using evtarix.CommonTools;
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Management;
using System.Windows.Forms;

namespace evtarix.CSPrint
{
    public class CObdelixPrintBase
    {

        protected Timer timerCounters;
        /// <summary>
        /// Both counters are created together on the first GetCPUCounter call and reused
        /// afterwards; they are null until then.
        /// </summary>
        protected PerformanceCounter cpuGlobalCounter;
        protected PerformanceCounter cpuCurrentProcessCounter;

        /// <summary>
        /// Traces and logs the exception first, then sets the status to Failed and keeps the
        /// exception on the print state, so anything that reads the state afterwards sees both the
        /// failure and its cause.
        /// </summary>
        internal void SetInfosObdelixException(BaseException aObdelix)
        {
            aObdelix.TraceException(aObdelix);
            aObdelix.LogException(oPrintState.oLog, aObdelix);

            oPrintState.pPrintingStatus = PrintStatusEnum.Failed;
            oPrintState.pObdelixException = aObdelix;
        }

        /// <summary>
        /// Message text is looked up from CATEGORY and the enum value. Each derived class declares
        /// its own CATEGORY, but this call uses the constant "cObdelixPrintMain" declared here.
        /// </summary>
        protected void SetInfosStepByID(Enum aStepId, params object[] aParams)
        {
            SetInfosStep(oCommon.GetTextByEnum(CATEGORY, aStepId, aParams));
        }

        /// <summary>
        /// Each message goes to two sinks with the same text: the trace at step level and the step
        /// list of the print log. The Warning and Msg pairs below follow the same pattern, each
        /// with its own level and list.
        /// </summary>
        internal void SetInfosStep(string aMsg)
        {
            oCommon.TraceObj.WriteRaw(MsgLevelEnum.eStep, aMsg);
            oPrintState.oLog.AddStep(aMsg);
        }

        /// <summary>
        /// Like SetInfosStepByID, the text is resolved under this class's CATEGORY with aParams
        /// substituted.
        /// </summary>
        protected void SetInfosWarningByID(Enum aWarningId, params object[] aParams)
        {
            SetInfosWarning(oCommon.GetTextByEnum(CATEGORY, aWarningId, aParams));
        }

        internal void SetInfosWarning(string aMsg)
        {
            oCommon.TraceObj.WriteRaw(MsgLevelEnum.eWarning, aMsg);
            oPrintState.oLog.AddWarning(aMsg);
        }

        protected void SetInfosMsgByID(Enum aMsgId, params object[] aParams)
        {
            SetInfosMsg(oCommon.GetTextByEnum(CATEGORY, aMsgId, aParams));
        }

        internal void SetInfosMsg(string aMsg)
        {
            oCommon.TraceObj.WriteRaw(MsgLevelEnum.eInfo, aMsg);
            oPrintState.oLog.AddMsg(aMsg);
        }



        protected const string CATEGORY = "cObdelixPrintMain";

        /// <summary>
        /// Supplies the trace writer and the enum-to-text lookup used by every message method here.
        /// </summary>
        protected cObdelixCommonPrint oCommon;

        /// <summary>
        /// Carries the log that messages are appended to and the failure status set by
        /// SetInfosObdelixException.
        /// </summary>
        protected cObdelixPrintState oPrintState;

        /// <summary>
        /// Thresholds are tested from highest to lowest, so the first one reached gives the result:
        /// 461000 passes 460798 but not 461308 and returns 4.7, 533320 or more returns 4.8.1, and
        /// anything below 378389 returns null.
        /// </summary>
        protected static Version CheckFor45PlusVersion(int releaseKey)
        {
            if (releaseKey >= 533320)
                return new Version(4, 8, 1);
            if (releaseKey >= 528040)
                return new Version(4, 8);
            if (releaseKey >= 461808)
                return new Version(4, 7, 2);
            if (releaseKey >= 461308)
                return new Version(4, 7, 1);
            if (releaseKey >= 460798)
                return new Version(4, 7);
            if (releaseKey >= 394802)
                return new Version(4, 6, 2);
            if (releaseKey >= 394254)
                return new Version(4, 6, 1);
            if (releaseKey >= 393295)
                return new Version(4, 6);
            if (releaseKey >= 379893)
                return new Version(4, 5, 2);
            if (releaseKey >= 378675)
                return new Version(4, 5, 1);
            if (releaseKey >= 378389)
                return new Version(4, 5);

            return null;
        }


        internal CPUCounters GetCPUCounter()
        {
            // The first NextValue on a rate counter returns 0, so each counter is read once right
            // after creation to take a baseline. The value returned below is then measured from
            // that sample, and each later call measures from the previous call.
            if (cpuGlobalCounter == null)
            {
                cpuGlobalCounter = new PerformanceCounter() { CategoryName = "Processor", CounterName = "% Processor Time", InstanceName = "_Total" };
                // The process counter instance is chosen by the current process name.
                cpuCurrentProcessCounter = new PerformanceCounter() { CategoryName = "Process", CounterName = "% Processor Time", InstanceName = Process.GetCurrentProcess().ProcessName };

                cpuGlobalCounter.NextValue();
                cpuCurrentProcessCounter.NextValue();
            }

            return new CPUCounters(
                cpuGlobalCounter.NextValue(),
                cpuCurrentProcessCounter.NextValue());

        }

        public void OnTimerEvent(Object source, EventArgs e)
        {
            // Passing false keeps the OS version and processor lines out of the periodic output.
            PrintMemoryInformation(false);
            PrintCPUUsage();
        }

        protected void PrintMemoryInformation(bool showOsVersion)
        {
            try
            {
                // First throws if WMI returns nothing. The catch below turns that into a trace
                // line. The searcher, its results and the object are released when the try ends.
                using var searcher = new ManagementObjectSearcher("select * from Win32_OperatingSystem");
                using ManagementObjectCollection results = searcher.Get();
                using ManagementObject os = results.Cast<ManagementObject>().First();
                if (showOsVersion)
                {
                    oCommon.TraceObj.WriteRaw(MsgLevelEnum.eInfo, String.Format("OS Version : {0} / {1}", os["Caption"], os["Version"]));
                    oCommon.TraceObj.WriteRaw(MsgLevelEnum.eInfo, String.Format("Processor : {0} Core(s)  {1}", Environment.ProcessorCount, os["OSArchitecture"]));
                }

                long totalMemory, freeMemory;

                // TryParse leaves 0 when WMI gives null or unparsable text, and 0 prints as Not
                // Available below.
                long.TryParse(os["TotalVisibleMemorySize"]?.ToString(), out totalMemory);
                long.TryParse(os["FreePhysicalMemory"]?.ToString(), out freeMemory);

                // WorkingSet is in bytes and the two WMI values are in kilobytes, hence the
                // different divisors: a total of 16777216 KB prints as 16384 MB.
                oCommon.TraceObj.WriteRaw(MsgLevelEnum.eInfo, "Memory current process : "
                    + (Environment.WorkingSet <= 0 ? "Not Available" : Environment.WorkingSet / (1024 * 1024) + " MB")
                    + " / Total Memory: "
                    + (totalMemory <= 0 ? "Not Available" : String.Format("{0} MB", totalMemory / 1024))
                    + " / Free Memory: "
                    + (freeMemory <= 0 ? "Not Available" : String.Format("{0} MB", freeMemory / 1024))
                    + "  - " 
                    + String.Format(" {0}",DateTime.Now)
                    );
            }
            catch (Exception ex)
            {
                // Any failure is reduced to a trace line and not rethrown, so a timer calling this
                // method keeps running.
                oCommon.TraceObj.WriteRaw(MsgLevelEnum.eInfo, "Cannot get Win32_OperatingSystem information (" + ex.Message + ")");
            }
        }

        protected void PrintCPUUsage()
        {
            // Counter creation and reading both happen inside the try, so a missing counter
            // category or an access error only produces the trace line below.
            try
            {
                CPUCounters counters = GetCPUCounter();

                // Invariant culture keeps a dot as the decimal separator whatever the machine's
                // locale.
                oCommon.TraceObj.WriteRaw(MsgLevelEnum.eInfo, "Current process CPU usage : " 
                    + counters.ProcessCPU.ToString(CultureInfo.InvariantCulture) + " % CPU  /  Global CPU usage : " 
                    + counters.GlobalCPU.ToString(CultureInfo.InvariantCulture) + " % CPU ");
            }
            catch (Exception ex)
            {
                oCommon.TraceObj.WriteRaw(MsgLevelEnum.eInfo, "Cannot get ProcessCounter information (" + ex.Message + ")");
            }
        }

        /// <summary>
        /// An immutable pair of CPU percentages; the constructor normalizes the process value to
        /// the whole machine.
        /// </summary>
        internal class CPUCounters
        {
            /// <summary>
            /// The process counter sums time across cores and can pass 100, so a reading of 200 on
            /// 8 cores becomes 25; zero or negative readings are kept unchanged.
            /// </summary>
            internal CPUCounters(float globalCPU, float processCPU)
            {
                GlobalCPU = globalCPU;

                //divide by Core quantity
                ProcessCPU = processCPU > 0 ? processCPU / Environment.ProcessorCount : processCPU;
            }

            internal float GlobalCPU { get; private set; }

            internal float ProcessCPU { get; private set; }
        }


    }
}
