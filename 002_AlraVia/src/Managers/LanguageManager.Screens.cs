using System;
using AlraVia.Properties;

namespace AlraVia.Managers
{
    /// <summary>
    /// The lookups the feature screens make under other names: each goes to GetString, with the
    /// screen's plain default text from the program's resources where it has one, else the key.
    /// </summary>
    internal partial class LanguageManager
    {
        internal static string screenText(string key)
        {
            return GetString(key, Resources.ResourceManager.GetString(key) ?? key);
        }

        /// <summary>A text of a form's controls; a tooltip variant adds its name to the key.</summary>
        internal static string getString(ctlLanguageManager.FormControls form, string key, ctlLanguageManager.Tooltips tooltip = ctlLanguageManager.Tooltips.NA)
        {
            string name = form + "_" + key;
            return tooltip == ctlLanguageManager.Tooltips.NA ? screenText(name) : GetString(name + "_" + tooltip, Resources.ResourceManager.GetString(name + "_" + tooltip) ?? screenText(name));
        }

        internal static string rsText(string section, string key) { return screenText(section + "_" + key); }

        internal static string Translate(object key, string defaultText) { return GetString(Convert.ToString(key), defaultText); }

        internal static object GetText(object key, object defaultText) { return GetString((string)key, (string)defaultText); }
    }

    /// <summary>The forms and tooltip variants the form texts are kept under.</summary>
    internal static class ctlLanguageManager
    {
        internal enum FormControls { ctlFeature_Scan }

        internal enum Tooltips { NA, ScheduledScan }
    }
}
