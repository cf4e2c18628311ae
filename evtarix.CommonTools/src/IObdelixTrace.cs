using System;

namespace evtarix.CommonTools
{
    #region Enum : MsgLevelEnum
    /// <summary>
    /// Numeric order matters: a higher value means a more verbose trace, so eInfo includes
    /// eWarning, eStep and eError.
    /// </summary>
    public enum MsgLevelEnum
    {
        /// <summary>
        /// Below Off, so eGui sorts under every active level in a greater-or-equal comparison.
        /// </summary>
        eGui = -10,
        /// <summary>
        /// Zero means no trace output.
        /// </summary>
        Off = 0,
        eError = 10,
        eStep = 20,
        eWarning = 30,
        eInfo = 40
    }
    #endregion

    #region Interface : IObdelixTrace
    /// <summary>
    /// Leveled trace to a file or the console; WriteMsg and WriteException are ignored until one of
    /// the Open overloads has been called.
    /// </summary>
    public interface IObdelixTrace
    {
        //PROPERTY(R/W) - TraceLevel - MsgLevelEnum - Trace level (ERROR, STEP, INFO, ...)
        MsgLevelEnum TraceLevel { get; set; }

        //PROPERTY(R) - IsTraceActive - Boolean - Trace is active
        bool IsTraceActive { get; }

        //PROPERTY(RW) - TraceToConsole - Boolean - Direct trace display to console
        bool TraceToConsole { get; set; }

        //METHOD - TraceIf - If trace level is greater or equal, open tracefile
        bool TraceIf(MsgLevelEnum aTraceLevel);


        //PROPERTY(R/W) - TraceFileName - string - trace file name
        string TraceFileName { get; set; }

        //METHOD - Open - Open Tracefile, without changing the trace level
        bool Open(MsgLevelEnum aTraceLevel, string aTraceFileName);

        //METHOD - Open - Open Tracefile with trace level request
        bool Open(MsgLevelEnum aTraceLevel);

        //METHOD - Open - Open trace with current trace level (and filename)
        bool Open();


        //METHOD - Close - Close trace file
        void Close();

        //METHOD - WriteRaw - Write a line (level changes), without changing the position/indentation.
        void WriteRaw(MsgLevelEnum aLevel, string aLine);

        //METHOD - Write - Write a line in trace file while changing the position/indentation according to the line.
        void Write(MsgLevelEnum aTraceLevel, string aLine);

        //METHOD - WriteMsg - Trace a message according to its level. If the trace is not open, the message is ignored. The open function must therefore be called first. 
        //                    The indentation of the return lines of the message is corrected to take into account the message id.
        //                    A return is forced at the end if there is not one in the message. ! use crlf(10) and not cr (chr(13))
        void WriteMsg(string aLine);

        //METHOD - WriteException - Trace all levels of an exception. The '&' mark is replaced by carriage returns. The open function must first be called. ! use crlf(10) and not cr (chr(13))
        void WriteException(System.Exception e);

        //METHOD - Indent - Indent the following line after a WriteRaw/Write call.
        void Indent();

        //METHOD - Unindent - Retract the next line after a WriteRaw/Write call.
        void UnIndent();
    }
    #endregion
}
