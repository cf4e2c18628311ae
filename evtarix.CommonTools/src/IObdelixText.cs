using System;

namespace evtarix.CommonTools
{
    #region Interface : IObdelixText
    /// <summary>
    /// Message lookup in the language given by ObdelixLanguageCode; AppendTextId controls whether the
    /// message id is added to returned text.
    /// </summary>
    public interface IObdelixText
    {
        //PROPERTY(R) - ObdelixLanguageCode - string - language used for messages
        string ObdelixLanguageCode { get; }

        //PROPERTY(R/W) - AppendTextId - boolean - Adds the message id in feedback and exceptions
        bool AppendTextId { get; set; }

        //METHOD - GetTextByEnum - Gets the message stream from the enum (And line parameters if m>1)
        string GetTextByEnum(string aCategory, System.Enum aEnumCode, params object[] aParams);
        //METHOD - GetTextRawByID - Recover raw message by ID
        string GetTextRawByID(string aCategory, string aLevel, string aID, out bool aFind);

    }
    #endregion
}
