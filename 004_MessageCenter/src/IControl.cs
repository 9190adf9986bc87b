namespace MessageCenter
{
    /// <summary>
    /// Generic interface to any control.  All controls at a minimum implement this interface.
    /// Controls use this interface to communicate with their attached core.
    /// </summary>
    public interface IControl
    {
        bool TryGetTemplateValue(string key, out string value);
        /// <summary>
        /// These overloads differ only in the out type, so the caller's variable type picks the
        /// lookup.
        /// </summary>
        bool TryGetConstraintValue(string key, out float value);
        bool TryGetConstraintValue(string key, out string value);
        bool TryGetConstraintValue(string key, out bool value);
        void ExecuteAction(string action, string[] args, string txID);

    }
}
