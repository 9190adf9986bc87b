/*
 * Internal sealed exception whose one constructor requires both a message and the inner exception
 * behind it.
 */
using System;

namespace MessageCenter
{
    [Serializable]
    internal sealed class MalformedMessageException : Exception
    {
        public MalformedMessageException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
