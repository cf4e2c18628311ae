namespace evtarix.CSPrint
{
    /// <summary>
    /// Description résumée de cObdelixParameterField.
    /// </summary>
    public interface IObdelixParameterField
    {
        string Name { get; }

        string PromptText { get; }

        /// <summary>
        /// Tells whether the parameter can be left as null.
        /// </summary>
        bool EnableNullValue { get; }

        bool HasDefaultValue { get; }
    }
}
