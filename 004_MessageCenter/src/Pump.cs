using System;
using System.CodeDom.Compiler;
using System.Dynamic;
using System.Threading;
using System.Security.Permissions;
using System.Windows.Forms;
using MessageCenter.Logs;
using System.Windows.Threading;

namespace MessageCenter
{
	// Background STA thread that runs a message loop and hosts a dispatcher.
	// Entirely internal.
	internal sealed class	Pump	: IDisposable
	{
		public		Pump		(EventLog log)
		{
			Log			= log;
			Start		();
		}

		void		Start		()
		{
			// The thread is STA so that WinForms and the WebBrowser can run on it. It is a
			// background thread, so it never keeps the process alive.
			var		thread		= new Thread (new ThreadStart (() => 
			{
				// Just in case we got disposed from a different thread.
				lock (DisposeLock)
				{
					// Dispose may run before this thread starts; in that case no message loop is
					// started.
					if (IsDisposed)
						return;
				}

				Application.EnableVisualStyles ();
				Application.SetCompatibleTextRenderingDefault (false);

				UIDispatcher		= Dispatcher.CurrentDispatcher;
				UIDispatcher.UnhandledException
									+= HandleDispatcherException;
				// Work is posted through the WinForms loop that Application.Run drives below, to a
				// hidden form whose handle lives on this thread: a Dispatcher is not pumped by
				// that loop under Mono, and its BeginInvoke(Delegate, DispatcherPriority) is not
				// implemented there. The form is the loop's main form, so ExitThread ends this
				// loop even where another thread of the host made the first window (Mono then
				// posts the quit of a loop without a main form to that thread).
				var		control		= new LoopForm ();
				var		handle		= control.Handle;
				// A Dispose that ran while the control was made found no control to stop the loop
				// through, so the loop is not started.
				lock (DisposeLock)
				{
					if (IsDisposed)
						return;
					UIControl		= control;
				}

				// CatchException sends form exceptions to HandleFormException instead of ending
				// the loop.
				Application.SetUnhandledExceptionMode (UnhandledExceptionMode.CatchException);
				Application.ThreadException	+= HandleFormException;
				Application.Idle	+= HandleReady;
				Application.Run (new ApplicationContext (control));
			}));

			thread.SetApartmentState	(ApartmentState.STA);
			thread.IsBackground	= true;
			thread.Start		();
		}

		void		HandleReady	(object sender, EventArgs e)
		{
			// Runs once, on the first idle. Until then Defer holds back dispatch, because
			// UIControl may not be set yet.
			Application.Idle	-= HandleReady;

			bool shouldDispatch;
			lock (InvokeLock)
			{
				Defer			= false;
				shouldDispatch	= NextAction != null;
			}

			if (shouldDispatch)
				Dispatch ();
		}


		// Last ditch effort.
		void		HandleDispatcherException	(object sender, DispatcherUnhandledExceptionEventArgs e)
		{
			// Log the exception at least.  So long as it doesn't crash or anything ...
			// This may even make matters worse.
			e.Handled			= true;

			try
				{ Log?.AddAsync (new ErrorEvent (e.Exception, "Dispatcher#UnhandledException")); }
			catch
				{}
		}

		// Last ditch effort.
		void		HandleFormException			(object sender, ThreadExceptionEventArgs e)
		{
			try
				{ Log?.AddAsync (new ErrorEvent (e.Exception, "Application#ThreadException")); }
			catch
				{}
		}

		public void	BeginExclusiveInvoke		(Action action)
		{
			lock (InvokeLock)
			{
				// Drop if the last task isn't complete
				if (NextAction != null)
					return;

				NextAction		= action;
				if (Defer)
					return;
			}

			Dispatch ();
		}

		void		Dispatch				()
		{
			try
			{
				// Posted behind the messages already queued on the loop. If the control is not
				// set yet, nothing is dispatched.
				UIControl?.BeginInvoke (new Action (Invoke));
			}
			catch (Exception exception)
			{
				Log?.AddAsync (new ErrorEvent (exception, "UIDispatcher#BeginInvoke"));
			}
		}

		void		Invoke					()
		{
			Action	action;
			lock (InvokeLock)
			{
				action			= NextAction;
				// Cleared before the action runs, so the action itself can schedule the next one.
				NextAction		= null;
			}

			// We're an invisible, detached thread -- no good for showing dialogs.
			// Put it in the log so that it can be dealt with later. Shouldn't crash.
			try
				{ action?.Invoke (); }
			catch (Exception exception)
				{ Log?.AddAsync (new ErrorEvent (exception, "Pump#Invoke")); }
		}

		public void Dispose ()
		{
			lock (InvokeLock)
				NextAction		= null;

			Form		control;
			lock (DisposeLock)
			{
				IsDisposed		= true;
				control			= UIControl;
				UIControl		= null;
			}

			// Invoking Application.ExitThread will stop the current message loop on
			// the thread -- the threads dispatch and application are directly tied together
			// and will immediately kill off application/thread references.  Once all of that
			// is complete, there is a stable guarantee that the Dispatcher will shut itself
			// down.

			control?.Invoke (new Action (Application.ExitThread));
			UIDispatcher		= null;
		}
		
		/// <summary>The loop's main form; it never shows.</summary>
		private sealed class LoopForm : Form
		{
			protected override void SetVisibleCore (bool value)
				{ base.SetVisibleCore (false); }
		}

		private		Dispatcher			UIDispatcher;
		private		Form				UIControl;
		private		bool				Defer = true;
		private		bool				IsDisposed;
		private		Action				NextAction;
		private		EventLog			Log;

		private readonly object			InvokeLock		= new object ();
		private readonly object			DisposeLock		= new object ();
	}
}
