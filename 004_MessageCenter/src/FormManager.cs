using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Dynamic;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Threading;
using MessageCenter.Animation;
using MessageCenter.Cork;
using MessageCenter.Data;
using MessageCenter.Logs;
using MessageCenter.Util;
using EventLog = MessageCenter.Logs.EventLog;
using Message = MessageCenter.Data.Message;

namespace MessageCenter
{
	// Contained and owns by MessageCenter.  It is disposable: the disposal happen
	// in a different context by MessageCenter.
	internal sealed class FormManager : IDisposable
	{
		// Static Properties

		internal static TimeSpan	MOVE_DURATION = TimeSpan.FromMilliseconds (200);
		internal static TimeSpan	FADE_DURATION = TimeSpan.FromMilliseconds (600);

		// Public Interface

		public int				MaxOpenForms	{ private get; set; } = 2;

		/// <summary>
		/// Runs on the thread that calls Pull; OpenForms, CompleteForms and the flags are plain
		/// fields with no locking, so every caller must stay on that one thread.
		/// </summary>
		public		FormManager (IControl control, EventLog log, PriorityQueue<Message> queue, string userID)
		{
			Control	= control;
			Log		= log;
			Queue	= queue;
			UserID	= userID;

			IdleCork = new IdleCork ();
			NotificationCork = new NotificationCork ();
		}

		public		void		Pull		()
		{			
			// Guards against re-entry: a form closing during ExclusivePull can call Pull again,
			// and that nested call must not read the queue a second time.
			if (Pulling)
				return;

			if (Paused)
				return;

			Pulling = true;
			try
			{
				ExclusivePull ();
			}
			catch (Exception exception)
				{ Log.AddAsync (new ErrorEvent (exception, "FormManager#Pull")); }
			// Reset outside the try so that a logged exception cannot leave Pulling stuck true and
			// block every later pull.
			Pulling = false;

		}
				
		// Impl
		
		void		Cork						()
		{
			Paused = true;
		}

		/// <summary>
		/// Callback handed to a cork's Wait; it clears Paused before calling Pull, because Pull
		/// returns at once while Paused is set.
		/// </summary>
		void		Uncork						()
		{
			Paused = false;
			Pull ();
		}


		void		ExclusivePull				()
		{
			// MessageCenter should prevent a call to Pull() after disposal but I
			// would argue it's better to double check here.  IMPORTANT: Do not
			// remove.
			if (IsDisposed) return;

			// While a cork waits, Paused blocks every Pull until Uncork runs, so the queue is read
			// again only after the wait ends.
			if (IdleCork.ShouldWait ())
			{
				Cork ();
				IdleCork.Wait (Uncork);
				return;
			}

			if (NotificationCork.ShouldWait ())
			{
				Cork ();
				NotificationCork.Wait (Uncork);
				return;
			}

			// Calculate the number of messages we should attempt to pull from
			// the priority queue to fill our open forms buffer.

			var readSize	= Math.Max (this.MaxOpenForms, 1) - this.OpenForms;
			// MaxOpenForms below 1 counts as 1. With MaxOpenForms 2 and one form open, readSize is
			// 1; with two open it is 0 and nothing is read.
			if (readSize <= 0)
			    return;

			var messages	= Queue.Read (readSize);
			if (messages == null)
				return;

			// Attempt to create a form for all of the messages.  Any failed attempts
			// should not increment the OpenForms number.

			foreach (var message in messages)
			{
				if (IsDisposed)
					break; // UI has been disposed since we pulled the form.

				// A message that fails in TryCreateForm is logged and dropped; OpenForms grows
				// only for forms that were actually created.
				TryCreateForm (message);
			}

		}

		void		TryCreateForm				(Message msg)
		{
			string		html;


			//-----------------------
			// Constraint Evaluation
			//-----------------------

			if (msg.Constraints != null)
			{
				// Constraint and template failures drop the message. AbstractSubjectException is
				// logged without a source tag, and every other exception is logged with one.
				try
					{ ConstraintEvaluator.Assert (msg.Constraints, Control); }
				catch (AbstractSubjectException exception)
				{
					// Primarily used for testing.
					Log.AddAsync (new DropMessageEvent (msg, exception));
					return;
				}
				catch (Exception exception)
				{ 
					Log.AddAsync (new DropMessageEvent (msg, exception, "ConstraintEvaluator#Assert"));
					return;
				}
			}


			//---------------
			// Template Eval
			//---------------

			try
				{ html = MessageTemplate.Render (msg.Template, msg.TxID, UserID, Control.TryGetTemplateValue); }
			catch (AbstractSubjectException exception)
			{
				// Primarily used for testing.
				Log.AddAsync (new DropMessageEvent (msg, exception));
				return;
			}
			catch (Exception exception)
			{
				Log.AddAsync (new DropMessageEvent (msg, exception, "MessageTemplate#Render"));
				return;
			}


			//-------
			// Form
			//-------

			try
				{ CreateForm (msg, html); }
			catch (Exception exception)
			{
				Log.AddAsync (new ErrorEvent (msg, exception, "FormManager#CreateForm"));
				return;
			}

			// Deferred OpenForms increment that actually keeps track of OpenForms on the MC
			// thread.  This avoids any type of interlock on a member that will almost always
			// be uncontested.
			OpenForms++;
			Log.AddAsync (new ShowMessageEvent (msg));
		}

		void		CreateForm					(Message msg, string html)
		{
			var		form			= new MessageForm (Control, msg, html, Log);

			form.OnComplete		+= (sender, e) =>
									{
										// Handlers can still fire after this manager is disposed,
										// because the forms outlive it.
										if (IsDisposed) return; // See ExclusivePull()

										CompleteForms.Add (form);
										Reposition ();
									};

			form.FormClosed		+= (sender, e) =>
									{
										if (IsDisposed) return; // See ExclusivePull()

				                		// Each closed form frees one slot. A new Pull runs only
				                		// after every form has closed, so new messages arrive in
				                		// batches rather than one per free slot.
				                		OpenForms--;
				                                 
										CompleteForms.Remove (form);
										Reposition ();

				                		if (OpenForms <= 0)
				                		{
				                    		// Clamped to zero so the count never goes negative.
				                    		OpenForms = 0;
				                    		Pull ();
				                		}
									};
		}

		void		Reposition					()
		{
			// Skip an expensive repositioning calculation if we don't have any complete
			// forms, or if we have already scheduled a reposition task.
			if (IsDisposed || CompleteForms.Count == 0)
				return;

			// The first caller moves the counter from 0 to 1 and does the work. Later callers only
			// raise the counter, and the final AnimationAction sees that and runs Reposition once
			// more.
			if (RepositionRequest++ > 0)
				return;

			var	currentRequest		= RepositionRequest;
			var	point				= GetBottomRightPoint (true);
			var	collected			= new AnimationSequence ();

			// Reposition all complete forms (typically invisible) so that they are
			// slated to show up in their proper position. We will track specific
			// form animation here so that we can apply them to the AnimationManager.

			for (var i = 0; i < CompleteForms.Count; ++i)
			{
				var		form				= CompleteForms[i];
				// Read before the form is made visible below, so a form that was already shown
				// only slides, while a new one fades in.
				var		updateInstantly		= form.Visible;
				if (form.Disposing || form.IsDisposed)
					continue;

				// Stacks forms upward from the padded bottom-right corner with a 5-pixel gap. With
				// point.Y 1030 and a 120-high form, top is 910 and the next form's bottom is 905.
				var		top				= Math.Max (0, point.Y - form.Height);
				var		oldTop			= point.Y;

				form.Left				= Math.Max (0, point.X - form.Width);
				point.Y					= Math.Max (0, top - 5);

				if (updateInstantly)
				{
					if (form.Top != top)
					{
						collected.Add (new FormPropertyAnimation ("Top", form, top, MOVE_DURATION));
					}
				}
				else
				{
					// This works because the WebBrowser control takes a while to load the
					// HTML client-side.  It doesn't matter what we set the Top/Left properties
					// as so long as there is enough room to inform the user that there is a
					// notification.

					form.Opacity		= 0;
					// A new form starts at the bottom of its slot and slides up to top while
					// fading in.
					form.Top			= oldTop;
					form.Visible		= true;

					collected.Add (new ParallelAnimation (
						new FormPropertyAnimation ("Opacity", form, 1, FADE_DURATION),
						new FormPropertyAnimation ("Top", form, top, MOVE_DURATION)));
				}
			}

			Reorder ();

			collected.Add (new AnimationAction (() =>
			{
				// A request counted while the animation ran leaves RepositionRequest above
				// currentRequest.
				var	isOutOfDate	= currentRequest != RepositionRequest;

				// Set this to zero because the repositioning is done.
				RepositionRequest = 0;
				
				// We could have conservatively gotten a reposition request in the middle of not
				// being able to schedule another task -- this ensures that those forms are
				// properly positioned.
				if (isOutOfDate)
					Reposition ();
			}));
			
			// Lazily-instantiate this object because most MessageCenter instances will
			// never get to a point at which a form is repositioned.

			if (AnimationManager == null)
				AnimationManager = new AnimationManager ();

			AnimationManager.Add (collected);
		}

		void		Reorder						()
		{

			// Specifically reordering on complete forms.
			for (var i = CompleteForms.Count - 1; i >= 0; --i)
			{
				var		form		= CompleteForms[i];

				// There is a chance that IsDisposed will still throw an exception because the
				// control is being disposed of but we have somehow gotten into this execution
				// without this knowledge.  See comment in ExclusivePull().
				//
				// We could choose to instead throw an InvalidOperationException which explicitly
				// informs the user that their control is being disposed of and is simply not
				// wanting any more requests for message form display.

				if (!form.Visible || form.Disposing || form.IsDisposed)
					continue;
					
				// Toggling TopMost off and on moves each form to the front of the topmost group.
				// The loop runs backward, so the first complete form ends up activated last.
				form.TopMost = false;
				form.TopMost = true;
				form.Activate ();
			}
		}		
		
		public void Dispose ()
		{
			// When disposal happens, pull requests may still trickle in. We
			// ensure that such requests do not perform any action.
			if (IsDisposed) return;
			// Set before the corks are disposed, so any Pull or form event already in progress
			// returns early instead of using disposed parts.
			IsDisposed = true;
			
			// Each part is disposed in its own try so that a failure in one still lets the rest be
			// disposed.
			try
				{ IdleCork.Dispose (); }
			catch (Exception exception)
				{ Trace.WriteLine ("[IdleCork.Dispose] " + exception.ToString ()); }

			try
				{ NotificationCork.Dispose (); }
			catch (Exception exception)
				{ Trace.WriteLine ("[NotificationCork.Dispose] " + exception.ToString ()); }

			try
			{
				if (AnimationManager != null) // Might be null -- lazily-instantiated.
					AnimationManager.Dispose ();
			}
			catch (Exception exception)
				{ Trace.WriteLine ("[AnimationManager.Dispose] " + exception.ToString ()); }
	}
		
	/// <summary>
	/// Uses the primary screen's working area, which leaves out the taskbar. If that lookup fails
	/// the error is logged and (0,0) is returned.
	/// </summary>
	internal Point GetBottomRightPoint (bool addPadding)
	{
		var point			= new Point ();

		try
		{
			point.Y			= Screen.PrimaryScreen.WorkingArea.Bottom;
			point.X			= Screen.PrimaryScreen.WorkingArea.Right;

			if (addPadding)
			{
				point.Y -= 10;
				point.X -= 10;
			}
		}
		catch (Exception exception)
			{ Log.AddAsync (new ErrorEvent (exception, "FormManager#GetBottomRightPoint")); }

		return point;
	}
		
// Instance Members
private readonly			IControl			Control;
private readonly			EventLog			Log;
private readonly			PriorityQueue<Message>	Queue;
private readonly			string				UserID;
private readonly			List<MessageForm>	CompleteForms	= new List<MessageForm> ();

private readonly			IdleCork			IdleCork;
private readonly			NotificationCork	NotificationCork;
							
private						int					OpenForms;
private						uint				RepositionRequest;
private						bool				Pulling;
private						bool				Paused;
private						AnimationManager	AnimationManager;
private						bool				IsDisposed;
	}
}
