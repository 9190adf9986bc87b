/*
 * Starts the message center server stand-in (see MessageCenterServer.cs) on 127.0.0.1:
 *   mono MessageCenterServer.exe PORT [MESSAGES-FILE]
 * MESSAGES-FILE (default: messages.txt beside the program) holds the messages it serves, one a
 * line: campaign <TAB> high|normal <TAB> constraints <TAB> template. The constraints are "-" or
 * "type key operator [value]" joined by ";", e.g. "float app.version gte 2; string plan exists".
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using MessageCenter.Data;

namespace Stubs {
	internal static class Program {
		private static int Main(string[] args) {
			int port;
			if (args.Length < 1 || !int.TryParse(args[0], out port)) {
				Console.Error.WriteLine("usage: MessageCenterServer.exe PORT [MESSAGES-FILE]");
				return 2;
			}
			var file = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "messages.txt");

			var server = new MessageCenterServer(port, Console.Out);
			foreach (var line in File.ReadAllLines(file).Where(l => l.Trim().Length > 0 && !l.StartsWith("#"))) {
				var fields = line.Split('\t');
				if (fields.Length != 4)
					throw new FormatException("expected 4 tab-separated fields: " + line);
				server.Hold(new Message {
					Campaign = new Campaign { ID = fields[0] },
					Constraints = fields[2] == "-" ? null : fields[2].Split(';').Select(ParseConstraint).ToArray(),
					Template = fields[3],
				}, fields[1] == "high");
			}
			server.Start();
			Console.WriteLine("message center stand-in listening on ws://127.0.0.1:" + server.Port + "/");
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}

		private static Constraint ParseConstraint(string text) {
			var parts = text.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
			var constraint = new Constraint {
				Type = (Constraint.TypeEnum) Enum.Parse(typeof(Constraint.TypeEnum), parts[0], true),
				Key = parts[1],
				Operator = (Constraint.OperatorEnum) Enum.Parse(typeof(Constraint.OperatorEnum), parts[2], true),
			};
			if (parts.Length > 3) {
				if (constraint.Type == Constraint.TypeEnum.FLOAT)
					constraint.FloatValue = float.Parse(parts[3], CultureInfo.InvariantCulture);
				else if (constraint.Type == Constraint.TypeEnum.BOOL)
					constraint.BoolValue = bool.Parse(parts[3]);
				else
					constraint.StringValue = parts[3];
			}
			return constraint;
		}
	}
}
