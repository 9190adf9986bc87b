using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using MessageCenter.Data;
using MessageCenter.Logs;
using MessageCenter.Util;
using EventLog = MessageCenter.Logs.EventLog;
using Event = MessageCenter.Logs.Event;

namespace MessageCenter
{
	// This class functions as an API gateway: it wires together the client, the
	// subscription, the UI and the event log, and disposes them again.
	public sealed class MessageCenter : IDisposable
	{
	// Public Surface Area

		private static readonly string MC_VERSION = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
		public sealed class Options
		{
			public static readonly int	MIN_DISPLAY_LIMIT	= 1;
			public static readonly int	MAX_DISPLAY_LIMIT	= 10;

			public static readonly int	MIN_RATE_LIMIT		= 1;
			public static readonly int	MAX_RATE_LIMIT		= 100;


			// Optional.  Logger that receives event log notifications.
			public			ILogger					Logger;

			// Optional.  Debug Logger that receives event log notifications.
			public			IDebugLogger			DebugLogger;

			// Optional.  Configures MC to use either the development or production
			// environment.
			public			Environment				Environment;

			// Optional.  "HKCU".  A base registry hive within which to put MC
			// specific configuration.
			public			string					RegistryHive		= "HKCU";

			// Optional.  "Software\ExampleVendor\MC" is the default value.  This places
			// MC configuration underneath this key.
			public			string					RegistryKey			= "Software\\ExampleVendor\\MC";

			// Optional.  Default setting is 1.  Caps the number of messages that
			// are shown at once (between 1 and 10).
			public			int						DisplayLimit		= 1;

			// Optional.  Default setting is 1.  Caps the number of messages allowed
			// within the rate window (between 1 and 100).
			public			int						RateLimit			= 1;

			// Optional.  Default setting is 2 days.  The window the rate limit
			// applies to.
			public			TimeSpan				RateWindow			= TimeSpan.FromDays (2);


			// Parsed by MessageCenter in its constructor
			internal		int						SafeDisplayLimit	{ get { return Between (MIN_DISPLAY_LIMIT, DisplayLimit, MAX_DISPLAY_LIMIT); } }
			internal		int						SafeRateLimit		{ get { return Between (MIN_RATE_LIMIT, RateLimit, MAX_RATE_LIMIT); } }


			private static int Between (int min, int value, int max)
			{
				return Math.Max (min, Math.Min (value, max));
			}
		}
		
		public enum Environment
		{
			DEVELOPMENT,
			PRODUCTION
		}

			// Single endpoint convenience.
			public					MessageCenter	(string endpoint, Application app, User user, IControl control, Options options = null)
				: this (new string[] { endpoint }, app, user, control, options)
											{}

			// Multiple endpoint constructor.
			public					MessageCenter	(string[] endpoints, Application app, User user, IControl control, Options options = null)
			{
				// A missing options object becomes the defaults. This runs before the null checks
				// because it is read right below.
				if (options == null)		options		= new Options ();
				if (endpoints == null)		throw new ArgumentNullException ("endpoints");
				if (app == null)			throw new ArgumentNullException ("app");
				if (user == null)			throw new ArgumentNullException ("user");
				if (control == null)		throw new ArgumentNullException ("control");

				RegHive			= options.RegistryHive;
				RegKey			= options.RegistryKey;

				if (String.IsNullOrEmpty (RegHive))
					    throw new ArgumentNullException ("Options.RegistryHive");

				if (String.IsNullOrEmpty (RegKey))		
					    throw new ArgumentNullException ("Options.RegistryKey");

				// Event.Defaults is static, so a second MessageCenter overwrites these values for
				// every instance in the process.
				Event.Defaults.RUserID	= user.ID;
				Event.Defaults.Eventversion = "0.3.0";
				Event.Defaults.Product	= app.Product;
				Event.Defaults.AppVersion = app.Version;
				Event.Defaults.Version	= MC_VERSION;
				Event.Defaults.OSVersion = user.OSVersion;
				Event.Defaults.Language	= user.Language;

				ConfigureEnvironment (options.Environment);

				Log				= new ExternalEventLog (options.Logger, options.DebugLogger);
				RegistryWrapper	= new RegistryWrapper (RegHive, GetVersionedRegistryKey (), Log);

				// The history holds at most MAX_DISPLAY_LIMIT (10) entries, whatever DisplayLimit
				// is set to.
				MessageHistory	= new OrderedRegistrySet (RegistryWrapper, "MessageHistory", (uint) MessageCenter.Options.MAX_DISPLAY_LIMIT);
				// The rate limit is clamped to 1..100; RateWindow is passed through without
				// checks.
				Credit			= new PersistentCredit (RegistryWrapper, "Credit", options.SafeRateLimit, options.RateWindow);

				Client			= new Client (endpoints, Log);
				Subscription	= new Subscription (Client, app, user, MessageHistory, Credit);
				UI				= new UIThreadManager (control, Log, options.SafeDisplayLimit, Subscription, user.ID);
			}

		private void ConfigureEnvironment (Environment env)
		{
			switch (env)
			{
				case MessageCenter.Environment.DEVELOPMENT:
					EnvironmentName = "development";
                    Event.Defaults.Component = "mc_dev";
					break;

				case MessageCenter.Environment.PRODUCTION:
					EnvironmentName = "production";
                    Event.Defaults.Component = "mc";
					break;

				default:
					throw new ArgumentException ("Unknown Environment");
			}
		}

		string GetVersionedRegistryKey ()
		{
			// Combining "Software\ExampleVendor\MC" with v1 and development gives
			// "Software\ExampleVendor\MC\v1\development", so each environment keeps its own
			// history and credit.
			return Path.Combine (Path.Combine (RegKey, "v1"), EnvironmentName);
		}


		public void ConnectAsync		()
		{
			Client.ConnectAsync ();

		}

		public void TestLogzIOError ()
		{
			Log.AddAsync (new ErrorEvent (
				new Exception ("foo\nbar\""), "MessageCenter#TestLogzIOError"
			));
		}

		// Messages rendered locally (not received from the endpoints) are queued up
		// here and handed to the subscription.


		readonly			Queue<Action>		OfflineRenderQueue = new Queue<Action> ();
		readonly 			object				OfflineRenderLock = new object ();
		
		public void RenderMessage (string template, bool highPriority = true, bool noEscape = false)
		{
			bool			isFirst;
			var				msg		= new Message { Template = template, NoEscape = noEscape };

			// OfflineRenderScheduled and the queue change together under this lock. Only the
			// caller that flips the flag from false schedules a drain, so a burst of calls shares
			// one work item.
			Monitor.Enter (OfflineRenderLock);
			try
			{
				OfflineRenderQueue.Enqueue (() => {
					try
					{
						// Runs on a thread-pool thread. A message that fails validation or
						// delivery is swallowed without being logged.
						msg.Validate ();
						Subscription.ReceiveMessage (msg, highPriority, null, true);
					}
					catch (Exception)
					{
						// Invalid messages are dropped.
					}
				});
	
				if (!OfflineRenderScheduled)
					isFirst = OfflineRenderScheduled = true;
				else
					isFirst = false;
			}
			finally
				{ Monitor.Exit (OfflineRenderLock); }

			// The first caller schedules a thread pool work item that drains the
			// offline rendering queue; later callers only add to the queue.

			if (isFirst)
			{
				ThreadPool.QueueUserWorkItem((_) => {
					Action[]	renderTasks;

					Monitor.Enter (OfflineRenderLock);
					try
					{
						renderTasks			= OfflineRenderQueue.ToArray ();
						OfflineRenderQueue.Clear ();

						// Cleared inside the same lock as the snapshot, so a message enqueued
						// after this point schedules a new drain and is not lost.
						OfflineRenderScheduled = false;
					}
					finally
						{ Monitor.Exit (OfflineRenderLock); }

					foreach (var task in renderTasks)
						task ();
				});
			}
		}

		public void FlushEvents (bool async)
		{
			Log.Flush (async);
		}

		public void Dispose ()
		{
			if (IsDisposed)
				return;

			IsDisposed = true;

			// Subscription and Client are disposed before UI so that no new messages are pushed
			// into a UI that is shutting down.
			try
				{ Subscription.Dispose (); }
			catch (Exception exception)
				{ Trace.WriteLine ("[Subscription.Dispose] " + exception.ToString ()); }
			
			try
				{ Client.Dispose (); }
			catch (Exception exception)
				{ Trace.WriteLine ("[Client.Dispose] " + exception.ToString ()); }

			try
				{ Credit.Dispose (); }
			catch (Exception exception)
				{ Trace.WriteLine ("[Credit.Dispose] " + exception.ToString ()); }

			try
				{ UI.Dispose (); }
			catch (Exception exception)
				{ Trace.WriteLine ("[UI.Dispose] " + exception.ToString ()); }
						
			try
				{ RegistryWrapper.Dispose (); }
			catch (Exception exception)
				{ Trace.WriteLine ("[RegistryWrapper.Dispose] " + exception.ToString ()); }
		}


//
//	private members
//
		Client				Client;
		UIThreadManager		UI;
		Subscription		Subscription;

		EventLog			Log;
		RegistryWrapper		RegistryWrapper;
		OrderedRegistrySet	MessageHistory;
		PersistentCredit	Credit;
		bool				OfflineRenderScheduled;

		string				RegHive;
		string				RegKey;
		string				EnvironmentName;
		bool				IsDisposed;
	}
}
