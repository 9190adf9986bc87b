/*
 * Example host for the message center library: it plays the program that embeds MessageCenter.
 *   mono MessageCenter.Example.exe ws://127.0.0.1:PORT [SECONDS]
 * It connects to the message center server at that address, answers the library's constraint
 * and template questions from its own values (printing each), prints every event the library
 * logs, and stops after SECONDS (default 10).
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MessageCenter;
using MessageCenter.Data;

namespace MessageCenterExample {
	internal sealed class Host : IControl, ILogger, IDebugLogger {
		private readonly Dictionary<string, object> Values = new Dictionary<string, object> {
			{ "app.version", 2.5f },
			{ "plan", "Free" },
			{ "premium", false },
		};

		private bool TryGet<T>(string kind, string key, out T value) {
			object found;
			var ok = Values.TryGetValue(key, out found) && found is T;
			value = ok ? (T) found : default(T);
			Console.WriteLine(kind + " " + key + " -> " + (ok ? found.ToString() : "(none)"));
			return ok;
		}

		public bool TryGetTemplateValue(string key, out string value) {
			object found;
			var ok = Values.TryGetValue(key, out found);
			value = ok ? found.ToString() : null;
			Console.WriteLine("template " + key + " -> " + (value ?? "(none)"));
			return ok;
		}

		public bool TryGetConstraintValue(string key, out float value) { return TryGet("constraint", key, out value); }
		public bool TryGetConstraintValue(string key, out string value) { return TryGet("constraint", key, out value); }
		public bool TryGetConstraintValue(string key, out bool value) { return TryGet("constraint", key, out value); }

		public void ExecuteAction(string action, string[] args, string txID) {
			Console.WriteLine("action " + action + " (" + string.Join(", ", args ?? new string[0]) + ") tx " + txID);
		}

		public void Log(string @event, bool @async) { Console.WriteLine("event " + @event); }
		public void Flush(bool @async) { Console.Out.Flush(); }
		public void LogError(string error) { Console.WriteLine("error " + error); }
	}

	internal static class Program {
		private static int Main(string[] args) {
			if (args.Length < 1) {
				Console.Error.WriteLine("usage: MessageCenter.Example.exe ws://127.0.0.1:PORT [SECONDS]");
				return 2;
			}
			var seconds = args.Length > 1 ? int.Parse(args[1]) : 10;
			var host = new Host();
			// One message per 5 seconds (the shortest rate window), up to two shown at once.
			var options = new MessageCenter.MessageCenter.Options {
				Logger = host, DebugLogger = host, DisplayLimit = 2, RateLimit = 1, RateWindow = TimeSpan.FromSeconds(5),
			};
			using (var center = new MessageCenter.MessageCenter(args[0], new Application("AlraVia", "1.0.0", "example"),
				new User("example-user", "en-US", Environment.OSVersion.ToString()), host, options)) {
				center.ConnectAsync();
				Thread.Sleep(TimeSpan.FromSeconds(seconds));
				center.FlushEvents(false);
			}
			return 0;
		}
	}
}
