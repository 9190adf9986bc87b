using System;
using System.Text.RegularExpressions;

namespace MessageCenter {
	internal sealed class MessageTemplate {
		public static string Render(string template, string txID, string userID, TryGetValue valueDelegate) {
			if (string.IsNullOrEmpty(template))
				throw new InvalidTemplateException("Empty input");

			// Each {{...}} tag is replaced. Keys are trimmed and lowercased, so "{{ Client.User.ID
			// }}" matches "client.user.id".
			var output = Regex.Replace(template, @"{{[^}]*}}", match => {
				var inputKey = match.Value.Substring(2, match.Value.Length - 4).Trim().ToLower();
				var key = inputKey;

				// Shortcut for empty tags. The server may substitute a variable
				// when it is undefined for a campaign. We expand empty tags into
				// blank output.
				if (key == "")
					return "";

				string value;

				// Session and user IDs come from the caller, never from the lookup delegate.
				if (key == "client.session_id") {
					value = txID;
				} else if (key == "client.user.id") {
					value = userID;
				} else {
					/*
					 * We also shave off client.*$, and look for direct
					 * dictionary, boolean, or member values. This means
					 * that if there are ambiguities, i.e. two paths
					 * resolve to the same key, then the server must set
					 * one of them. The server cannot, however, omit both.
					 */
					if (key.StartsWith("client."))
						key = key.Substring(7);

					// A bare "client." tag leaves no key after the prefix is removed.
					if (key == "")
						throw new DeficientTemplateException(inputKey); // Edge case

					// Any key the delegate cannot resolve fails the whole render instead of
					// leaving a gap in the text.
					if (!valueDelegate(key, out value))
						throw new DeficientTemplateException(inputKey);
				}

				// Validity of any substitution value is enforced
				// server-side, but let's verify the values we get before
				// shoving them into a native form control.

				if (String.IsNullOrEmpty(value))
					throw new DeficientTemplateException(inputKey);

				return value;

			}).Trim();

			// A template made only of empty tags or whitespace renders to nothing and is rejected.
			if (String.IsNullOrEmpty(output))
				throw new InvalidTemplateException("Empty output");

			return output;
		}

		public delegate bool TryGetValue(string key, out string value);
	}

	// Can happen if the server returns an empty template, or does not fill
	// its substitution variables.
	[Serializable]
	internal sealed class InvalidTemplateException : AbstractSubjectException {
		/// <summary>
		/// No subject is passed; only the message describes the failure.
		/// </summary>
		public InvalidTemplateException(string message) : base(null, message) {}
		public override string Name() {
			return "InvalidTemplate";
		}
	}

	[Serializable]
	internal sealed class DeficientTemplateException : AbstractSubjectException {
		/// <summary>
		/// The subject is the tag key as written, before the "client." prefix is removed.
		/// </summary>
		public DeficientTemplateException(string key) : base(key) {}
		public override string Name() {
			return "DeficientTemplate";
		}
	}
}
