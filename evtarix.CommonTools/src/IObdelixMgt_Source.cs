namespace evtarix.CommonTools
{
    /// <summary>
    /// Kept apart from the paper settings, so an implementer can expose the tray without the layout
    /// properties.
    /// </summary>
    public interface IObdelixMgt_Source
    {
        //PROPERTY(R/W) - CRPaperSource - int - Set the paper tray
        int CRPaperSource { get; set; }

        //AFTER - Resume : CRPaperSource
    }
}
