/*
 * Shows one message in a hidden, borderless, topmost form that hosts a WebBrowser. Once the HTML
 * finishes loading, the form attaches the browser and injects a window.mc script object whose
 * calls reach ScriptingShell through window.external. It then sizes itself to the content and
 * raises OnComplete, which FormManager uses to position and fade the form in. Script calls become
 * logged actions on the IControl, and closing by key or script logs a CloseMessageEvent before the
 * normal Form close, whose FormClosed event lets FormManager free the slot.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using MessageCenter.Data;
using MessageCenter.Logs;
using System.Windows.Forms;
using Message = MessageCenter.Data.Message;
using EventLog = MessageCenter.Logs.EventLog;

namespace MessageCenter
{
	// Child of FormManager.  Hosts the Web Browser that renders a message and
	// routes the page's calls to the control for actions and to the event log.
	//
	// This class is implicitly disposable as it is a Form class.  It is responsible for
	// disposing all Disposable fields.
	[DesignerCategory ("Code")]
	internal sealed class MessageForm : Form
	{
		/// <summary>
		/// Raised once the document has loaded and the form has been sized; Emit skips the call
		/// when no handler is attached.
		/// </summary>
		public event EventHandler	OnComplete;
		
		WebBrowser	WebBrowser	= new WebBrowser ();
		
		public MessageForm (IControl control, Message msg, string html, EventLog log)
		{
			Control			= control;
			Message			= msg;
			Log				= log;
			
			InitializeComponent ();
			// Reading Handle creates the native window right away, before the form is hidden and
			// the browser starts loading.
			ForceCreateHandle	();
			
			Padding				= new Padding (1);
			BackColor			= System.Drawing.Color.FromArgb (230, 230, 230);

			Hide ();

			WebBrowser.AllowWebBrowserDrop			= false;
			WebBrowser.WebBrowserShortcutsEnabled	= false;
			WebBrowser.IsWebBrowserContextMenuEnabled
													= false;
			WebBrowser.ScriptErrorsSuppressed		= true;
			WebBrowser.ScrollBarsEnabled			= false;
			// window.external in the page resolves to this ScriptingShell, which is why that class
			// is ComVisible.
			WebBrowser.ObjectForScripting			= new ScriptingShell (this);
			WebBrowser.Dock							= DockStyle.Fill;
			WebBrowser.PreviewKeyDown				+= HandlePreviewKeyDown;
			WebBrowser.DocumentCompleted			+= HandleCompleted;

			// Loading is asynchronous: the form stays hidden and unsized until HandleCompleted
			// runs.
			WebBrowser.DocumentText					= html;
		}

		void InitializeComponent ()
		{
			SuspendLayout ();
			
			AutoScaleDimensions				= new System.Drawing.SizeF (6F, 13F);
			AutoScaleMode					= System.Windows.Forms.AutoScaleMode.Font;
			ClientSize						= new System.Drawing.Size (100, 100);
			ControlBox						= false;
			DoubleBuffered					= true;
			FormBorderStyle					= System.Windows.Forms.FormBorderStyle.None;
			KeyPreview						= true;
			Name							= "MessageForm";
			// Starts fully transparent; FormManager animates Opacity up to 1 when it first shows
			// the form.
			Opacity							= 0;
			ShowIcon						= false;
			ShowInTaskbar					= false;
			SizeGripStyle					= System.Windows.Forms.SizeGripStyle.Hide;
			StartPosition					= System.Windows.Forms.FormStartPosition.Manual;
			Text							= "MessageForm";
			TopMost							= true;
			
			ResumeLayout (false);
		}
		
		private void	ForceCreateHandle		()
		{
			var	handle						= Handle;
		}
		
		/// <summary>
		/// Escape closes unless the message sets NoEscape; Alt with F4 closes with its own reason;
		/// every other key is ignored.
		/// </summary>
		void HandlePreviewKeyDown (object sender, PreviewKeyDownEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				// Do not close if NoEscape is provided.
				if (!Message.NoEscape)
					Close (CloseMessageEvent.Reason.Escape);
			}
			else
			if (e.Alt)
			{
				if (e.KeyCode == Keys.F4)
					Close (CloseMessageEvent.Reason.AltF4);
			}
		}

		void HandleCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
		{
			if (Disposing || IsDisposed)
				return;

			// DocumentCompleted can fire before the whole page is ready, so setup runs only once
			// ReadyState is Complete.
			if (WebBrowser.ReadyState != WebBrowserReadyState.Complete)
				return;
				
			// The browser joins the form only after loading and fills it, inside the one-pixel
			// grey padding.
			Controls.Add					(WebBrowser);

			WebBrowser.Document.Window.Error += HandleScriptError;
			// mc.execute and mc.fulfill reject an action that is not a non-empty string. They pass
			// the remaining arguments as strings, with null or undefined becoming an empty string:
			// mc.execute('open', 'a', null) sends action 'open' with args ['a', ''].
			WebBrowser.Document.InvokeScript ("eval", new[] { @"window.mc = (function() {
                    var mc = {};
                    var ext = window.external;

                    function isValidAction (action) {
                        if (typeof action !== 'string') {
                            ext.logError('Action must be a string');
                            return false;
                        }

                        if (action === '') {
                            ext.logError('Action is empty');
                            return false;
                        }

                        return true;
                    }

                    function marshallArguments (args, index) {
                        var dictionary = new ActiveXObject('Scripting.Dictionary');

                        for (var i = index || 0; i < args.length; i++) {
                            dictionary.add(i, args[i] == null ? '' : String(args[i]));
                        }

                        return dictionary.Items();
                    }

                    mc.execute = function execute (action) {
                        if (!isValidAction(action)) return;
                        ext.execute(action, marshallArguments(arguments, 1));
                    }

                    mc.fulfill = function fulfill (action) {
                        if (!isValidAction(action)) return;
                        ext.fulfill(action, marshallArguments(arguments, 1));
                    }

                    mc.close = function close() {
                        ext.close();
                    }

                    return mc;
                })()" });

			// Sized to the page body but never below 240 by 120; a 300 by 80 body gives a 300 by
			// 120 form.
			Width							= Math.Max (240, WebBrowser.Document.Body.ScrollRectangle.Width);
			Height							= Math.Max (120, WebBrowser.Document.Body.ScrollRectangle.Height);

			// UI thread.  No need to lock this event.
			OnComplete.Emit (this, EventArgs.Empty);
		}

		void HandleScriptError (object sender, HtmlElementErrorEventArgs e)
		{
			Log.AddAsync (new ScriptErrorEvent (Message, e.Description, "MessageForm#HandleScriptError", e.LineNumber));
			
			// Don't pop up a dialog please.
			e.Handled		= true;
		}

		internal		void		LogError		(string description)
		{
			Log.AddAsync (new ScriptErrorEvent (Message, description, "MessageForm#LogError", 0));
		}

		/// <summary>
		/// Failures in Control.ExecuteAction are logged and swallowed, so fulfill still goes on to
		/// close the form.
		/// </summary>
		internal		void		ExecuteAction	(string action, string[] args)
		{
			// Log first in case the message is previewed.
			Log.AddAsync (new MessageActionEvent (Message, action, args));

			try
				{ Control.ExecuteAction (action, args, Message.TxID); }
			catch (Exception e)
				{ Log.AddAsync (new ErrorEvent (Message, e, "Control#ExecuteAction")); }
		}
		
		/// <summary>
		/// The guard stops a second close on a form already disposing from logging a second
		/// CloseMessageEvent.
		/// </summary>
		internal		void		Close			(CloseMessageEvent.Reason reason)
		{
			if (IsDisposed || Disposing)
				return;
			
			Log.AddAsync(new CloseMessageEvent(Message, reason));
			Close();
		}

		/// <summary>
		/// Hides the form before the base close.
		/// </summary>
		new void Close ()
		{
			if (IsDisposed || Disposing)
				return;

			Hide ();
			base.Close ();
		}

		protected override void Dispose (bool disposing)
		{
			if (disposing)
			{
				try
				{
					// Unhooked before the browser is disposed, so no handler runs on a browser
					// that is being torn down.
					WebBrowser.DocumentCompleted		-= HandleCompleted;
					WebBrowser.PreviewKeyDown			-= HandlePreviewKeyDown;
					
					if (!WebBrowser.IsDisposed)
						WebBrowser.Dispose ();
				}
				catch (Exception exception)
					{ Trace.WriteLine ("[WebBrowser.Dispose] " + exception.ToString ()); }
			}

			base.Dispose		(disposing);
		}
		
		internal Message		Message;
		readonly		IControl			Control;
		readonly		EventLog			Log;
	}

	// Exposed to the page script as window.external.
	[System.Runtime.InteropServices.ComVisible (true)]
	public sealed class ScriptingShell
	{
		/// <summary>
		/// The form whose methods every script call is forwarded to.
		/// </summary>
		readonly		MessageForm	Nut;

		internal	ScriptingShell		(MessageForm nut)
		{
			this.Nut	= nut;
		}

		/// <summary>
		/// Runs the action first, then closes the form with the Fulfill reason.
		/// </summary>
		public void fulfill (string action, Object[] args)
		{
			Nut.ExecuteAction (action, Array.ConvertAll<object, string> (args, ArgumentToString));
			Nut.Close (CloseMessageEvent.Reason.Fulfill);
		}

		public void execute (string action, Object[] args)
		{
			Nut.ExecuteAction (action, Array.ConvertAll<object, string> (args, ArgumentToString));
		}

		public void close ()
		{
			Nut.Close (CloseMessageEvent.Reason.Decline);
		}

		public void logError (string description)
		{
			Nut.LogError (description);
		}

		/// <summary>
		/// Turns null arguments into empty strings; any other value uses its ToString.
		/// </summary>
		static string ArgumentToString (object arg)
		{
			return arg == null ? String.Empty : arg.ToString ();
		}
	}
}
