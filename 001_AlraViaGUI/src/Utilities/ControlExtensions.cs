using System.Windows.Forms;

namespace AlraVia
{
    /// <summary>Small helpers the screens call on their controls.</summary>
    internal static class ControlExtensions
    {
        /// <summary>Shows the text on the control.</summary>
        internal static void LoadText(this Control control, object text)
        {
            control.Text = text as string ?? "";
        }

        /// <summary>Runs the method on the control's UI thread; nothing once the control is gone.</summary>
        internal static void SafeInvoke(this Control control, MethodInvoker method)
        {
            if (control.IsDisposed)
                return;
            if (control.InvokeRequired)
                control.Invoke(method);
            else
                method();
        }
    }
}
