namespace evtarix.CommonTools
{
    /// <summary>
    /// Contract for page layout of a report: orientation, size code, printable area and the four
    /// margins, each readable and writable on its own.
    /// </summary>
    public interface IObdelixMgt_Paper
    {
        //PROPERTY(R/W) - PaperOrientation - enum - Paper orientation
        PaperOrientationEnum PaperOrientation { get; set; }
        //PROPERTY(R/W) - CRPaperSize - int - Set the type size CR
        int CRPaperSize { get; set; }
        //PROPERTY(R/W) - PageContentHeight - int - Set the height of the printing area
        int PageContentHeight { get; set; }
        //PROPERTY(R/W) - PageContentWidth - int - Set the width of the printing area
        int PageContentWidth { get; set; }
        //PROPERTY(R/W) - PageMarginRight - int - Page margin right
        int PageMarginRight { get; set; }
        //PROPERTY(R/W) - PageMarginLeft - int - Page margin left
        int PageMarginLeft { get; set; }
        //PROPERTY(R/W) - PageMarginTop - int - Page margin top
        int PageMarginTop { get; set; }
        //PROPERTY(R/W) - PageMarginBottom - int - Page margin bottom
        int PageMarginBottom { get; set; }


        //AFTER - Resume : PaperOrientation; CRPaperSize; PageContentHeight; PageContentWidth; PageMarginRight; PageMarginLeft; PageMarginTop; PageMarginBottom
    }
}
