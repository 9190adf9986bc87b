using System.Collections.Generic;
using System.Windows.Forms;

namespace AlraVia
{
    /// <summary>The Program members the Browsers screen calls under the names it uses.</summary>
    static partial class Program
    {
        /// <summary>Marks the program busy (IsWorkingBlock) while a browser's components are removed.</summary>
        internal static void SetBusy(bool busy)
        {
            IsWorkingBlock = busy;
        }

        internal static void SetFlag(bool value)
        {
            SetBusy(value);
        }

        internal static DialogResult ShowMessageBox(object owner, object text, object caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, MessageBoxIcon icon, bool risk)
        {
            return Pop(owner, text, caption, buttons, defaultButton, icon, risk);
        }

        internal static bool IsInGlobalList(string path, List<string> list, bool file)
        {
            return IsInList(path, list, file);
        }
    }
}
