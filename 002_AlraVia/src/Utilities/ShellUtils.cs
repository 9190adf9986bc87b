using System;
using System.Reflection;

namespace AlraVia.Utilities
{
    internal static class ShellUtils
    {
        /// <summary>
        /// A Windows shortcut (.lnk) to a program, written through the Windows Script Host's
        /// shell object. Off Windows there is no such object and Save throws.
        /// </summary>
        internal sealed class Shortcut
        {
            private readonly string targetPath;

            internal Shortcut(string targetPath)
            {
                this.targetPath = targetPath;
            }

            internal string Description { get; set; }
            internal string WorkingDirectory { get; set; }
            internal string Arguments { get; set; }

            internal void Save(string shortcutPath)
            {
                Type shellType = Type.GetTypeFromProgID("WScript.Shell");
                if (shellType == null)
                    throw new PlatformNotSupportedException("Shortcuts need the Windows Script Host.");
                object shell = Activator.CreateInstance(shellType);
                object link = shellType.InvokeMember("CreateShortcut", BindingFlags.InvokeMethod, null, shell, new object[] { shortcutPath });
                Type linkType = link.GetType();
                linkType.InvokeMember("TargetPath", BindingFlags.SetProperty, null, link, new object[] { targetPath });
                linkType.InvokeMember("Arguments", BindingFlags.SetProperty, null, link, new object[] { Arguments ?? "" });
                linkType.InvokeMember("Description", BindingFlags.SetProperty, null, link, new object[] { Description ?? "" });
                linkType.InvokeMember("WorkingDirectory", BindingFlags.SetProperty, null, link, new object[] { WorkingDirectory ?? "" });
                linkType.InvokeMember("Save", BindingFlags.InvokeMethod, null, link, null);
            }
        }
    }
}
