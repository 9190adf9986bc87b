/*
 * Builds a token string by joining application, user and security with a separator set in the
 * static constructor. Each part must be non-empty and free of the separator, so the three parts
 * can be split apart again without ambiguity.
 */
using System;

namespace MessageCenter
{
    internal sealed class Token
    {
        /// <summary>
        /// Set to ":" by the static constructor, which runs before Generate first reads it.
        /// </summary>
        private static string SEP;

        public static string Generate(string application, string user, string security)
        {
            // Empty strings are rejected as well, though the exception type names null.
            if (string.IsNullOrEmpty(application))
            {
                throw new ArgumentNullException("application");
            }

            if (string.IsNullOrEmpty(user))
            {
                throw new ArgumentNullException("user");
            }

            if (string.IsNullOrEmpty(security))
            {
                throw new ArgumentNullException("security");
            }

            // Keeping the separator out of every part leaves exactly two in the result; for
            // example "app", "bob", "k1" gives "app:bob:k1".
            if (application.Contains(SEP))
            {
                throw new ArgumentException("protocol error");
            }

            if (user.Contains(SEP))
            {
                throw new ArgumentException("protocol error");
            }

            if (security.Contains(SEP))
            {
                throw new ArgumentException("protocol error");
            }

            return string.Concat(application, SEP, user, SEP, security);
        }

        public Token()
        {
            // NO-OP
        }

        static Token()
        {
            SEP = ":";
        }
    }
}
