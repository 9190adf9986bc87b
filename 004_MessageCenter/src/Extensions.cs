using System;

namespace MessageCenter
{
	internal static class						Extensions
	{
		// Emits an event safely, e.g.
		// MyEvent.Emit (this, EventArgs.Empty);

		public static void Emit (this EventHandler eventHandler, object sender, EventArgs e)
		{
			// Null means the event has no subscribers; calling it without this check would throw.
			if (eventHandler != null)
				eventHandler (sender, e);
		}


		// Emits an event safely, e.g.
		// MyEvent.Emit (this, args);

		public static void Emit<TEventArgs> (this EventHandler<TEventArgs> eventHandler, object sender, TEventArgs e)
			where TEventArgs : EventArgs
		{
			if (eventHandler != null)
				eventHandler (sender, e);
		}
	}
} 		
