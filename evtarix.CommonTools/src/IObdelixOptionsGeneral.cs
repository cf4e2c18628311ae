namespace evtarix.CommonTools
{
    #region Interface : IObdelixOptionsGeneral
    /// <summary>
    /// Read-only report name and connection data; Reset clears only the report-specific options and
    /// leaves trace settings as they are.
    /// </summary>
    public interface IObdelixOptionsGeneral
    {
        //PROPERTY(R) - ReportFileName - string - Report file name
        string ReportFileName { get; }

        //PROPERTY(R) - GlobalConnectionInfos - IObdelixConnectionInfos - IObdelixConnectionInfos internal class (type common to all development languages)
        IObdelixConnectionInfos GlobalConnectionInfos { get; }

        //METHOD - Reset - Reset specific options (without reset trace options)
        void Reset();
    }
    #endregion
}
